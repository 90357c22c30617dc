using Client.Modules.Components.Models;
using Client.Modules.Components.ViewModels;
using Client.Service;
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
        ScrollViewer ScrollViewer = null;

        double offset = 0;

        public FilesTranslate()
        {
            InitializeComponent();
            // The view model is created here rather than injected, so every instance of this view
            // gets its own list.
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
                var md = b.DataContext;
                var model = md as TranslateModel;
                if (model != null)
                {
                    FilesTranslateViewModel viewmodel = this.DataContext as FilesTranslateViewModel;
                    if (viewmodel != null)
                    {
                        // Unchecks every row whose StartFileType matches the clicked row's,
                        // compared by string form so enum or boxed values of different types still
                        // match.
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
            // Kept so the grid's scroll position can be reached later; stays null until the
            // template's ScrollViewer has loaded.
            ScrollViewer = sender as ScrollViewer;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            FilesTranslateViewModel viewmodel = this.DataContext as FilesTranslateViewModel;
            if (viewmodel != null)
            {
                // A non-numeric, negative-free but too large, or empty entry throws here, and the
                // empty catch turns that into doing nothing.
                try
                {
                    // Jumps to the row at the zero-based index typed in the find box; Skip then
                    // First throws when the index is past the end.
                    dg.ScrollIntoView(viewmodel.TranslateModels.Skip(int.Parse(find.Text)).First());
                }
                catch
                {

                }
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
        }
    }

}
