/*
 * Code-behind for a file details panel whose two click handlers open a file item through
 * LocalClientService. Each handler reads the FileInfoVModel from the clicked element's own
 * DataContext, so it works for buttons inside item templates, and passes its FileNameComplete,
 * with true from OpenDirClick and false from OpenFileClick.
 */
using Client.Service.WcfService;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// NewFileMenuDetails.xaml 的交互逻辑
    /// </summary>
    public partial class NewFileMenuDetails : UserControl
    {
        public NewFileMenuDetails()
        {
            InitializeComponent();
        }

        private void OpenDirClick(object sender, RoutedEventArgs e)
        {
            // Clicks from elements without a FileInfoVModel data context are ignored.
            if (sender is FrameworkElement sd)
            {
                if (sd.DataContext is Client.MapModels.FileInfoVModel c)
                {
                    LocalClientService.OpenTransletedFile(c.FileNameComplete, true);
                }
            }
        }
        private void OpenFileClick(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement sd)
            {
                if (sd.DataContext is Client.MapModels.FileInfoVModel c)
                {
                    LocalClientService.OpenTransletedFile(c.FileNameComplete, false);
                }
            }
        }
    }
}
