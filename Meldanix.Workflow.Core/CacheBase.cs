/*
 * Gives derived caches a shared default policy for System.Runtime.Caching entries.
 */
using System;
using System.Runtime.Caching;

namespace Meldanix.Workflow.Core
{
    internal class CacheBase
    {
        protected CacheBase() { }

        protected CacheItemPolicy CreateDefaultCacheItemPolicy()
        {
            return new CacheItemPolicy()
            {
                Priority = CacheItemPriority.NotRemovable,
                RemovedCallback = delegate (CacheEntryRemovedArguments args)
                {
                    // Disposes only on explicit removal; expired or otherwise dropped entries keep
                    // their values undisposed, and NotRemovable above keeps memory trimming from
                    // evicting them.
                    if (args.RemovedReason == CacheEntryRemovedReason.Removed)
                    {
                        (args.CacheItem.Value as IDisposable)?.Dispose();
                    }
                }
            };
        }
    }
}
