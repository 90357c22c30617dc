using System.Collections.Generic;

namespace Client.Common.Base
{
    /// <summary>
    /// Serves a list by pages: its count and a range of it.
    /// </summary>
    public interface IItemsProvider<T>
    {
        int FetchCount();

        IList<T> FetchRange(int startIndex, int count);
    }
}
