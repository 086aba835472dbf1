/*
 * Forwards each cache operation for a named data source to the cache that the core data source
 * returns for that name, looked up again on every call. GetModuleData builds on GetItem to keep
 * one dictionary of module values per source under a fixed cache key, filling entries lazily.
 */
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Enumerations;
using Meldanix.ReportingDashboards.Services;
using System;
using System.Collections.Concurrent;
using System.Dynamic;

namespace Meldanix.ReportingDashboards.Core.Services
{
	/// <summary>
	/// A default implementationb of the i data source cache service that integrates into cache params defined elsewhere
	/// </summary>
	public class DataSourceCacheService : IDataSourceCacheService, ICacheService<string>
	{
		private ICoreAbsDataSource _coreDataSource;

		public DataSourceCacheService(
			ICoreAbsDataSource coreDataSource)
		{
			_coreDataSource = coreDataSource;
		}

		public bool AddItem(string source, CoreAbsCacheKey key, object value)
		{
			return _coreDataSource.GetCache(source).AddItem(key, value);
		}

		/// <summary>
		/// TryAddItem stores defaultValue only when the key is absent and returns the stored value
		/// through result, so the first caller's default wins. The cast to T throws if the stored
		/// value has another type.
		/// </summary>
		public T GetItem<T>(string source, CoreAbsCacheKey key, object defaultValue)
		{
			object result;

			_coreDataSource.GetCache(source).TryAddItem(key, defaultValue, out result);

			return (T)result;
		}

		public bool TryGetItem<T>(string source, CoreAbsCacheKey key, out T value)
		{
			return _coreDataSource.GetCache(source).TryGetItem(key, out value);
		}

		public object RemoveItem(string source, CoreAbsCacheKey key)
		{
			return _coreDataSource.GetCache(source).RemoveItem(key, true);
		}

		public T GetModuleData<T>(string source, string key, Func<T> defaultValueInit = null)
		{
			// CreateNew runs on every call, even when the dictionary already exists.
			var modData = GetItem<Module.DisposableConcurrentDictionary<string, Object>>(source, CoreAbsCacheKey.ModuleDataCache_Cache9009_FirstAvailableCacheKey, Module.DisposableConcurrentDictionary<string, Object>.CreateNew());

			object result;

			if (defaultValueInit == null)
			{
				// With no initializer, a missing key yields the default value of T.
				if (!modData.TryGetValue(key, out result))
				{
					result = default(T);
				}
			}
			else
			{
				// The initializer runs only for a missing key; later calls return the stored
				// value.
				result = modData.GetOrAdd(key, (k) => defaultValueInit());
			}			

			return (T)result;
		}
	}
}
