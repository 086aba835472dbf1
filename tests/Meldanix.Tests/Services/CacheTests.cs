/*
 * Opens this thread's cache scope, stores one MemoryStream twice under the same key, and checks
 * the stream is still open and still returned; Destroy in finally closes the scope even when an
 * assertion fails.
 */
using System.IO;
using Meldanix.Services;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The service request cache (part 104): a scope of this thread, holding disposable items.
    /// </summary>
    public class CacheTests
    {
        [Fact]
        public void SettingAKeyToTheItemItHoldsKeepsTheItemAlive()
        {
            Cache.Create();
            try
            {
                var stream = new MemoryStream();
                Cache.Current.SetItem(typeof(CacheTests), "stream", stream);
                // Setting the key again to the same instance must not dispose that instance.
                Cache.Current.SetItem(typeof(CacheTests), "stream", stream);

                // A disposed MemoryStream reports CanRead as false, so true here means it is still
                // alive.
                Assert.True(stream.CanRead);
                Assert.Same(stream, Cache.Current.GetItem(typeof(CacheTests), "stream"));
            }
            finally
            {
                Cache.Destroy();
            }
        }
    }
}
