/*
 * Keeps per-data-source copies of WorkView metadata lists, association maps and global variables
 * in the server cache that Globals.GetCache returns for the data source name. Nearly every getter
 * hands a loader lambda to GetCachedItem or GetAssociationMap. Those find or create a CacheMap
 * under WorkViewDataSourceCacheKey and run the loader only when the key is absent, using
 * double-checked locking on per-key lock objects. Many loaders also group the loaded list by a
 * parent ID and store that grouping under a second key. The per-parent getters read it through
 * GetDependentCollection, calling the full-list getter first when the grouping is missing. Global
 * variables live in a Hashtable held in a separate CacheMap, so ClearWorkViewCache leaves them in
 * place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Serves both the public and the private data-source cache interfaces; the two cache keys it
	/// stores under, WorkViewDataSourceCacheKey and WVDataSourceGlobalVariableCacheKey, come from
	/// the WorkViewCacheKey base.
	/// </summary>
	internal class DataSourceCache : WorkViewCacheKey, IDataSourceCache, IDataSourceCachePrivate
	{

		/// <summary>
		/// Static, so one object is shared by every instance and every data source: creating the
		/// WorkView map for any data source waits on this single lock. It is taken only while that
		/// map is missing, so steady-state reads never touch it.
		/// </summary>
		private static readonly object _lockSyncObject = new object();

		/// <summary>
		/// Selects the server cache through the Cache property and is the argument every loader
		/// receives.
		/// </summary>
		private readonly string _dataSourceName;
		private readonly IDataAccessFacade _dataAccessFacade;
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IReportProcessorFactory _reportProcessorFactory;
		private readonly Meldanix.Providers.ILocalizedConfigItemProvider _localizedConfigItemProvider;
		private readonly ICoreAbsStrings _coreAbsStrings;

		/// <summary>
		/// Per instance, it hands out a lock object for each key string. Loads for different keys
		/// can run in parallel while loads for the same key wait on each other. The lock objects
		/// are not shared with any other DataSourceCache instance.
		/// </summary>
		private readonly LockObjectManager _lockObjectManager = new LockObjectManager();

		public DataSourceCache(string dataSourceName,
			IDataAccessFacade dataAccessFacade,
			IDataObjectHelper dataObjectHelper,
			Meldanix.Providers.IDataSourceProvider dataSourceProvider,
			IReportProcessorFactory reportProcessorFactory,
			Meldanix.Providers.ILocalizedConfigItemProvider localizedConfigItemProvider,
			ICoreAbsStrings coreAbsStrings)
		{
			// All arguments are checked before any field is set, so an instance never exists with
			// a null dependency or a blank data source name.
			Meldanix.Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			Meldanix.Common.Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));
			Meldanix.Common.Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			Meldanix.Common.Guard.VerifyArgumentNotNull(dataSourceProvider, nameof(dataSourceProvider));
			Meldanix.Common.Guard.VerifyArgumentNotNull(reportProcessorFactory, nameof(reportProcessorFactory));
			Meldanix.Common.Guard.VerifyArgumentNotNull(localizedConfigItemProvider, nameof(localizedConfigItemProvider));
			Meldanix.Common.Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));

			_dataSourceName = dataSourceName;
			_dataAccessFacade = dataAccessFacade;
			_dataObjectHelper = dataObjectHelper;
			_reportProcessorFactory = reportProcessorFactory;
			_localizedConfigItemProvider = localizedConfigItemProvider;
			_coreAbsStrings = coreAbsStrings;
		}

		/// <summary>
		/// Looked up on every access instead of being stored, so each use goes through
		/// Globals.GetCache with this instance's data source name.
		/// </summary>
		private Meldanix.Core.ServerCache Cache
		{
			get
			{
				return Meldanix.Core.Globals.GetCache(DataSourceName);
			}
		}

		public string DataSourceName
		{
			get { return _dataSourceName; }
		}

		private Meldanix.WorkView.Data.IMetadataListDataAccess MetadataListDataAccess
		{
			get { return _dataAccessFacade.MetadataListDataAccess; }
		}

		/// <summary>
		/// Uses the same default key that GetCachedItem builds when no useCacheKey is given. For
		/// example, RemoveItem&lt;ICoreObjectList&lt;IClass&gt;&gt;() evicts what GetClasses
		/// cached. Items stored under explicit keys, and the dependent maps built beside a list,
		/// need RemoveItemByKey.
		/// </summary>
		public void RemoveItem<T>()
			where T : class
		{
			RemoveItemByKey(typeof(T).ToString());
		}

		public void RemoveItemByKey(string keyName)
		{
			// Goes through GetWorkViewDataSourceMap, so removing from an absent map first creates
			// an empty one.
			GetWorkViewDataSourceMap().Remove(keyName);
		}

		public void ClearWorkViewCache()
		{
			// Drops the whole WorkView map for this data source. The next getter call builds a
			// fresh empty map and reloads on demand. The global variable map sits under a
			// different key and is not affected.
			Cache.RemoveItem<Meldanix.Core.CacheMap>(WorkViewDataSourceCacheKey, true);
		}

		internal Meldanix.Core.CacheMap GetWorkViewDataSourceMap()
		{
			Meldanix.Core.CacheMap cacheMap = null;
			// The unlocked check is the fast path. The second check inside the lock ensures that,
			// when two threads both miss, only the first creates and adds the map and the second
			// picks up that same map.
			if (!Cache.TryGetItem(WorkViewDataSourceCacheKey, out cacheMap))
			{
				lock (_lockSyncObject)
				{
					if (!Cache.TryGetItem(WorkViewDataSourceCacheKey, out cacheMap))
					{
						cacheMap = new Meldanix.Core.CacheMap();
						Cache.AddItem(WorkViewDataSourceCacheKey, cacheMap);
					}
				}
			}
			return cacheMap;
		}

		/// <summary>
		/// Returns the cached object for the key or, on a miss, runs loader with the data source
		/// name and stores the result. Almost every list getter below relies on it.
		/// </summary>
		public T GetCachedItem<T>(Func<string, T> loader, string useCacheKey = null) where T : class
		{
			Meldanix.Core.CacheMap cacheMap = GetWorkViewDataSourceMap();
			// Without useCacheKey the key is the CLR name of T, generic arguments included.
			// ICoreObjectList<IFilter> and ICoreObjectList<IClass> therefore get different keys,
			// but two getters returning the same T without explicit keys would share one entry.
			var cacheKey = useCacheKey ?? typeof(T).ToString();
			T obj = default(T);
			if (!cacheMap.TryGetValue(cacheKey, out obj))
			{
				// Only threads missing the same key serialize here. The loader runs while this
				// lock is held, so a loader that calls another getter takes that getter's key lock
				// inside this one.
				lock (_lockObjectManager.GetLockObjectForCacheKey(cacheKey))
				{
					if (!cacheMap.TryGetValue(cacheKey, out obj))
					{
						// If the loader throws, the exception propagates and nothing is stored, so
						// the next call tries the load again.
						obj = loader(_dataSourceName);

						// Stored only after the loader returns, so other threads never see a
						// half-built list under this key.
						cacheMap.TryAdd(cacheKey, obj);
					}
				}
			}
			return obj;
		}

		/// <summary>
		/// Static, so it needs no instance: it looks up the server cache for any data source name.
		/// When that data source has no WorkView map it returns null without creating one;
		/// otherwise it removes the entry under the same default or explicit key GetCachedItem uses
		/// and returns it cast to T.
		/// </summary>
		public static T RemoveCachedItem<T>(string datasourceName, string useCacheKey = null) where T : class
		{
			Meldanix.Core.ServerCache cache = Meldanix.Core.Globals.GetCache(datasourceName);
			Meldanix.Core.CacheMap cacheMap = null;
			if (cache.TryGetItem(WorkViewDataSourceCacheKey, out cacheMap))
			{
				object removedItem;
				cacheMap.TryRemove(useCacheKey ?? typeof(T).ToString(), out removedItem);
				return (T)removedItem;
			}
			return null;
		}

		/// <summary>
		/// Throws rather than returning null, so a stored null value behaves like a missing key.
		/// The check is repeated under the Hashtable's SyncRoot before throwing.
		/// </summary>
		public object GetGlobalVariable(string key)
		{
			Hashtable hashtable = getHashtable("Workview_Global_Variable_Cache");
			object obj = hashtable[key];
			if (obj == null)
			{
				lock (hashtable.SyncRoot)
				{
					obj = hashtable[key];
					if (obj == null)
					{
						throw new Exception("Failed to get property from the Global cache.");
					}
				}
			}
			return obj;
		}

		/// <summary>
		/// Checks for the key first, then delegates to GetGlobalVariable. A key that is present
		/// with a null value therefore makes this method throw instead of returning false.
		/// </summary>
		public bool TryGetGlobalVariable(string key, out object value)
		{
			value = null;
			if (getHashtable("Workview_Global_Variable_Cache").ContainsKey(key))
			{
				value = GetGlobalVariable(key);
				return true;
			}
			return false;
		}

		/// <summary>
		/// A null key is rejected here with the guard's own message. An existing key has its value
		/// replaced, and a new key is added.
		/// </summary>
		public void SetGlobalVariable(string key, object value)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(key, "Global Variable Key");
			Hashtable hashtable = getHashtable("Workview_Global_Variable_Cache");
			if (hashtable.ContainsKey(key))
			{
				hashtable[key] = value;
				return;
			}
			hashtable.Add(key, value);
		}

		public void RemoveGlobalVariable(string key)
		{
			Hashtable hashtable = getHashtable("Workview_Global_Variable_Cache");
			if (hashtable.Contains(key))
			{
				hashtable.Remove(key);
			}
		}

		/// <summary>
		/// Looks only at the global variable Hashtable, not at the WorkView map that GetCachedItem
		/// fills.
		/// </summary>
		public bool ContainsKey(string key)
		{
			return getHashtable("Workview_Global_Variable_Cache").Contains(key);
		}

		/// <summary>
		/// Resolves the Hashtable in two steps: first the CacheMap under
		/// WVDataSourceGlobalVariableCacheKey, then the Hashtable under the given name inside it.
		/// Each step uses the same double-checked creation as GetWorkViewDataSourceMap, with locks
		/// from the per-instance lock manager.
		/// </summary>
		private Hashtable getHashtable(string key)
		{
			Meldanix.Core.CacheMap cacheMap = null;
			if (!Cache.TryGetItem(WVDataSourceGlobalVariableCacheKey, out cacheMap))
			{
				// The "cachekey:" prefix keeps this lock object apart from the one the manager
				// hands out for a plain item key with the same text.
				object obj = _lockObjectManager.GetLockObjectForCacheKey("cachekey:" + WVDataSourceGlobalVariableCacheKey.ToString());

				lock (obj)
				{
					if (!Cache.TryGetItem(WVDataSourceGlobalVariableCacheKey, out cacheMap))
					{
						cacheMap = new Meldanix.Core.CacheMap();
						Cache.AddItem(WVDataSourceGlobalVariableCacheKey, cacheMap);
					}
				}
			}
			Hashtable hashtable = null;
			// A missing Hashtable is created empty, so the global variable methods always get a
			// Hashtable back.
			if (!cacheMap.TryGetValue(key, out hashtable))
			{
				object obj = _lockObjectManager.GetLockObjectForCacheKey(key);

				lock (obj)
				{
					if (!cacheMap.TryGetValue(key, out hashtable))
					{
						hashtable = new Hashtable();
						cacheMap.TryAdd(key, hashtable);
					}
				}
			}
			return hashtable;
		}

		public void Clear()
		{
			// Same effect as ClearWorkViewCache; global variables survive.
			ClearWorkViewCache();
		}

		/// <summary>
		/// Returns the map cached with the specified key.  Used for getting mappings created in the IDataAccessFacade.AssociationMapDataAccess class.
		/// </summary>
		public IDictionary<long, T> GetAssociationMap<T>(string cacheKeyName, Func<string, IDictionary<long, T>> loader)
		{
			// Follows the same pattern as GetCachedItem, except the key is always explicit and the
			// value is typed as a long-keyed dictionary. The loader gets the data source name and
			// runs at most once while the key stays cached.
			Meldanix.Core.CacheMap cacheMap = GetWorkViewDataSourceMap();
			IDictionary<long, T> associationMap = null;
			if (!cacheMap.TryGetValue(cacheKeyName, out associationMap))
			{
				lock (_lockObjectManager.GetLockObjectForCacheKey(cacheKeyName))
				{
					if (!cacheMap.TryGetValue(cacheKeyName, out associationMap))
					{
						associationMap = loader(_dataSourceName);
						cacheMap.TryAdd(cacheKeyName, associationMap);
					}
				}
			}
			return associationMap;
		}

		/// <summary>
		/// Returns the map of the dependent objects cached with the specified key.
		/// </summary>
		public Dictionary<long, ICoreObjectList<T>> GetDependentMap<T>(string cacheKeyName, System.Action loader) where T : class
		{
			Meldanix.Core.CacheMap map = GetWorkViewDataSourceMap();
			Dictionary<long, ICoreObjectList<T>> dependentMap = null;

			// The loader is an Action, not a function: it is expected to store the map under
			// cacheKeyName itself, typically through BuildDependentObjectMap, and this method then
			// reads the map back.
			if (!map.TryGetValue<Dictionary<long, ICoreObjectList<T>>>(cacheKeyName, out dependentMap))
			{
				lock (_lockObjectManager.GetLockObjectForCacheKey(cacheKeyName))
				{
					if (!map.TryGetValue<Dictionary<long, ICoreObjectList<T>>>(cacheKeyName, out dependentMap))
					{
						// Runs under the cacheKeyName lock. Loaders such as
						// GetFilterViewAttributes then take their own type-key lock inside it.
						// GetCachedItem loaders call addDependentMap without taking this lock, so
						// the two locks are never taken in the opposite order.
						loader();

						if (!map.TryGetValue<Dictionary<long, ICoreObjectList<T>>>(cacheKeyName, out dependentMap))
						{
							// This is reached when the loader did not store a map under this key.
							// That happens when the full list is still cached but its dependent
							// map was removed on its own: the list getter returns the cached list
							// without rebuilding the map.
							throw new ArgumentException("No dependent map found for key: " + cacheKeyName + " of type " + typeof(T).Name + ".");
						}
					}
				}
			}
			return dependentMap;
		}

		/// <summary>
		/// Returns the collection of dependent objects cached with the specified key.  If no dependent objects exist, an empty collection is returned.
		/// </summary>
		public ICoreObjectList<T> GetDependentCollection<T>(string cacheKeyName, long id, System.Action loader) where T : class
		{
			// Loads or builds the whole dependent map first; only then is a single parent ID
			// looked up.
			Dictionary<long, ICoreObjectList<T>> dependentMap = GetDependentMap<T>(cacheKeyName, loader);
			ICoreObjectList<T> dependentCollection = null;
			// Uses the same key lock as the map load, so adding a missing ID cannot race with
			// another lookup on the same map.
			lock (_lockObjectManager.GetLockObjectForCacheKey(cacheKeyName))
			{
				if (!dependentMap.TryGetValue(id, out dependentCollection))
				{
					//2. Not found.  Create a new, empty collection and add to the map.
					dependentCollection = new Common.Core.CoreObjectList<T>();
					// Dictionary.Add is guarded by the map-key lock, so concurrent callers do not
					// add the same ID twice.
					dependentMap.Add(id, dependentCollection);
				}
			}

			// Callers get the list held in the map, so the same instance comes back on every later
			// call for that ID.
			return dependentCollection;
		}

		/// <summary>
		/// Writes through the indexer without a lock, replacing any map already stored under the
		/// key.
		/// </summary>
		private void addDependentMap<T>(string cacheKeyName, Dictionary<long, ICoreObjectList<T>> map) where T : class
		{
			Meldanix.Core.CacheMap cacheMap = GetWorkViewDataSourceMap();
			cacheMap[cacheKeyName] = map;
		}

		/// <summary>
		/// Builds a dependent object map from an ordered list of objects. The dependent object list is 
		/// cached using the specified cache key and can be retrieved by calling either
		/// GetDependentCollection or GetDependentMap with the same cache key name.
		/// </summary>
		/// <typeparam name="T">The type of the child objects in the dependent map.</typeparam>
		/// <param name="cacheKey">The cache key name that identifies the dependent map.</param>
		/// <param name="sourceList">
		/// The list of all libraries. Must be sorted such that all dependents are
		/// grouped together.
		/// </param>
		/// <param name="getParentId">
		/// Delegate for returning the ID library that dependent belongs to.
		/// </param>
		public void BuildDependentObjectMap<T>(string cacheKey, IEnumerable<T> sourceList, Func<T, long> getParentId)
			where T : class
		{
			// Groups items by parent ID. For items with parent IDs 5, 5, 7, 5 it builds {5: [a, b,
			// d], 7: [c]}. The lookup for an existing list makes a repeated ID reuse its list
			// rather than throw, so the sort order only saves dictionary lookups.
			Dictionary<long, ICoreObjectList<T>> map = new Dictionary<long, ICoreObjectList<T>>();
			Common.Core.CoreObjectList<T> lastDependentList = null;
			// Sentinel start value, so the first item always takes the branch that picks or
			// creates its list.
			long lastParentID = FilterTemplatePropertyBase.NoDataValue;

			foreach (T dependent in sourceList)
			{
				long newParentID = getParentId(dependent);
				// Consecutive items with the same parent keep appending to the current list
				// without a dictionary lookup.
				if (lastParentID != newParentID)
				{
					ICoreObjectList<T> existingDependent;
					if (!map.TryGetValue(newParentID, out existingDependent))
					{
						lastDependentList = new Common.Core.CoreObjectList<T>();
						map.Add(newParentID, lastDependentList);
					}
					else
					{
						lastDependentList = existingDependent as Common.Core.CoreObjectList<T>;
					}
					lastParentID = newParentID;
				}

				// Items keep their source order within each parent's list.
				lastDependentList.Add(dependent);
			}

			// Stored even when sourceList is empty. Later per-parent lookups then find a map and
			// hand out new empty collections instead of failing.
			addDependentMap<T>(cacheKey, map);

		}

		/// <summary>
		/// Builds a dependent object map from an ordered list of objects. The dependent object list is 
		/// cached using the specified cache key and can be retrieved by calling either
		/// GetDependentCollection or GetDependentMap with the same cache key name.
		/// </summary>
		/// <typeparam name="T">The type of the child objects in the dependent map.</typeparam>
		/// <param name="cacheKey">The cache key name that identifies the dependent map.</param>
		/// <param name="sourceList">
		/// The list of all libraries. Must be sorted such that all dependents are
		/// grouped together.
		/// </param>
		/// <param name="getID">
		/// Delegate for getting the ID of the aggregate data object.
		/// </param>
		/// <param name="getDependentObject">
		/// Delegate for selecting T from the aggregate data object.
		/// </param>
		public void BuildDependentObjectMap<T>(string cacheKey, IEnumerable<AggregateDataObject> sourceList, Func<AggregateDataObject, long> getID, Func<AggregateDataObject, T> getDependentObject) where T : class
		{
			// Works like the overload above, but reads the parent ID and the stored object from an
			// aggregate row through two delegates. The same row can yield a key from one joined
			// table and a value from another.
			Dictionary<long, ICoreObjectList<T>> map = new Dictionary<long, ICoreObjectList<T>>();
			Common.Core.CoreObjectList<T> lastDependentList = null;
			long lastObjectID = FilterTemplatePropertyBase.NoDataValue;

			foreach (AggregateDataObject aggObj in sourceList)
			{
				long newObjectID = getID(aggObj);
				if (lastObjectID != newObjectID)
				{
					ICoreObjectList<T> existingDependent;
					if (!map.TryGetValue(newObjectID, out existingDependent))
					{
						lastDependentList = new Common.Core.CoreObjectList<T>();
						map.Add(newObjectID, lastDependentList);
					}
					else
					{
						lastDependentList = existingDependent as Common.Core.CoreObjectList<T>;
					}
					lastObjectID = newObjectID;
				}

				// Stores whatever getDependentObject returns for the row, so a single parent can
				// collect objects picked from several rows.
				lastDependentList.Add(getDependentObject(aggObj));
			}
			addDependentMap<T>(cacheKey, map);
		}

		public IUserDefinedCache GetUserDefinedCache()
		{
			// The UserDefinedCache receives this instance and is cached once under the
			// IUserDefinedCache type key.
			return GetCachedItem<IUserDefinedCache>((string dsn) => new Core.UserDefinedCache(this, _dataAccessFacade, _dataObjectHelper));
		}

		public ICoreObjectList<IApplication> GetApplications()
		{
			// The third argument to GetDataObjects names a column, here the application name. The
			// GetDocFolders summary ties the SEQUENCEID column to row ordering.
			return GetCachedItem<ICoreObjectList<IApplication>>((dsn) =>
			{
				return MetadataListDataAccess.GetDataObjects<IApplication, rmapplication>(DataSourceName, (AggregateDataObject ado) =>
					{
						return new Core.Application(DataSourceName, ado.GetDataObject<rmapplication>(), _dataObjectHelper);
					}, rmapplication.Columns.RMAPPLICATIONNAME);
			});
		}

		public ICoreObjectList<IFilter> GetFilters()
		{
			return GetCachedItem<ICoreObjectList<IFilter>>((dsn) =>
			{
				return _dataAccessFacade.FilterDataAccess.GetFilters(dsn);
			});
		}

		public ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes()
		{
			return GetCachedItem<ICoreObjectList<IFilterViewAttribute>>((dsn) =>
			{
				// Loads every filter view attribute, then builds the by-filter map before
				// returning the list, so both are present once this loader finishes.
				ICoreObjectList<IFilterViewAttribute> fvAttributes = _dataAccessFacade.FilterViewAttributeDataAccess.GetFilterViewAttributes(DataSourceName);
				BuildDependentObjectMap("FilterViewAttributeByFilterMap", fvAttributes, (fva) =>
				{
					return fva.FilterID;
				});
				return fvAttributes;
			});
		}

		public ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes(long filterID)
		{
			// Reads the by-filter map and calls GetFilterViewAttributes as the loader when the map
			// is missing. A filter ID with no attributes gets an empty list, which is then kept in
			// the map.
			return GetDependentCollection<IFilterViewAttribute>("FilterViewAttributeByFilterMap",
										   filterID,
										   loader: () => { GetFilterViewAttributes(); });
		}

		public ICoreObjectList<IFilterConstraint> GetFilterConstraints()
		{
			// T is inferred from the lambda's return type, so the entry lands under the
			// ICoreObjectList<IFilterConstraint> type key, just as with an explicit type argument.
			return GetCachedItem((dsn) =>
			{
				ICoreObjectList<IFilterConstraint> filterConstraints = _dataAccessFacade.FilterConstraintDataAccess.GetFilterConstraints(DataSourceName);

				BuildDependentObjectMap("FilterConstraintByFilterMapCacheKey", filterConstraints, (fc) =>
				{
					return fc.FilterID;
				});
				return filterConstraints;
			});
		}

		public ICoreObjectList<IFilterConstraint> GetFilterConstraints(long filterID)
		{
			// Depends on GetFilterConstraints storing "FilterConstraintByFilterMapCacheKey"; both
			// methods must use the same key text.
			return GetDependentCollection<IFilterConstraint>("FilterConstraintByFilterMapCacheKey", filterID, loader: () => { GetFilterConstraints(); });
		}

		public ICoreObjectList<IFilterEntryAttribute> GetFilterEntryAttributes()
		{
			return GetCachedItem<ICoreObjectList<IFilterEntryAttribute>>((dsn) =>
			{
				ICoreObjectList<IFilterEntryAttribute> filterEntryAttributes = _dataAccessFacade.FilterEntryAttributeDataAccess.GetFilterEntryAttributes(DataSourceName);

				BuildDependentObjectMap("FilterEntryAttributeByFilterMapCacheKey", filterEntryAttributes, (fea) =>
				{
					return fea.FilterID;
				});
				return filterEntryAttributes;
			});
		}

		public ICoreObjectList<IFilterEntryAttribute> GetFilterEntryAttributes(long filterID)
		{
			// Depends on GetFilterEntryAttributes storing
			// "FilterEntryAttributeByFilterMapCacheKey"; both methods must use the same key text.
			return GetDependentCollection<IFilterEntryAttribute>("FilterEntryAttributeByFilterMapCacheKey", filterID, loader: () => { GetFilterEntryAttributes(); });
		}

		public ICoreObjectList<IFilterSort> GetFilterSorts()
		{
			return GetCachedItem<ICoreObjectList<IFilterSort>>((dsn) =>
			{
				ICoreObjectList<IFilterSort> filterSorts = _dataAccessFacade.FilterSortDataAccess.GetFilterSorts(DataSourceName);

				BuildDependentObjectMap("FilterSortByFilterMapCacheKey", filterSorts, (fs) =>
				{
					return fs.FilterID;
				});
				return filterSorts;
			});
		}

		public ICoreObjectList<IFilterSort> GetFilterSorts(long filterID)
		{
			// Depends on GetFilterSorts storing "FilterSortByFilterMapCacheKey"; both methods must
			// use the same key text.
			return GetDependentCollection<IFilterSort>("FilterSortByFilterMapCacheKey", filterID, loader: () => { GetFilterSorts(); });
		}

		public IDictionary<long, IDictionary<long, List<long>>> GetResourcesByObjectTypeByParentIDMap()
		{
			// Each association getter caches one prebuilt map from AssociationMapDataAccess under
			// its own fixed key.
			return GetAssociationMap("ResXResMap", (dsn) =>
			{
				return _dataAccessFacade.AssociationMapDataAccess.BuildResourceXResourceMap(dsn);
			});
		}

		public IDictionary<long, List<KeyValuePair<long, long>>> GetFiltersByCalendarIDMap()
		{
			return GetAssociationMap("CalendarFilterMap", (dsn) =>
			{
				return _dataAccessFacade.AssociationMapDataAccess.BuildCalendarFilterMap(dsn);
			});
		}

		public IDictionary<long, List<long>> GetApplicationsByClassIDMap()
		{
			return GetAssociationMap("ApplicationsByClassIDMapCacheKey", (dsn) =>
			{
				return _dataAccessFacade.AssociationMapDataAccess.BuildApplicationsByClassIDMap(dsn);
			});
		}

		public ICoreObjectList<IAttributeMask> GetAttributeMasks()
		{
			return GetCachedItem<ICoreObjectList<IAttributeMask>>((dsn) =>
			{
				return _dataAccessFacade.AttributeMaskDataAccess.GetAttributeMasks(dsn);
			});
		}

		public ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitions()
		{
			return GetCachedItem<ICoreObjectList<IAttributeMaskDefinition>>((dsn) =>
			{
				return _dataAccessFacade.AttributeMaskDataAccess.GetAttributeMaskDefinitions(dsn);
			});
		}

		public ICoreObjectList<IAttribute> GetAttributes()
		{
			return GetCachedItem<ICoreObjectList<IAttribute>>((dsn) =>
			{
				// The attribute list is cached only after the ClassID values have been set below,
				// so readers never see it without them.
				ICoreObjectList<IAttribute> attributes = _dataAccessFacade.AttributeDataAccess.GetAttributes(dsn);
				//The ClassID is not available so we need to retrieve the entire mapping and set the ClassID accordingly

				IDictionary<long, List<long>> attributesByClassIDMap = GetAttributesByClassIDMap();
				// An attribute ID listed under several classes ends up with the ClassID of the
				// class enumerated last. IDs that are absent from the attribute list are skipped.
				foreach (long classID in attributesByClassIDMap.Keys)
				{
					foreach (long attributeID in attributesByClassIDMap[classID])
					{
						IAttribute attribute = attributes.Find(attributeID);
						if (attribute != null)
						{
							attribute.ClassID = classID;
						}
					}
				}
				return attributes;
			});
		}

		public IDictionary<long, List<long>> GetAttributesByClassIDMap()
		{
			return GetAssociationMap("AttributesByClassIDMap", (dsn) =>
			{
				return _dataAccessFacade.AssociationMapDataAccess.BuildAttributesByClassIDMap(dsn);
			});
		}

		public IDictionary<long, List<long>> GetObjectHeaderFootersByClassIDMap()
		{
			return GetAssociationMap("ObjectHeaderFootersByClassIDMapCacheKey", (dsn) =>
			{
				return _dataAccessFacade.AssociationMapDataAccess.BuildObjectHeaderFootersByClassIDMap(dsn);
			});
		}

		public IDictionary<long, List<long>> GetObjectHeaderFooterCellsByObjectHeaderFooterIDMap()
		{
			return GetAssociationMap("ObjectHeaderFooterCellsByObjectHeaderFooterIDMapCacheKey", (dsn) =>
			{
				return _dataAccessFacade.AssociationMapDataAccess.BuildObjectHeaderFooterCellsByObjectHeaderFooterIDMapCacheKey(dsn);
			});
		}

		public ICoreObjectList<IPartialAttribute> GetPartialAttributes()
		{
			return GetCachedItem<ICoreObjectList<IPartialAttribute>>((dsn) =>
			{
				ICoreObjectList<IPartialAttribute> attributes = _dataAccessFacade.PartialAttributeDataAccess.GetPartialAttributes(dsn);

				// Builds the "PartialAttributesByPartialIDMap" grouping alongside the list. No
				// per-partial getter reads that key here.
				this.BuildDependentObjectMap("PartialAttributesByPartialIDMap", attributes, (partialAttribute) =>
				{
					return partialAttribute.PartialID;
				});

				return attributes;
			});
		}

		public ICoreObjectList<IPartial> GetPartials()
		{
			return GetCachedItem<ICoreObjectList<IPartial>>((dsn) =>
			{
				return _dataAccessFacade.PartialDataAccess.GetPartials(dsn);
			});
		}

		public ICoreObjectList<ICalendarView> GetCalendarViews()
		{
			return GetCachedItem<ICoreObjectList<ICalendarView>>((dsn) =>
			{
				return _dataAccessFacade.CalendarDataAccess.GetCalendarViews(dsn);
			});
		}

		[OrderedCacheCollection(typeof(rmclasstrigbucket))]
		public ICoreObjectList<IClassTriggerBucket> GetClassTriggerBuckets()
		{
			return GetCachedItem<ICoreObjectList<IClassTriggerBucket>>((dsn) =>
			{
				ICoreObjectList<IClassTriggerBucket> buckets = _dataAccessFacade.ClassTriggerBucketDataAccess.GetClassTriggerBuckets(dsn);
				// The grouping key is ClassTriggerID, and GetClassTriggerBucketsForAggregate
				// passes its aggregateID into that map.
				BuildDependentObjectMap("AggregateBucketByAggregateCacheKey", buckets, (bucket) => { return bucket.ClassTriggerID; });
				return buckets;
			});
		}

		[OrderedCacheCollection(typeof(rmclasstrigger))]
		public ICoreObjectList<IClassTrigger> GetClassTriggers()
		{
			return GetCachedItem<ICoreObjectList<IClassTrigger>>((dsn) =>
			{
				return _dataAccessFacade.ClassTriggerDataAccess.GetClassTriggers(dsn);
			});
		}

		[OrderedCacheCollection(typeof(rmclassdoctype))]
		public ICoreObjectList<IClassDocType> GetClassDocTypes()
		{
			return GetCachedItem<ICoreObjectList<IClassDocType>>((dsn) =>
			{
				return _dataAccessFacade.ClassDocTypeDataAccess.GetClassDocTypes(dsn);
			});
		}

		public ICoreObjectList<IClass> GetClasses()
		{
			return GetCachedItem<ICoreObjectList<IClass>>((dsn) =>
			{
				return _dataAccessFacade.ClassDataAccess.GetClasses(dsn);
			});
		}

		public IDictionary<long, List<long>> GetClassesByApplicationIDMap()
		{
			return GetAssociationMap("ClassesByApplicationIDMap", (dsn) =>
			{
				return _dataAccessFacade.AssociationMapDataAccess.BuildClassesByApplicationIDMap(dsn);
			});
		}

		[OrderedCacheCollection(typeof(rmconstraint))]
		public ICoreObjectList<IConstraint> GetConstraints()
		{
			return GetCachedItem<ICoreObjectList<IConstraint>>((dsn) =>
			{
				ICoreObjectList<IConstraint> constraints = _dataAccessFacade.ConstraintDataAccess.GetConstraints(dsn);
				// Groups constraints by ConstraintSetID for GetConstraintsForSet.
				BuildDependentObjectMap("ConstraintByConstraintSetCacheKey", constraints, (constraint) => { return constraint.ConstraintSetID; });

				return constraints;
			});
		}

		public ICoreObjectList<IConstraintSet> GetConstraintSets()
		{
			return GetCachedItem<ICoreObjectList<IConstraintSet>>((dsn) =>
			{
				return _dataAccessFacade.ConstraintSetDataAccess.GetConstraintSets(dsn);
			});
		}

		public ICoreObjectList<IDataSet> GetDataSets()
		{
			return GetCachedItem<ICoreObjectList<IDataSet>>((dsn) =>
			{
				return _dataAccessFacade.DataSetDataAccess.GetDataSets(dsn);
			});
		}

		public ICoreObjectList<IAction> GetActions()
		{
			return GetCachedItem<ICoreObjectList<IAction>>((dsn) =>
			{
				// Action here resolves to a type in an enclosing namespace, which takes precedence
				// over System.Action from the using directive. The constructor also receives the
				// object data access and the report processor factory.
				return MetadataListDataAccess.GetDataObjects<IAction, rmaction>(DataSourceName, (ado) => new Action(DataSourceName, ado.GetDataObject<rmaction>(), _dataObjectHelper, _dataAccessFacade.ObjectDataAccess, _reportProcessorFactory));
			});
		}

		[OrderedCacheCollection(typeof(rmscreenaction))]
		public ICoreObjectList<IScreenAction> GetScreenActions()
		{
			return GetCachedItem<ICoreObjectList<IScreenAction>>((dsn) =>
			{
				// Built directly from rmscreenaction rows, with SEQUENCEID as the column argument.
				return MetadataListDataAccess.GetDataObjects<IScreenAction, rmscreenaction>(DataSourceName, (ado) => new ScreenAction(DataSourceName, ado.GetDataObject<rmscreenaction>()), rmscreenaction.Columns.SEQUENCEID);
			});
		}

		[OrderedCacheCollection(typeof(rmdatasetvalue))]
		public ICoreObjectList<IDataSetValue> GetDataSetValues()
		{
			return GetCachedItem<ICoreObjectList<IDataSetValue>>((dsn) =>
			{
				ICoreObjectList<IDataSetValue> values = _dataAccessFacade.DataSetValueDataAccess.GetDataSetValues(dsn);
				// Groups data set values by DataSetID for GetDataSetValuesForDataSetID.
				BuildDependentObjectMap("DataSetValueMap", values, (item) => { return item.DataSetID; });
				return values;
			});
		}

		[OrderedCacheCollection(typeof(rmdoctypeassociation))]
		public ICoreObjectList<IDocTypeAssociation> GetDocTypeAssociations()
		{
			return GetCachedItem<ICoreObjectList<IDocTypeAssociation>>((dsn) =>
			{
				return _dataAccessFacade.DocTypeAssociationDataAccess.GetDocTypeAssocations(dsn);
			});
		}

		[OrderedCacheCollection(typeof(rmmobilecomponent))]
		public ICoreObjectList<IMobileComponent> GetMobileComponents()
		{
			return GetCachedItem<ICoreObjectList<IMobileComponent>>((dsn) =>
			{
				return _dataAccessFacade.MobileComponentDataAccess.GetMobileComponents(dsn);
			});
		}

		[OrderedCacheCollection(typeof(rmmoduleassociation))]
		public ICoreObjectList<IModuleAssociation> GetModuleAssociations()
		{
			return GetCachedItem<ICoreObjectList<IModuleAssociation>>((dsn) =>
			{
				return _dataAccessFacade.ModuleAssociationDataAccess.GetModuleAssociation(dsn);
			});
		}

		public ICoreObjectList<ISystemProperty> GetSystemProperties()
		{
			return GetCachedItem<ICoreObjectList<ISystemProperty>>((dsn) =>
			{
				return _dataAccessFacade.SystemPropertyDataAccess.GetSystemProperties(dsn);
			});
		}

		public ICoreObjectList<IUnityScript> GetUnityScripts()
		{
			// With no explicit key, the entry lands under the ICoreObjectList<IUnityScript> type
			// key.
			return GetCachedItem((dsn) => _dataAccessFacade.UnityScriptDataAccess.GetUnityScripts(dsn));
		}

		public ICoreObjectList<ISubFilterConstraint> GetSubFilterConstraints()
		{
			return GetCachedItem((dsn) =>
			{
				var subFilterConstraints = _dataAccessFacade.SubFilterConstraintDataAccess.GetSubFilterConstraints(dsn);
				// Groups by SubFilterID for the per-subfilter overload of GetSubFilterConstraints.
				BuildDependentObjectMap("SubFilterConstraintBySubFilterMapCacheKey", subFilterConstraints, (sfc) => { return sfc.SubFilterID; });
				return subFilterConstraints;
			});
		}

		public ICoreObjectList<ISubFilter> GetSubFiltersForOutlookTaskPane()
		{
			return GetCachedItem((dsn) =>
			{
				// Reads twice: the aggregate rows pair a subsection with a subfilter, and the
				// collection holds the ISubFilter objects. The dependent map maps each row's
				// sectionid to the collection's object found by subfilterid, so the map holds the
				// same instances as the cached list.
				var subFilterADOs = _dataAccessFacade.SubFilterDataAccess.GetOutlookTaskPaneSubFiltersADO(dsn);
				var subFilterCollection = _dataAccessFacade.SubFilterDataAccess.GetOutlookTaskPaneSubFilters(dsn);
				BuildDependentObjectMap("SubFilterBySectionCacheKey",
										subFilterADOs,
										(ado) => { return ado.GetDataObject<rmotpsubsection>().sectionid; },
										(ado) => { return subFilterCollection.Find(ado.GetDataObject<rmsubfilter>().subfilterid); });
				// Stored under an explicit key, so RemoveItem<ICoreObjectList<ISubFilter>> does
				// not evict it; RemoveItemByKey with this key does.
				return subFilterCollection;
			}, useCacheKey: "OutlookTaskPaneSubFiltersCacheKey");
		}

		public ICoreObjectList<IFilterBarItem> GetFilterBarItems()
		{
			return GetCachedItem((dsn) =>
			{
				var filterBarItems = _dataAccessFacade.FilterBarItemDataAccess.GetFilterBarItems(DataSourceName);
				// Groups by FilterBarID for GetFilterBarItemsForFilterBar.
				BuildDependentObjectMap("FilterBarItemMap", filterBarItems, (item) => { return item.FilterBarID; });
				return filterBarItems;
			});
		}

		public ICoreObjectList<IFilterBar> GetFilterBars()
		{
			return GetCachedItem((dsn) =>
			{
				return _dataAccessFacade.FilterBarDataAccess.GetFilterBars(DataSourceName);
			});
		}

		public IDictionary<long, List<long>> GetFilterBarsByApplicationIDMap()
		{
			return GetAssociationMap("FilterBarsByApplicationIDMap", (dsn) =>
			{
				return _dataAccessFacade.AssociationMapDataAccess.BuildFilterBarsByApplicationIDMap(dsn);
			});
		}

		public ICoreObjectList<ISubFilterConstraint> GetSubFilterConstraints(long subFilterID)
		{
			return GetDependentCollection<ISubFilterConstraint>("SubFilterConstraintBySubFilterMapCacheKey",
										   subFilterID,
										   loader: () => { GetSubFilterConstraints(); });
		}

		public ICoreObjectList<ISubFilter> GetSubFiltersForOutlookTaskPane(long sectionID)
		{
			// The loader is the parameterless overload, which builds "SubFilterBySectionCacheKey"
			// as part of its own load.
			return GetDependentCollection<ISubFilter>("SubFilterBySectionCacheKey", sectionID, loader: () => { GetSubFiltersForOutlookTaskPane(); });
		}

		public ICoreObjectList<IConstraint> GetConstraintsForSet(long constraintSetID)
		{
			return GetDependentCollection<IConstraint>("ConstraintByConstraintSetCacheKey", constraintSetID, loader: () => { GetConstraints(); });
		}

		public ICoreObjectList<IDataSetValue> GetDataSetValuesForDataSetID(long dataSetID)
		{
			return GetDependentCollection<IDataSetValue>("DataSetValueMap", dataSetID, loader: () => { GetDataSetValues(); });
		}

		public ICoreObjectList<IFilterBarItem> GetFilterBarItemsForFilterBar(long filterBarID)
		{
			return GetDependentCollection<IFilterBarItem>("FilterBarItemMap", filterBarID, loader: () => { GetFilterBarItems(); });
		}

		public ICoreObjectList<IFilterBarSubFilter> GetFilterBarSubFilters()
		{
			return GetCachedItem((dsn) =>
			{
				var filterBarSubFilters = _dataAccessFacade.FilterBarSubFilterDataAccess.GetFilterBarSubFilters(dsn);
				// Groups by FilterBarItemID for GetFilterBarSubFiltersForFilterBarItem.
				BuildDependentObjectMap("FilterBarItem2FilterBarItemSubFilters", filterBarSubFilters, (item) => { return item.FilterBarItemID; });
				return filterBarSubFilters;
			});
		}

		public ICoreObjectList<IFilterBarSubFilter> GetFilterBarSubFiltersForFilterBarItem(long filterBarItemID)
		{
			return GetDependentCollection<IFilterBarSubFilter>("FilterBarItem2FilterBarItemSubFilters",
										   filterBarItemID,
										   loader: () => { GetFilterBarSubFilters(); });
		}

		public ICoreObjectList<IClassTriggerBucket> GetClassTriggerBucketsForAggregate(long aggregateID)
		{
			// Reads the bucket map keyed by ClassTriggerID, loading it through
			// GetClassTriggerBuckets when it is missing.
			return GetDependentCollection<IClassTriggerBucket>("AggregateBucketByAggregateCacheKey", aggregateID, loader: () => { GetClassTriggerBuckets(); });
		}

		/// <summary>
		/// Returns the list of doctype folder rows ordered by sequence ID.
		/// </summary>
		[OrderedCacheCollection(typeof(FenteLor.rmdocfolder))]
		public ICoreObjectList<IDocFolder> GetDocFolders()
		{
			// The factory is built on each call but runs only when GetCachedItem misses and loads
			// the rows.
			Func<AggregateDataObject, DocFolder> fnCreate =
				(aggObj) =>
					{
						return new DocFolder(_dataSourceName,
												   aggObj.GetDataObject<rmdocfolder>(), _dataObjectHelper, _localizedConfigItemProvider);
					};
			return GetCachedItem<ICoreObjectList<IDocFolder>>((dsn) =>
			{
				return MetadataListDataAccess.GetDataObjects<IDocFolder, rmdocfolder>(dsn, fnCreate, rmdocfolder.Columns.SEQUENCEID);
			});
		}

		/// <summary>
		/// Returns the list of doctype folderdoctype rows.
		/// </summary>
		public ICoreObjectList<IDocFolderDocType> GetDocFolderDocTypes()
		{
			Func<AggregateDataObject, DocFolderDocType> fnCreate =
				(aggObj) =>
					{
						return new DocFolderDocType(aggObj.GetDataObject<rmdocfolderdoctype>());
					};
			return GetCachedItem<ICoreObjectList<IDocFolderDocType>>((dsn) =>
			{
				// Passes null as the column argument, unlike the SEQUENCEID lists.
				return MetadataListDataAccess.GetDataObjects<IDocFolderDocType, rmdocfolderdoctype>(dsn, fnCreate, null);
			});
		}

		/// <summary>
		/// Returns the list of displayobjprops rows.
		/// </summary>
		public ICoreObjectList<IDisplayObjProps> GetDisplayObjProps()
		{
			Func<AggregateDataObject, DisplayObjProps> fnCreate =
				(aggObj) =>
					{
						return new DisplayObjProps(aggObj.GetDataObject<rmdisplayobjprops>());
					};
			return GetCachedItem<ICoreObjectList<IDisplayObjProps>>((dsn) =>
			{
				return MetadataListDataAccess.GetDataObjects<IDisplayObjProps, rmdisplayobjprops>(dsn, fnCreate, null);
			});
		}

		/// <summary>
		/// Returns the list of client scripts.
		/// </summary>
		public ICoreObjectList<IClientScript> GetClientScripts()
		{
			// Does not go through GetCachedItem, so every call asks the data access layer again.
			return _dataAccessFacade.ClientScriptDataAccess.GetClientScripts(_dataSourceName);
		}

		/// <summary>
		/// Returns the list of sequences.
		/// </summary>
		public ICoreObjectList<ISequence> GetSequences()
		{
			// Not cached here: each call reads the rmsequences rows again through
			// MetadataListDataAccess.
			return MetadataListDataAccess.GetDataObjects<ISequence, rmsequences>(_dataSourceName, (ado) => new Sequence(ado.GetDataObject<rmsequences>()));
		}

		/// <summary>
		/// Returns the list of global styles.
		/// </summary>
		public ICoreObjectList<IGlobalStyle> GetGlobalStyles()
		{
			Func<AggregateDataObject, GlobalStyle> fnCreate =
				(aggObj) =>
					{
						return new GlobalStyle(aggObj.GetDataObject<rmglobalstyles>());
					};
			return GetCachedItem<ICoreObjectList<IGlobalStyle>>((dsn) =>
				MetadataListDataAccess.GetDataObjects<IGlobalStyle, rmglobalstyles>(dsn, fnCreate, null)
				);
		}

		/// <summary>
		/// Returns the list of class security attributes.
		/// </summary>
		[OrderedCacheCollection(typeof(rmclasssecurityattribute))]
		public ICoreObjectList<IClassSecurityAttribute> GetClassSecurityAttributes()
		{
			Func<AggregateDataObject, ClassSecurityAttribute> fnCreate =
				(aggObj) =>
					{
						return new ClassSecurityAttribute(aggObj.GetDataObject<rmclasssecurityattribute>());
					};
			return GetCachedItem((dsn) =>
				MetadataListDataAccess.GetDataObjects<IClassSecurityAttribute, rmclasssecurityattribute>(dsn, fnCreate, rmclasssecurityattribute.Columns.SEQUENCEID)
				);
		}

		/// <summary>
		/// Returns the list of user security attributes.
		/// </summary>
		[OrderedCacheCollection(typeof(rmusersecurityattribute))]
		public ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes()
		{
			Func<AggregateDataObject, UserSecurityAttribute> fnCreate =
				(aggObj) =>
					{
						return new UserSecurityAttribute(aggObj.GetDataObject<rmusersecurityattribute>());
					};
			return GetCachedItem((dsn) =>
				MetadataListDataAccess.GetDataObjects<IUserSecurityAttribute, rmusersecurityattribute>(dsn, fnCreate, rmusersecurityattribute.Columns.SEQUENCEID)
				);
		}

		/// <summary>
		/// Returns the list of OutlookTaskPaneSections
		/// </summary>
		[OrderedCacheCollection(typeof(rmotpsection))]
		public ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections()
		{
			// Not cached here, unlike the subsections and constraints below: every call builds new
			// section objects.
			return MetadataListDataAccess.GetDataObjects<IOutlookTaskPaneSection, rmotpsection>(_dataSourceName, (sectionADO) => new OutlookTaskPaneSection(_dataSourceName, sectionADO.GetDataObject<rmotpsection>(), _dataObjectHelper, _coreAbsStrings),
															rmotpsection.Columns.SEQUENCEID);
		}

		/// <summary>
		/// Returns the list of OutlookTaskPaneSubSections
		/// </summary>
		[OrderedCacheCollection(typeof(rmotpsubsection))]
		public ICoreObjectList<IOutlookTaskPaneSubSection> GetOutlookTaskPaneSubSections()
		{
			return GetCachedItem((dsn) =>
			{
				// The list and its "OTPSubSectionBySectionCacheKey" grouping by SectionID are
				// built together under the subsection type key.
				var subsections = MetadataListDataAccess.GetDataObjects<IOutlookTaskPaneSubSection, rmotpsubsection>(_dataSourceName, (subSectionADO) =>
					new OutlookTaskPaneSubSection(_dataSourceName, subSectionADO.GetDataObject<rmotpsubsection>(), _dataObjectHelper),
					rmotpsubsection.Columns.SEQUENCEID);

				BuildDependentObjectMap("OTPSubSectionBySectionCacheKey", subsections, (subsection) => { return subsection.SectionID; });
				return subsections;
			});
		}

		public ICoreObjectList<IOutlookTaskPaneSectionConstraint> GetOutlookTaskPaneConstraints()
		{
			return GetCachedItem((dsn) =>
			{
				var constraints = MetadataListDataAccess.GetDataObjects<IOutlookTaskPaneSectionConstraint, rmotpsectionconstraint>(_dataSourceName, (constraintADO) =>
					new OutlookTaskPaneSectionConstraint(_dataSourceName, constraintADO.GetDataObject<rmotpsectionconstraint>(), _dataObjectHelper));
				// Groups by SectionId for GetOutlookTaskPaneConstraintsForSection.
				BuildDependentObjectMap("OTPConstraintOTPBySectionCacheKey", constraints, (constraint) => { return constraint.SectionId; });
				return constraints;
			});
		}

		public ICoreObjectList<IOutlookTaskPaneSubSection> GetOutlookTaskPaneSubSectionsForSection(long sectionID)
		{
			// A section with no subsections gets an empty list, which is then kept in the
			// dependent map.
			return GetDependentCollection<IOutlookTaskPaneSubSection>("OTPSubSectionBySectionCacheKey", sectionID, loader: () => { GetOutlookTaskPaneSubSections(); });
		}

		public ICoreObjectList<IOutlookTaskPaneSectionConstraint> GetOutlookTaskPaneConstraintsForSection(long sectionID)
		{
			return GetDependentCollection<IOutlookTaskPaneSectionConstraint>("OTPConstraintOTPBySectionCacheKey", sectionID, loader: () => { GetOutlookTaskPaneConstraints(); });
		}

		/// <summary>
		/// Returns the list of TaskPaneSectionUserOverrides.
		/// </summary>
		[OrderedCacheCollection(typeof(rmotpsectionuseroverrides))]
		public ICoreObjectList<ITaskPaneSectionUserOverride> GetTaskPaneSectionUserOverrides()
		{
			// Not cached: each call reads the override rows again.
			return MetadataListDataAccess.GetDataObjects<ITaskPaneSectionUserOverride, rmotpsectionuseroverrides>(_dataSourceName, (ado) => new TaskPaneSectionUserOverride(_dataSourceName, ado.GetDataObject<rmotpsectionuseroverrides>()),
															rmotpsectionuseroverrides.Columns.SEQUENCEID);
		}

		/// <summary>
		/// Returns the list of AttributeKeyTypes.
		/// </summary>
		public ICoreObjectList<IAttributeKeyType> GetAttributeKeyTypes()
		{
			Func<AggregateDataObject, AttributeKeyType> fnCreate = (aggObj) =>
			{
				return new Core.AttributeKeyType(aggObj.GetDataObject<rmattributekeytype>());
			};
			return GetCachedItem((dsn) =>
									MetadataListDataAccess.GetDataObjects<IAttributeKeyType, rmattributekeytype>(dsn, fnCreate, null)
									);
		}

		public ICoreObjectList<IAttributeKeyTypeMap> GetAttributeKeyTypeMaps()
		{
			// The loader's dsn is ignored in favor of the field. Both hold this instance's data
			// source name, since GetCachedItem passes _dataSourceName.
			return GetCachedItem((dsn) =>
									MetadataListDataAccess.GetDataObjects<IAttributeKeyTypeMap, rmattributekeytypemap>(_dataSourceName, (ado) => new AttributeKeyTypeMap(_dataSourceName, ado.GetDataObject<rmattributekeytypemap>(), _dataObjectHelper))
									);
		}

		/// <summary>
		/// Returns the list of full text attributes
		/// </summary>
		[OrderedCacheCollection(typeof(FenteLor.rmfulltextattribute))]
		public ICoreObjectList<IFullTextAttribute> GetFullTextAttributes()
		{
			Func<AggregateDataObject, IFullTextAttribute> fnCreate
					   = (aggObj) =>
						 {
							 // Uses the attribute provider reached through the data object
							 // helper's ProviderAccess.
							 return new FullTextAttribute(_dataSourceName, aggObj.GetDataObject<rmfulltextattribute>(),
														  _dataObjectHelper.ProviderAccess.AttributeProvider, _localizedConfigItemProvider);
						 };

			return GetCachedItem((dsn) =>
				 MetadataListDataAccess.GetDataObjects<IFullTextAttribute, rmfulltextattribute>(dsn, fnCreate, rmfulltextattribute.Columns.SEQUENCEID));
		}

		public ICoreObjectList<IV2Style> GetV2Styles()
		{
			Func<AggregateDataObject, IV2Style> fnCreate = (aggObj) =>
			{
				// Style objects come from the helper object factory rather than from a constructor
				// here.
				return _dataObjectHelper.HelperObjectFactory.CreateV2Style(_dataSourceName, aggObj.GetDataObject<rmstyle>());
			};
			return GetCachedItem<ICoreObjectList<IV2Style>>((dsn) =>
				MetadataListDataAccess.GetDataObjects<IV2Style, rmstyle>(dsn, fnCreate));
		}

		public ICoreObjectList<IV2ViewItem> GetV2ViewItems()
		{
			return GetCachedItem((dsn) =>
			{
				return _dataAccessFacade.V2ViewItemDataAccess.GetViewItems(dsn);
			});
		}

		public ICoreObjectList<IV2ViewItemFilterColumn> GetFilterColumns()
		{
			return GetCachedItem((dsn) =>
			{
				return _dataAccessFacade.V2ViewItemDataAccess.GetViewItemFilterColumns(dsn);
			});
		}

		public ICoreObjectList<IV2ViewItemFilterAction> GetFilterActions()
		{
			return GetCachedItem((dsn) =>
			{
				return _dataAccessFacade.V2ViewItemDataAccess.GetViewItemFilterActions(dsn);
			});
		}

		public IList<long> GetListOfFilterIDsUsedByDataSets()
		{
			// Collects the distinct nonzero FilterIDs of all data sets in first-seen order. For
			// IDs 3, 0, 3, 8 the result is [3, 8]. The list is cached under the explicit key
			// "GetListOfFilterIDsUsedByDataSets", not a type key.
			return GetCachedItem(dsn =>
			{
				List<long> filterID = new List<long>();

				foreach (DataSet dataSet in _dataObjectHelper.ProviderAccess.DataSetProvider.GetDataSets(dsn))
				{
					// Zero is skipped; List.Contains keeps duplicates out at the cost of a linear
					// scan per data set.
					if (dataSet.FilterID != 0 && !filterID.Contains(dataSet.FilterID))
						filterID.Add(dataSet.FilterID);
				}

				return filterID;
			},
			"GetListOfFilterIDsUsedByDataSets");
		}

		/// <summary>
		/// Returns the list of WsdlInfo objects.
		/// </summary>
		public ICoreObjectList<IWsdlInfo> GetWsdlInfos()
		{
			Func<AggregateDataObject, IWsdlInfo> fnCreate = (aggObj) =>
			{
				return _dataObjectHelper.HelperObjectFactory.CreateWsdlInfo(_dataSourceName, aggObj.GetDataObject<rmwsdlinfo>());
			};

			return GetCachedItem<ICoreObjectList<IWsdlInfo>>((dsn) =>
				MetadataListDataAccess.GetDataObjects<IWsdlInfo, rmwsdlinfo>(dsn, fnCreate));
		}

		/// <summary>
		/// Returns the list of LobInfo objects.
		/// </summary>
		public ICoreObjectList<ILobInfo> GetLobInfos()
		{
			Func<AggregateDataObject, ILobInfo> fnCreate = (aggObj) =>
			{
				return _dataObjectHelper.HelperObjectFactory.CreateLobInfo(_dataSourceName, aggObj.GetDataObject<rmlobinfo>());
			};

			return GetCachedItem((dsn) =>
				MetadataListDataAccess.GetDataObjects<ILobInfo, rmlobinfo>(dsn, fnCreate));
		}

		/// <summary>
		/// Returns the list of MobileApp objects
		/// </summary>
		public ICoreObjectList<IMobileApp> GetMobileApps()
		{
			return GetCachedItem(dsn =>
				_dataAccessFacade.MobileAppDataAccess.GetAllMobileApps(dsn));

		}

		/// <summary>
		/// Returns the list of MobileApps Pages
		/// </summary>
		[OrderedCacheCollection(typeof(rmmobileapppage))]
		public ICoreObjectList<IMobileAppPage> GetMobileAppPages()
		{
			return GetCachedItem(dsn =>
				_dataAccessFacade.MobileAppPageDataAccess.GetMobileAppPages(dsn));

		}

		/// <summary>
		/// Returns the list of MobileApps Properties
		/// </summary>
		public ICoreObjectList<IMobileAppProp> GetMobileAppProps()
		{
			return GetCachedItem(dsn =>
				_dataAccessFacade.MobileAppPropDataAccess.GetMobileAppProps(dsn));

		}

		/// <summary>
		/// Returns the list of MobileAppComponent Properties
		/// </summary>
		public ICoreObjectList<IMobileComponentProp> GetMobileComponentProps()
		{
			return GetCachedItem(dsn =>
				_dataAccessFacade.MobileComponentPropDataAccess.GetMobileComponentProps(dsn));

		}

		/// <summary>
		/// Returns the list of ObjectHeaderFooters
		/// </summary>
		[OrderedCacheCollection(typeof(rmobjheadfoot))]
		public ICoreObjectList<IObjectHeaderFooter> GetObjectHeaderFooters()
		{
			return GetCachedItem(dsn =>
				_dataAccessFacade.ObjectHeaderFooterDataAccess.GetHeaderFooters(dsn));
		}

		/// <summary>
		/// Returns the list of ObjectHeaderFooterCells
		/// </summary>
		public ICoreObjectList<IObjectHeaderFooterCell> GetObjectHeaderFooterCells()
		{
			return GetCachedItem(dsn =>
				_dataAccessFacade.ObjectHeaderFooterCellDataAccess.GetAllCells(dsn));
		}

		public List<long> GetWorkflowSystemTaskIDs()
		{
			Meldanix.Core.CacheMap cache = GetWorkViewDataSourceMap();
			List<long> taskIDs = null;
			// Repeats the GetCachedItem pattern inline with the fixed key
			// "WorkflowSystemTasksIDs". A loader exception leaves the key absent, so the next call
			// retries.
			if (!cache.TryGetValue("WorkflowSystemTasksIDs", out taskIDs))
			{
				lock (_lockObjectManager.GetLockObjectForCacheKey("WorkflowSystemTasksIDs"))
				{
					if (!cache.TryGetValue("WorkflowSystemTasksIDs", out taskIDs))
					{
						taskIDs = _dataAccessFacade.WorkflowUtilityDataAccess.GetSystemTaskIDs(DataSourceName);
						cache.TryAdd("WorkflowSystemTasksIDs", taskIDs);
					}
				}
			}
			return taskIDs;
		}

		/// <summary>
		/// The outer dictionary is created once per cacheKey through GetCachedItem. Each inner key
		/// is loaded at most once. Reads and writes happen under the cacheKey lock.
		/// </summary>
		public T GetOrAddAssociationMap<K, T>(string cacheKey, K key, Func<T> loader)
		{
			// The outer dictionary's loader only makes an empty Dictionary, so the first call for
			// a cacheKey stores an empty map that later calls fill.
			Dictionary<K, T> map = GetCachedItem((dsn) => new Dictionary<K, T>(), useCacheKey: cacheKey);
			T item;
			// GetCachedItem has released its lock by this point; the same key's lock is taken
			// again here for the inner lookup and write.
			lock (_lockObjectManager.GetLockObjectForCacheKey(cacheKey))
			{
				if (!map.TryGetValue(key, out item))
				{
					// Runs while the cacheKey lock is held, so every caller of this outer map,
					// whatever the inner key, waits for it. If it throws, nothing is stored for
					// that key. A null key makes the Dictionary lookup throw.
					item = loader();
					map[key] = item;
				}
			}
			return item;
		}

		/// <summary>
		/// Returns the list of TimerActions.
		/// </summary>
		public ICoreObjectList<ITimerAction> GetTimerActions()
		{
			// Cached under the ICoreObjectList<ITimerAction> type key; each row becomes a
			// TimerAction bound to this data source.
			return GetCachedItem((dsn) =>
				MetadataListDataAccess.GetDataObjects<ITimerAction, rmtimeraction>(_dataSourceName, (ado) => new TimerAction(_dataSourceName, ado.GetDataObject<rmtimeraction>(), _dataObjectHelper)));
		}
	}
}
