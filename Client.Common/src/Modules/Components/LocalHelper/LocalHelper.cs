/*
 * UI helpers for choosing files and reading localized text. The selection methods open
 * OpenFileDialogEx with a filter of translatable formats. They either flatten the chosen files and
 * directory contents into one deduplicated list, or group them by folder under a file-count cap
 * through GetAllSepicalDirectoriesAndFiles and the recursive GetDirectoriesAndFiles. Extension
 * predicates classify names by case-insensitive extension. Text lookups read a LangUnit property,
 * found by reflection under a composed name, from LanguageManager.Lang, optionally on the UI
 * dispatcher.
 */
using Client.Controls;
using Client.Controls.Controls;
using Client.Modules.Components.Enums;
using Client.Modules.Components.ViewModels;
using Client.Modules.Components.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using Client.Basic;

namespace Client.Modules.Components.LocalHelper
{
    public class LocalHelper
    {
        /// <summary>
        /// Comma-separated extensions with leading dots, used both for exact extension matches and
        /// as "*" + extension search patterns.
        /// </summary>
        public static string TranslateFileFormats = ".doc,.docx,.xls,.xlsx,.ppt,.pptx,.bmp,.jpeg,.jpg,.gif,.jfif,.jp2,.png,.tif,.tiff,.txt,.odt,.pdf";
        /// <summary>
        /// File dialog filter made of alternating description and pattern parts separated by '|',
        /// with patterns separated by ';'.
        /// </summary>
        private static string TranslateFileFilter = "Translate files and directories|*.doc;*.docx;*.xls;*.xlsx;*.ppt;*.pptx;*.bmp;*.jpeg;*.jpg;*.gif;*.jfif;*.jp2;*.png;*.tif;*.tiff;*.txt;*.odt;*.pdf;" +
                "|Word files and directories|*.doc;*.docx" +
                "|Excel files and directories|*.xls;*.xlsx" +
                "|Ppt files and directories|*.ppt;*.pptx" +
                "|Image files and directories|*.bmp;*.jpeg;*.jpg;*.gif;*.jfif;*.jp2;*.png;*.tif;*.tiff" +
                "|Text files and directories|*.txt;*.odt" +
                "|Pdf and directories|*.pdf;";
        /// <summary>
        /// Runs on the UI dispatcher, so it may be called from any thread, and blocks until the
        /// dialog closes. OKAction runs if the view model's IsClose is true at close, otherwise
        /// CancelAction runs; either may be null.
        /// </summary>
        public static void ShowAddMemory(Action OKAction, Action CancelAction)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                NewAddMemoryViewModel dataContext = new NewAddMemoryViewModel();
                NewAddMemory window = new NewAddMemory
                {
                    DataContext = dataContext,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
                // Declared before assignment so the handler can refer to itself and unsubscribe,
                // then clear the DataContext so the closed window drops the view model.
                EventHandler onClosed = null;
                onClosed = delegate (object sender, EventArgs e)
                {
                    if (dataContext != null && dataContext.IsClose)
                    {
                        OKAction?.Invoke();
                    }
                    else
                    {
                        CancelAction?.Invoke();
                    }
                    window.DataContext = null;
                    window.Closed -= onClosed;
                };
                window.Closed += onClosed;
                // An open MemoriesAndFiles window owns the dialog if there is one, so the dialog
                // sits above it; otherwise the main window does.
                Window memoriesWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(X => X is MemoriesAndFiles);
                if (memoriesWindow != null)
                {
                    window.Owner = memoriesWindow;
                }
                else
                {
                    window.Owner = Application.Current.MainWindow;
                }
                window.ShowDialog();
            });
        }

        /// <summary>
        /// Shows a view in a dialog window over the main window.
        /// </summary>
        public static void ShowInWindow(FrameworkElement content, string title)
        {
            // Created without dispatcher marshalling, so callers must already be on the UI thread;
            // ShowDialog blocks until the window closes.
            new Window
            {
                Title = title,
                Content = content,
                SizeToContent = SizeToContent.WidthAndHeight,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog();
        }

        private static Dictionary<FileType, string> FileTypeExtessions = new Dictionary<FileType, string>();
        /// <summary>
        /// Both sides are lowercased, so "Report.DOCX" matches ".docx"; a name without an extension
        /// gets an empty extension and matches nothing.
        /// </summary>
        public static bool canSplit(string name)
        {
            List<string> Filters = new List<string>()
            {
                ".doc",
                ".docx",
                ".pdf"
            };
            return Filters.Any(T => T.ToLower() == Path.GetExtension(name).ToLower());
        }

        public static bool isWord(string name)
        {
            List<string> Filters = new List<string>()
            {
                ".doc",
                ".docx"
            };
            return Filters.Any(T => T.ToLower() == Path.GetExtension(name).ToLower());
        }

        public static bool isImage(string name)
        {
            List<string> Filters = new List<string>()
                {
                    ".Jpg",
                    ".Jpeg",
                    ".Png",
                    ".Gif",
                    ".Bmp",
                    ".Tif",
                    ".Jfif",
                    ".Tiff",
                    ".Jp2",
                };
            return Filters.Any(T => T.ToLower() == Path.GetExtension(name).ToLower());
        }

        public static bool isPdf(string name)
        {
            return Path.GetExtension(name).ToLower() == ".pdf";
        }

        /// <summary>
        /// True for the Word and PDF names accepted by canSplit and for any image extension
        /// accepted by isImage.
        /// </summary>
        public static bool IsSplitSet(string name)
        {
            return canSplit(name) || isImage(name);
        }

        /// <summary>
        /// Existing files are grouped under one key made of a new GUID plus a fixed suffix, keeping
        /// them apart from the directory-path keys. Each existing directory is walked with
        /// maxFileCount as its cap. Paths that are neither are dropped.
        /// </summary>
        private static Dictionary<string, List<string>> GetAllSepicalDirectoriesAndFiles(List<string> paths, int maxFileCount = 50)
        {
            Dictionary<string, List<string>> dics = new Dictionary<string, List<string>>();
            var Files = paths.Where(x => File.Exists(x)).ToList();
            var Dirs = paths.Where(x => Directory.Exists(x)).ToList();
            if (Files.Any())
            {
                dics.Add(Guid.NewGuid().ToString() + "yk250", Files);
            }
            for (int i = 0; i < Dirs.Count; i++)
            {
                GetDirectoriesAndFiles(Dirs[i], ref dics, maxFileCount);
            }
            return dics;
        }

        /// <summary>
        /// Returns false once the files already gathered across all lists reach maxFileCount, which
        /// ends the caller's loop. A FileInfo whose attributes are exactly Directory is walked with
        /// a cap of 100.
        /// </summary>
        private static bool AddToList(FileInfo file, ref Dictionary<string, List<string>> dics, int maxFileCount = 50)
        {
            if (dics.Values.Sum(X => X.Count) >= maxFileCount)
            {
                return false;
            }
            if (file.Attributes == FileAttributes.Directory)
            {
                GetDirectoriesAndFiles(file.FullName, ref dics, 100);
            }
            return true;
        }

        /// <summary>
        /// Stores up to the allowed number of dirpath's direct files, of any extension, under
        /// dirpath as key, then recurses into each subdirectory with a cap of 100 whatever cap it
        /// was given. The cap is compared with the total across every list in dics, not with this
        /// folder alone.
        /// </summary>
        public static void GetDirectoriesAndFiles(string dirpath, ref Dictionary<string, List<string>> dics, int maxFileCount = 100)
        {
            if (dics.Values.Sum(X => X.Count) >= maxFileCount)
            {
                return;
            }
            DirectoryInfo direInfo = new DirectoryInfo(dirpath);
            if (!direInfo.Exists)
            {
                return;
            }
            List<FileInfo> files = direInfo.GetFiles().ToList();
            List<string> myFiles = new List<string>();

            int index = 0;
            for (int i = 0; i < files.Count(); i++)
            {
                // The limit drops by one per file while the stored total stays fixed. With 90
                // files already stored and a cap of 100, the check fails at i = 10, so 10 files
                // are kept.
                if (!AddToList(files[i], ref dics, maxFileCount - i))
                {
                    break;
                }
                index = i + 1;
            }
            myFiles = files.Take(index).Select(x => x.FullName).ToList();
            if (myFiles.Any())
            {
                // The indexer replaces any existing entry for the same path instead of throwing as
                // Add would.
                dics[dirpath] = myFiles;
            }
            List<DirectoryInfo> dires = direInfo.GetDirectories().ToList();
            for (int i = 0; i < dires.Count; i++)
            {
                GetDirectoriesAndFiles(dires[i].FullName, ref dics, 100);
            }
        }

        /// <summary>
        /// Returns null unless the dialog is confirmed; otherwise the dictionary from
        /// GetAllSepicalDirectoriesAndFiles, with 1000 as the running-total cap when each selected
        /// directory is entered.
        /// </summary>
        public static Dictionary<string, List<string>> OpenDirSelectFiles2()
        {
            OpenFileDialogEx openFile = new OpenFileDialogEx();
            openFile.Filer = TranslateFileFilter;
            openFile.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

            if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                string[] Filters = TranslateFileFormats.Split(',');
                // Each returned name is combined with the dialog's SelectPath; Path.Combine keeps
                // a name that is already absolute unchanged.
                var Files = openFile.FileNames.Select(X => Path.Combine(openFile.SelectPath, X)).ToList();
                var pathToFiles = Files.Where(X => Directory.Exists(X)).ToArray().Select(X => new Tuple<string, List<string>>(X, Filters.SelectMany(filte => Directory.GetFiles(X, "*" + filte, SearchOption.AllDirectories)).ToList())).ToList();

                List<FileInfo> AllFile = Files.Select(str => new FileInfo(str)).ToList();
                List<string> allFiles = AllFile.Where(file => Filters.ToList().Any(f => f.ToLower() == file.Extension.ToLower())).Select(t => t.FullName).Concat(AllFile.Where(file => file.Attributes == FileAttributes.Directory).SelectMany(file => Filters.SelectMany(filte => Directory.GetFiles(file.FullName, "*" + filte, SearchOption.AllDirectories)))).Distinct().ToList();
                var dirs = GetAllSepicalDirectoriesAndFiles(Files, 1000);
                return dirs;
            }
            return null;
        }

        /// <summary>
        /// Returns null unless the dialog is confirmed; otherwise the selected files with a listed
        /// extension plus the matching files found recursively in the selected directories.
        /// </summary>
        public static List<string> OpenDirSelectFiles()
        {
            OpenFileDialogEx openFile = new OpenFileDialogEx();
            openFile.Filer = TranslateFileFilter;
            openFile.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

            if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string[] Filters = TranslateFileFormats.Split(',');
                var Files = openFile.FileNames.Select(X => Path.Combine(openFile.SelectPath, X)).ToList();
                var pathToFiles = Files.Where(X => Directory.Exists(X)).ToArray().Select(X => new Tuple<string, List<string>>(X, Filters.SelectMany(filte => Directory.GetFiles(X, "*" + filte, SearchOption.AllDirectories)).ToList())).ToList();
                List<FileInfo> AllFile = Files.Select(str => new FileInfo(str)).ToList();
                // Directories are recognized by attributes exactly equal to Directory. Distinct
                // removes repeats, such as a .docx file returned by both "*.doc" and "*.docx",
                // since a three-character extension pattern also matches longer extensions that
                // start with it.
                List<string> allFiles = AllFile.Where(file => Filters.ToList().Any(f => f.ToLower() == file.Extension.ToLower())).Select(t => t.FullName).Concat(AllFile.Where(file => file.Attributes == FileAttributes.Directory).SelectMany(file => Filters.SelectMany(filte => Directory.GetFiles(file.FullName, "*" + filte, SearchOption.AllDirectories)))).Distinct().ToList();
                return allFiles;

            }
            return null;
        }

        /// <summary>
        /// Returns the confirmed dialog itself for callers to read its selection, with no initial
        /// directory set; null means the dialog was not confirmed.
        /// </summary>
        public static OpenFileDialogEx GetDirSelectFiles()
        {
            OpenFileDialogEx openFile = new OpenFileDialogEx();
            openFile.Filer = TranslateFileFilter;

            if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return openFile;
            }
            return null;
        }

        /// <summary>
        /// Code "X" reads the LangUnit property StringMenu_X from LanguageManager.Lang; the
        /// property must exist and hold a non-null value, or the chained calls throw.
        /// </summary>
        public static string GetMenuHeaderWithTag(string code, bool runWithUIThread = false)
        {
            if (!runWithUIThread)
            {
                return typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == "StringMenu_" + code).GetValue(LanguageManager.Lang).ToString();
            }
            else
            {
                string ret = string.Empty;
                // The string only serves as the receiver for the extension. The closure assigns
                // ret, and the synchronous Invoke makes that assignment happen before the return.
                ret.RunWithUIDispatcher(() =>
                {
                    ret = typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == "StringMenu_" + code).GetValue(LanguageManager.Lang).ToString();
                });
                return ret;
            }
        }

        public static string GetFlagNameWithLangCode(string code, bool runWithUIThread = false)
        {
            if (!runWithUIThread)
            {
                // The code is uppercased, so "en" reads StringFlags_EN.
                return typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == "StringFlags_" + code.ToUpper()).GetValue(LanguageManager.Lang).ToString();
            }
            else
            {
                string ret = string.Empty;
                ret.RunWithUIDispatcher(() =>
                {
                    // In this branch a null value leaves the result as an empty string.
                    if (typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == "StringFlags_" + code.ToUpper()).GetValue(LanguageManager.Lang) != null)
                    {
                        ret = typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == "StringFlags_" + code.ToUpper()).GetValue(LanguageManager.Lang).ToString();
                    }
                });
                return ret;
            }

        }

        public static string GetTranslateStatusWithName(string name, bool runWithUIThread = false)
        {
            if (!runWithUIThread)
            {
                // No separator follows the prefix, so name "X" reads StringView_TranslateStatusX.
                return typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == "StringView_TranslateStatus" + name).GetValue(LanguageManager.Lang).ToString();
            }
            else
            {
                string ret = string.Empty;
                ret.RunWithUIDispatcher(() =>
                {
                    ret = typeof(LangUnit).GetProperties().FirstOrDefault(T => T.Name == "StringView_TranslateStatus" + name).GetValue(LanguageManager.Lang).ToString();
                });
                return ret;
            }
        }
    }
}
