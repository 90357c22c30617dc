using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Client.Controls.Controls
{
    /// <summary>
    /// Picks files and folders: a multiselect file dialog that also takes the folder it shows when
    /// the name box holds no existing file.
    /// </summary>
    public class OpenFileDialogEx
    {
        public string Filer { get; set; }

        public string InitialDirectory { get; set; }

        /// <summary>
        /// The picked names inside SelectPath; an empty name stands for SelectPath itself.
        /// </summary>
        public string[] FileNames { get; set; }

        /// <summary>
        /// The folder the dialog showed when it closed.
        /// </summary>
        public string SelectPath { get; set; }

        public DialogResult ShowDialog()
        {
            using (var dialog = new OpenFileDialog
            {
                Filter = Filer,
                InitialDirectory = InitialDirectory,
                Multiselect = true,
                CheckFileExists = false,
                ValidateNames = false,
                FileName = "Folder"
            })
            {
                var result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    SelectPath = Path.GetDirectoryName(dialog.FileNames[0]);
                    FileNames = dialog.FileNames.Select(x => File.Exists(x) || Directory.Exists(x) ? Path.GetFileName(x) : string.Empty).Distinct().ToArray();
                }
                return result;
            }
        }
    }
}
