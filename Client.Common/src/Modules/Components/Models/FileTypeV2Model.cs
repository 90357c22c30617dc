using Core.Model;

namespace Client.Modules.Components.Models
{
    /// <summary>
    /// An output type for PDF and image files, or a file extension to filter by.
    /// </summary>
    public class FileTypeV2Model
    {
        public TgtFileTypeForPdfOrImage FileType { get; set; }

        public bool IsChecked { get; set; }

        public string ImagePath { get; set; }

        public string Name { get; set; }
    }
}
