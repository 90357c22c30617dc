using System.Collections.Generic;
using System.Linq;
using Client.Common.ViewModel;
using Client.Modules.Components.Models;

namespace Client.Modules.Components.ViewModels
{
    /// <summary>
    /// The extensions of LocalHelper.TranslateFileFormats to check in the file-type filter.
    /// </summary>
    public class FileTypeFilterViewModel : ViewModelBase
    {
        public List<FileTypeV2Model> FileExtessions { get; } = LocalHelper.LocalHelper.TranslateFileFormats.Split(',').Select(x => new FileTypeV2Model { Name = x }).ToList();

        /// <summary>
        /// The checked extensions, each with its leading dot.
        /// </summary>
        public string[] SelectedFileExtessions
        {
            get { return FileExtessions.Where(x => x.IsChecked).Select(x => x.Name).ToArray(); }
        }
    }
}
