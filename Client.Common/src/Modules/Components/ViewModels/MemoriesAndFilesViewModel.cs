/*
 * Lists the memories and translated files whose save date falls in a date range, and moves the
 * selection when a find is requested. Changing either date reloads the whole list and replaces
 * MemoryItems with a new collection. The add command hands Load to the add-memory helper. The find
 * handler reads the shared find text from CacheService.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Client.Common.ViewModel;
using Client.Modules.Components.ItemsProvider;
using Client.Service.LocalService;
using Client.Service.StaticService;
using Client.Service.WcfService;

namespace Client.Modules.Components.ViewModels
{
    /// <summary>
    /// The memories and translated files saved between two dates.
    /// </summary>
    public class MemoriesAndFilesViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts 30 days back. GetMemories compares only the date parts, so anything saved on that
        /// day, at any hour, is included, along with today.
        /// </summary>
        DateTime? _MemoryItemDateFrom = DateTime.Today.AddDays(-30);
        public DateTime? MemoryItemDateFrom
        {
            get { return _MemoryItemDateFrom; }
            set { _MemoryItemDateFrom = value; RaisePropertyChanged(nameof(MemoryItemDateFrom)); Load(); }
        }

        DateTime? _MemoryItemDateTo = DateTime.Today;
        public DateTime? MemoryItemDateTo
        {
            get { return _MemoryItemDateTo; }
            set { _MemoryItemDateTo = value; RaisePropertyChanged(nameof(MemoryItemDateTo)); Load(); }
        }

        ObservableCollection<MFModel> _MemoryItems;
        public ObservableCollection<MFModel> MemoryItems
        {
            get { return _MemoryItems; }
            set { _MemoryItems = value; RaisePropertyChanged(nameof(MemoryItems)); }
        }

        MFModel _SelectedItem;
        public MFModel SelectedItem
        {
            get { return _SelectedItem; }
            set { _SelectedItem = value; RaisePropertyChanged(nameof(SelectedItem)); }
        }

        public ICommand AddCommand { get; set; }

        LocalClientService LocalClientService = new LocalClientService();

        public MemoriesAndFilesViewModel()
        {
            InitCommands();
            Load();
            // Next in the find box selects the next item whose name holds the find text.
            MessageReceive("NextFindVirtual", arg =>
            {
                var text = CacheService.Current.FindText ?? string.Empty;
                // IndexOf gives -1 when nothing is selected or the selection was dropped by a
                // reload, so the search then starts at the first item.
                var start = MemoryItems.IndexOf(SelectedItem) + 1;
                // The rotated sequence wraps around: with 5 items and index 2 selected, it checks
                // 3, 4, 0, 1 and finally 2 itself. No match keeps the current selection. An empty
                // find text matches the next item that has a name.
                SelectedItem = MemoryItems.Skip(start).Concat(MemoryItems.Take(start)).FirstOrDefault(x => x.Name != null && x.Name.Contains(text)) ?? SelectedItem;
            });
        }

        public void InitCommands()
        {
            AddCommand = new RelayCommand(() =>
            {
                LocalHelper.LocalHelper.ShowAddMemory(Load, null);
            });
        }

        private void Load()
        {
            var provider = new FileItemsProvider(LocalClientService.GetMemories(MemoryItemDateFrom.Value, MemoryItemDateTo.Value));
            // Asks for the range from 0 with the length FetchCount reports, so the whole date
            // range is loaded in one go.
            MemoryItems = new ObservableCollection<MFModel>(provider.FetchRange(0, provider.FetchCount()));
        }
    }
}
