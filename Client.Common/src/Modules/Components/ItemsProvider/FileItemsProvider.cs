/*
 * Pages over an in-memory list of MFModel items for an IItemsProvider consumer, giving a count and
 * returning slices of the list.
 */
using Client.Common.Base;
using Client.Service.LocalService;
using System.Collections.Generic;
using System.Linq;

namespace Client.Modules.Components.ItemsProvider
{
    public class FileItemsProvider : IItemsProvider<MFModel>
    {
        /// <summary>
        /// Captured once in the constructor, so items added to or removed from the list later are
        /// not reflected by FetchCount.
        /// </summary>
        private readonly int _count;
        IList<MFModel> SourceLists;
        public FileItemsProvider(IList<MFModel> sourceLists)
        {
            _count = sourceLists.Count;
            SourceLists = sourceLists;
        }

        public int FetchCount()
        {
            return _count;
        }

        public IList<MFModel> FetchRange(int startIndex, int count)
        {
            return SourceLists.Skip(startIndex).Take(count).ToList();
        }
    }
}
