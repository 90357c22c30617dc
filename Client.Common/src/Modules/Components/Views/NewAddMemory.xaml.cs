/*
 * Window that passes teardown to its view model: when it unloads and its DataContext is a
 * ViewModelBase, UnLoadedAction is called; any other data context gets nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Client.Common;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// NewAddMemory.xaml 的交互逻辑
    /// </summary>
    public partial class NewAddMemory : Window
    {
        public NewAddMemory()
        {
            InitializeComponent();
            this.Unloaded += NewAddMemory_Unloaded;
        }

        private void NewAddMemory_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is Client.Common.ViewModel.ViewModelBase vb)
            {
                vb.UnLoadedAction();
            }
        }
    }
}
