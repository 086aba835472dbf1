/*
 * Registers the in-memory state store through its service collection extension. It checks that
 * IStateStore resolves to one shared instance that keeps a set value until its key is removed.
 */
using System;
using System.Text;
using Meldanix.StateStore.Abstractions;
using Meldanix.StateStore.InMemory.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Meldanix.Tests.Infrastructure
{
    public class StateStoreInMemoryTests
    {
        [Fact]
        public void RegisteredStoreKeepsAValueUntilItsKeyIsRemoved()
        {
            var provider = new ServiceCollection().AddLogging().AddInMemoryCache().BuildServiceProvider();
            var store = provider.GetRequiredService<IStateStore>();

            store.SetValue("doc:1", Encoding.UTF8.GetBytes("locked"), TimeSpan.FromMinutes(5));
            Assert.Same(store, provider.GetRequiredService<IStateStore>());
            // The value was set with a five-minute lifetime, so reading it at once still finds it,
            // and the async read sees what the synchronous set wrote.
            Assert.Equal("locked", Encoding.UTF8.GetString(store.GetValueAsync("doc:1").Result));

            store.RemoveKey("doc:1");
            Assert.Null(store.GetValue("doc:1"));
        }
    }
}
