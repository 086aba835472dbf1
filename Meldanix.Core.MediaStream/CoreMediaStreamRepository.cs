using System;
using System.Collections.Concurrent;

namespace Meldanix.Core.MediaStream
{
    /// <summary>
    /// Supplies per-host stream keys for one data source, caching each generated key.
    /// </summary>
    public sealed class CoreMediaStreamRepository: Common.Core.MediaStream.MediaStreamRepositoryBase
    {
        private readonly string _dataSourceName;

        public CoreMediaStreamRepository(string dataSourceName)
        {
            // An empty data source name would key the collection cache ambiguously, so it is
            // rejected at construction.
            Common.Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
            _dataSourceName = dataSourceName;
        }

        protected override string GetKeyCore(string host)
        {
            // Null, empty and whitespace-only hosts all share the single empty-string key entry.
            if (string.IsNullOrWhiteSpace(host))
                host = string.Empty;

            // This has the advantage of being identical to our current Flowplayer code, as well as saving us the time it takes to hash the input each time we do this.
            // Since this is looked up on a per-Stream basis, this could potentially have to be ran many times for large, distributed stream requests.
            var keys = CoreUtility.GetDatasourceCollection<KeyCache>(_dataSourceName,
                dsn => new KeyCache(), CacheKey.MediaStreamFlowplayerKeys);
            return keys.GetKeyForHost(host);
        }

        /// <summary>
        /// Host-to-key map. The comparison ignores case, so "Example" and "EXAMPLE" get the same
        /// key.
        /// </summary>
        private sealed class KeyCache
        {
            private readonly ConcurrentDictionary<string, string> hostToKeyCache = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            internal string GetKeyForHost(string host)
            {
                // Under a race GenerateKey may run more than once for a host, but only one result
                // is stored and returned.
                return hostToKeyCache.GetOrAdd(host, hostParameter => GenerateKey(hostParameter));
            }
        }
    }
}
