/*
 * Exposes a file-extension filter as a string-array dependency property, while the selection
 * itself lives in a FileTypeFilterViewModel that the constructor installs as DataContext. The
 * submenu-closed, combo selection-changed and drop-down-closed handlers each copy the view model's
 * current SelectedFileExtessions into that property, so bindings on the control see the latest
 * choice.
 */
using Client.Modules.Components.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// FileTypeFilter.xaml 的交互逻辑
    /// </summary>
    public partial class FileTypeFilter : Border
    {
        /// <summary>
        /// Stays null until one of the handlers below first copies a value in; the change callback
        /// does nothing.
        /// </summary>
        public static readonly DependencyProperty SelectedFileExtessionsProperty = DependencyProperty.Register(
          "SelectedFileExtessions",
          typeof(string[]),
          typeof(FileTypeFilter),
         new PropertyMetadata(null, (s, E) =>
         {

         })
       );
        public string[] SelectedFileExtessions
        {
            get { return (string[])this.GetValue(SelectedFileExtessionsProperty); }
            set
            {
                this.SetValue(SelectedFileExtessionsProperty, value);
            }
        }

        public FileTypeFilter()
        {
            InitializeComponent();
            // The handlers below cast DataContext back to this type and skip the copy if it has
            // been replaced by something else.
            this.DataContext = new FileTypeFilterViewModel();
        }

        private void MenuItem_SubmenuClosed(object sender, RoutedEventArgs e)
        {
            FileTypeFilterViewModel viewmodel = this.DataContext as FileTypeFilterViewModel;
            if (viewmodel != null)
            {
                SelectedFileExtessions = viewmodel.SelectedFileExtessions;
            }
        }

        private void Cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FileTypeFilterViewModel viewmodel = this.DataContext as FileTypeFilterViewModel;
            if (viewmodel != null)
            {
                SelectedFileExtessions = viewmodel.SelectedFileExtessions;
            }
        }

        private void CB_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Cb_DropDownClosed(object sender, EventArgs e)
        {
            FileTypeFilterViewModel viewmodel = this.DataContext as FileTypeFilterViewModel;
            if (viewmodel != null)
            {
                SelectedFileExtessions = viewmodel.SelectedFileExtessions;
            }
        }
    }
}
