/*
 * Code-behind for a dialog that, once its OK button has loaded, invalidates layout and rendering
 * and then moves keyboard focus into the oldPass box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// Password.xaml 的交互逻辑
    /// </summary>
    public partial class Password : UserControl
    {
        public Password()
        {
            InitializeComponent();
        }

        private void okBtn_Loaded(object sender, RoutedEventArgs e)
        {
            this.InvalidateMeasure();//重新计算时候元素的大小。
            this.InvalidateArrange();//调整控件显示的区域，使用与控件的Render大小一样。
            this.InvalidateVisual();//指定ui元素应重新绘制。

            // Focus is queued at Render priority so it runs after the work already pending at
            // higher priority, such as the layout just invalidated; both keyboard and logical
            // focus are set.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, new Action(() =>
            {
                System.Windows.Input.Keyboard.Focus(oldPass);
                oldPass.Focus();
            }));
        }
    }
}
