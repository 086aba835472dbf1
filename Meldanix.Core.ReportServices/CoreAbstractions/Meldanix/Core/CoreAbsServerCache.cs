/*
 * Wraps a data source's core ServerCache so reporting code can use CoreAbsCacheKey values. Each
 * method converts the key and calls the same ServerCache method, returning its result unchanged.
 */
using System;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Enumerations;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	public class CoreAbsServerCache : ICoreAbsServerCache
	{
		private readonly ServerCache _serverCache;

		public CoreAbsServerCache(ServerCache cache)
		{
			_serverCache = cache;
		}

		public bool AddItem(CoreAbsCacheKey key, object value)
		{
			return _serverCache.AddItem(ConvertToCacheKey(key), value);
		}

		public bool TryAddItem(CoreAbsCacheKey key, object value, out object existingValue)
		{
			return _serverCache.TryAddItem(ConvertToCacheKey(key), value, out existingValue);
		}

		public bool TryAddItem<T> (CoreAbsCacheKey key, Func<T> value, out T existingValue)
		{
			return _serverCache.TryAddItem(ConvertToCacheKey(key), value, out existingValue);
		}

		public bool TryGetItem<T>(CoreAbsCacheKey key, out T value)
		{
			return _serverCache.TryGetItem(ConvertToCacheKey(key), out value);
		}

		public object RemoveItem(CoreAbsCacheKey key, bool shouldDispose = true)
		{
			return _serverCache.RemoveItem(ConvertToCacheKey(key), shouldDispose);
		}

		private CacheKey ConvertToCacheKey(CoreAbsCacheKey key)
		{
			// The conversion goes by numeric value, not by name: the abstract key is read as a
			// long and cast to CacheKey. Both enums therefore need the same number for each key,
			// or a lookup will reach a different entry.
			return (CacheKey)Convert.ToInt64(key);
		}
	}
}
