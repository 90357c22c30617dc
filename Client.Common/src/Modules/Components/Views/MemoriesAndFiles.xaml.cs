/*
 * A window that shows the memories list, creates and binds its view model, and calls that view
 * model's UnLoadedAction once it closes.
 */
using Client.Modules.Components.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// The memories and translated files of the chosen dates.
    /// </summary>
    public partial class MemoriesAndFiles : Window
    {
        public MemoriesAndFiles()
        {
            InitializeComponent();
            var viewmodel = new MemoriesAndFilesViewModel();
            this.DataContext = viewmodel;
            this.Closed += (s, e) => viewmodel.UnLoadedAction();
        }

        private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps a new selection in view, such as one moved by a find; a cleared selection is
            // ignored.
            if (list.SelectedItem != null)
            {
                list.ScrollIntoView(list.SelectedItem);
            }
        }
    }
}
