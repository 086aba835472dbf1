/*
 * Implements the state store's storage hooks on top of an in-process memory cache. Each override
 * hands its key straight to a MemoryDistributedCache that the constructor builds for this
 * instance, so values live only in this process and are not shared between store instances. Writes
 * use sliding expiration, so each read of a key pushes its expiry back.
 */
using Meldanix.StateStore.Abstractions;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.StateStore.InMemory
{
    public class StateStoreInMemory : StateStoreBase
    {
        private readonly IDistributedCache _cache;
        private readonly ConcurrentDictionary<string, ISet<byte[]>> _keySet = new ConcurrentDictionary<string, ISet<byte[]>>();

        public StateStoreInMemory(ILogger<StateStoreInMemory> logger, IOptions<StateStoreInMemoryOptions> options)
            : base(logger, options)
        {
            // Built here with default cache options rather than taken from dependency injection,
            // so the cache lives exactly as long as this store.
            _cache = new MemoryDistributedCache(Microsoft.Extensions.Options.Options.Create(
                new MemoryDistributedCacheOptions()));
        }

        protected override bool SetValueImplementation(string key, byte[] data, TimeSpan slidingExpiration)
        {
            // Returns true in every case, since the cache's Set gives no result to report.
            _cache.Set(key, data, new DistributedCacheEntryOptions().SetSlidingExpiration(slidingExpiration));
            return true;
        }

        protected override async Task<bool> SetValueAsyncImplementation(string key, byte[] data, TimeSpan slidingExpiration)
        {
            await _cache.SetAsync(key, data, new DistributedCacheEntryOptions().SetSlidingExpiration(slidingExpiration));
            return true;
        }

        /// <summary>
        /// Yields null when the key is missing or has expired.
        /// </summary>
        protected override byte[] GetValueImplementation(string key)
            => _cache.Get(key);

        protected override async Task<byte[]> GetValueAsyncImplementation(string key)
            => await _cache.GetAsync(key);

        protected override bool RemoveKeyImplementation(string key)
        {
            _cache.Remove(key);
            return true;
        }

        protected override async Task<bool> RemoveKeyAsyncImplementation(string key)
        {
            await _cache.RemoveAsync(key);
            return true;
        }
    }
}
