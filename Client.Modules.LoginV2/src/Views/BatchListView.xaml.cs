/*
 * Code-behind for a bordered list of LocalTransModel batch entries whose layout depends on the
 * BatchLocation corner setting. While loaded, it listens for the ScrollToBatch message and scrolls
 * the list lb to the requested entry. Its ViewModelBase instance exists only to hold that
 * subscription and is told to unload when the control unloads. Changing BatchLocation rearranges
 * panels, alignment and the progress bar margin, and restyles the inner ScrollViewer;
 * ScrollViewer_Loaded applies the matching style when the ScrollViewer appears later. Its two
 * buttons post a CancelTranslate message through MessageBase with different payloads.
 */
using Client.Common;
using Client.Common.Base;
using Client.Common.ViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Client.Service.LocalService;
using System.ComponentModel;

namespace Client.Modules.LoginV2.Views
{
    /// <summary>
    /// BatchListView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchListView : Border
    {
        private ViewModelBase ModelBase { get; set; } = new ViewModelBase();

        public BatchListView()
        {
            this.InitializeComponent();
            // In the designer no Loaded or Unloaded handlers are wired, so the design surface
            // never subscribes to runtime messages.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            this.Loaded += BatchListView_Loaded;
            this.Unloaded += BatchListView_Unloaded;
        }

        private void BatchListView_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ModelBase.UnLoadedAction();
        }

        /// <summary>
        /// Subscribes on every Loaded and is paired with UnLoadedAction on Unloaded, so a control
        /// that is unloaded and loaded again subscribes again.
        /// </summary>
        private void BatchListView_Loaded(object sender, RoutedEventArgs e)
        {
            this.ModelBase.MessageReceive("ScrollToBatch", Arg => {
               // The page is 1-based: page 3 skips two entries and scrolls to the third. A page of
               // 0 or less scrolls to the first entry, and a page beyond the count makes First
               // throw. Nothing happens unless ItemsSource is an
               // ObservableCollection<LocalTransModel>.
               if(Arg is int page)
                {
                    if(this.lb.ItemsSource is ObservableCollection<LocalTransModel> collection)
                    {
                        this.lb.ScrollIntoView(collection.Skip(page - 1).First());
                    }
                }
            });
        }

        public BatchLocation BatchLocation
        {
            get { return (BatchLocation)GetValue(BatchLocationProperty); }
            set { SetValue(BatchLocationProperty, value); }
        }

        /// <summary>
        /// Defaults to BottomRight. WPF calls the callback only when the value changes, so the
        /// default value never passes through this switch.
        /// </summary>
        public static readonly DependencyProperty BatchLocationProperty =
             DependencyProperty.Register("BatchLocation",
             typeof(BatchLocation),
             typeof(BatchListView),
             new PropertyMetadata(BatchLocation.BottomRight, (s, e) => {
                 if (s is BatchListView listView)
                 {
                     if (e.NewValue is BatchLocation newBatchLocation)
                     {
                         if (e.NewValue != e.OldValue)
                         {
                             switch (newBatchLocation)
                             {
                                 // In both bottom layouts pb gets a 30-unit gap on the side
                                 // opposite the alignment, while TopLeft uses none. Left layouts
                                 // use ScrollViewerStyle2 and right layouts use ScrollViewerStyle.
                                 case BatchLocation.BottomLeft:
                                     {
                                         listView.sptop.Visibility = Visibility.Visible;
                                         listView.spbottom.Visibility = Visibility.Collapsed;
                                         listView.sp1.HorizontalAlignment = HorizontalAlignment.Left;
                                         listView.sp2.HorizontalAlignment = HorizontalAlignment.Left;
                                         listView.pb.Margin = new Thickness(0, 5, 30, 5);
                                         // ScrollViewer is null until ScrollViewer_Loaded has run;
                                         // in that case the style is applied there instead.
                                         if (listView.ScrollViewer != null)
                                         {
                                             listView.ScrollViewer.Style = listView.Resources["ScrollViewerStyle2"] as Style;
                                         }
                                         break;
                                     }
                                 case BatchLocation.BottomRight:
                                     {
                                         listView.sptop.Visibility = Visibility.Visible;
                                         listView.spbottom.Visibility = Visibility.Collapsed;
                                         listView.sp1.HorizontalAlignment = HorizontalAlignment.Right;
                                         listView.sp2.HorizontalAlignment = HorizontalAlignment.Right;
                                         listView.pb.Margin = new Thickness(30, 5, 0, 5);
                                         if (listView.ScrollViewer != null)
                                         {
                                             listView.ScrollViewer.Style = listView.Resources["ScrollViewerStyle"] as Style;
                                         }
                                         break;
                                     }
                                 case BatchLocation.TopLeft:
                                     {
                                         listView.sptop.Visibility = Visibility.Visible;
                                         listView.spbottom.Visibility = Visibility.Collapsed;
                                         listView.sp1.HorizontalAlignment = HorizontalAlignment.Left;
                                         listView.sp2.HorizontalAlignment = HorizontalAlignment.Left;
                                         listView.pb.Margin = new Thickness(0, 5, 0, 5);
                                         if (listView.ScrollViewer != null)
                                         {
                                             listView.ScrollViewer.Style = listView.Resources["ScrollViewerStyle2"] as Style;
                                         }
                                         break;
                                     }
                                 // TopRight alone swaps sptop for spbottom and splits the
                                 // alignments. It leaves pb's margin as the previous layout set
                                 // it.
                                 case BatchLocation.TopRight:
                                     {
                                         listView.sptop.Visibility = Visibility.Collapsed;
                                         listView.spbottom.Visibility = Visibility.Visible;
                                         listView.sp1.HorizontalAlignment = HorizontalAlignment.Left;
                                         listView.sp2.HorizontalAlignment = HorizontalAlignment.Right;
                                         if (listView.ScrollViewer != null)
                                         {
                                             listView.ScrollViewer.Style = listView.Resources["ScrollViewerStyle"] as Style;
                                         }
                                         break;
                                     }
                             }
                         }
                     }

                 }
             }));

        /// <summary>
        /// Posts CancelTranslate with an empty string through Notify.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MessageBase.Notify("CancelTranslate", "");
        }

        /// <summary>
        /// Posts the same message name through NotifyObject with true, so the two buttons differ in
        /// both payload and MessageBase call.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            MessageBase.NotifyObject("CancelTranslate", true);
        }

        private ScrollViewer ScrollViewer { get; set; }

        /// <summary>
        /// Stores the ScrollViewer so later BatchLocation changes can restyle it, and applies the
        /// style for the current location now. Any unlisted value falls through to
        /// ScrollViewerStyle.
        /// </summary>
        private void ScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            this.ScrollViewer = sender as ScrollViewer;
            switch (this.BatchLocation)
            {
                case BatchLocation.BottomLeft:
                case BatchLocation.TopLeft:
                    {
                        this.ScrollViewer.Style = this.Resources["ScrollViewerStyle2"] as Style;
                        break;
                    }
                case BatchLocation.BottomRight:
                case BatchLocation.TopRight:                
                default:
                    {
                        this.ScrollViewer.Style = this.Resources["ScrollViewerStyle"] as Style;
                        break;
                    }
            }
        }
    }
}
