/*
 * Shows the licence text in a rich text box by loading, on Loaded, an embedded XAML package chosen
 * by CacheService.SepicalLang: exactly "zh-CN" gets the Chinese document and any other value gets
 * the English one.
 */
using Client.Common;
using Client.Service;
using Client.Service.StaticService;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// Linsence.xaml 的交互逻辑
    /// </summary>
    public partial class Linsence : UserControl
    {
        public Linsence()
        {
            this.InitializeComponent();


            this.Loaded += Linsence_Loaded;

        }

        private void Linsence_Loaded(object sender, RoutedEventArgs e)
        {
            Uri uri = null;

            if (CacheService.Current.SepicalLang == "zh-CN")
            {
                uri = new Uri("/Client.Common;component/License/zh-CN.xaml", UriKind.RelativeOrAbsolute);
            }
            else
            {
                uri = new Uri("/Client.Common;component/License/en-US.xaml", UriKind.RelativeOrAbsolute);
            }

            // The range spans the whole document, so loading replaces all existing content.
            TextRange richText = new TextRange(this.rich.Document.ContentStart, this.rich.Document.ContentEnd);
            var stream = Application.GetResourceStream(uri);
            richText.Load(stream.Stream, DataFormats.XamlPackage);

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes the whole hosting window, not just this control.
            Window.GetWindow(this).Close();
        }
        /// <summary>
        /// Starts the text box's content scrolled to the top.
        /// </summary>
        private void PART_ContentHost_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as ScrollViewer).ScrollToTop();
        }
    }
}
