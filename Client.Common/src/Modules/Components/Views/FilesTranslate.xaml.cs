/*
 * Code-behind for a list of files to translate, whose rows are TranslateModel items held in a
 * FilesTranslateViewModel created by the constructor. Dropped files and folders are filtered by
 * extension and handed to the view model's DropEndCommand. One button sets cache flags for checked
 * PDF and image rows and then opens the translate-options window. Another scrolls the grid to a
 * row whose index is typed into a box, and a per-row button unchecks every row that shares that
 * row's start file type.
 */
using Client.Modules.Components.Models;
using Client.Modules.Components.ViewModels;
using Client.Service;
using Client.Service.StaticService;
using System;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// FilesTranslate.xaml 的交互逻辑
    /// </summary>
    public partial class FilesTranslate : UserControl
    {
        /// <summary>
        /// Captured when the grid's scroll viewer raises Loaded; null until then.
        /// </summary>
        ScrollViewer ScrollViewer = null;

        double offset = 0;

        public FilesTranslate()
        {
            InitializeComponent();
            this.DataContext = new FilesTranslateViewModel();
            this.Loaded += FilesTranslate_Loaded;
        }

        private void FilesTranslate_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void FilesTranslate_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b != null)
            {
                var model = b.DataContext as TranslateModel;
                if (model != null)
                {
                    FilesTranslateViewModel viewmodel = this.DataContext as FilesTranslateViewModel;
                    if (viewmodel != null)
                    {
                        // Every row whose StartFileType has the same string form as the clicked
                        // row's is unchecked, the clicked row included; for example, clicking a
                        // row of type A clears all A rows and leaves rows of other types checked.
                        viewmodel.TranslateModels.Where(y => y.StartFileType.ToString() == model.StartFileType.ToString()).ToList().ForEach(x => { x.IsChecked = false; });
                    }
                }
            }
        }

        private void ROOT_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void DG_ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollViewer = sender as ScrollViewer;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            FilesTranslateViewModel viewmodel = this.DataContext as FilesTranslateViewModel;
            if (viewmodel != null)
            {
                // A non-numeric or empty entry throws here, and the empty catch turns that into
                // doing nothing.
                try
                {
                    // The typed number is a zero-based index: 3 skips three rows and scrolls to
                    // the fourth; an index at or past the end makes First throw, which the catch
                    // also absorbs.
                    dg.ScrollIntoView(viewmodel.TranslateModels.Skip(int.Parse(find.Text)).First());
                }
                catch
                {

                }
            }
        }

        private async void Button_Click_2(object sender, RoutedEventArgs e)
        {
            FilesTranslateViewModel viewmodel = this.DataContext as FilesTranslateViewModel;
            if (viewmodel != null)
            {
                // The output-type choice shows only when a checked row is a PDF or an image.
                var checkedRows = viewmodel.TranslateModels.Where(x => x.IsChecked).ToList();
                CacheService.Current.IsPDF = checkedRows.Any(x => LocalHelper.LocalHelper.isPdf(x.SourcePath));
                CacheService.Current.IsIMG = checkedRows.Any(x => LocalHelper.LocalHelper.isImage(x.SourcePath));
                // The language lists are loaded only on first use and are awaited, so the options
                // window opens with them already filled.
                if (viewmodel.SetTranslateOptionsViewModel.Langs == null)
                {
                    await viewmodel.SetTranslateOptionsViewModel.LoadLists();
                }
                LocalHelper.LocalHelper.ShowInWindow(new SelectPdfToType { DataContext = viewmodel.SetTranslateOptionsViewModel }, "Translate options");
            }
        }

        /// <summary>
        /// Takes the dropped files of the supported types and the supported files inside dropped
        /// folders.
        /// </summary>
        private void FilesTranslate_Drop(object sender, DragEventArgs e)
        {
            FilesTranslateViewModel viewmodel = this.DataContext as FilesTranslateViewModel;
            if (viewmodel != null)
            {
                // Called before the drop data is read, so the view model is told of the drop even
                // when an error follows.
                viewmodel.BeforeHandleDropFileAction();
                try
                {
                    var dropped = (e.Data.GetData(DataFormats.FileDrop) as string[]) ?? new string[0];
                    // Entries are matched against the lowercased Path.GetExtension result, which
                    // keeps the leading dot, so each entry matches only in that lowercase dotted
                    // form.
                    var filters = LocalHelper.LocalHelper.TranslateFileFormats.Split(',');
                    // Folders are searched recursively once per extension, and Distinct drops a
                    // path that arrives both directly and through a dropped folder.
                    var files = dropped.Where(x => File.Exists(x) && filters.Contains(Path.GetExtension(x).ToLower()))
                        .Concat(dropped.Where(x => Directory.Exists(x)).SelectMany(x => filters.SelectMany(f => Directory.GetFiles(x, "*" + f, SearchOption.AllDirectories))))
                        .Distinct().ToList();
                    viewmodel.DropEndCommand.Execute(files);
                }
                catch (Exception ex)
                {
                    Lib.Log.Log.Error("Drop", ex);
                    viewmodel.DropErrorAction();
                }
            }
        }
    }

}
