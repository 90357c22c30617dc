/*
 * Wires a find-and-replace panel to the shared CacheService through Rx subscriptions that are made
 * on Loaded and disposed on Unloaded. Each click on the next button stores the search box text as
 * FindText and broadcasts a NextFindVirtual message; each distinct change of the replace box is
 * stored as ReplaceText.
 */
using Client.Common.Base;
using Client.Service;
using Client.Service.StaticService;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// FindAndReplace.xaml 的交互逻辑
    /// </summary>
    public partial class FindAndReplace : UserControl
    {
        /// <summary>
        /// Subscription handles kept so the Unloaded handler can dispose them.
        /// </summary>
        IDisposable nextClickChanged;
        IDisposable findChanged;

        public FindAndReplace()
        {
            InitializeComponent();
            this.Loaded += FindReplace_Loaded;
            this.Unloaded += FindReplace_UnLoaded;
        }
        private void FindReplace_Loaded(object sender, RoutedEventArgs e)
        {
            // Throttle moves items off the UI thread, so ObserveOn with the context captured here
            // on the UI thread brings them back before the text boxes are read; the selected
            // IsPressed value is not used.
            nextClickChanged = Observable.FromEventPattern<RoutedEventArgs>(nextBtn, "Click")
                .Select(pattern => nextBtn.IsPressed)
                .Throttle(TimeSpan.FromMilliseconds(0))
                .ObserveOn(SynchronizationContext.Current)
                .Subscribe(T =>
                {
                    CacheService.Current.FindText = this.searchTB.Text;
                    MessageBase.Notify("NextFindVirtual", "");
                });

            // Mirrors the replacement text into the cache; DistinctUntilChanged skips repeats.
            findChanged = Observable.FromEventPattern<TextChangedEventArgs>(ReplaceText, "TextChanged")
                .Select(pattern => ReplaceText.Text)
                .Throttle(TimeSpan.FromMilliseconds(0))
                .DistinctUntilChanged()
                .ObserveOn(SynchronizationContext.Current)
                .Subscribe(T =>
                {
                    CacheService.Current.ReplaceText = this.ReplaceText.Text;
                });

        }
        private void FindReplace_UnLoaded(object sender, RoutedEventArgs e)
        {
            // Both subscriptions are released on unload; a later Loaded creates fresh ones.
            nextClickChanged?.Dispose();
            findChanged?.Dispose();
        }
    }
}
