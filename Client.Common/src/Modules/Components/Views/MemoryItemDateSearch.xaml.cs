using Client.Common;
using Client.Common.Base;
using Client.Modules.Components.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Client.Modules.Components.Views
{
    /// <summary>
    /// MemoryItemDateSearch.xaml 的交互逻辑
    /// </summary>
    public partial class MemoryItemDateSearch : Border
    {
        public MemoryItemDateSearch()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The calendar is made unclickable until the delayed action re-enables it 0.2 seconds
        /// later, so a second pick cannot land mid-update.
        /// </summary>
        private void calDateFrom_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as Calendar).IsHitTestVisible = false;
            MemoriesAndFilesViewModel datacontext = this.DataContext as MemoriesAndFilesViewModel;
            Calendar cal = sender as Calendar;
            // A start date after the current end date, or a cleared selection, is rejected: the
            // view model keeps its old start and the check is toggled off then on.
            if (cal.SelectedDate == null || cal.SelectedDate > datacontext.MemoryItemDateTo.Value)
            {
                // Setting false before true makes the checked state actually change, so anything
                // reacting to IsChecked fires even if it was already checked.
                this.CalCheck.IsChecked = false;
                this.CalCheck.IsChecked = true;
            }
            else
            {
                this.CalCheck.IsChecked = false;
                datacontext.MemoryItemDateFrom = cal.SelectedDate.Value;

            }
            //延时使用下拉框
            PrismAsyncHelper.DelayAction(() =>
            {                
                (sender as Calendar).IsHitTestVisible = true;
            }, 0.2);
        }

        /// <summary>
        /// Mirror of the start handler: an end date before the current start, or a cleared
        /// selection, is rejected and the view model keeps its old end.
        /// </summary>
        private void calDateTo_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            (sender as Calendar).IsHitTestVisible = false;
            MemoriesAndFilesViewModel datacontext = this.DataContext as MemoriesAndFilesViewModel;
            Calendar cal = sender as Calendar;
            if (cal.SelectedDate == null || datacontext.MemoryItemDateFrom.Value > cal.SelectedDate)
            {
                this.CalCheck.IsChecked = false;

                this.CalCheck.IsChecked = true;
            }
            else
            {
                this.CalCheck.IsChecked = false;

                datacontext.MemoryItemDateTo = cal.SelectedDate.Value;
            }
            //延时使用下拉框
            PrismAsyncHelper.DelayAction(() =>
            {                
                (sender as Calendar).IsHitTestVisible = true;
            }, 0.2);
        }
    }
}
