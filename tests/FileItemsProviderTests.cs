/*
 * Checks that FileItemsProvider pages over the MFModel list it is given: the count is fixed when
 * the provider is made, while FetchRange reads the list itself.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Modules.Components.ItemsProvider;
using Client.Service.LocalService;
using Xunit;

namespace Client.Tests
{
    public class FileItemsProviderTests
    {
        [Fact]
        public void ServesPagesAndKeepsTheCountItWasMadeWith()
        {
            var items = Enumerable.Range(1, 5).Select(x => new MFModel { Name = "m" + x }).ToList();
            var provider = new FileItemsProvider(items);
            // Added after construction, so FetchCount still reports 5 while FetchRange(4, 10)
            // returns m6.
            items.Add(new MFModel { Name = "m6" });

            Assert.Equal(5, provider.FetchCount());
            // The start is zero-based, so index 2 is m3; a range running past the end is cut
            // short, and one starting past it is empty.
            Assert.Equal(new[] { "m3", "m4" }, provider.FetchRange(2, 2).Select(x => x.Name));
            Assert.Equal(new[] { "m5", "m6" }, provider.FetchRange(4, 10).Select(x => x.Name));
            Assert.Empty(provider.FetchRange(10, 2));
        }
    }
}
