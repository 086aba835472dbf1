using Meldanix.Integrations.LOBBroker.Common;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Threading;
using System.Timers;

namespace Meldanix.Integrations.LOBBroker
{
	public class LOBBrokerOperationDictionary:Dictionary<string,LOBBrokerOperation>
	{
		public LOBBrokerOperationDictionary ()
		{
		}

		public LOBBrokerOperation GetOperation (string operationID)
		{
			LOBBrokerOperation op = null;
			// Lookups are case-sensitive by default, since no comparer is passed to the base
			// Dictionary.
			if (this.TryGetValue (operationID, out op))
				return op;
			else
			{
				throw new LOBBrokerException (Strings.GetString ("STR_LOBBR_ERROR_UNKNOWN_OPERATION", operationID),
					ErrorCode.ERROR_UNKNOWN_OPERATION);
			}
		}
	}

	public class LOBBrokerOperation
	{
		internal LOBBrokerOperation.OperationDelegate _objImpl;
		public LOBBrokerOperation.InfoDelegate _infoImpl;

		//	Constant strings that serve as the names of the 'informational'
		//		operations the broker implements for metadata detailing
		public const string GetOperationRequestInfoOp = "GetOperationRequestInfo";
		public const string GetOperationRequestXsdOp = "GetOperationRequestXsd";
		public const string GetOperationResponseInfoOp = "GetOperationResponseInfo";
		public const string GetOperationResponseXsdOp = "GetOperationResponseXsd";

		//	Side effect to simple access, no constructor needed.
		public DataSourceDefinition DataSource
		{
			get;
			private set;
		}

		public string Name
		{
			get;
			private set;
		}

		/// <summary>
		/// Indicates whether the operation makes use of a (sent by client code) request
		/// block.  Simple supported operations (can be used) are GetDataSources - simple abstract
		/// functions that don't operate on a previously obtained DataSource.  In general if the 
		/// code obtains and operates on a DataSourceReference then there will be a request block.
		/// </summary>
		public bool UsesInputArg
		{
			get;
			set;
		}

		public bool UsesCanonicalSchemaInputArg
		{
			get;
			set;
		}

		/// <summary>
		/// Determines whether the operation yields a 'ScriptMember' argument that must be interpreted
		/// by inspecting the value of the sent (or the default) XSD.
		/// </summary>
		public bool UsesAnyObjectOutputArg
		{
			get;
			set;
		}

		public bool UsesXMLArgs
		{
			get;
			set;
		}

		public enum InfoType
		{
			None		=	0,
			RequestInfo =	1,
			ResponseInfo =	2,
			Request = 3,
			Response = 4,
			Unknown = 5,
		}

		public InfoType OpInfoType
		{
			get;
			set;
		}

		/// <summary>
		/// Indicates which request fields `should` be used as part of the request payload.
		/// Implementation is such that if no reference(s) are available the request uses
		/// the payload from the previously fetched DataSourceReference (if applicable).
		/// </summary>
		public List<string> ParamsUsed
		{
			get;
			set;
		}

		/// <summary>
		/// The 'type' of the argument used for the operation.  Currently this is only configurable
		/// for the sake of the LobRelationshipManager - since all other implementations should be
		/// passed the LOBBrokerXml argument (and the concrete type of the argument will be
		/// obtainable simply via 'typeof or GetType'
		/// </summary>
		public Type InputArgType
		{
			get;set;
		}

		public Type OutputArgType
		{
			get;set;
		}

		/// <summary>
		/// Returns null by default.  Assembly 'outside' of the common brokering layer
		/// should define this delegate to reference the DLL, Assembly, Class function which
		/// is proxied by the operation.  This assists diagnostics of the overall broker
		/// implementation.
		/// </summary>
		public LOBBrokerOperation ProxyOp
		{
			get;set;
		}

		/// <summary>
		/// Different operations are placed into LOBBrokerOperationSets for various 'sources'.
		/// The designer of the server system would use this property as an indicator for where the
		/// data should really come from.
		/// Constant Default would use the value in the actual op, other internal implementations
		/// are (should be) covered by the same/similar constant values set in other classes in 
		/// this layer.  Examples would be LOBQueryLayer or "ICoreSolutionCache" or ...
		/// At this time the broker impl doesn't do 'anything' with this value.  Readers are provided
		/// to query the value from inside operation implementations.
		/// </summary>
		public IOperationSet OperationSet
		{
			get;set;
		}

		/// <summary>
		/// For cases in which we should pass the 'name' of the DLL's operation we hit for
		/// external operations (external means not supported by the assembly that actually
		/// performs the LOBBrokerOp call).
		/// Default value is the name of the operation.
		/// </summary>
		public string DllOpName
		{
			get;set;
		}

		public bool ExternalOp
		{
			get;set;
		}

		public bool CacheOp
		{
			get;
			protected set;
		}

		/// <summary>
		/// The real deal - how an individual operation (instance) is expected to perform its
		/// function when called.
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		public delegate object OperationDelegate(IOperationContext opContext,LOBBrokerOperation opInfo,object request);

		public delegate object InfoDelegate (IOperationContext opContext,LOBBrokerOperation.InfoType infoType);

		public LOBBrokerOperation(string name,DataSourceDefinition dataSource, OperationDelegate objectImplementor)
		{
			DataSource = dataSource;
			Name = name;
			// DllOpName defaults to the operation name until it is overridden.
			DllOpName = name;
			UsesInputArg = true;
			UsesCanonicalSchemaInputArg = true;
			UsesAnyObjectOutputArg = false;
			UsesXMLArgs = false;
			OpInfoType = InfoType.None;
			_objImpl = objectImplementor;
			ProxyOp = null;
			ParamsUsed = new List<string> ();
			ExternalOp = false;
			CacheOp = false;
		}

		/// <summary>
		/// Perform the LOBBrokerOp operation by making an indirect func pointer call.
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		public virtual object PerformOperation(IOperationContext opContext, object request)
		{
			return _objImpl (opContext, this, request);
		}
	}

	public abstract class LOBBrokerRefreshableCacheBase : LOBBrokerOperation
	{
		/// <summary>
		/// Both timers and both queues are static and shared by every cache instance in the
		/// process. Each timer is created once by the first instance that needs it.
		/// </summary>
		internal static System.Timers.Timer _refreshTimer = null;
		internal static ConcurrentQueue<LOBBrokerRefreshableCacheBase> _cachedOperations =
			new ConcurrentQueue<LOBBrokerRefreshableCacheBase>();
		internal static ConcurrentQueue<LOBBrokerRefreshableCacheBase> _utcCachedOperations =
			new ConcurrentQueue<LOBBrokerRefreshableCacheBase>();
		internal static System.Timers.Timer _utcTimedBasedCacheRefreshTimer = null;

		private const int REFRESH_TIMER_INTERVAL = 1000;
		private const int UTC_REFRESH_TIMER_INTERVAL = 1000;
		internal double _utcCalculatedRefreshMinutes;
		private int _refreshMinutes;
		private System.Diagnostics.Stopwatch _stopWatch;
		private System.Diagnostics.Stopwatch _utcStopwatch;
		internal bool _isCacheLoaded;
		private int _refreshNow;
		internal List<TimeSpan> _utcConfiguredTimeSpanList = new List<TimeSpan>();

		protected abstract void RefreshCache();

		public LOBBrokerRefreshableCacheBase(string name, DataSourceDefinition dataSource,
			LOBBrokerOperation.OperationDelegate objectImplementor, int refreshMinutes = 0,
			string utcRefreshTime = null)
			: base(name, dataSource, objectImplementor)
		{
			if (dataSource.UseUTCTimeCacheRefresh)
			{
				// The null check is already covered by IsNullOrWhiteSpace. A blank UTC time leaves
				// the cache unregistered, so it never loads, and CacheReader keeps throwing.
				if (utcRefreshTime != null && !String.IsNullOrWhiteSpace(utcRefreshTime))
				{
					PerformTimeBasedCacheRefresh(utcRefreshTime, this);
				}
				else
				{
					LOBBrokerLogger.Instance.LogError(string.Format("Cache refresh time '"
						+ utcRefreshTime +
						"' is not in the proper format. Cache will not be loaded or refreshed.")); 
				}
			}
			else if(!dataSource.UseUTCTimeCacheRefresh)
			{
				// An int's string is never blank, so interval mode always registers. A
				// refreshMinutes of zero or less still loads the cache once, then never refreshes
				// it.
				if (!(String.IsNullOrWhiteSpace(refreshMinutes.ToString())))
				{
					_refreshMinutes = refreshMinutes;
					_stopWatch = new System.Diagnostics.Stopwatch();
					_stopWatch.Start();

					// The instance is queued before the timer exists, so the timer's first tick
					// already sees it.
					_cachedOperations.Enqueue(this);

					if (_refreshTimer == null)
					{
						_refreshTimer = new System.Timers.Timer(REFRESH_TIMER_INTERVAL);

						_refreshTimer.Enabled = true;
						_refreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
					}
				}
				else
				{
					LOBBrokerLogger.Instance.LogError("Cache refresh time is not in the proper format, cache " +
						"will not be loaded or refreshed.");
				}
		    }
			else
				{
					LOBBrokerLogger.Instance.LogError("UseUTCTimeCacheRefresh flag cannot be null." +
						" Cache will not be loaded or refreshed.");
				}
		}

		private void PerformTimeBasedCacheRefresh(string utcRefreshTime,LOBBrokerRefreshableCacheBase cachedOperation)
		{
			List<TimeSpan> utctimespanlist = TimeBasedCacheRefreshUtility.getUTCTimeSpanList(utcRefreshTime);

			// An unparsable time list leaves the instance unqueued, so its cache is never loaded.
			if (utctimespanlist.Any())
			{
				_utcStopwatch = new System.Diagnostics.Stopwatch();
				_utcStopwatch.Start();
				_utcConfiguredTimeSpanList = utctimespanlist;
				_utcCalculatedRefreshMinutes =
					TimeBasedCacheRefreshUtility.calculateNextRefreshMinutes(utctimespanlist, cachedOperation);
				_utcCachedOperations.Enqueue(this);

				if (_utcTimedBasedCacheRefreshTimer == null)
				{
					_utcTimedBasedCacheRefreshTimer = new System.Timers.Timer(UTC_REFRESH_TIMER_INTERVAL);

					_utcTimedBasedCacheRefreshTimer.Enabled = true;
					_utcTimedBasedCacheRefreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnUTCTimedEvent);
				}
			}
			else
			{
				LOBBrokerLogger.Instance.LogError(string.Format("Cache refresh time '"
						+ utcRefreshTime +
						"' is not in the proper format, cache will not " +
						"be loaded or refreshed."));
			}
			
		}

		private void OnUTCTimedEvent(object sender, System.Timers.ElapsedEventArgs e)
		{
			// The timer is stopped while it works so a slow refresh can't overlap the next tick.
			// The finally block always restarts it.
			_utcTimedBasedCacheRefreshTimer.Stop();

			try
			{
				LOBBrokerRefreshableCacheBase cachedOperation = null;

				foreach (LOBBrokerRefreshableCacheBase thisCachedOperation in _utcCachedOperations)
				{
					cachedOperation = thisCachedOperation;

					// A cache that isn't loaded yet, or has a manual request pending, is refreshed
					// at once, whatever its schedule.
					if (cachedOperation.IsCacheLoaded && cachedOperation._refreshNow <= 0)
					{
						if (cachedOperation._utcCalculatedRefreshMinutes <= 0 ||
							cachedOperation._utcStopwatch.Elapsed.TotalMinutes < cachedOperation._utcCalculatedRefreshMinutes)
							continue;
					}

					try
					{
						cachedOperation.RefreshCache();
					}
					finally
					{
						// The finally block marks the cache loaded even when RefreshCache threw.
						// The exception then escapes the loop, skips the remaining caches for this
						// tick, and is swallowed by the timer.
						cachedOperation._isCacheLoaded = true;
						Interlocked.Exchange(ref cachedOperation._refreshNow, 0);
						cachedOperation._utcCalculatedRefreshMinutes =
							TimeBasedCacheRefreshUtility.calculateNextRefreshMinutes(cachedOperation._utcConfiguredTimeSpanList, cachedOperation);
						cachedOperation._utcStopwatch.Restart();
					}
				}
			}
			finally
			{
				_utcTimedBasedCacheRefreshTimer.Interval = UTC_REFRESH_TIMER_INTERVAL;
				_utcTimedBasedCacheRefreshTimer.Start();
			}
		}

		protected bool IsCacheLoaded
		{
			get
			{
				return _isCacheLoaded;
			}
		}
		public void ManualRefreshCache()
		{
			// Sets a flag that the next tick, within about a second, picks up. Repeated calls
			// before then cause only one refresh.
			Interlocked.Increment(ref _refreshNow);
		}

		private void OnTimedEvent(Object source, ElapsedEventArgs e)
		{
			_refreshTimer.Stop();

			try
			{
				LOBBrokerRefreshableCacheBase cachedOperation = null;

				foreach (LOBBrokerRefreshableCacheBase thisCachedOperation in _cachedOperations)
				{
					cachedOperation = thisCachedOperation;

					// Same gate as the UTC path, but it is due once the stopwatch passes
					// _refreshMinutes since the last refresh.
					if (cachedOperation.IsCacheLoaded && cachedOperation._refreshNow <= 0)
					{
						if (cachedOperation._refreshMinutes <= 0 ||
							cachedOperation._stopWatch.Elapsed.TotalMinutes < cachedOperation._refreshMinutes)
							continue;
					}

					try
					{
						cachedOperation.RefreshCache();
					}
					finally
					{
						cachedOperation._isCacheLoaded = true;
						Interlocked.Exchange(ref cachedOperation._refreshNow, 0);
						cachedOperation._stopWatch.Restart();
					}
				}
			}
			finally
			{
				_refreshTimer.Interval = REFRESH_TIMER_INTERVAL;
				_refreshTimer.Start();
			}
		}
	}

	public abstract class LOBBrokerCachedOperation<CLCT> : LOBBrokerRefreshableCacheBase where CLCT : ICollection
	{
		protected const string LOG_CACHE_SEARCH = "Search '{0}' cache for '{1}'";
		protected const string LOG_CACHE_POPULATED = "Cache '{0}' populated with {1} elements";
		protected const string LOG_CACHE_REFRESHED = "Refreshing Cache '{0}'";
		protected const string LOG_CACHE_FULLRESPONSE = "Cache '{0}' returned {1} elements";
		protected const string LOG_CACHE_SEARCHRESPONSE = "Cache '{0}' search returned {1} elements";

		private readonly CLCT _cache;
		protected ConfigSettings _configSettings;
		System.Threading.ReaderWriterLockSlim _cacheLock = new System.Threading.ReaderWriterLockSlim();

		public LOBBrokerCachedOperation (string name, DataSourceDefinition dataSource, CLCT cacheImpl, int refreshMinutes,
			ConfigSettings configSettings, string utcRefreshTime = null)
			: base(name, dataSource, null, refreshMinutes, utcRefreshTime)
		{
			_cache = cacheImpl;
			// The base constructor was given a null delegate. This swaps in the cache-backed one,
			// so the operation answers from the cache.
			_objImpl = CacheOperationDelegate;
			_configSettings = configSettings;
			CacheOp = true;
		}

		/// <summary>
		/// Callers should make use of the CacheReader property which checks whether the cache
		/// is loaded and returns an accessor that lets the caller of the class property access
		/// the cache.
		/// </summary>
		public class CacheAccessor : IDisposable
		{
			CLCT _cache = default(CLCT);
			System.Threading.ReaderWriterLockSlim _cacheLock = null;
			public CacheAccessor (CLCT cache, System.Threading.ReaderWriterLockSlim cacheLock)
			{
				_cache = cache;
				_cacheLock = cacheLock;
				// The read lock is taken in the constructor, so each accessor must be disposed
				// exactly once on the same thread, or the writer blocks forever.
				_cacheLock.EnterReadLock ();
			}

			public CLCT Cache
			{
				get
				{
					return _cache;
				}
			}

			public void Dispose ()
			{
				Dispose (true);
				GC.SuppressFinalize (this);
			}

			protected virtual void Dispose (bool disposing)
			{
				_cacheLock.ExitReadLock ();
			}
		}

		public CacheAccessor CacheReader
		{
			get
			{
				// There is a gap between checking the loaded flag and taking the lock, so a
				// refresh can start in between. The reader then simply waits for it.
				if (IsCacheLoaded)
				{
					return new CacheAccessor (_cache, _cacheLock);
				}
				else
				{
					throw new LOBBrokerCacheNotInitializedException (Strings.GetString ("STR_LOBBR_CACHE_STILL_LOADING", Name), 
						ErrorCode.CACHE_STILL_LOADING);
				}
			}
		}
			
		public abstract object GetDefaultRequestObject();
		public abstract void PopulateCache(object resultsObject, CLCT cache);
		public abstract object PopulateResponse(object requestObject);

		public object CacheOperationDelegate (IOperationContext opContext, LOBBrokerOperation opInfo, object request)
		{
			object results = null;
			if (IsCacheLoaded)
			{
				results = PopulateResponse (request);
			}
			else
			{
				throw new LOBBrokerCacheNotInitializedException (Strings.GetString ("STR_LOBBR_CACHE_STILL_LOADING", Name), 
					ErrorCode.CACHE_STILL_LOADING);
			}

			return results;
		}

		protected override void RefreshCache()
		{
			_configSettings.LogTrace(DataSource.Name, "Refreshing Cache", "", LOG_CACHE_REFRESHED, Name);

			if (ProxyOp == null)
			{
				throw new LOBBrokerException (Strings.GetString ("STR_LOBBR_ERROR_NO_PROXYOP", Name), ErrorCode.ERROR_NO_PROXYOP);
			}

			object results = null;

			// get the results from the proxyop without locking the cache
			try
			{
				// The fetch runs outside the write lock, so readers keep working on the old data
				// during a slow proxy call. A null context is passed because the refresh has no
				// client request.
				results = ProxyOp.PerformOperation(null,GetDefaultRequestObject());
			}
			catch (Exception loadException)
			{
				LOBBrokerLogger.Instance.LogError(string.Format ("Cache refresh (RefreshCache) failed on operation {0}", Name), loadException);
				throw;
			}

			// now grab the main write lock, populate the cache
			_cacheLock.EnterWriteLock ();

			try
			{
				PopulateCache(results, _cache);
			}
			catch (Exception panefulException)
			{
				LOBBrokerLogger.Instance.LogError(string.Format ("Cache refresh (PopulateCache) failed on operation {0}", Name), panefulException);
				throw;
			}
			finally
			{
				_cacheLock.ExitWriteLock ();

				// Compacts the large object heap once after a refresh, since replaced cache
				// contents can leave big fragmented blocks. This runs even when population failed.
				GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
				GC.Collect ();
			}
		}

		// This function is used for testing only!!!
		public void PopulateCacheForTesting(object results)
		{
			PopulateCache(results, _cache);
			_isCacheLoaded = true;
		}
	}
}
