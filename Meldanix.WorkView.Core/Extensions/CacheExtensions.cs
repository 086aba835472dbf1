/*
 * Clears a user's user-defined cache collections one key at a time, calling
 * ClearUserDefinedCollection for each key in the given sequence.
 */
using System.Collections.Generic;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core.Extensions
{
    internal static class CacheExtensions
    {
        public static void ClearCache(this IUserDefinedCache cache, long userNum, IEnumerable<string> cacheKeys)
        {
            foreach (string key in cacheKeys)
            {
                cache.ClearUserDefinedCollection(userNum, key);
            }
        }
    }
}
