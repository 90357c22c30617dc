/*
 * Shows the type element only when the cached IsPDF or IsIMG flag is set, seeds tbsplitCount with
 * be.DefaultText, and puts the caret at the end of that box's text; the button click closes the
 * hosting window.
 */
using Client.Service.StaticService;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// SelectPdfToType.xaml 的交互逻辑
    /// </summary>
    public partial class SelectPdfToType : UserControl
    {
        public SelectPdfToType()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // GetWindow finds the enclosing window, so this closes whatever window hosts the
            // control.
            Window.GetWindow(this).Close();
        }

        private void Type_Loaded(object sender, RoutedEventArgs e)
        {
            if (!CacheService.Current.IsPDF && !CacheService.Current.IsIMG)
            {
                type.Visibility = Visibility.Collapsed;
            }
            else
            {
                type.Visibility = Visibility.Visible;
            }
            // The count box is refilled each time the type element loads.
            tbsplitCount.Text = be.DefaultText;
        }

        private void TbsplitCount_Loaded(object sender, RoutedEventArgs e)
        {
            tbsplitCount.Focus();
            // Placing the caret after the last character lets typing continue the seeded text
            // rather than insert before it.
            tbsplitCount.CaretIndex = tbsplitCount.Text.Length;
        }
    }
}
