/*
 * Wraps a session's own cache and also keeps a per-session dictionary of module data.
 * GetModuleData gets that dictionary through GetItem under ModuleDataDictionary, offering a new
 * empty one as the default, and then reads or fills the requested key inside it.
 */
using System;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Enumerations;
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.Services;
using static Meldanix.ReportingDashboards.Core.Module;

namespace Meldanix.ReportingDashboards.Core.Services
{
    public class SessionCacheService : ISessionCacheService
    {
        public SessionCacheService()
        {
        }

        public bool AddItem(ICoreAbsSession source, CoreAbsCacheKey key, object value)
        {
            return source.Cache.AddItem(key, value);
        }

        /// <summary>
        /// Calls TryAddItem rather than a plain read, handing it defaultValue; whatever value comes
        /// back is cast to T, which throws InvalidCastException when the types don't match.
        /// </summary>
        public T GetItem<T>(ICoreAbsSession source, CoreAbsCacheKey key, object defaultValue)
        {
            object value;
            source.Cache.TryAddItem(key, defaultValue, out value);

            return (T)value;
        }

        public bool TryGetItem<T>(ICoreAbsSession source, CoreAbsCacheKey key, out T value)
        {
            return source.Cache.TryGetItem<T>(key, out value);
        }

        public object RemoveItem(ICoreAbsSession source, CoreAbsCacheKey key)
        {
            return source.Cache.RemoveItem(key, true);
        }

        public T GetModuleData<T>(ICoreAbsSession source, string key, Func<T> defaultValueInit = null)
        {
            var dictionary = GetItem<DisposableConcurrentDictionary<string, object>>(source, CoreAbsCacheKey.ModuleDataDictionary,
                                                                                     DisposableConcurrentDictionary<string, object>.CreateNew());

            object value;
            // Without a factory, a missing key returns default(T), which is null for reference
            // types and 0 for numbers, and nothing is added; with a factory, it supplies the value
            // for an absent key.
            if (defaultValueInit == null)
            {
                if (!dictionary.TryGetValue(key, out value))
                {
                    return default(T);
                }
            }
            else
            {
                value = dictionary.GetOrAdd(key, k => defaultValueInit());
            }
            return (T)value;
        }
    }
}
