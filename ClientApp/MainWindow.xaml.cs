/*
 * Each of the window's three click handlers opens one view: MemoriesAndFiles as a separate window
 * owned by this one, or the Linsence and Password views through LocalHelper.ShowInWindow under the
 * title given.
 */
using System.Windows;
using Client.Modules.Components.LocalHelper;
using Client.Modules.Components.Views;

namespace ClientApp
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Memories_Click(object sender, RoutedEventArgs e)
        {
            new MemoriesAndFiles { Owner = this }.Show();
        }

        private void Licence_Click(object sender, RoutedEventArgs e)
        {
            LocalHelper.ShowInWindow(new Linsence(), "Licence");
        }

        private void Password_Click(object sender, RoutedEventArgs e)
        {
            LocalHelper.ShowInWindow(new Password(), "Password");
        }
    }
}
