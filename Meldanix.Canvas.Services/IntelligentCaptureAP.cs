/*
 * Serves the Intelligent Capture for AP requests that clients call by their ServiceMethod names.
 * Most methods check the product license, read inputs with GetRequestProperty, and write named
 * outputs to SoaResponse. Lookups go through DataCaptureDataAccess on the session's data source.
 * Vendor and company lookups use the Line of Business broker when the scan queue's ERP LOB broker
 * configuration has its connection enabled, and local AP configuration otherwise; both results are
 * turned into Element trees with short property keys. Static per-data-source caches keep each scan
 * queue's capture configurations and vendor-identifier rows between calls. SaveAndSendForward
 * rebuilds a document's keywords from extracted values, line items and the matched vendor, indexes
 * the document, stores the extraction data and can pass learned data to the Data Capture Server,
 * which SubmitLearnedDataToDCServer also does on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Threading;
using Meldanix.Services;
using Meldanix.Core;
using Meldanix.BarCodes;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning;
using Meldanix.Core.Batch;
using Meldanix.Drawing;
using Meldanix.WorkView;
using Meldanix.WorkView.InterfaceServices;
using Meldanix.WorkView.Core;
using Meldanix.Types;
using Meldanix.Public;
using System.Configuration;
using Meldanix.Core.Compatibility;
using Meldanix.Canvas.Services.BatchScanningIndexing;
using Meldanix.Logging;
using Meldanix.Common.Core.Keywords;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Client;
using Meldanix.Common.DataCapture.Interface;
using System.ServiceModel;
using Meldanix.Core.License;
using Meldanix.Common.Core;
using Meldanix.Integrations.LOBBroker;
using Meldanix.Integrations.LOBBroker.Services;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Guard = Meldanix.Drawing.Guard;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The Canvas implementation of the Intelligent Capture AP service.
    /// </summary>
    [ServiceClass( typeof( CanvasProvider ), @"DataCapture\IntelligentCaptureAP" )]
    public class IntelligentCaptureAP : ServiceClassBase
    {
        #region Fields
        /// <summary>
        /// Read once from appSettings when the type initializes. Both learned-data submission paths
        /// use it as the endpoint for the Data Capture Server client. When the key is absent the
        /// value is null, and that null goes to the client factory unchanged.
        /// </summary>
        private static readonly string SyncWcfClientEndPoint = System.Configuration.ConfigurationManager.AppSettings["DataCaptureServerWCFEndpointAddress"];

        /// <summary>
        /// The number of distinct vendor IDs in one page of GetVendorsForLookupFirst and
        /// GetVendorsForLookupNext. Pages are counted in vendors, not identifier rows, so one page
        /// can return many more than this many rows. Results from the LOB broker are never paged.
        /// </summary>
        private static readonly int CHUNK_SIZE = 2000;

        /// <summary>
        /// Status codes and messages that GetVendorsBasedOnPO returns in statusCode and
        /// statusMessage, and that GetVendorForPOFromLOB puts in its tuples. 0 means success and
        /// negative values mean failure; callers compare codes rather than message text.
        /// </summary>
        private static readonly int UNKNOWN_ERROR_CODE = -1;
        /// <summary>
        /// The success code also travels with NO_VENDORS_FOUND_MESS, so a zero status can still
        /// come with a non-empty message and an empty vendor element.
        /// </summary>
        private static readonly int SUCCESS_STATUS_CODE = 0;
        /// <summary>
        /// Returned when the second, uncached read of the scan queue's LOB configuration shows the
        /// connection is no longer enabled.
        /// </summary>
        private static readonly int SCANQUEUE_NOT_AVAIL_LOB_NOT_SETUP_CODE = -100002;
        private static readonly string SCANQUEUE_NOT_AVAIL_LOB_NOT_SETUP_MESS = "Scan Queue is not available or not setup for Line of Business Broker.";
        private static readonly int INVALID_SCAN_QUEUE_ID_CODE = -100003;
        /// <summary>
        /// Contains a {0} placeholder that string.Format fills with the rejected scan queue ID. For
        /// ID 0 the message is "Invalid Scan Queue ID 0." followed by the line break that
        /// AppendLine adds.
        /// </summary>
        private static readonly string INVALID_SCAN_QUEUE_ID_MESS = "Invalid Scan Queue ID {0}.";
        private static readonly int COMPANY_ID_REQUIRED_CODE = -100004;
        private static readonly string COMPANY_ID_REQUIRED_MESS = "Company ID is required.";
        private static readonly int PO_NUM_REQUIRED_CODE = -100005;
        private static readonly string PO_NUM_REQUIRED_MESS = "Purchase Order number is required.";
        /// <summary>
        /// Returned when the enabled LOB configuration names no LOB data source, so no broker can
        /// be chosen.
        /// </summary>
        private static readonly int LOB_DATASOURCE_NOT_FOUND_CODE = -200001;
        private static readonly string LOB_DATASOURCE_NOT_FOUND_MESS = "Line of Business broker data source not found.";
        /// <summary>
        /// Has no code of its own. It is paired with SUCCESS_STATUS_CODE when the broker raises
        /// LOBBrokerNoResultsException.
        /// </summary>
        private static readonly string NO_VENDORS_FOUND_MESS = "No vendors found for this PO";
        /// <summary>
        /// These two codes return the message of the broker exception they stand for instead of a
        /// fixed text.
        /// </summary>
        private static readonly int LOB_MULTIPLE_RESULT_ERROR_CODE = -200002;
        private static readonly int CACHE_NOT_INITIALIZED_ERROR_CODE = -200003;
        /// <summary>
        /// Paired with code -1 when GetVendorForPOFromLOB returns no tuple at all.
        /// </summary>
        private static readonly string VENDORS_NOT_RETRIEVABLE_FROM_LOB = "Unable to retrieve vendor record for PO from Line of Business Broker.";

        #region ICAP Data Caching Support

        /// <summary>
        /// A per-data-source cache of items keyed by long ID. Data-source names are matched
        /// ignoring case; a null or blank name never stores or finds anything.
        /// </summary>
        public abstract class ICAPDataCache<T>
        {
            /// <summary>
            /// The per-data-source item limit used when a subclass passes no policy. The
            /// one-argument policy constructor it feeds gives items that do not expire, so eviction
            /// by count is the only way these entries leave.
            /// </summary>
            private const int DEFAULT_CACHE_ITEMS_LIMIT = 10;

            /// <summary>
            /// Passes null on, so the constructor below keeps the default policy from the field
            /// initializer.
            /// </summary>
            protected ICAPDataCache() : this( null )
            {

            }

            /// <summary>
            /// Two levels. The outer map is keyed by lowercased data-source name and gets its
            /// entries on first add or remove. Each inner map holds one source's items by numeric
            /// key, wrapped in CacheItem so storage time and expiry stay with the value. The
            /// policy's item limit applies to each inner map separately, so every data source can
            /// hold up to that many items.
            /// </summary>
            private System.Collections.Concurrent.ConcurrentDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>>> _icapDataCache =
                        new System.Collections.Concurrent.ConcurrentDictionary<string, System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>>>();
            /// <summary>
            /// Field initializers run before the constructor body, so this default exists until a
            /// non-null policy replaces it. Every CacheItem created by this cache gets this policy,
            /// which fixes its lifetime and renewal rule.
            /// </summary>
            private ICAPDataCachePolicy cachePolicy = new ICAPDataCachePolicy( DEFAULT_CACHE_ITEMS_LIMIT );

            protected ICAPDataCache( ICAPDataCachePolicy policy )
            {
                if( policy != null )
                {
                    cachePolicy = policy;
                }
            }

            /// <summary>
            /// Adds only when the key is absent. An existing key is left as it is and false is
            /// returned, even when its item has expired but has not yet been read and removed.
            /// </summary>
            public bool TryAdd( string dataSourceName, long key, T storedObject )
            {
                return this.TryAdd( dataSourceName, key, storedObject, false );
            }

            /// <summary>
            /// Replaces an existing key's item. It returns false only when the name is blank or
            /// eviction fails for a new key.
            /// </summary>
            public bool TryAddOrUpdate( string dataSourceName, long key, T storedObject )
            {
                return this.TryAdd( dataSourceName, key, storedObject, true );
            }

            /// <summary>
            /// Returns false for a blank name, an unknown data source (the lookup does not create
            /// one), a missing key or an expired item. Otherwise it returns the value through
            /// CacheItem.Value, which can extend the item's expiry when the policy renews on
            /// access.
            /// </summary>
            public bool TryGet( string dataSourceName, long key, out T storedObject )
            {
                var retVal = false;
                storedObject = default( T );
                System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>> cache = null;
                // The null-conditional comparison with true counts a missing inner map the same as
                // a missing key.
                if( TryGetCache( dataSourceName, out cache ) && cache?.ContainsKey( key ) == true )
                {
                    var cacheItem = cache[key];
                    // An expired item is removed on read and reported as not found.
                    var retrievedItemHasExpired = cacheItem.HasExpired();
                    if( cacheItem != null && !retrievedItemHasExpired )
                    {
                        // Reading Value here, not the field, is the point at which a renewing
                        // policy pushes expiry forward.
                        storedObject = cacheItem.Value;
                        retVal = true;
                    }
                    else if( retrievedItemHasExpired )
                    {
                        // Removes through the public TryRemove, which finds the inner map by the
                        // same lowercased name.
                        this.TryRemove( dataSourceName, key );
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Uses the get-or-create lookup, so removing under a non-blank name that has not been
            /// seen yet creates an empty inner map for it and returns false. Blank names return
            /// false without creating anything.
            /// </summary>
            public bool TryRemove( string dataSourceName, long key )
            {
                var retVal = false;
                System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>> cache = null;
                if( TryAddOrGetCache( dataSourceName, out cache ) && cache.ContainsKey( key ) )
                {
                    retVal = TryRemove( cache, key );
                }
                return retVal;
            }

            /// <summary>
            /// Empties every inner map and then removes all data-source entries. Later adds create
            /// fresh inner maps when needed.
            /// </summary>
            public void ClearCache()
            {
                foreach( var cache in this._icapDataCache )
                {
                    cache.Value?.Clear();
                }
                _icapDataCache.Clear();
            }

            public void ClearCache( string dataSourceName )
            {
                // The name is lowercased and compared exactly with stored keys, which are
                // lowercased the same way. An unknown or null name matches nothing; FirstOrDefault
                // then gives a default pair whose Value is null, and the null-conditional Clear
                // does nothing. The data-source entry stays, only emptied.
                this._icapDataCache.FirstOrDefault( c => string.Equals( c.Key, StandardizeStringKey( dataSourceName ) ) ).Value?.Clear();
            }

            /// <summary>
            /// Counts every item of every data source by enumerating the entries. Expired items
            /// that have not been read yet are counted too, because nothing here checks expiry.
            /// </summary>
            public long Count()
            {
                long count = 0;
                foreach( var cache in this._icapDataCache )
                {
                    foreach( var item in cache.Value )
                    {
                        count++;
                    }
                }
                return count;
            }

            /// <summary>
            /// Counts one data source's items, including expired ones not yet read. A name with no
            /// inner map gives 0.
            /// </summary>
            public long Count( string dataSourceName )
            {
                long retVal = 0;
                dataSourceName = StandardizeStringKey( dataSourceName );
                if( _icapDataCache?.ContainsKey( dataSourceName ) == true )
                {
                    // GetValueOrDefault turns a null inner map into a count of 0.
                    retVal = ( this._icapDataCache[dataSourceName]?.Count ).GetValueOrDefault();
                }
                return retVal;
            }

            /// <summary>
            /// Shared by both public add methods. It gets or creates the inner map for the name,
            /// and a blank name fails here. It then branches on whether the key exists. Each stored
            /// item is a new CacheItem with this cache's policy, so storage time and expiry are set
            /// at the moment of the add or update.
            /// </summary>
            private bool TryAdd( string dataSourceName, long id, T ob, bool updateIfContainsKey )
            {
                var retVal = false;
                System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>> cache = null;
                if( this.TryAddOrGetCache( dataSourceName, out cache ) )
                {
                    if( !cache.ContainsKey( id ) )
                    {
                        // When full, the entry with the earliest storage time is evicted before
                        // adding. If eviction fails the new item is not added and false is
                        // returned.
                        if( cache.Count >= cachePolicy.NumberOfItemsAllowed )
                        {
                            // evict an item and add the new one.
                            if( TryRemove( cache, GetOldestKeyFromCache( cache ) ) )
                            {
                                // With a limit of 10 and keys 1 through 10 stored in that order,
                                // adding key 11 removes key 1, which has the earliest storage
                                // time, and then stores 11, so the count stays at 10.
                                retVal = cache.TryAdd( id, new CacheItem<T>( ob, cachePolicy ) );
                            }
                        }
                        else
                        {
                            // ConcurrentDictionary.TryAdd returns false if the same key was added
                            // by another caller after the ContainsKey check, and that result is
                            // passed back as is.
                            retVal = cache.TryAdd( id, new CacheItem<T>( ob, cachePolicy ) );
                        }
                    }
                    else if( updateIfContainsKey )
                    {
                        // An update replaces the item and restarts its storage time, so it becomes
                        // the newest entry.
                        cache[id] = new CacheItem<T>( ob, cachePolicy );
                        // Replacing through the indexer always succeeds, so an update reports true
                        // regardless of the old item's state.
                        retVal = true;
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Lowercases the name and rejects a blank result. When addIfNotContainsKey is set, a
            /// missing source gets a new empty inner map that is returned to the caller. Read-only
            /// callers pass false, so lookups never create data-source entries.
            /// </summary>
            private bool TryGetCache( string dataSourceName, out System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>> retrievedCache, bool addIfNotContainsKey = false )
            {
                var retVal = false;
                retrievedCache = null;
                dataSourceName = StandardizeStringKey( dataSourceName );
                if( !string.IsNullOrWhiteSpace( dataSourceName ) )
                {
                    if( !_icapDataCache.ContainsKey( dataSourceName ) )
                    {
                        if( addIfNotContainsKey )
                        {
                            retrievedCache = new System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>>();
                            _icapDataCache.TryAdd( dataSourceName, retrievedCache );
                            retVal = true;
                        }
                    }
                    else
                    {
                        // The existing inner map is returned as found, even when it is empty.
                        retrievedCache = _icapDataCache[dataSourceName];
                        retVal = true;
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Used by the add and remove paths, so both create a data source's inner map on first
            /// use.
            /// </summary>
            private bool TryAddOrGetCache( string dataSourceName, out System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>> retrievedCache )
            {
                return TryGetCache( dataSourceName, out retrievedCache, true );
            }

            private static long GetOldestKeyFromCache( System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>> cache )
            {
                // -1 is returned for an empty cache; no entry uses that key, so removal then
                // fails.
                long retVal = -1;
                if( cache != null && cache.Any() )
                {
                    // Aggregate walks the entries once and keeps the one with the earlier storage
                    // time. Because "<= 0" keeps the left entry on a tie, of two items stored in
                    // the same tick the one met first in enumeration order is chosen.
                    retVal = cache.Aggregate( ( l, r ) => DateTime.Compare( l.Value.StorageTime, r.Value.StorageTime ) <= 0 ? l : r ).Key;
                }
                return retVal;
            }

            /// <summary>
            /// Returns false for a null map or a missing key. The removed item is dropped.
            /// </summary>
            private static bool TryRemove( System.Collections.Concurrent.ConcurrentDictionary<long, CacheItem<T>> cache, long key )
            {
                return cache?.TryRemove( key, out CacheItem<T> removedItem ) ?? false;
            }

            /// <summary>
            /// Lowercases with the current culture's rules, and null stays null. Storing and lookup
            /// both go through here, so "Main" and "MAIN" reach the same inner map.
            /// </summary>
            private static string StandardizeStringKey( string key )
            {
                key = key?.ToLower();
                return key;
            }
        }

        /// <summary>
        /// The process-wide cache of each scan queue's capture configurations, reached only through
        /// Instance because both constructors are private. Instance is built with the parameterless
        /// constructor, so it uses the default policy: at most ten scan queues per data source, and
        /// entries that never expire.
        /// </summary>
        public class LOBBrokerConfigurationCache : ICAPDataCache<ICCaptureConfigurationList>
        {
            public static LOBBrokerConfigurationCache Instance = new LOBBrokerConfigurationCache();
            private LOBBrokerConfigurationCache() { }
            private LOBBrokerConfigurationCache( ICAPDataCachePolicy policy ) : base( policy ) { }
        }

        /// <summary>
        /// The process-wide cache of each scan queue's vendor-and-identifier rows, with the same
        /// singleton pattern and default policy as the configuration cache. One entry holds all
        /// rows for the scan queue's ERP system, across companies.
        /// </summary>
        public class ICAPVendorAndIdentifierCache : ICAPDataCache<List<Tuple<ICAPVendor, ICAPVendorIdentifier>>>
        {
            public static ICAPVendorAndIdentifierCache Instance = new ICAPVendorAndIdentifierCache();
            private ICAPVendorAndIdentifierCache() { }
            private ICAPVendorAndIdentifierCache( ICAPDataCachePolicy policy ) : base( policy ) { }
        }

        /// <summary>
        /// Specifies cache behavior.
        /// </summary>
        public class ICAPDataCachePolicy
        {
            /// <summary>
            /// Both constructors end in the three-argument one, which assigns every field, so these
            /// initial values are always replaced.
            /// </summary>
            private readonly int _numberOfItemsAllowed = 10; // set some arbitrary default.
            private readonly TimeSpan _lifeTime = TimeSpan.FromMinutes( 20 ); // set some arbitrary default.
            /// <summary>
            /// Only has an effect when the lifetime is limited. CacheItem.Renew checks this flag
            /// first, and non-expiring items are never renewed.
            /// </summary>
            private readonly bool _renewOnAccess;

            /// <summary>
            /// Max number of items allowed in the cache.
            /// </summary>
            public int NumberOfItemsAllowed { get { return this._numberOfItemsAllowed; } }

            /// <summary>
            /// The lifetime of a cached item.  
            /// </summary>
            public TimeSpan LifeTime { get { return this._lifeTime; } }

            /// <summary>
            /// If true, items stored with a limited lifetime will be renewed when accessed (last-used policy).
            /// </summary>
            public bool RenewOnAccess { get { return this._renewOnAccess; } }

            /// <summary>
            /// Constructor with number of items allowed in cache.  Cache items never expire.
            /// </summary>
            /// <param name="numberOfItemsAllowed"></param>
            public ICAPDataCachePolicy( int numberOfItemsAllowed ) : this( numberOfItemsAllowed, TimeSpan.MaxValue, false ) { }

            /// <summary>
            /// Constructor with number of items allowed in cache and a lifetime of a cache item.
            /// </summary>
            /// <param name="numberOfItemsAllowed"></param>
            /// <param name="lifeTime"></param>
            /// <param name="renewOnAccess">Cache timer will be renewed for each time the item is requested.</param>
            public ICAPDataCachePolicy( int numberOfItemsAllowed, TimeSpan lifeTime, Boolean renewOnAccess )
            {
                // The value is not checked. With a limit of 0 or less, every add of a new key goes
                // to the eviction branch; on an empty inner map the oldest key is -1, removal
                // fails and nothing is stored.
                _numberOfItemsAllowed = numberOfItemsAllowed;
                // TimeSpan.MaxValue is the sentinel CacheItem reads as "never expire". Any other
                // value above two days is cut to two days when an item is created.
                _lifeTime = lifeTime;
                _renewOnAccess = renewOnAccess;
            }
        }

        // The maximum amount of time that a cached item will live regardless of 
        // how the policy is configured. This prevents items from sitting in the 
        // cache forever (memory leak).
        //
        private static TimeSpan MAX_LIFETIME = TimeSpan.FromDays( 2 );

        // A default policy will be used for items without a specific policy.
        //
        private static ICAPDataCachePolicy DEFAULT_CACHE_POLICY = new ICAPDataCachePolicy( 10, TimeSpan.MaxValue, false );

        /// <summary>
        /// Contains the cached item and all the meta-data associated with it's lifetime (i.e. storage time, expiration time).
        /// </summary>
        /// <typeparam name="T">Object being cached.</typeparam>
        public sealed class CacheItem<T>
        {
            // Cache item meta-data and management data.
            //
            private readonly bool _isExpires;
            /// <summary>
            /// Set once to UTC when the item is created. Eviction picks the smallest value, so
            /// renewals do not affect the order.
            /// </summary>
            private readonly DateTime _storageTime;
            /// <summary>
            /// Not readonly because Renew moves it forward. Items that never expire keep
            /// DateTime.MaxValue here.
            /// </summary>
            private DateTime _expirationTime;
            private readonly ICAPDataCachePolicy _cachePolicy;
            /// <summary>
            /// Held as given. Reads go through Value so that renewal can run first.
            /// </summary>
            private T _cachedItem;

            /// <summary>
            /// Time cached item was cached.
            /// </summary>
            public DateTime StorageTime
            {
                get { return this._storageTime; }
            }

            /// <summary>
            /// Time cached item will be evicted from cache.
            /// </summary>
            public DateTime ExpirationTime
            {
                get { return this._expirationTime; }
            }

            /// <summary>
            /// Specifies if cached item will expire and be evicted from cache.
            /// </summary>
            public Boolean IsExpires
            {
                get { return this._isExpires; }
            }

            /// <summary>
            /// The item being cached.
            /// </summary>
            public T Value
            {
                // Every read of Value, including the one in ICAPDataCache.TryGet, may extend
                // expiry under a renewing policy. StorageTime and ExpirationTime can be read
                // without that side effect.
                get
                {
                    this.Renew();
                    return _cachedItem;
                }
            }

            /// <summary>
            /// Specifies the cached items cache policy.
            /// </summary>
            public ICAPDataCachePolicy CachePolicy
            {
                get { return _cachePolicy; }
            }

            /// <summary>
            /// Constructor with item to be cached.
            /// </summary>
            /// <param name="item"></param>
            public CacheItem( T item ) : this( item, DEFAULT_CACHE_POLICY )
            { }

            /// <summary>
            /// Constructor with item to be cached and a policy ruleset.
            /// </summary>
            /// <param name="item"></param>
            /// <param name="policy"></param>
            public CacheItem( T item, ICAPDataCachePolicy policy )
            {
                // Both constructors pass through here, so a null policy and the one-argument
                // constructor both end with DEFAULT_CACHE_POLICY.
                if( policy == null )
                    policy = DEFAULT_CACHE_POLICY;

                // UTC is used so that HasExpired and Renew, which also use UtcNow, are not
                // affected by local clock changes.
                _storageTime = DateTime.UtcNow;

                // TimeSpan.MaxValue means never expire; any lifetime above two days is cut to two
                // days.
                if( policy.LifeTime == TimeSpan.MaxValue )
                {
                    // item will never be automatically removed
                    _isExpires = false;
                    // DateTime.MaxValue is kept as the expiry so the value is never earlier than
                    // the current time even if read directly.
                    _expirationTime = DateTime.MaxValue;
                }
                else if( policy.LifeTime > MAX_LIFETIME )
                {
                    // item will have a lifetime up to a maximum configured
                    _isExpires = true;
                    // A lifetime of three days for an item stored at 08:00 on day one gives an
                    // expiry of 08:00 on day three, two days later.
                    _expirationTime = _storageTime.Add( MAX_LIFETIME );
                }
                else
                {
                    // item has a specific policy used that is not the default
                    _isExpires = true;
                    // A 20-minute lifetime for an item stored at 10:00 gives an expiry of 10:20. A
                    // zero lifetime gives an item that is expired once the clock moves past its
                    // storage time.
                    _expirationTime = _storageTime.Add( policy.LifeTime );
                }

                _cachedItem = item;
                _cachePolicy = policy;
            }

            /// <summary>
            /// Specifies if item has expired.
            /// </summary>
            /// <returns></returns>
            public Boolean HasExpired()
            {
                // Items created with the never-expire sentinel report as live forever, so only
                // count eviction removes them.
                if( IsExpires == false ) return false;
                // The comparison is strict, so an item read exactly at its expiration instant
                // still counts as live.
                return ExpirationTime < DateTime.UtcNow;
            }

            /// <summary>
            /// Renews the items expiration.
            /// </summary>
            /// <returns></returns>
            private Boolean Renew()
            {
                // Returns false when the policy does not renew or the item never expires. It
                // returns true otherwise, even for an expired item it leaves unchanged. The Value
                // getter ignores the result.
                if( CachePolicy.RenewOnAccess == false ) return false;

                if( !IsExpires ) return false;

                // Renewal extends only unexpired items, measured from now: a 20-minute lifetime
                // read at 10:15 moves expiry to 10:35. The stored storage time does not change, so
                // eviction order stays by first storage.
                if( !HasExpired() )
                {
                    // The extension uses the policy lifetime as given; the two-day cap is applied
                    // only in the constructor.
                    _expirationTime = DateTime.UtcNow.Add( CachePolicy.LifeTime );
                }
                return true;
            }
        }

        #endregion ICAP Data Caching Support

        #endregion Fields
        /// <summary>
        /// Service Procedure - Gets the ERP ID for an IC scan queue
        /// </summary>
        [ServiceMethod( "GetERPSystemIDForScanQueue" )]
        [ServiceParameter( "sqId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "erpId", true, ServiceParameterDirection.Out )]
        private void GetERPSystemIDForScanQueue()
        {
            // The license check runs before any input is read, so an unlicensed call ends in a
            // fault and no erpId is written.
            this.checkProductLicense( Session );
            long erpSystemID = 0L;
            // A missing sqId defaults to 0, which skips the lookup and returns erpId 0.
            long scanQueueID = GetRequestProperty( "sqId", 0L );

            if( scanQueueID > 0 )
            {
                var da = new DataCaptureDataAccess( this.Session.DataSourceName );
                erpSystemID = da.GetERPIDByScanQueueID( scanQueueID ); // may be 0

                // Zero is logged as an error but still returned as the result, so callers must
                // treat 0 as "no ERP system".
                if (erpSystemID == 0)
                {
                    ErrorViewerWriter.Write(0,
                        String.Format("Intelligent Capture for AP: Could not obtain ERP System ID for scan queue ID '{0}'",
                            scanQueueID),
                        Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
            // erpId is always written. It is 0 for a non-positive scan queue ID and for a queue
            // with no ERP mapping.
            SoaResponse.AddParameter( "erpId", erpSystemID );
        }

        /// <summary>
        /// Service Procedure - Gets a ICMappedDataType element for a document type ID.
        /// </summary>
        [ServiceMethod( "GetMappedDataTypeByDocTypeId" )]
        [ServiceParameter( "dtID", true, ServiceParameterDirection.In )]
        [ServiceParameter( "mappedInfo", false, ServiceParameterDirection.Out )]
        [ServiceParameter( "status", false, ServiceParameterDirection.Out )]
        private void GetMappedDataTypeByDocTypeId()
        {
            this.checkProductLicense( Session );
            // The default -1 separates a missing dtID from 0, and a document type ID of 0 is
            // looked up. For a negative ID nothing is written, neither mappedInfo nor status,
            // which are both optional.
            long docTypeId = GetRequestProperty( "dtID", -1L );

            if( docTypeId >= 0 ) {
                var htmlMappedInfo = new DataCaptureDataAccess( this.Session.DataSourceName ).GetICMappedDocumentTypeByDocumentTypeID(docTypeId);
                if( htmlMappedInfo != null )
                {
                    // ktId is the keyword type, cId the capture data type, and wvCId and wvAddr
                    // the WorkView class and data address of the mapping.
                    var mdt = new Element( "mappedInfo" );
                    mdt.Properties.Add( "ktId", htmlMappedInfo.KeywordTypeID );
                    mdt.Properties.Add( "cId", htmlMappedInfo.CaptureDataTypeID );
                    mdt.Properties.Add( "wvCId", htmlMappedInfo.WorkviewClassID );
                    mdt.Properties.Add( "wvAddr", htmlMappedInfo.WorkviewDataAddress );

                    SoaResponse.AddParameter( "mappedInfo", mdt );
                }
                else
                {
                    // NotFound is written only when the lookup returns nothing for a valid ID.
                    SoaResponse.AddParameter( "status", "NotFound" );
                }
            }
        }

        /// <summary>
        /// Service Procedure - Gets a ICMappedDataType element for a scan queue and document type.
        /// </summary>
        [ServiceMethod( "GetMappedDataTypeByScanQueueDocTypeId" )]
        [ServiceParameter( "sqID", true, ServiceParameterDirection.In )]
        [ServiceParameter( "dtID", true, ServiceParameterDirection.In )]
        [ServiceParameter( "mappedInfo", false, ServiceParameterDirection.Out )]
        [ServiceParameter( "status", false, ServiceParameterDirection.Out )]
        private void GetMappedDataTypeByScanQueueDocTypeId()
        {
            this.checkProductLicense( Session );
            long scanQueueId = GetRequestProperty( "sqID", -1L );
            long docTypeId = GetRequestProperty( "dtID", -1L );

            // Both IDs must pass (scan queue positive, document type zero or more); otherwise
            // nothing is written.
            if( docTypeId >= 0 && scanQueueId > 0 )
            {
                var htmlMappedInfo = new DataCaptureDataAccess( this.Session.DataSourceName ).GetICMappedDocumentTypeByScanQueueAndDocumentTypeID( scanQueueId, docTypeId );
                if( htmlMappedInfo != null )
                {
                    var mdt = new Element( "mappedInfo" );
                    // Unlike the document-type-only lookup, this element also carries the scan
                    // queue ID from the stored mapping.
                    mdt.Properties.Add( "sqId", htmlMappedInfo.ScanQueueID );
                    mdt.Properties.Add( "ktId", htmlMappedInfo.KeywordTypeID );
                    mdt.Properties.Add( "cId", htmlMappedInfo.CaptureDataTypeID );
                    mdt.Properties.Add( "wvCId", htmlMappedInfo.WorkviewClassID );
                    mdt.Properties.Add( "wvAddr", htmlMappedInfo.WorkviewDataAddress );

                    SoaResponse.AddParameter( "mappedInfo", mdt );
                }
                else
                {
                    SoaResponse.AddParameter( "status", "NotFound" );
                }
            }
        }

        /// <summary>
        /// Service Procedure - Gets a whether keyword can be extracted.
        /// </summary>
        [ServiceMethod( "GetKeywordExtractStatus" )]
        [ServiceParameter( "vId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "dtId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "ktId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "ctId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "status", true, ServiceParameterDirection.Out )]
        [ServiceParameter( "cfgId", false, ServiceParameterDirection.Out )]
        private void GetKeywordExtractStatus()
        {
            this.checkProductLicense( Session );
            var retVal = false;
            long cfgId = 0;
            // Every ID defaults to 0, which fails the positive check below, so a missing input
            // answers status false without a lookup.
            long vendorId = GetRequestProperty( "vId", 0L );
            long docTypeId = GetRequestProperty( "dtId", 0L );
            long keywordTypeId = GetRequestProperty( "ktId", 0L );
            long captureTypeId = GetRequestProperty( "ctId", 0L );

            if( vendorId > 0 && docTypeId > 0 && keywordTypeId > 0 && captureTypeId > 0 )
            {
                try
                {
                    // The data-access call answers whether the vendor's keyword value can be
                    // extracted, and returns the ID of the configuration it used through cfgId.
                    retVal = new DataCaptureDataAccess( this.Session.DataSourceName ).CanExtractICAPVendorKeywordValue( vendorId, docTypeId, keywordTypeId, captureTypeId, out cfgId );
                }
                catch( Exception e )
                {
                    // An exception is logged and the call still answers status false rather than
                    // faulting.
                    ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }

            // status is always written. cfgId is added only when the lookup produced a positive
            // configuration ID.
            SoaResponse.AddParameter( "status", retVal );
            if( cfgId > 0 )
            {
                SoaResponse.AddParameter( "cfgId", cfgId );
            }
        }

        /// <summary>
        /// Service Procedure - Gets the keyword type mapped to a capture type and document type.
        /// </summary>
        [ServiceMethod( "GetMappedKeywordTypeId" )]
        [ServiceParameter( "ctId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "dtId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "mappedInfo", true, ServiceParameterDirection.Out )]
        [ServiceParameter( "status", false, ServiceParameterDirection.Out )]
        private void GetMappedKeywordTypeId()
        {
            this.checkProductLicense( Session );
            long captureTypeId = GetRequestProperty( "ctId", -1L );
            long docTypeId = GetRequestProperty( "dtId", -1L );
            // Unlike the other mapping lookups, this method always writes mappedInfo and puts any
            // "NotFound" status inside the element, not in a separate status parameter.
            var htmlMappedInfo = new Element( "mappedInfo" );

            if( captureTypeId >= 0 && docTypeId >= 0 )
            {
                var kt = new DataCaptureDataAccess( this.Session.DataSourceName ).GetKeywordTypeByCaptureTypeIdAndDocumentTypeID( captureTypeId, docTypeId );
                if( kt != null )
                {
                    // mim is set only when the keyword type belongs to a multi-instance record
                    // type of this document type. An unknown document type leaves it false.
                    var doctype = DocumentType.FromID( this.Session.DataSourceName, docTypeId );
                    bool mapped = false;
                    if( doctype != null )
                    {
                        foreach( var krt in doctype.KeywordRecordTypes )
                        {
                            // The loop stops at the first multi-instance record type that contains
                            // the keyword type; one match is enough.
                            if( krt.Type == Meldanix.Keywords.KeywordStorageType.MultiInstance &&
                                   krt.KeywordTypes.ContainsID( kt.KeywordTypeID ) )
                            {
                                mapped = true;
                                break;
                            }
                        }
                    }
                    htmlMappedInfo.Properties.Add( "ktId", kt.KeywordTypeID );
                    htmlMappedInfo.Properties.Add( "mim", mapped );
                    htmlMappedInfo.Properties.Add( "sqid", kt.ScanQueueID );
                    htmlMappedInfo.Properties.Add( "wvCId", kt.WorkviewClassID );
                    htmlMappedInfo.Properties.Add( "wvAddr", kt.WorkviewDataAddress );
                }
                else
                {
                    htmlMappedInfo.Properties.Add( "status", "NotFound" );
                }
            }
            else
            {
                htmlMappedInfo.Properties.Add( "status", "NotFound" );
            }
            SoaResponse.AddParameter( "mappedInfo", htmlMappedInfo );
        }

        /// <summary>
        /// Lists every capture-to-keyword mapping for a document type. Each entry holds the same
        /// fields as GetMappedKeywordTypeId, and the entries are collected in mappedList inside
        /// mappedInfo.
        /// </summary>
        [ServiceMethod( "GetMappedKeywordTypes" )]
        [ServiceParameter( "dtID", true, ServiceParameterDirection.In )]
        [ServiceParameter( "mappedInfo", true, ServiceParameterDirection.Out )]
        private void GetMappedKeywordTypes()
        {
            this.checkProductLicense( Session );
            // The key read is "dtId" while the declared parameter is "dtID"; matching depends on
            // how request properties compare names.
            long docTypeId = GetRequestProperty( "dtId", -1L );
            var htmlMappedInfo = new Element( "mappedInfo" );

            if( docTypeId >= 0 )
            {
                // This data access is built from the whole session, whereas most other lookups
                // here pass only the data-source name.
                var mdtList = new DataCaptureDataAccess( this.Session ).GetMappedKeywordTypesByDocTypeID( docTypeId );
                if( mdtList == null || mdtList.Count == 0 )
                {
                    htmlMappedInfo.Properties.Add( "status", "NotFound" );
                }
                else
                {
                    var mappedInfoList = new ElementList( "mappedList" );
                    // The document type is loaded once, before the loop, and its record types are
                    // scanned again for each mapping to compute mim.
                    var doctype = DocumentType.FromID( this.Session.DataSourceName, docTypeId );
                    var mappedDataCount = 0;

                    foreach( var mDT in mdtList )
                    {
                        bool mapped = false;
                        var mappedInfo = new Element( mappedDataCount.ToString() );
                        mappedInfo.Properties.Add( "cdt", mDT.CaptureDataTypeID );
                        mappedInfo.Properties.Add( "kt", mDT.KeywordTypeID );

                        if( doctype != null )
                        {
                            foreach( var krt in doctype.KeywordRecordTypes )
                            {
                                if( krt.Type == Meldanix.Keywords.KeywordStorageType.MultiInstance &&
                                       krt.KeywordTypes.ContainsID( mDT.KeywordTypeID ) )
                                {
                                    mapped = true;
                                    break;
                                }
                            }
                        }

                        // For an unknown document type every entry gets mim false, while the rest
                        // of its fields still come from the stored mapping.
                        mappedInfo.Properties.Add( "mim", mapped );
                        mappedInfo.Properties.Add( "sqid", mDT.ScanQueueID );
                        mappedInfo.Properties.Add( "wvCId", mDT.WorkviewClassID );
                        mappedInfo.Properties.Add( "wvAddr", mDT.WorkviewDataAddress );

                        mappedInfoList.Add( mappedInfo );
                    }
                    htmlMappedInfo.Properties.Add( "mappedList", mappedInfoList );
                }
                SoaResponse.AddParameter( "mappedInfo", htmlMappedInfo );
            }
            else
            {
                // No response parameter is added in this case, so mappedInfo is absent despite
                // being required.
                htmlMappedInfo.Properties.Add( "status", "Invalid Document Type ID." );
            }
        }

        /// <summary>
        /// Returns one entry for each distinct capture type number. When several tag rows share a
        /// number, only the first row's keyword type and data type are kept.
        /// </summary>
        [ServiceMethod( "GetAllCaptureTags" )]
        [ServiceParameter( "cti", true, ServiceParameterDirection.Out )]
        private void GetAllCaptureTags()
        {
            this.checkProductLicense( Session );
            Element captureTypeInfo = new Element( "cti" );
            var captureTagList = new DataCaptureDataAccess( this.Session ).GetKeywordTagPermutations();
            List<long> addedCaptureTypeList = new List<long>();

            if( captureTagList == null || captureTagList.Count == 0 )
            {
                captureTypeInfo.Properties.Add( "status", "NotFound" );
            }
            else
            {
                var captureTypeList = new ElementList( "ctl" );
                var captureTypeCount = 0;

                foreach( var captureTag in captureTagList )
                {
                    // Rows with capture types 5, 5 and 7 and keyword types 10, 11 and 12 give two
                    // entries: 5 with keyword type 10, and 7 with keyword type 12.
                    if( !addedCaptureTypeList.Contains( captureTag.CaptureTypeNum ) )
                    {
                        addedCaptureTypeList.Add( captureTag.CaptureTypeNum );
                        var ctype = new Element( captureTypeCount.ToString() );
                        ctype.Properties.Add( "ctn", captureTag.CaptureTypeNum );
                        ctype.Properties.Add( "kti", captureTag.KeywordTypeID );
                        ctype.Properties.Add( "kicdt", captureTag.KeywordICDataType );
                        captureTypeList.Add( ctype );
                    }
                }
                captureTypeInfo.Properties.Add( "ctl", captureTypeList );
            }
            SoaResponse.AddParameter( "cti", captureTypeInfo );
        }

        [ServiceMethod( "GetMappedDataTypeByWorkviewClassID" )]
        [ServiceParameter( "wvCId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "mappedInfo", false, ServiceParameterDirection.Out )]
        [ServiceParameter( "status", false, ServiceParameterDirection.Out )]
        private void GetMappedDataTypeByWorkviewClassID()
        {
        }

        [ServiceMethod( "GetMappedWorkviewDataAddress" )]
        [ServiceParameter( "ctId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "wvCId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "mappedInfo", false, ServiceParameterDirection.Out )]
        [ServiceParameter( "status", false, ServiceParameterDirection.Out )]
        private void GetMappedWorkviewDataAddress()
        {
        }

        [ServiceMethod( "SubmitLearnedDataToDCServer" )]
        [ServiceParameter( "ldelement", true, ServiceParameterDirection.In )]
        private void SubmitLearnedDataToDataCaptureServer()
        {
            // The license is checked on the request thread, so an unlicensed call faults before
            // any thread starts.
            this.checkProductLicense( Session );
            // A missing ldelement becomes an empty Element. The worker then fails while reading
            // its keys, and the failure is only logged.
            Element ldElement = GetRequestProperty( "ldelement", new Element() );
            // Submission runs on a background thread so the call returns at once; errors are only
            // logged and the thread dies with the process.
            var threadob = new Thread( new ParameterizedThreadStart( doSubmitLearnedDataToDataCaptureServer ) ) { IsBackground = true };
            // The element is passed as an object and cast back in the worker. The request returns
            // with no output parameters, so the caller cannot learn whether submission succeeded.
            threadob.Start( ldElement );
        }

        /// <summary>
        /// Service Procedure - Gets a vendor ID (if possible) given ERP and vendor data
        /// </summary>
        [ServiceMethod( "GetVendorIdWithVendorData" )]
        [ServiceParameter( "erpId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "vd", true, ServiceParameterDirection.In )]
        [ServiceParameter( "vId", true, ServiceParameterDirection.Out )]
        private void GetVendorIdWithVendorData()
        {
            this.checkProductLicense( Session );
            // The defaults 0 and the empty string make a missing input return 0 without a lookup.
            var erpId = GetRequestProperty( "erpId", 0L );
            var vendorData = GetRequestProperty( "vd", string.Empty );
            var vendorId = 0L;

            // Only positive ERP IDs are looked up; other IDs return vendor ID 0.
            if( erpId > 0 && StringUtils.IsNotNullOrEmpty( vendorData ) )
            {
                vendorId = new DataCaptureDataAccess( this.Session.DataSourceName ).GetVendorIdFromERPVendorData( erpId, vendorData );
            }
            SoaResponse.AddParameter( "vId", vendorId );
        }

        /// <summary>
        /// Service Procedure - Gets a list of all vendors.
        /// </summary>
        [ServiceMethod( "GetAllVendors" )]
        [ServiceParameter( "getDataDropDown", false, ServiceParameterDirection.In )]
        [ServiceParameter( "getLabelDropDown", false, ServiceParameterDirection.In )]
        [ServiceParameter( "erpId", false, ServiceParameterDirection.In )]
        [ServiceParameter( "partialValue", false, ServiceParameterDirection.In )]
        [ServiceParameter( "vData", true, ServiceParameterDirection.Out )]
        private void GetAllVendors()
        {
            this.checkProductLicense( Session );
            var da = new DataCaptureDataAccess( this.Session.DataSourceName );
            // Both drop-down flags and the ERP ID are optional, and their defaults select the
            // unfiltered list of all vendors.
            var getDataDropDown = GetRequestProperty( "getDataDropDown", false );
            var getLabelDropDown = GetRequestProperty( "getLabelDropDown", false );
            var erpId = GetRequestProperty( "erpId", 0L );
            var partialValue = GetRequestProperty( "partialValue", string.Empty );
            ICAPVendorList icvList = null;

            // Branches are tried in order. Data drop-down wins over label drop-down, which wins
            // over the ERP filter. With both flags true only the data list is built. The ERP ID
            // and partial value go to either drop-down call even when they are 0 or empty.
            if( getDataDropDown )
            {
                icvList = da.GetVendorDataDropDownList( erpId, partialValue );
            }
            else if( getLabelDropDown )
            {
                icvList = da.GetVendorLabelDropDownList( erpId, partialValue );
            }
            else if( erpId > 0 )
            {
                icvList = da.GetAllICAPVendorsByERPId( erpId );
            }
            else
            {
                icvList = da.GetAllICAPVendors();
            }

            // Each vendor becomes an unnamed element with id, data, label and compId; the list is
            // written even when empty.
            var vendorList = new ElementList( "v" );
            // A null list from data access throws here.
            if( !icvList.IsEmpty )
            {
                foreach( var v in icvList )
                {
                    var vEl = new Element();
                    vEl.Properties.Add( "id", v.VendorID );
                    vEl.Properties.Add( "data", v.VendorDataValue );
                    vEl.Properties.Add( "label", v.VendorLabelValue );
                    vEl.Properties.Add( "compId", v.VendorCompanyID );
                    vendorList.Add( vEl );
                }
            }

            SoaResponse.AddParameter( "vData", vendorList );
        }

        /// <summary>
        /// Service Procedure - Gets extraction data based on a DocumentID.
        /// </summary>
        [ServiceMethod( "GetExtractedDocumentData" )]
        [ServiceParameter( "rData", true, ServiceParameterDirection.In )]
        [ServiceParameter( "edResult", true, ServiceParameterDirection.Out )]
        [ServiceParameter( "status", true, ServiceParameterDirection.Out )]
        private void GetExtractedDocumentData()
        {
            this.checkProductLicense( Session );
            var recognitionData = GetRequestProperty( "rData", new Element() );
            long documentId = -1;

            // docID is converted to text and parsed as a long. A value that does not parse returns
            // FatalException without a lookup.
            if( long.TryParse( recognitionData.Properties["docID"].ToString(), out documentId ) )
            {
                try
                {
                    var extractedData = new DataCaptureDataAccess( this.Session ).GetExtractionData( documentId );

                    if( extractedData != null )
                    {
                        SoaResponse.AddParameter( "edResult", extractedData );
                    }
                    // Success is reported even when no extraction data was stored; edResult is
                    // then filled in by the check at the end.
                    SoaResponse.AddParameter( "status", Meldanix.Common.DataCapture.RecognitionStatus.Success );
                }
                catch
                {
                    // Any failure of the lookup becomes FatalException and is not logged here.
                    SoaResponse.AddParameter( "status", Meldanix.Common.DataCapture.RecognitionStatus.FatalException );
                }
            }
            else
            {
                SoaResponse.AddParameter( "status", Meldanix.Common.DataCapture.RecognitionStatus.FatalException );
            }

            // edResult is a required output, so an empty list is added whenever no data was found
            // or an error occurred.
            if( !SoaResponse.Parameters.Values.ContainsKey( "edResult" ) )
            {
                SoaResponse.AddParameter( "edResult", new ElementList() );
            }
        }

        /// <summary>
        /// Answers true whenever the license check passes. The optional suspect output is never
        /// written.
        /// </summary>
        [Obsolete("Do not use.")]
        [ServiceMethod( "IsLineItemExtractionEnabled" )]
        [ServiceParameter( "status", true, ServiceParameterDirection.Out )]
        [ServiceParameter( "suspect", false, ServiceParameterDirection.Out )]
        private void IsLineItemExtractionEnabled()
        {
            this.checkProductLicense( Session );
            try
            {
                SoaResponse.AddParameter( "status", true );
            }
            catch
            {
                SoaResponse.AddParameter( "status", false );
            }   
        }

        /// <summary>
        /// Service Procedure - Removes suspect key values for batch and document
        /// </summary>
        [ServiceMethod( "RemoveSuspectKeyValuesByDoc" )]
        [ServiceParameter( "bId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "docId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "pgId", false, ServiceParameterDirection.In )]
        private void RemoveSuspectKeyValuesByDoc()
        {
            this.checkProductLicense( Session );
            long batchId = GetRequestProperty( "bId", -1L );
            long docId = GetRequestProperty( "docId", -1L );
            // pgId is optional. Its default of -1 is passed to the data-access call unchanged,
            // while batch and document IDs must be positive.
            long pageId = GetRequestProperty( "pgId", -1L );

            if( batchId > 0 && docId > 0 )
            {
                // No output parameters are written, so the caller gets no confirmation that
                // anything was removed.
                new DataCaptureDataAccess( this.Session ).RemoveSuspectKeywordDataForBatchDocument( batchId, docId, pageId );
            }
        }
        /// <summary>
        /// Service Procedure - Gets a list of companies from ICAP configuration for a given scan queue.
        /// </summary>
        [ServiceMethod( "GetCompanyList" )]
        [ServiceParameter( "sqId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "companiesData", false, ServiceParameterDirection.Out )]
        private void GetCompanyList()
        {
            this.checkProductLicense( Session );

            var scanQueueId = GetRequestProperty( "sqId", 0L );
            Element companiesData = null;
            if( scanQueueId > 0 )
            {
                var da = new DataCaptureDataAccess( this.Session.DataSourceName );
                // The configuration is read straight from storage here, not through
                // LOBBrokerConfigurationCache, so a change in LOB setup is seen at once.
                var lobConfiguration = da.GetERPLOBCaptureConfigurationByScanQueueID( scanQueueId );

                // Companies come from the LOB broker when its connection is enabled, otherwise
                // from local setup; "source" is 1 or 0 so the client can tell.
                var lobBrokerConfig = GetDeserializedConfiguration<ERPLOBBrokerConfiguration>( da, lobConfiguration );
                if( lobBrokerConfig?.ConnectionEnabled == true )
                {
                    // Returns null when the broker gives no companies. The last line then sends an
                    // empty element, with no fallback to local configuration.
                    companiesData = GetCompanyListAsElementListForLOBBroker( da, lobConfiguration );
                }
                else
                {
                    companiesData = GetCompanyListAsElementListFromICAPConfiguration( scanQueueId, da );
                }
            }
            // An empty element covers a non-positive scan queue, a queue without an ERP system and
            // a queue whose source has no companies.
            SoaResponse.AddParameter( "companiesData", companiesData ?? new Element() );
        }

        /// <summary>
        /// Service Procedure - Saves extraction data and optionally sends document for forward
        /// </summary>
        [ServiceMethod( "SaveAndSendForward" )]
        [ServiceParameter( "docId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "docTypeId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "ed", true, ServiceParameterDirection.In )]
        [ServiceParameter( "rd", true, ServiceParameterDirection.In )]
        [ServiceParameter( "sf", true, ServiceParameterDirection.In )]
        [ServiceParameter( "out", true, ServiceParameterDirection.Out )]
        private void SaveAndSendForward()
        {
            this.checkProductLicense( Session );
            // The same result object is returned on every path that does not throw. Paths that
            // stop early return it as constructed and without a document name.
            var result = new SendForwardResult();
            
            // Without the edit permission nothing is read, saved or indexed.
            if( Session.HasPermission( ClientPrivilege.CanEditDocumentTypeData ) )
            {
                // ed holds the edited extraction and rd the recognition data. The recognized
                // document may be null; it is only needed for learned-data submission.
                var extractedDoc = RecognitionObjectSerializer.DeserializeExtractedDocument( GetRequestElement( "ed" ) );
                var recognizedDoc = RecognitionObjectSerializer.DeserializeRecognizedDocument( GetRequestElementList( "rd" ) );

                if( extractedDoc != null )
                {
                    ProcessServiceHelper procHelper = new ProcessServiceHelper(Session, false);
                    var docId = GetRequestProperty( "docId", 0L );
                    var docTypeId = GetRequestProperty( "docTypeId", 0L );

                    // A missing or unknown document is an error the caller gets as a fault, not as
                    // an unsuccessful result.
                    if( docId == 0 || ItemCacher.GetDocument( Session, docId ) == null )
                    {
                        throw new InvalidOperationException( Meldanix.Localization.Strings.GetString( "STR_RC_DOCUMENTDOESNOTEXIST" ) );
                    }


                    // SetCurrentIndex must succeed for the document; otherwise nothing is saved
                    // and the result goes back unsuccessful with no name.
                    if( procHelper?.CurrentIndexProcess != null && procHelper.CurrentIndexProcess.CurrentDocument != null
                        && procHelper.CurrentIndexProcess.SetCurrentIndex( docId ) )
                    {
                        var doc = procHelper.CurrentIndexProcess.CurrentDocument;
                        // An unknown document type skips all saving, and because the name is set
                        // inside this branch, the result then also has no document name.
                        var docType = DocumentType.GetDocumentTypes( Session ).Find( docTypeId );
                        // The keywords are cloned so extracted values replace entries in a working
                        // copy; the document's keywords change only through IndexDocument.
                        var kwxlist = ( doc.KeywordRecords.Keywords.Clone() as KeywordList );

                        if (docType != null)
                        {
                            var da = new DataCaptureDataAccess( this.Session );
                            // The mappings are those for the document type in the current batch's
                            // scan queue, so the same document type can map differently in another
                            // queue.
                            var mappedKwTypes = da.GetMappedKeywordTypesByDocTypeIDAndScanQueueID( docType.ID, procHelper.CurrentIndexProcess.Batch.ScanQueue.ID );

                            // Vendor values are filled in only when exactly one vendor was
                            // matched.
                            var chosenVendorInformation = extractedDoc.VendorIdentificationData?.MatchedVendors?.Count == 1 ? extractedDoc.VendorIdentificationData.MatchedVendors.First() : null;
                            var kwXSuspectDataList = new List<ExtractedKeywordValue>();
                            foreach (ICMappedDataType mappedDataType in mappedKwTypes)
                            {
                                // A mapping whose keyword type is not on the document type is
                                // skipped silently.
                                var keywordType = docType.KeywordTypes.Where<KeywordType>(x => x.ID == mappedDataType.KeywordTypeID).FirstOrDefault();
                                if (keywordType != null)
                                {
                                    CaptureDataTypes captureDataType = CaptureDataTypes.DataNoMatch;
                                    // A mapped capture type unknown to this build is skipped with
                                    // a log entry instead of failing the save.
                                    if (Enum.IsDefined(typeof(CaptureDataTypes), mappedDataType.CaptureDataTypeID))
                                    {
                                        captureDataType = (CaptureDataTypes)mappedDataType.CaptureDataTypeID;
                                    }
                                    else
                                    {
                                        DCLoggingManager.Logger.Diagnostics("An unknown capture data type was encountered while saving an AP document.");
                                        continue;
                                    }

                                    // The first single-instance value that matches both the
                                    // capture type and the keyword type is used; other matches are
                                    // ignored.
                                    var extractedKeywordValue = extractedDoc.SingleInstanceKeywords.Where(x => x.CaptureType == captureDataType && x.KeywordTypeID == mappedDataType.KeywordTypeID).FirstOrDefault();
                                    if (extractedKeywordValue != null)
                                    {
                                        // Existing values of this keyword type are removed first,
                                        // so the extracted value replaces rather than adds to
                                        // them.
                                        TryRemoveKeywordTypeFromKeywordList(keywordType, kwxlist);

                                        // -1 is no defined result, so setResult keeps it unless
                                        // CreateKeyword sets it.
                                        KeywordSetterResult setResult = (KeywordSetterResult)(-1);

                                        if (kwxlist != null)
                                        {
                                            // The keyword is added to the working list before its
                                            // result is checked. A NoStringMatch value therefore
                                            // sits in the list too, but the save is abandoned
                                            // anyway.
                                            kwxlist.Add(DataCaptureUtility.CreateKeyword(this.Session, docType, extractedKeywordValue, ref setResult, null));
                                        }
                                        // A value that did not match the allowed strings of its
                                        // keyword is reported back, and the whole save is
                                        // abandoned.
                                        if (setResult == KeywordSetterResult.NoStringMatch)
                                        {
                                            // All non-matching values are collected, so the caller
                                            // sees every rejected keyword in one response instead
                                            // of one per attempt.
                                            kwXSuspectDataList.Add(extractedKeywordValue);
                                        }
                                    }
                                    else if (chosenVendorInformation != null)
                                    {
                                        // The vendor fallback runs only for mappings with no
                                        // extracted value. Its failures are logged inside and
                                        // return false, which is ignored here.
                                        TryAddKeywordFromChosenVendorInformationToKeywordList(chosenVendorInformation, captureDataType, mappedDataType, kwxlist, keywordType, docType, this.Session);
                                    }
                                }
                            }

                            if (kwXSuspectDataList.HasItems())
                            {
                                result.Success = false;
                                foreach (var kws in kwXSuspectDataList)
                                {
                                    result.FailedKeywordSets.Add(kws);
                                }
                            }
                            else
                            {
                                // Records are built before line items are applied, since
                                // applyLineItemDataToMIKGRecords replaces multi-instance records
                                // in this list.
                                var extractedRecords = KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(this.Session, docType, kwxlist);

                                // Stays -1 when the batch or its scan queue is missing;
                                // learned-data submission is then skipped, and the line-item
                                // mapping lookup uses -1.
                                long scanQueueId = -1;
                                if (procHelper.CurrentIndexProcess.Batch != null && procHelper.CurrentIndexProcess.Batch.ScanQueue != null)
                                {
                                    scanQueueId = procHelper.CurrentIndexProcess.Batch.ScanQueue.ID;
                                }

                                applyLineItemDataToMIKGRecords(docType, scanQueueId, extractedDoc, extractedRecords);

                                // sf is required but defaults to false, which saves the document
                                // without changing its status.
                                var sendForward = GetRequestProperty("sf", false);
                                // Sending forward indexes the document as pending; otherwise its
                                // status is kept.
                                var statusToIndexWith = sendForward ? DocumentStatus.Pending : doc.Status;

                                // Stored as QA review indexes: without workflow and Meditech, and
                                // without storage's keyword logging where the queue logs keyword
                                // changes itself.
                                var storageProperties = new DocumentStorageProperties
                                {
                                    StorageOptions = StorageOptions.SkipWorkflow | StorageOptions.SkipMeditech
                                };
                                if (procHelper.CurrentIndexProcess.Batch.ScanQueue.LogKeywordModifications)
                                {
                                    storageProperties.StorageOptions |= StorageOptions.SkipKeywordLogging;
                                }

                                // Indexed at the data source's current time with the rebuilt
                                // records and the batch of the current index process.
                                IndexProcess.IndexDocument(
                                    doc,
                                    docType,
                                    DataSource.GetDataSourceTime( Session.DataSourceName ),
                                    statusToIndexWith,
                                    extractedRecords,
                                    procHelper.CurrentIndexProcess.Batch,
                                    storageProperties
                                );
                                
                                // Extraction data is stored after indexing, so a failed index
                                // leaves nothing stored.
                                da.StoreExtractionData( docId, procHelper.CurrentIndexProcess.Batch.ID, Meldanix.Common.DataCapture.WCFDataObjectSerializer<ExtractedDocument>.ToXml( extractedDoc ) );

                                // Learned data is submitted only on send-forward with a recognized
                                // document and known scan queue; failures there are logged, not
                                // returned.
                                if( recognizedDoc != null && sendForward && scanQueueId > 0)
                                {
                                    transformExtractedDocumentForLearnedDataSubmission( scanQueueId, doc.DocumentTypeID, extractedDoc, recognizedDoc );
                                }

                                // Success is set only after both indexing and storage of the
                                // extraction data complete; an exception from either reaches the
                                // caller as a fault.
                                result.Success = true;
                            }
                            // The name is returned both on success and when suspect values stop
                            // the save, so the caller can name the document either way.
                            result.DocumentNameLocalized = doc.NameLocalized;
                        }
                    }
                }
            }
            // out is always written when no exception occurs, with the success flag, any failed
            // keyword values and the name.
            SoaResponse.AddParameter("out", result.ToElement());
        }

        /// <summary>
        /// Retrieves vendor info from AP Config and LOBBroker for a scan queue.
        /// </summary>
        [ServiceMethod( "GetVendorsForScanQueueAndVendorGroup" )]
        [ServiceParameter( "sqId", true, ServiceParameterDirection.In )]
        [ServiceParameter( "vendGroup", false, ServiceParameterDirection.In )]
        [ServiceParameter( "companyId", false, ServiceParameterDirection.In )]
        [ServiceParameter( "isDetailed", false, ServiceParameterDirection.In )]
        [ServiceParameter( "isValidateLOBVendor", false, ServiceParameterDirection.In )]
        [ServiceParameter( "vendorsData", false, ServiceParameterDirection.Out )]
        private void GetVendorsForScanQueueAndCompany()
        {
            // Clients call this by its attribute name, GetVendorsForScanQueueAndVendorGroup. The
            // vendor group input is only logged and ignored.
            this.checkProductLicense( Session );

            var vendorList = default(ICAPVendorList);
            var scanQueueId = GetRequestProperty( "sqId", 0L );
            var vendorGroup = GetRequestProperty( "vendGroup", string.Empty );
            var companyId = GetRequestProperty( "companyId", string.Empty );
            var isDetailed = GetRequestProperty( "isDetailed", false );
            // Validation defaults to on, so a caller must pass false explicitly to skip the local
            // vendor list.
            var isValidateLOBVendor = GetRequestProperty( "isValidateLOBVendor", true );

            Element vendorData = null;

            if( !string.IsNullOrWhiteSpace(vendorGroup) )
            {
                DCLoggingManager.Logger.Diagnostics("Vendor Group based vendor lookup is no longer supported."
                    + "The vendorGroup(" + vendorGroup + ") will be ignored.");
            }

            if( scanQueueId > 0 )
            {
                var da = new DataCaptureDataAccess( this.Session.DataSourceName );
                // The configuration is read directly from storage here, not through the cache that
                // the lookup-first and lookup-next methods use.
                var lobConfiguration = da.GetERPLOBCaptureConfigurationByScanQueueID( scanQueueId );

                var lobBrokerConfig = GetDeserializedConfiguration<ERPLOBBrokerConfiguration>( da, lobConfiguration );
                if (lobBrokerConfig?.ConnectionEnabled == true)
                {
                    // Unlike GetVendorsForLookupFirst, a company ID is required even when
                    // validation is off.
                    if (string.IsNullOrWhiteSpace(companyId))
                    {
                        throw new Exception($"Company ID is required to lookup vendors from LOB Broker for Scan Queue(ID={scanQueueId}).");
                    }

                    if (isValidateLOBVendor)
                    {
                        // The validation list holds every local vendor of the scan queue's ERP
                        // system, not only those of the requested company.
                        vendorList = GetICAPVendorListIfLOBValidationRequired(scanQueueId, da);

                        if( vendorList == null || !vendorList.Any() )
                        {
                            throw new Exception("Unable to retrieve vendors from ICAP configuration for LOB Broker Vendor validation.");
                        }
                    }
                    // When validation is off, vendorList is null and every vendor's iv property is
                    // null.
                    vendorData = GetVendorsForScanQueueFromLOBBroker(companyId, da, lobConfiguration, vendorList, isDetailed);
                }
                else
                {
                    // The local path returns a different shape, with long key names such as
                    // vendorData, vendorList and vendnum, whereas the broker path uses vd, vl and
                    // the short keys.
                    vendorData = GetVendorsForScanQueueFromICAPConfiguration(scanQueueId, companyId, da, isDetailed);
                }
            }
            SoaResponse.AddParameter("vendorsData", vendorData ?? new Element());
        }

        /// <summary>
        /// Retrieves the first chunk of vendors from AP Config and LOBBroker for a scan queue.
        /// </summary>
        [ServiceMethod("GetVendorsForLookupFirst")]
        [ServiceParameter("sqId", true, ServiceParameterDirection.In)]
        [ServiceParameter("vendGroup", false, ServiceParameterDirection.In)]
        [ServiceParameter("companyId", false, ServiceParameterDirection.In)]
        [ServiceParameter("isDetailed", false, ServiceParameterDirection.In)]
        [ServiceParameter("isValidateLOBVendor", false, ServiceParameterDirection.In)]
        [ServiceParameter("isPagingUsed", true, ServiceParameterDirection.Out)]
        [ServiceParameter("currentPage", true, ServiceParameterDirection.Out)]
        [ServiceParameter("totalPages", true, ServiceParameterDirection.Out)]
        [ServiceParameter("totalRecords", true, ServiceParameterDirection.Out)]
        [ServiceParameter("vendorsData", true, ServiceParameterDirection.Out)]
        private void GetVendorsForLookupFirst()
        {
            checkProductLicense(Session);

            var scanQueueId = GetRequestProperty("sqId", 0L);
            var vendorGroup = GetRequestProperty("vendGroup", string.Empty);
            var companyId = GetRequestProperty("companyId", string.Empty);
            var isDetailed = GetRequestProperty("isDetailed", false);
            var isValidateLOBVendor = GetRequestProperty("isValidateLOBVendor", true);

            // These are the outputs when the scan queue ID is not positive: paging off, page 0,
            // zero totals and an empty vendor element.
            var totalVendors = 0L;
            var totalPages = 0L;
            var isPagingUsed = false;
            var currentPage = 0L;

            ICAPVendorList vendorList = null;
            Element vendorData = null;

            if (!string.IsNullOrWhiteSpace(vendorGroup))
            {
                DCLoggingManager.Logger.Diagnostics("Vendor Group based vendor lookup is no longer supported."
                    + "The vendorGroup(" + vendorGroup + ") will be ignored.");
            }

            if (scanQueueId > 0)
            {
                var da = new DataCaptureDataAccess(this.Session.DataSourceName);

                ICCaptureConfiguration lobConfiguration;
                ERPLOBBrokerConfiguration lobBrokerConfig;

                // The configurations come from the cache, and both the configuration row and its
                // deserialized form are needed. Anything less sends the call to the local path.
                if (TryGetCaptureConfigurationsForLOBBroker(scanQueueId, da, out lobConfiguration, out lobBrokerConfig)
                && lobBrokerConfig?.ConnectionEnabled == true)
                {
                    if (isValidateLOBVendor)
                    {
                        // Company ID is enforced here only when validation is on;
                        // GetVendorsForScanQueueFromLOBBroker throws anyway when it is blank, so
                        // the LOB path always needs one.
                        if (string.IsNullOrWhiteSpace(companyId))
                        {
                            throw new Exception($"Company ID is required to lookup vendors from LOB Broker for Scan Queue(ID={scanQueueId}).");
                        }

                        vendorList = GetICAPVendorListIfLOBValidationRequired(scanQueueId, da);

                        if (vendorList == null || !vendorList.Any())
                        {
                            throw new Exception("Unable to retrieve vendors from ICAP configuration for LOB Broker Vendor validation.");
                        }
                    }
                    vendorData = GetVendorsForScanQueueFromLOBBroker(companyId, da, lobConfiguration, vendorList, isDetailed);

                    // results from LOB are always returned in a single chunk.
                    isPagingUsed = false;
                }
                else
                {
                    List<Tuple<ICAPVendor, ICAPVendorIdentifier>> vendorsAndIdentifiers = null;
                    // Paging is reported as used for every local lookup, including one where no
                    // ERP system is found and every count is 0.
                    isPagingUsed = true;

                    if (TryGetVendorsAndIdentifiersFromICAPConfiguration(scanQueueId, da, out vendorsAndIdentifiers))
                    {
                        // Companies are compared ignoring case. A blank requested company matches
                        // only vendors whose company is the empty string, because a null company
                        // does not equal "".
                        var filteredVendorsAndIdentifiers =
                            vendorsAndIdentifiers.Where(
                                c => String.Equals(c.Item1.VendorCompanyID, companyId, StringComparison.InvariantCultureIgnoreCase));

                        // Vendors repeat once per identifier row, so pages are counted over
                        // distinct vendor IDs, not rows. With CHUNK_SIZE 2000 and 4001 distinct
                        // vendors: 4001 / 2000 = 2, remainder 1, so totalPages is 3.
                        totalVendors = filteredVendorsAndIdentifiers.Select(c => c.Item1.VendorID).Distinct().Count();
                        totalPages = totalVendors / CHUNK_SIZE;
                        if (totalVendors % CHUNK_SIZE > 0)
                        {
                            totalPages++;
                        }
                        // The current page is 1 even when the company has no vendors and
                        // totalPages is 0.
                        currentPage = 1;

                        // A page is the ordered range of distinct vendor IDs from its first to its
                        // last ID. Every identifier row whose vendor falls in that range is then
                        // returned, so a page can hold far more than CHUNK_SIZE rows while never
                        // splitting a vendor across pages.
                        var chunkIdsInFirstPage = filteredVendorsAndIdentifiers.Select(c => c.Item1.VendorID).Distinct().OrderBy(d => d).Take(CHUNK_SIZE);
                        // Sorted distinct IDs 3, 7, 9 and so on are cut to the first 2000. The
                        // page then spans from the first ID to the ID at position 2000, and every
                        // row whose vendor lies in that range is included.
                        var firstVendorID = chunkIdsInFirstPage.FirstOrDefault();
                        var lastVendorID = chunkIdsInFirstPage.LastOrDefault();

                        // Rows are sorted by vendor ID because GetVendorsAndIdentifiersInElement
                        // starts a new vendor element only when the ID changes; unsorted rows
                        // would emit the same vendor more than once.
                        var filteredVendorsAndIdentifiersForFirstChunk = filteredVendorsAndIdentifiers.Where(c => c.Item1.VendorID >= firstVendorID && c.Item1.VendorID <= lastVendorID).OrderBy(c => c.Item1.VendorID);

                        // The element uses the short keys and puts 0 in s to mark local
                        // configuration as the source.
                        vendorData = GetVendorsAndIdentifiersInElement(companyId, isDetailed, filteredVendorsAndIdentifiersForFirstChunk);
                    }
                    else
                    {
                        totalVendors = 0;
                        totalPages = 0;
                        currentPage = 0;
                    }
                }
            }
            // All five outputs are written on every path, so a caller can always read the paging
            // state.
            SoaResponse.AddParameter("isPagingUsed", isPagingUsed);
            SoaResponse.AddParameter("currentPage", currentPage);
            SoaResponse.AddParameter("totalPages", totalPages);
            SoaResponse.AddParameter("totalRecords", totalVendors);
            SoaResponse.AddParameter("vendorsData", vendorData ?? new Element());
        }

        /// <summary>
        /// Retrieves the next chunk of vendors from AP Config and LOBBroker for a scan queue.
        /// </summary>
        [ServiceMethod("GetVendorsForLookupNext")]
        [ServiceParameter("sqId", true, ServiceParameterDirection.In)]
        [ServiceParameter("vendGroup", false, ServiceParameterDirection.In)]
        [ServiceParameter("companyId", false, ServiceParameterDirection.In)]
        [ServiceParameter("isDetailed", false, ServiceParameterDirection.In)]
        [ServiceParameter("isValidateLOBVendor", false, ServiceParameterDirection.In)]
        [ServiceParameter("requiredPage", true, ServiceParameterDirection.In)]
        [ServiceParameter("currentPage", true, ServiceParameterDirection.Out)]
        [ServiceParameter("vendorsData", true, ServiceParameterDirection.Out)]
        private void GetVendorsForLookupNext()
        {
            checkProductLicense(Session);

            var scanQueueId = GetRequestProperty("sqId", 0L);
            // Convert.ToInt32 throws OverflowException when the long is outside the int range,
            // which ends the request in a fault.
            var requiredPage = Convert.ToInt32(GetRequestProperty("requiredPage", 0L));
            var vendorGroup = GetRequestProperty("vendGroup", string.Empty);
            var companyId = GetRequestProperty("companyId", string.Empty);
            var isDetailed = GetRequestProperty("isDetailed", false);
            var isValidateLOBVendor = GetRequestProperty("isValidateLOBVendor", true);

            var totalVendors = 0L;
            var totalPages = 0L;
            // currentPage stays 0 for LOB-connected queues, for a non-positive scan queue and when
            // no ERP system is found.
            var currentPage = 0L;

            Element vendorData = null;

            if (!string.IsNullOrWhiteSpace(vendorGroup))
            {
                DCLoggingManager.Logger.Diagnostics("Vendor Group based vendor lookup is no longer supported."
                    + "The vendorGroup(" + vendorGroup + ") will be ignored.");
            }

            if (scanQueueId > 0)
            {
                var da = new DataCaptureDataAccess(this.Session.DataSourceName);

                ICCaptureConfiguration lobConfiguration;
                ERPLOBBrokerConfiguration lobBrokerConfig;

                if (TryGetCaptureConfigurationsForLOBBroker(scanQueueId, da, out lobConfiguration, out lobBrokerConfig)
                     && lobBrokerConfig?.ConnectionEnabled == true)
                {
                    // For LOBBroker connections, results are returned in one chunk on the lookup-first call.
                }
                else
                {
                    IEnumerable<Tuple<ICAPVendor, ICAPVendorIdentifier>> vendorsAndIdentifiers = null;
                    List<Tuple<ICAPVendor, ICAPVendorIdentifier>> retrievedVendorsAndIdentifiers = null;
                    if (TryGetVendorsAndIdentifiersFromICAPConfiguration(scanQueueId, da, out retrievedVendorsAndIdentifiers))
                    {
                        vendorsAndIdentifiers =
                            retrievedVendorsAndIdentifiers.Where(
                                c => String.Equals(c.Item1.VendorCompanyID, companyId, StringComparison.InvariantCultureIgnoreCase));

                        // Counts are taken again on every call from the cached rows with the same
                        // company filter as lookup-first, so page numbers agree as long as the
                        // cache entry stays the same.
                        totalVendors = vendorsAndIdentifiers.Select(c => c.Item1.VendorID).Distinct().Count();
                        totalPages = totalVendors / CHUNK_SIZE;
                        if (totalVendors % CHUNK_SIZE > 0)
                        {
                            totalPages++;
                        }

                        // With no vendors for the company, totalPages is 0 and any page of 1 or
                        // more is reported as -1. A requiredPage of 0 still passes this test.
                        if (requiredPage <= totalPages)
                        {
                            currentPage = requiredPage;

                            // Pages are one-based: page 1 skips 0 IDs, page 3 skips 4000. A
                            // requiredPage of 0 or below gives a negative Skip, which LINQ treats
                            // as 0, so it returns the first page while echoing the requested
                            // number.
                            var chunkIds = vendorsAndIdentifiers.Select(c => c.Item1.VendorID).Distinct().OrderBy(d => d)
                                                                 .Skip(CHUNK_SIZE * (requiredPage - 1)).Take(CHUNK_SIZE);

                            // On an empty chunk both IDs default to 0, so only rows with vendor ID
                            // 0 would match the range below.
                            var firstVendorID = chunkIds.FirstOrDefault();
                            var lastVendorID = chunkIds.LastOrDefault();

                            // The page is taken as a range from the first to the last vendor ID of
                            // the chunk, then sorted, so that each vendor's rows are adjacent when
                            // the element is built.
                            var vendorsAndIdentifiersForRequiredPage = vendorsAndIdentifiers.Where(c => c.Item1.VendorID >= firstVendorID && c.Item1.VendorID <= lastVendorID).OrderBy(c => c.Item1.VendorID);

                            vendorData = GetVendorsAndIdentifiersInElement(companyId, isDetailed, vendorsAndIdentifiersForRequiredPage);
                        }
                        else
                        {
                            // -1 tells the caller the requested page lies past the last one;
                            // vendorsData is then an empty element.
                            currentPage = -1;
                        }
                    }
                    else
                    {
                        totalVendors = 0;
                        totalPages = 0;
                    }
                }
            }
            // Only the page number and the data are written; the totals computed above are not
            // part of this method's outputs.
            SoaResponse.AddParameter("currentPage", currentPage);
            SoaResponse.AddParameter("vendorsData", vendorData ?? new Element());
        }

        /// <summary>
        /// Retrieves vendors based on a purchase order number in addition to ERP System info for a scan queue.
        /// NOTE: At this time, this service method is only supported for use with a LOBBroker connection. If the
        ///       scan queue is not associated with a LOB Broker configuration, an "empty" vendor list will be 
        ///       returned to the calling application.
        /// </summary>
        [ServiceMethod("GetVendorsBasedOnPO")]
        [ServiceParameter("sqId", true, ServiceParameterDirection.In)]
        [ServiceParameter("vendGroup", true, ServiceParameterDirection.In)]
        [ServiceParameter("companyId", true, ServiceParameterDirection.In)]
        [ServiceParameter("poNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("addressType", false, ServiceParameterDirection.In)]
        [ServiceParameter("isValidateLOBVendor", false, ServiceParameterDirection.In)]
        [ServiceParameter("vendorsData", false, ServiceParameterDirection.Out)]
        [ServiceParameter("statusCode", false, ServiceParameterDirection.Out)]
        [ServiceParameter("statusMessage", false, ServiceParameterDirection.Out)]
        private void GetVendorsBasedOnPO()
        {
            // Stays null unless validation is on, so broker vendors then carry a null iv.
            ICAPVendorList vendorList = null;

            var scanQueueId = GetRequestProperty("sqId", 0L);
            var vendorGroup = GetRequestProperty("vendGroup", string.Empty);
            var companyId = GetRequestProperty("companyId", string.Empty);
            var poNum = GetRequestProperty("poNum", string.Empty);
            var isValidateLOBVendor = GetRequestProperty("isValidateLOBVendor", true);
            var addressType = GetRequestProperty("addressType", string.Empty);

            var responseCode = 0;
            var responseMessage = string.Empty;

            ICCaptureConfiguration lobConfiguration = null;
            ERPLOBBrokerConfiguration lobBrokerConfig = null;

            Element vendorData = null;

            try
            {
                // The license check is inside the try, so here a missing license becomes status -1
                // with the exception message instead of a fault.
                checkProductLicense(Session);

                if (!string.IsNullOrWhiteSpace(vendorGroup))
                {
                    DCLoggingManager.Logger.Diagnostics("Vendor Group based vendor lookup is no longer supported."
                        + "The vendorGroup(" + vendorGroup + ") will be ignored.");
                }



                // The scan queue ID is not checked before this lookup; a non-positive ID is caught
                // later by the parameter validation, if the LOB check passes.
                var da = new DataCaptureDataAccess(this.Session.DataSourceName);

                // A scan queue without an enabled LOB connection returns status 0, an empty
                // message and an empty element, by design of the summary note above.
                if (TryGetCaptureConfigurationsForLOBBroker(scanQueueId, da, out lobConfiguration, out lobBrokerConfig)
                    && lobBrokerConfig?.ConnectionEnabled == true)
                {
                    string validationErrorMessage = null;
                    int validationErrorCode = 0;

                    // Checks run in order and stop at the first failure, so only one code is
                    // returned; the message ends with a line break from AppendLine.
                    if (TryValidateInputParametersForGetVendordsBasedOnPO(scanQueueId, companyId, poNum, out validationErrorCode, out validationErrorMessage))
                    {
                        // The configuration is read again from storage, bypassing the cache used
                        // just above, so this check sees the current setting.
                        var captureConfiguration = da.GetERPLOBCaptureConfigurationByScanQueueID(scanQueueId);

                        var erpLobBrokerConfiguration = GetDeserializedConfiguration<ERPLOBBrokerConfiguration>(da, captureConfiguration);
                        if (erpLobBrokerConfiguration?.ConnectionEnabled == true)
                        {
                            //Get vendor list for validation, if supported
                            if (isValidateLOBVendor)
                            {
                                // This throws when the ERP system has no local vendors; the catch
                                // below turns that into status -1 with its message.
                                vendorList = GetICAPVendorsForValidation(scanQueueId, da);
                            }

                            // A null result only comes from a path that GetVendorForPOFromLOB
                            // never takes, since every branch there builds a tuple.
                            var result = GetVendorForPOFromLOB(scanQueueId, companyId, poNum, addressType, da, erpLobBrokerConfiguration, vendorList);
                            if (result != null)
                            {
                                responseCode = result.Item1;
                                responseMessage = result.Item2;

                                if (result.Item1 == SUCCESS_STATUS_CODE)
                                {
                                    // Vendor data is returned only on success. The "no vendors
                                    // found" outcome has success status but no element, so the
                                    // caller gets an empty one.
                                    vendorData = result.Item3;
                                }
                                else
                                {
                                    // Failures from the broker are logged but still returned as a
                                    // status, not thrown.
                                    ErrorViewerWriter.WriteMessage(responseMessage);
                                }
                            }
                            else
                            {
                                responseCode = -1;
                                responseMessage = VENDORS_NOT_RETRIEVABLE_FROM_LOB;
                            }
                        }
                        else
                        {
                            responseCode = SCANQUEUE_NOT_AVAIL_LOB_NOT_SETUP_CODE;
                            responseMessage = SCANQUEUE_NOT_AVAIL_LOB_NOT_SETUP_MESS;
                            ErrorViewerWriter.WriteMessage(validationErrorMessage);
                        }
                    }
                    else
                    {
                        // The code and message come from the first failed check, in the order scan
                        // queue, company, then PO number.
                        responseCode = validationErrorCode;
                        responseMessage = validationErrorMessage;
                        ErrorViewerWriter.WriteMessage(validationErrorMessage);
                    }
                }
                else
                {
                    DCLoggingManager.Logger.Diagnostics($"This scan queue ({scanQueueId}) is not configured for LOB Broker or does not have LOB Connection enabled.");
                }
            }
            catch (Exception e)
            {
                // Any exception, including a license failure, is reduced to -1 and its message and
                // is logged with its stack.
                responseCode = UNKNOWN_ERROR_CODE;
                responseMessage = e.Message;
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            // The status code goes out as a long even though it is held as an int.
            SoaResponse.AddParameter("statusCode", (long)responseCode);
            SoaResponse.AddParameter("statusMessage", responseMessage ?? string.Empty);
            SoaResponse.AddParameter("vendorsData", vendorData ?? new Element());
        }


        private Element GetCompanyListAsElementListForLOBBroker(DataCaptureDataAccess da, ICCaptureConfiguration lobConfiguration)
        {
            var retVal = default(Element);
            // The blob is loaded into the configuration object again before reading its
            // deserialized form, so this works even when the caller did not load it first.
            da?.LoadConfigurationFromBlob(lobConfiguration);

            var lobBrokerConfig = lobConfiguration?.DeserializedConfiguration as ERPLOBBrokerConfiguration;

            if (lobBrokerConfig?.ConnectionEnabled == true)
            {
                var lobDataSource = lobBrokerConfig.BrokerConnectionInfo?.LOBDataSource;

                // The Try result is ignored. On failure retVal stays null, so the caller falls
                // back to an empty element.
                TryGetCompaniesAsElementListFromLOB(Session, lobDataSource, out retVal);
            }
            
            return retVal;
        }

        private bool TryGetCompaniesAsElementListFromLOB(Core.Session session, string lobDataSource, out Element companiesData)
        {
            // Returns true only after at least one company has been added. companiesData is built
            // as soon as the broker answers with companies.
            var retVal = false;
            // default values
            ElementList companyList = null; //Always send back an element list of company ID's and names
            companiesData = null;

            CompanyListResponseCompanies[] companies;
            if (TryGetCompaniesFromLOB(session, lobDataSource, out companies))
            {
                companiesData = new Element("companyData");
                companyList = new ElementList("company");
                companiesData.Properties.Add("companyList", companyList);
                // source 1 marks the broker as origin; local configuration uses 0.
                companiesData.Properties.Add("source", 1L);

                foreach (var company in companies)
                {
                    var companyInfo = new Element();
                    companyInfo.Properties.Add("id", company.CompanyID);
                    companyInfo.Properties.Add("name", company.CompanyName);
                    // The broker supplies a vendor group for each company, which local
                    // configuration cannot; it copies the company ID instead.
                    companyInfo.Properties.Add("vendorGroup", company.VendorGroup);
                    companyList.Add(companyInfo);

                    retVal = true;
                }
            }

            return retVal;
        }

        private bool TryGetCompaniesFromLOB(Core.Session session, string lobDataSource, out CompanyListResponseCompanies[] companies)
        {
            var retVal = false;
            companies = null;

            //Ask LOBBroker for Company list based on configured Service Name
            var operationName = "GetCompanyList";
            // The company request has no fields to set; the broker returns every company it knows
            // for the LOB data source.
            var request = new CompanyListRequest();
            var response = new CompanyListResponse();
            // The response created above is always replaced by the out parameter; it does not
            // survive a failed call.
            if (this.TryPerformLOBBrokerOperation(Session, lobDataSource, operationName, request, out response) && response != null)
            {
                // A response with no companies counts as failure, so an empty company list from
                // the broker becomes null here.
                if (response.Companies?.HasItems() == true)
                {
                    companies = response.Companies;
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The same as the lookup below, but an empty or missing list is an exception, which
        /// GetVendorsBasedOnPO turns into a status.
        /// </summary>
        private ICAPVendorList GetICAPVendorsForValidation(long scanQueueId, DataCaptureDataAccess da)
        {
            var vendorList = GetICAPVendorListIfLOBValidationRequired(scanQueueId, da);
            if (vendorList == null || !vendorList.Any())
            {
                throw new Exception("Unable to retrieve vendors from ICAP configuration for LOB Broker Vendor validation.");
            }
            return vendorList;
        }

        /// <summary>
        /// Returns null when there is no data access, the scan queue is not positive or the queue
        /// has no ERP system. Otherwise it returns every local vendor of that ERP system, across
        /// all companies.
        /// </summary>
        private ICAPVendorList GetICAPVendorListIfLOBValidationRequired(long scanQueueId, DataCaptureDataAccess da)
        {
            ICAPVendorList vendorList = null;
            if (da != null && scanQueueId > 0)
            {
                var erpId = da.GetERPIDByScanQueueID(scanQueueId);
                if (erpId > 0)
                {
                    vendorList = da.GetAllICAPVendorsByERPId(erpId);
                }
            }
            return vendorList;
        }

        private Tuple<int, string, Element> GetVendorForPOFromLOB(
            long scanQueueId,
            string companyId,
            string poNum,
            string addressType,
            DataCaptureDataAccess da,
            ERPLOBBrokerConfiguration lobConfig,
            ICAPVendorList validatingVendorList)
        {
            Tuple<int, string, Element> retVal = null;
            Element vendorData = null;

            try
            {
                // Both the configuration and its connection info may be missing; either case gives
                // the not-found code.
                var lobDataSource = lobConfig?.BrokerConnectionInfo?.LOBDataSource;
                if (!string.IsNullOrWhiteSpace(lobDataSource))
                {
                    // The Try result is ignored; an empty "vl" list with status 0 is still
                    // success.
                    TryGetVendorForPOAsElementListFromLOB(Session, da, companyId, poNum, addressType, lobDataSource, validatingVendorList, out vendorData);

                    // Return vendor data that was retrieved
                    retVal = new Tuple<int, string, Element>(SUCCESS_STATUS_CODE, String.Empty, vendorData);
                }
                else
                {
                    retVal = new Tuple<int, string, Element>(LOB_DATASOURCE_NOT_FOUND_CODE, LOB_DATASOURCE_NOT_FOUND_MESS, null);
                }
            }
            catch (LOBBrokerNoResultsException noResultsEx)
            {
                //Return the "No Vendors Found" message for this PO
                retVal = new Tuple<int, string, Element>(SUCCESS_STATUS_CODE, NO_VENDORS_FOUND_MESS, null);
                // No results is treated as success with an explanatory message, so the caller
                // shows "no vendors" rather than an error.
                ErrorViewerWriter.Write(noResultsEx, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            catch (LOBBrokerMultipleResultsException multipleResultsEx)
            {
                // Several matching vendors for one PO is a failure whose message comes from the
                // broker exception.
                retVal = new Tuple<int, string, Element>(LOB_MULTIPLE_RESULT_ERROR_CODE, multipleResultsEx.Message, null);
                ErrorViewerWriter.Write(multipleResultsEx, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            catch (LOBBrokerCacheNotInitializedException cacheEx)
            {
                // The broker reports its cache is not ready; the message is passed through so the
                // caller can retry later.
                retVal = new Tuple<int, string, Element>(CACHE_NOT_INITIALIZED_ERROR_CODE, cacheEx.Message, null);
                ErrorViewerWriter.Write(cacheEx, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            catch (Exception e)
            {
                // Any other broker failure becomes -1 with its message.
                retVal = new Tuple<int, string, Element>(-1, e.Message, null);
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return retVal;
        }

        private Element GetVendorsForScanQueueFromLOBBroker(string companyID, DataCaptureDataAccess da, ICCaptureConfiguration lobConfiguration, ICAPVendorList validatingVendorList, bool isDetailed = false)
        {
            var retVal = default(Element);
            // The configuration and data access are used directly; callers reach here only after
            // finding an enabled broker configuration, which needs both.
            da.LoadConfigurationFromBlob(lobConfiguration);

            var lobBrokerConfig = lobConfiguration.DeserializedConfiguration as ERPLOBBrokerConfiguration;

            // Returns null when the connection is disabled, which the callers turn into an empty
            // element.
            if (lobBrokerConfig?.ConnectionEnabled == true)
            {
                if(string.IsNullOrWhiteSpace(companyID))
                {
                    throw new Exception("Company ID is required to fetch vendors from Line of Business (LOB Broker)");
                }

                var lobDataSource = lobBrokerConfig.BrokerConnectionInfo?.LOBDataSource;
                // The Try result is ignored. On broker failure the container is still returned,
                // with s set to 1 and an empty vl list.
                TryGetVendorsForCompanyAsElementListFromLOB(Session, da, companyID, lobDataSource, validatingVendorList, isDetailed, out retVal);
            }

            return retVal;
        }

        private bool TryGetVendorForPOAsElementListFromLOB(
            Session session,
            DataCaptureDataAccess da,
            string companyId,
            string poNum,
            string addressType,
            string lobDataSource,
            ICAPVendorList validatingVendorList,
            out Element vendorsContainer)
        {
            var retVal = false;

            // The container is built first, so the caller always gets an element, even when the
            // broker finds nothing; s 1 marks the broker as source.
            vendorsContainer = new Element("vd");
            vendorsContainer.Properties.Add("s", 1L);

            var vendorList = new ElementList("v");
            vendorsContainer.Properties.Add("vl", vendorList);

            IEnumerable<VendorMasterRecordInfoResponseVendor> vendors;
            // A blank company ID skips the broker call and leaves vl empty.
            if (!string.IsNullOrWhiteSpace(companyId) && TryGetVendorForPOFromLOB(session, lobDataSource, companyId, poNum, addressType, out vendors))
            {
                foreach (var vendorData in vendors)
                {
                    if (vendorData != null)
                    {
                        var vendorInfo = new Element();
                        var vendorAddressList = new ElementList("ra");
                        var vendorLocationList = new ElementList("ls");
                        var vendorLocationPhoneNumberList = new ElementList("ps");
                        var vendorLocationAddressList = new ElementList("as");
                        var vendorLocationEmailList = new ElementList("es");
                        var vendorLocationURLList = new ElementList("us");
                        // Both id and vi carry the broker's vendor ID string, whereas local
                        // results put the numeric vendor ID in id and the ERP data value in vi.
                        vendorInfo.Properties.Add("id", vendorData.VendorID);
                        vendorInfo.Properties.Add("vi", vendorData.VendorID);
                        vendorInfo.Properties.Add("vn", vendorData.VendorName);
                        vendorInfo.Properties.Add("c", companyId);
                        vendorInfo.Properties.Add("st", ICAPVendorStatus.Inactive);
                        // Only status "A", in any case, is active; every other value including
                        // null is inactive.
                        if (String.Equals(vendorData.VendorStatus, "A", StringComparison.InvariantCultureIgnoreCase))
                        {
                            vendorInfo.Properties["st"] = ICAPVendorStatus.Active;
                        }
                        vendorInfo.Properties.Add("ra", vendorAddressList);
                        vendorInfo.Properties.Add("ls", vendorLocationList);
                        // "iv" is null when no validating list was passed, true or false
                        // otherwise; matching is on the ERP vendor data value, ignoring case.
                        vendorInfo.Properties.Add("iv", validatingVendorList?.Any(c => String.Equals(c.VendorDataValue, vendorData.VendorID, StringComparison.InvariantCultureIgnoreCase)));

                        if (vendorData?.VendorLocations?.HasItems() == true)
                        {
                            foreach (var location in vendorData.VendorLocations)
                            {
                                if (location != null)
                                {
                                    var locationInfo = new Element();
                                    // These lists are created once per vendor, so every location
                                    // of the vendor refers to the same phone, address and email
                                    // lists.
                                    locationInfo.Properties.Add("ps", vendorLocationPhoneNumberList);
                                    locationInfo.Properties.Add("as", vendorLocationAddressList);
                                    locationInfo.Properties.Add("es", vendorLocationEmailList);
                                    locationInfo.Properties.Add("us", vendorLocationEmailList);
                                    locationInfo.Properties.Add("li", location.VendorLocationID);
                                    locationInfo.Properties.Add("ln", location.VendorLocationName);
                                    locationInfo.Properties.Add("lt", location.VendorLocationType);
                                    vendorLocationList.Add(locationInfo);

                                    //always include phone numbers for vendor locations
                                    if(!string.IsNullOrWhiteSpace(location.VendorPhoneNum))
                                    {
                                        var vendorLocationPhoneNumberContainer = new Element();
                                        vendorLocationPhoneNumberContainer.Properties.Add("p", location.VendorPhoneNum);
                                        vendorLocationPhoneNumberList.Add(vendorLocationPhoneNumberContainer);
                                    }

                                    //find specific vendor address if provided otherwise get all vendor addresses available
                                    if (location?.VendorAddresses?.HasItems() == true)
                                    {
                                        foreach (var address in location.VendorAddresses)
                                        {
                                            // Addresses matching the requested type go to the
                                            // vendor's remit list "ra"; with no type given every
                                            // address goes to the shared location list "as"
                                            // instead.
                                            if (String.Equals(address.VendorAddressType, addressType?.Trim()?.ToUpper(), StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                // With addressType " r ", trimming and uppercasing
                                                // give "R", which matches addresses of type "R" or
                                                // "r". An address of type "P" is then left out
                                                // entirely, because the else branch runs only when
                                                // no type was requested.
                                                var addressInfo = new Element();
                                                addressInfo.Properties.Add("at", address.VendorAddressType);
                                                addressInfo.Properties.Add("a1", address.VendorAddress1);
                                                addressInfo.Properties.Add("a2", address.VendorAddress2);
                                                addressInfo.Properties.Add("a3", address.VendorAddress3);
                                                addressInfo.Properties.Add("a4", address.VendorAddress4);
                                                addressInfo.Properties.Add("c", address.VendorCity);
                                                addressInfo.Properties.Add("se", address.VendorState);
                                                addressInfo.Properties.Add("z", address.VendorPostalCode);
                                                addressInfo.Properties.Add("ct", address.VendorCountry);
                                                addressInfo.Properties.Add("cc", address.VendorCountryCode);
                                                vendorAddressList.Add(addressInfo);
                                            }
                                            //include all vendor addresses regardless of addresstype if none specified
                                            else if (String.IsNullOrWhiteSpace(addressType))
                                            {
                                            var addressInfo = new Element();
                                                addressInfo.Properties.Add("at", address.VendorAddressType);
                                                addressInfo.Properties.Add("a1", address.VendorAddress1);
                                                addressInfo.Properties.Add("a2", address.VendorAddress2);
                                                addressInfo.Properties.Add("a3", address.VendorAddress3);
                                                addressInfo.Properties.Add("a4", address.VendorAddress4);
                                                addressInfo.Properties.Add("c", address.VendorCity);
                                                addressInfo.Properties.Add("se", address.VendorState);
                                                addressInfo.Properties.Add("z", address.VendorPostalCode);
                                                addressInfo.Properties.Add("ct", address.VendorCountry);
                                                addressInfo.Properties.Add("cc", address.VendorCountryCode);
                                                vendorLocationAddressList.Add(addressInfo);
                                            }
                                        }
                                    }

                                    //Always include URL's for vendor locations, if URL's are available
                                    if (location?.VendorURLAddresses?.HasItems() == true)
                                    {
                                        // URLs go into the shared "as" list as elements keyed "u",
                                        // next to any addresses.
                                        foreach (var url in location.VendorURLAddresses)
                                        {
                                            var urlContainer = new Element();
                                            urlContainer.Properties.Add("u", url);
                                            vendorLocationAddressList.Add(urlContainer);
                                        }
                                    }
                                }
                            }
                        }
                        vendorList.Add(vendorInfo);
                        // The result is true once any non-null vendor has been added.
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        private bool TryGetVendorsForCompanyAsElementListFromLOB(
            Session session,
            DataCaptureDataAccess da,
            string companyId,
            string lobDataSource,
            ICAPVendorList validatingVendorList,
            bool isDetailed,
            out Element vendorsContainer)
        {
            var retVal = false;

            vendorsContainer = new Element("vd");
            vendorsContainer.Properties.Add("s", 1L);

            var vendorList = new ElementList("v");
            vendorsContainer.Properties.Add("vl", vendorList);

            IEnumerable<VendorMasterRecordInfoResponseVendor> vendors;
            // Only a null company ID stops the call here. A blank one has already made the caller
            // throw, so it does not arrive.
            if (companyId != null && TryGetVendorsForCompanyFromLOB(session, lobDataSource, companyId, out vendors))
            {
                foreach (var vendorData in vendors)
                {
                    var vendorInfo = new Element();
                    var vendorAddressList = new ElementList("ra");
                    var vendorLocationList = new ElementList("ls");
                    var vendorLocationPhoneNumberList = new ElementList("ps");
                    var vendorLocationAddressList = new ElementList("as");
                    var vendorLocationEmailList = new ElementList("es");
                    var vendorLocationURLList = new ElementList("us");
                    vendorInfo.Properties.Add("id", vendorData.VendorID);
                    vendorInfo.Properties.Add("vi", vendorData.VendorID);
                    vendorInfo.Properties.Add("vn", vendorData.VendorName);
                    vendorInfo.Properties.Add("c", companyId);
                    vendorInfo.Properties.Add("st", ICAPVendorStatus.Inactive);
                    // Only status "A", in any case, is active; every other status, including null,
                    // stays inactive.
                    if (String.Equals(vendorData?.VendorStatus, "A", StringComparison.InvariantCultureIgnoreCase))
                    {
                        vendorInfo.Properties["st"] = ICAPVendorStatus.Active;
                    }
                    vendorInfo.Properties.Add("ra", vendorAddressList);
                    vendorInfo.Properties.Add("ls", vendorLocationList);
                    // Matching uses the local ERP data value against the broker vendor ID,
                    // ignoring case; a null validation list gives a null iv.
                    vendorInfo.Properties.Add("iv", validatingVendorList?.Any(c => String.Equals(c.VendorDataValue, vendorData.VendorID, StringComparison.InvariantCultureIgnoreCase)));

                    if (vendorData?.VendorLocations?.HasItems() == true)
                    {
                        foreach (var location in vendorData.VendorLocations)
                        {
                            var locationInfo = new Element();
                            locationInfo.Properties.Add("ps", vendorLocationPhoneNumberList);
                            locationInfo.Properties.Add("as", vendorLocationAddressList);
                            locationInfo.Properties.Add("es", vendorLocationEmailList);
                            locationInfo.Properties.Add("us", vendorLocationEmailList);
                            // Non-detailed responses keep the location entries but blank their ID,
                            // name and type so the shape stays the same.
                            locationInfo.Properties.Add("li", isDetailed? location.VendorLocationID : string.Empty);
                            locationInfo.Properties.Add("ln", isDetailed ? location.VendorLocationName : string.Empty);
                            locationInfo.Properties.Add("lt", isDetailed ? location.VendorLocationType : string.Empty);
                            vendorLocationList.Add(locationInfo);

                            //Include phone # for detailed response only
                            if (isDetailed)
                            {
                                // Phones are added only to detailed responses, while remit
                                // addresses below are added either way.
                                if (!string.IsNullOrWhiteSpace(location?.VendorPhoneNum))
                                {
                                    var vendorLocationPhoneNumberContainer = new Element();
                                    vendorLocationPhoneNumberContainer.Properties.Add("p", location.VendorPhoneNum);
                                    vendorLocationPhoneNumberList.Add(vendorLocationPhoneNumberContainer);
                                }
                            }

                            //find specific vendor address if provided otherwise skip
                            if (location?.VendorAddresses?.HasItems() == true)
                            {
                                // Addresses of type "R" always go to the vendor's remit list.
                                // Other types go to the shared location list only when detailed,
                                // so a brief response carries remit addresses alone.
                                foreach (var address in location.VendorAddresses)
                                {
                                    // Only type "R" addresses fill the vendor remit list; other
                                    // types appear only in a detailed response.
                                    if (String.Equals(address.VendorAddressType, "R", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        var addressInfo = new Element();
                                        addressInfo.Properties.Add("at", address.VendorAddressType);
                                        addressInfo.Properties.Add("a1", address.VendorAddress1);
                                        addressInfo.Properties.Add("a2", address.VendorAddress2);
                                        addressInfo.Properties.Add("a3", address.VendorAddress3);
                                        addressInfo.Properties.Add("a4", address.VendorAddress4);
                                        addressInfo.Properties.Add("c", address.VendorCity);
                                        addressInfo.Properties.Add("se", address.VendorState);
                                        addressInfo.Properties.Add("z", address.VendorPostalCode);
                                        addressInfo.Properties.Add("ct", address.VendorCountry);
                                        addressInfo.Properties.Add("cc", address.VendorCountryCode);
                                        vendorAddressList.Add(addressInfo);
                                    }
                                    else if (isDetailed)
                                    {
                                        var addressInfo = new Element();
                                        addressInfo.Properties.Add("at", address.VendorAddressType);
                                        addressInfo.Properties.Add("a1", address.VendorAddress1);
                                        addressInfo.Properties.Add("a2", address.VendorAddress2);
                                        addressInfo.Properties.Add("a3", address.VendorAddress3);
                                        addressInfo.Properties.Add("a4", address.VendorAddress4);
                                        addressInfo.Properties.Add("c", address.VendorCity);
                                        addressInfo.Properties.Add("se", address.VendorState);
                                        addressInfo.Properties.Add("z", address.VendorPostalCode);
                                        addressInfo.Properties.Add("ct", address.VendorCountry);
                                        addressInfo.Properties.Add("cc", address.VendorCountryCode);
                                        vendorLocationAddressList.Add(addressInfo);
                                    }
                                }
                            }

                            //Include URL in detailed response only
                            if (isDetailed)
                            {
                                if (location?.VendorURLAddresses?.HasItems() == true)
                                {
                                    // URLs join the shared "as" list as "u" elements, and only in
                                    // detailed responses.
                                    foreach (var url in location.VendorURLAddresses)
                                    {
                                        var urlContainer = new Element();
                                        urlContainer.Properties.Add("u", url);
                                        vendorLocationAddressList.Add(urlContainer);
                                    }
                                }
                            }
                        }
                    }
                    // A vendor is added even when it has no locations, so the list matches the
                    // broker's vendor count.
                    vendorList.Add(vendorInfo);
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Converts the broker array to a list and reports true only when it has at least one
        /// vendor.
        /// </summary>
        private bool TryGetVendorsForCompanyFromLOB(Core.Session session, string lobDataSource, string companyId, out IEnumerable<VendorMasterRecordInfoResponseVendor> vendorList)
        {
            var retVal = false;
            vendorList = null;

            VendorMasterRecordInfoResponseVendor[] vendorArray;
            if (TryGetVendorsForCompanyFromLOB(session, lobDataSource, companyId, out vendorArray))
            {
                vendorList = vendorArray?.ToList();
                retVal = vendorList?.Any() == true;
            }

            return retVal;
        }

        private bool TryGetVendorsForCompanyFromLOB(Core.Session session, string lobDataSource, string companyId, out VendorMasterRecordInfoResponseVendor[] vendorList)
        {
            var retVal = false;
            vendorList = null;

            // Perform LOB Broker operation
            var operationName = "GetVenMasterRecordbyVenNameNCompID";
            // "*" with ReturnAllMatches asks the broker for every vendor of the company in one
            // response, which is why LOB lookups are never paged.
            var request = new VendorMasterRecordInfoRequest
            {
                CompanyID = companyId,
                VendorName = "*",
                Options = new VendorMasterRecordInfoRequestOptions
                {
                    ReturnAllMatches = "true" //Get all possible vendors for company
                }
            };

            // This placeholder is always replaced by the out parameter; it does not survive a
            // failed call.
            var response = new VendorMasterRecordInfoResponse();
            if (this.TryPerformLOBBrokerOperation(Session, lobDataSource, operationName, request, out response) && response != null)
            {
                // An empty vendor array counts as failure, just like no response.
                if (response.Vendor?.HasItems() == true)
                {
                    vendorList = response.Vendor;
                    retVal = true;
                }
            }

            return retVal;
        }

        private bool TryGetVendorForPOFromLOB(
            Session session,
            string lobDataSource,
            string companyId,
            string poNum,
            string addressType,
            out IEnumerable<VendorMasterRecordInfoResponseVendor> vendorList)
        {
            var retVal = false;
            vendorList = null;

            VendorMasterRecordInfoResponseVendor[] vendorArray;
            // A blank company ID returns false without calling the broker.
            if (!string.IsNullOrWhiteSpace(companyId) && TryGetVendorForPurchaseOrderFromLOB(session, lobDataSource, companyId, poNum, addressType, out vendorArray))
            {
                vendorList = vendorArray?.ToList();
                retVal = vendorList?.Any() == true;
            }

            return retVal;
        }

        private bool TryGetVendorForPurchaseOrderFromLOB(Session session, string lobDataSource, string companyId, string poNum, string addressType, out VendorMasterRecordInfoResponseVendor[] vendorList)
        {
            var retVal = false;
            vendorList = null;

            // Perform LOB Broker operation
            var operationName = "GetVenMasterRecordbyPONumNCompID";
            // addressType is not part of the request; address filtering happens only when the
            // element is built.
            var request = new VendorMasterRecordInfoRequest
            {
                CompanyID = companyId,
                PONumber = poNum
            };

            var response = new VendorMasterRecordInfoResponse();
            if (this.TryPerformLOBBrokerOperation(Session, lobDataSource, operationName, request, out response) && response != null)
            {
                if (response.Vendor?.HasItems() == true)
                {
                    vendorList = response.Vendor;
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Performs parameter validation specific to the GetVendorsBasedOnPO service method.
        /// </summary>
        /// <param name="scanQueueId">scan queue id is required.</param>
        /// <param name="companyId">company id is required by LOBbroker.</param>
        /// <param name="poNum">PO number is required by LOBbroker for this service method.</param>
        private bool TryValidateInputParametersForGetVendordsBasedOnPO(
            long scanQueueId,
            string companyId,
            string poNum,
            out int validationCode,
            out string message)
        {
            // Checks run in a fixed order and stop at the first failure. For scan queue 0 with a
            // blank company ID, only INVALID_SCAN_QUEUE_ID_CODE and its message are returned.
            var retVal = true;
            message = string.Empty;
            validationCode = 0;
            var valStringBuilder = new StringBuilder();

            if (scanQueueId <= 0)
            {
                retVal = false;
                valStringBuilder.AppendLine(string.Format(INVALID_SCAN_QUEUE_ID_MESS, scanQueueId));
                validationCode = INVALID_SCAN_QUEUE_ID_CODE;
            }
            else if (string.IsNullOrWhiteSpace(companyId))
            {
                retVal = false;
                valStringBuilder.AppendLine(COMPANY_ID_REQUIRED_MESS);
                validationCode = COMPANY_ID_REQUIRED_CODE;
            }
            else if (string.IsNullOrWhiteSpace(poNum))
            {
                retVal = false;
                valStringBuilder.AppendLine(PO_NUM_REQUIRED_MESS);
                validationCode = PO_NUM_REQUIRED_CODE;
            }

            // On success the message is the empty string, not null.
            message = valStringBuilder.ToString();
            return retVal;
        }

        private bool TryGetCaptureConfigurationsForLOBBroker(long scanQueueId, DataCaptureDataAccess da, out ICCaptureConfiguration captureConfigurationForLOBBroker, out ERPLOBBrokerConfiguration serializedLOBBrokerConfiguration)
        {
            var retVal = false;
            captureConfigurationForLOBBroker = null;
            serializedLOBBrokerConfiguration = null;

            // Get or add capture configurations to a Cache
            ICCaptureConfigurationList generalCaptureConfigurationListForScanQueue = null;
            // Configurations are cached per data source and scan queue. An entry added with the
            // default policy never expires and only goes when ten other scan queues push it out,
            // so changes to a scan queue's LOB setup are not seen until eviction or restart.
            if (!LOBBrokerConfigurationCache.Instance.TryGet(Session.DataSourceName, scanQueueId, out generalCaptureConfigurationListForScanQueue))
            {
                // retrieve general captureconfigurations applicable to scanqueue
                generalCaptureConfigurationListForScanQueue = da.GetCaptureConfigurationListByScanQueueID(scanQueueId);
                // A null list from storage becomes an empty one, so the LOB configuration can
                // still be added to it.
                if (generalCaptureConfigurationListForScanQueue == null)
                {
                    generalCaptureConfigurationListForScanQueue = new ICCaptureConfigurationList();
                }

                //retrieve LOBBroker capture configurations applicable to scanqueue
                var lobCaptureConfiguration = da.GetERPLOBCaptureConfigurationByScanQueueID(scanQueueId);
                // The LOB configuration is fetched separately and appended, so the cached list
                // holds both the general and the LOB configurations of the scan queue.
                if (lobCaptureConfiguration != null)
                {
                    generalCaptureConfigurationListForScanQueue.Add(lobCaptureConfiguration);
                }

                //Add to cache if there are configurations for Scan Queue
                if (generalCaptureConfigurationListForScanQueue != null && generalCaptureConfigurationListForScanQueue.HasItems())
                {
                    // A scan queue with no configurations at all is not cached, so every call for
                    // it reads storage again. TryAdd leaves any entry added meanwhile by another
                    // call in place.
                    LOBBrokerConfigurationCache.Instance.TryAdd(Session.DataSourceName, scanQueueId, generalCaptureConfigurationListForScanQueue);
                }
            }

            //Get LOB Broker configuration for Scan Queue
            captureConfigurationForLOBBroker = generalCaptureConfigurationListForScanQueue?.FirstOrDefault(c => c.ConfigurationType == ConfigurationType.ERPLOBBrokerDefinition);

            // if found, verify that the LOBBroker configuration can be deserialized for the scan queue
            if (captureConfigurationForLOBBroker != null)
            {
                // The cached configuration object is deserialized in place on each call; the LOB
                // path needs both the row and its deserialized form, and fails if either is
                // missing.
                serializedLOBBrokerConfiguration = GetDeserializedConfiguration<ERPLOBBrokerConfiguration>(da, captureConfigurationForLOBBroker);
                if (serializedLOBBrokerConfiguration != null)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The broker returns an object; Convert.ChangeType only succeeds when it already is T or
        /// can convert to it, and throws InvalidCastException otherwise. A missing broker or null
        /// response yields false with the default T.
        /// </summary>
        private bool TryPerformLOBBrokerOperation<T>(Core.Session session, string lobDataSource, string operationName, object requestMessage, out T responseMessage) where T : new()
        {
            var retVal = false;
            responseMessage = default(T);

            // The service context is built from the session passed in, while every call site shown
            // here passes the service's own session.
            var serviceContext = new LOBBrokerServiceContext(session, lobDataSource);
            var broker = LOBBroker.GetBroker(lobDataSource);

            // The broker is chosen by LOB data-source name. A null broker or a null response
            // reports failure with the default response value.
            var obResponseMessage = broker?.PerformOperation(serviceContext, operationName, requestMessage);

            if (obResponseMessage != null)
            {
                // A null broker leaves the response null and the operation reports failure.
                responseMessage = (T)Convert.ChangeType(obResponseMessage, typeof(T));
                // The cast after ChangeType returns a T; any other failure in the conversion
                // throws out of this method to the service method.
                retVal = true;
            }

            return retVal;
        }

        private Element GetCompanyListAsElementListFromICAPConfiguration(long scanQueueId, DataCaptureDataAccess da)
        {
            Element companiesData = null;
            ElementList companyList = null;

            // Returns null unless the scan queue is positive, it has an ERP system, and that
            // system has companies; the caller then sends an empty element.
            if (scanQueueId > 0 && da != null)
            {
                var erpId = da.GetERPIDByScanQueueID(scanQueueId);
                if (erpId > 0)
                {
                    var companies = da.GetCompanyListByERPForActiveVendors(erpId);
                    if (companies != null && companies.HasItems())
                    {
                        companiesData = new Element("companyData");
                        companyList = new ElementList("company");
                        // source 0 marks local configuration as origin, against 1 for the broker.
                        companiesData.Properties.Add("source", 0L);
                        companiesData.Properties.Add("companyList", companyList);

                        foreach (var company in companies)
                        {
                            var companyInfo = new Element();
                            companyInfo.Properties.Add("id", company.VendorCompanyID);
                            // Local setup has no company names, so the ID also fills the vendor
                            // group and the name is blank.
                            companyInfo.Properties.Add("name", string.Empty);
                            companyInfo.Properties.Add("vendorGroup", company.VendorCompanyID);
                            companyList.Add(companyInfo);
                        }
                    }
                }
            }

            return companiesData;
        }

        /// <summary>
        /// Returns true once an ERP system is found, even if either list comes back null or empty.
        /// </summary>
        private bool TryGetVendorsAndIdentifiersFromICAPConfiguration(long scanQueueId, DataCaptureDataAccess da, out ICAPVendorList vendorList, out ICAPVendorIdentifierList vendorIdentifierList)
        {
            var retVal = false;
            vendorList = null;
            vendorIdentifierList = null;

            if (scanQueueId > 0)
            {
                var erpId = da.GetERPIDByScanQueueID(scanQueueId);
                if (erpId > 0)
                {
                    vendorList = da.GetAllICAPVendorsByERPId(erpId);
                    vendorIdentifierList = da.GetAllVendorIdentifiersByErpID(erpId);
                    retVal = true;
                }
            }

            return retVal;
        }

        private bool TryGetVendorsAndIdentifiersFromICAPConfiguration(long scanQueueId, DataCaptureDataAccess da, out List<Tuple<ICAPVendor, ICAPVendorIdentifier>> vendorsAndIdentifiers)
        {
            var retVal = false;
            vendorsAndIdentifiers = null;

            if (scanQueueId > 0)
            {
                // Vendors and identifiers are cached per scan queue with the same never-expiring,
                // ten-entry policy, so vendor edits reach paging lookups only after eviction.
                retVal = ICAPVendorAndIdentifierCache.Instance.TryGet(Session.DataSourceName, scanQueueId, out vendorsAndIdentifiers);
                if (!retVal)
                {
                    var erpId = da.GetERPIDByScanQueueID(scanQueueId);
                    if (erpId > 0)
                    {
                        // The result is cached even when null, and retVal is true; callers then
                        // filter a null list with Where, which throws.
                        vendorsAndIdentifiers = da.GetAllVendorsAndIdentifiersByErpId(erpId);
                        ICAPVendorAndIdentifierCache.Instance.TryAdd(Session.DataSourceName, scanQueueId, vendorsAndIdentifiers);
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        private Element GetVendorsAndIdentifiersInElement(string companyID, bool isDetailed, IEnumerable<Tuple<ICAPVendor, ICAPVendorIdentifier>> vendorsAndIdentifiers)
        {
            // Holds the ID of the vendor whose element is open; rows with the same ID add to that
            // element instead of starting a new one.
            long currentVendorId = 0;

            var vendorList = new ElementList("v");
            var vendorsContainer = new Element("vd");
            // s 0 marks local configuration as the source; the element shape otherwise matches the
            // broker's vd element.
            vendorsContainer.Properties.Add("s", 0L);
            vendorsContainer.Properties.Add("vl", vendorList);

            Element vendorInfo = null;
            ElementList vendorAddressList = null;
            ElementList vendorLocationList = null;
            ElementList vendorLocationPhoneNumberList = null;
            ElementList vendorLocationAddressList = null;
            ElementList vendorLocationEmailList = null;
            ElementList vendorLocationURLList = null;

            foreach (var vendorAndIdentifier in vendorsAndIdentifiers)
            {
                // Null rows are skipped.
                if (vendorAndIdentifier == null)
                {
                    continue;
                }

                var vendor = vendorAndIdentifier.Item1;
                var identifier = vendorAndIdentifier.Item2;

                // A vendor matches when its company equals the requested one ignoring case, or
                // when both are blank.
                if ((string.IsNullOrWhiteSpace(companyID) && string.IsNullOrWhiteSpace(vendor.VendorCompanyID))
                    || string.Equals(vendor.VendorCompanyID, companyID, StringComparison.InvariantCultureIgnoreCase))
                {
                    // a new vendor starts a new set of lists
                    if (vendor.VendorID != currentVendorId)
                    {
                        vendorInfo = new Element();
                        vendorAddressList = new ElementList("ra");
                        vendorLocationList = new ElementList("ls");
                        vendorLocationPhoneNumberList = new ElementList("ps");
                        vendorLocationAddressList = new ElementList("as");
                        vendorLocationEmailList = new ElementList("es");
                        vendorLocationURLList = new ElementList("us");
                        // iv is always true here, because local vendors are the validation source
                        // themselves.
                        vendorInfo.Properties.Add("iv", true);
                        vendorInfo.Properties.Add("id", vendor.VendorID);
                        // vi carries the ERP data value and vn the label, matching the broker
                        // element's vendor ID and name.
                        vendorInfo.Properties.Add("vi", vendor.VendorDataValue);
                        vendorInfo.Properties.Add("vn", vendor.VendorLabelValue);
                        vendorInfo.Properties.Add("c", vendor.VendorCompanyID);
                        vendorInfo.Properties.Add("st", vendor.VendorStatus);
                        vendorInfo.Properties.Add("ra", vendorAddressList);
                        vendorInfo.Properties.Add("ls", vendorLocationList);
                        vendorList.Add(vendorInfo);
                        currentVendorId = vendor.VendorID;
                    }

                    // Each identifier row adds a location entry, all sharing the vendor's lists.
                    var locationInfo = new Element();
                    locationInfo.Properties.Add("li", string.Empty);
                    locationInfo.Properties.Add("ln", string.Empty);
                    locationInfo.Properties.Add("lt", string.Empty);
                    locationInfo.Properties.Add("ps", vendorLocationPhoneNumberList);
                    locationInfo.Properties.Add("as", vendorLocationAddressList);
                    locationInfo.Properties.Add("es", vendorLocationEmailList);
                    locationInfo.Properties.Add("us", vendorLocationURLList);
                    vendorLocationList.Add(locationInfo);

                    // Identifier types other than these four add only the empty location entry.
                    switch (identifier.IdentifierType)
                    {
                        case IdentifierDataTypes.PhoneNumber:
                            if (isDetailed)
                            {
                                var phoneInfo = new Element();
                                phoneInfo.Properties.Add("p", identifier.IdentifierValue);
                                vendorLocationPhoneNumberList.Add(phoneInfo);
                            }
                            break;
                        case IdentifierDataTypes.Address:
                            var addressInfo = new Element();
                            // Address identifiers are always treated as remit ("R") addresses and
                            // included even when not detailed. If parsing fails the raw text goes
                            // in a1 and the other parts are null.
                            addressInfo.Properties.Add("at", "R");
                            var parsedAddress = ParsedAddress.ParseAddress(identifier.IdentifierValue, null, true)?.FirstOrDefault();
                            addressInfo.Properties.Add("a1", parsedAddress != null ? parsedAddress.FullStreet : identifier.IdentifierValue);
                            addressInfo.Properties.Add("a2", parsedAddress?.Street2);
                            addressInfo.Properties.Add("a3", string.Empty);
                            addressInfo.Properties.Add("a4", string.Empty);
                            addressInfo.Properties.Add("c", parsedAddress?.City);
                            addressInfo.Properties.Add("se", parsedAddress?.AbbreviatedState);
                            addressInfo.Properties.Add("z", parsedAddress?.ZipCode);
                            addressInfo.Properties.Add("ct", string.Empty);
                            addressInfo.Properties.Add("cc", string.Empty);
                            vendorAddressList.Add(addressInfo);
                            break;
                        case IdentifierDataTypes.Email:
                            if (isDetailed)
                            {
                                var emailInfo = new Element();
                                emailInfo.Properties.Add("e", identifier.IdentifierValue);
                                vendorLocationEmailList.Add(emailInfo);
                            }
                            break;
                        case IdentifierDataTypes.URL:
                            if (isDetailed)
                            {
                                var urlInfo = new Element();
                                urlInfo.Properties.Add("u", identifier.IdentifierValue);
                                vendorLocationURLList.Add(urlInfo);
                            }
                            break;
                    }
                }
            }

            return vendorsContainer;
        }

        /// <summary>
        /// Builds the same element shape as GetVendorsAndIdentifiersInElement from a vendor chunk
        /// joined to identifiers. The join is inner, so vendors without any identifier do not
        /// appear.
        /// </summary>
        private Element GetVendorDataListAsElement(string companyID, bool isDetailed, IEnumerable<ICAPVendor> vendorListChunk, IEnumerable<ICAPVendorIdentifier> vendIdentifierList)
        {
            long currentVendorId = 0;

            var vendorList = new ElementList("v");
            var vendorsContainer = new Element("vd");
            vendorsContainer.Properties.Add("s", 0L);
            vendorsContainer.Properties.Add("vl", vendorList);

            Element vendorInfo = null;
            ElementList vendorAddressList = null;
            ElementList vendorLocationList = null;
            ElementList vendorLocationPhoneNumberList = null;
            ElementList vendorLocationAddressList = null;
            ElementList vendorLocationEmailList = null;
            ElementList vendorLocationURLList = null;

            // Join keeps the chunk's order and yields each vendor's identifiers together, so the
            // open-element grouping below works without sorting.
            var vendorsWithIdentifiers = vendorListChunk.Join(
                vendIdentifierList,
                v => v.VendorID,
                vid => vid.VendorID,
                (v, vid) => new { v, vid });

            // A join is lazy, so Any runs it once and foreach runs it again.
            if (vendorsWithIdentifiers != null && vendorsWithIdentifiers.Any())
            {
                foreach (var pair in vendorsWithIdentifiers)
                {
                    if (pair == null)
                    {
                        continue;
                    }

                    if ((string.IsNullOrWhiteSpace(companyID) && string.IsNullOrWhiteSpace(pair.v.VendorCompanyID))
                        || string.Equals(pair.v.VendorCompanyID, companyID, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // a new vendor starts a new set of lists
                        if (pair.v.VendorID != currentVendorId)
                        {
                            vendorInfo = new Element();
                            vendorAddressList = new ElementList("ra");
                            vendorLocationList = new ElementList("ls");
                            vendorLocationPhoneNumberList = new ElementList("ps");
                            vendorLocationAddressList = new ElementList("as");
                            vendorLocationEmailList = new ElementList("es");
                            vendorLocationURLList = new ElementList("us");
                            vendorInfo.Properties.Add("iv", true);
                            vendorInfo.Properties.Add("id", pair.v.VendorID);
                            vendorInfo.Properties.Add("vi", pair.v.VendorDataValue);
                            vendorInfo.Properties.Add("vn", pair.v.VendorLabelValue);
                            vendorInfo.Properties.Add("c", pair.v.VendorCompanyID);
                            vendorInfo.Properties.Add("st", pair.v.VendorStatus);
                            vendorInfo.Properties.Add("ra", vendorAddressList);
                            vendorInfo.Properties.Add("ls", vendorLocationList);
                            vendorList.Add(vendorInfo);
                            currentVendorId = pair.v.VendorID;
                        }

                        var locationInfo = new Element();
                        locationInfo.Properties.Add("li", string.Empty);
                        locationInfo.Properties.Add("ln", string.Empty);
                        locationInfo.Properties.Add("lt", string.Empty);
                        locationInfo.Properties.Add("ps", vendorLocationPhoneNumberList);
                        locationInfo.Properties.Add("as", vendorLocationAddressList);
                        locationInfo.Properties.Add("es", vendorLocationEmailList);
                        locationInfo.Properties.Add("us", vendorLocationURLList);
                        vendorLocationList.Add(locationInfo);

                        switch (pair.vid.IdentifierType)
                        {
                            case IdentifierDataTypes.PhoneNumber:
                                if (isDetailed)
                                {
                                    var phoneInfo = new Element();
                                    phoneInfo.Properties.Add("p", pair.vid.IdentifierValue);
                                    vendorLocationPhoneNumberList.Add(phoneInfo);
                                }
                                break;
                            case IdentifierDataTypes.Address:
                                var addressInfo = new Element();
                                addressInfo.Properties.Add("at", "R");
                                var parsedAddress = ParsedAddress.ParseAddress(pair.vid.IdentifierValue, null, true)?.FirstOrDefault();
                                addressInfo.Properties.Add("a1", parsedAddress != null ? parsedAddress.FullStreet : pair.vid.IdentifierValue);
                                addressInfo.Properties.Add("a2", parsedAddress?.Street2);
                                addressInfo.Properties.Add("a3", string.Empty);
                                addressInfo.Properties.Add("a4", string.Empty);
                                addressInfo.Properties.Add("c", parsedAddress?.City);
                                addressInfo.Properties.Add("se", parsedAddress?.AbbreviatedState);
                                addressInfo.Properties.Add("z", parsedAddress?.ZipCode);
                                addressInfo.Properties.Add("ct", string.Empty);
                                addressInfo.Properties.Add("cc", string.Empty);
                                vendorAddressList.Add(addressInfo);
                                break;
                            case IdentifierDataTypes.Email:
                                if (isDetailed)
                                {
                                    var emailInfo = new Element();
                                    emailInfo.Properties.Add("e", pair.vid.IdentifierValue);
                                    vendorLocationEmailList.Add(emailInfo);
                                }
                                break;
                            case IdentifierDataTypes.URL:
                                if (isDetailed)
                                {
                                    var urlInfo = new Element();
                                    urlInfo.Properties.Add("u", pair.vid.IdentifierValue);
                                    vendorLocationURLList.Add(urlInfo);
                                }
                                break;
                        }
                    }
                }
            }

            return vendorsContainer;
        }

        private Element GetVendorsForScanQueueFromICAPConfiguration(long scanQueueId, string companyID, DataCaptureDataAccess da, bool isDetailed = false)
        {
            // Uses long key names and source 0, unlike the short-key elements of the paged and
            // broker lookups.
            var vendorList = new ElementList("vendor");
            var vendorsContainer = new Element("vendorData");
            vendorsContainer.Properties.Add("source", 0L);
            vendorsContainer.Properties.Add("vendorList", vendorList);

            if (scanQueueId > 0)
            {
                // The scan queue's ERP system decides which vendors and identifiers are read; with
                // no ERP system the empty container is returned.
                var erpId = da.GetERPIDByScanQueueID(scanQueueId);
                if (erpId > 0)
                {
                    var vendors = da.GetAllICAPVendorsByERPId(erpId);
                    // Identifiers are read for the whole ERP system once and then filtered per
                    // vendor below.
                    var vendorIdentifiers = da.GetAllVendorIdentifiersByErpID(erpId);

                    // A null list from data access would throw here; only IsEmpty is checked.
                    if (!vendors.IsEmpty)
                    {
                        foreach (var vendorData in vendors)
                        {
                            if (vendorData == null)
                            {
                                continue;
                            }

                            if ((string.IsNullOrWhiteSpace(companyID) && string.IsNullOrWhiteSpace(vendorData.VendorCompanyID))
                                || string.Equals(vendorData.VendorCompanyID, companyID, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Each vendor gets at most one location entry, holding every
                                // identifier of the vendor.
                                var vendorInfo = new Element();
                                var remitAddressList = new ElementList("remitaddresses");
                                var locationList = new ElementList("locations");
                                var phoneList = new ElementList("phones");
                                var addressList = new ElementList("addresses");
                                var emailList = new ElementList("emails");
                                var urlList = new ElementList("urls");
                                // IsValidated is always true for local vendors.
                                vendorInfo.Properties.Add("IsValidated", true);
                                vendorInfo.Properties.Add("id", vendorData.VendorID);
                                vendorInfo.Properties.Add("vendnum", vendorData.VendorDataValue);
                                vendorInfo.Properties.Add("vendname", vendorData.VendorLabelValue);
                                vendorInfo.Properties.Add("vendcompany", vendorData.VendorCompanyID);
                                vendorInfo.Properties.Add("status", vendorData.VendorStatus);
                                vendorInfo.Properties.Add("remitToAddresses", remitAddressList);
                                vendorInfo.Properties.Add("locations", locationList);

                                // Identifiers are scanned in full for each vendor, so work grows
                                // with vendors times identifiers.
                                var identifiersForVendor = vendorIdentifiers.Where(c => c.VendorID == vendorData.VendorID);
                                // Vendors without identifiers are still listed, with no location
                                // entry.
                                if (identifiersForVendor != null && identifiersForVendor.Any())
                                {
                                    var locationInfo = new Element();
                                    locationInfo.Properties.Add("locationid", string.Empty);
                                    locationInfo.Properties.Add("locationName", string.Empty);
                                    locationInfo.Properties.Add("locationType", string.Empty);
                                    locationInfo.Properties.Add("phones", phoneList);
                                    locationInfo.Properties.Add("addresses", addressList);
                                    locationInfo.Properties.Add("emails", emailList);
                                    locationInfo.Properties.Add("urls", emailList);
                                    locationList.Add(locationInfo);

                                    foreach (var identifier in identifiersForVendor)
                                    {
                                        switch (identifier.IdentifierType)
                                        {
                                            case IdentifierDataTypes.PhoneNumber:
                                                if (isDetailed)
                                                {
                                                    var phoneInfo = new Element();
                                                    phoneInfo.Properties.Add("phone", identifier.IdentifierValue);
                                                    phoneList.Add(phoneInfo);
                                                }
                                                break;
                                            case IdentifierDataTypes.Address:
                                                var addressInfo = new Element();
                                                addressInfo.Properties.Add("addresstype", "R");
                                                var parsedAddress = ParsedAddress.ParseAddress(identifier.IdentifierValue, null, true)?.FirstOrDefault();
                                                addressInfo.Properties.Add("address1", parsedAddress != null ? parsedAddress.FullStreet : identifier.IdentifierValue);
                                                addressInfo.Properties.Add("address2", parsedAddress?.Street2);
                                                addressInfo.Properties.Add("address3", string.Empty);
                                                addressInfo.Properties.Add("address4", string.Empty);
                                                addressInfo.Properties.Add("city", parsedAddress?.City);
                                                addressInfo.Properties.Add("state", parsedAddress?.AbbreviatedState);
                                                addressInfo.Properties.Add("zip", parsedAddress?.ZipCode);
                                                addressInfo.Properties.Add("country", string.Empty);
                                                addressInfo.Properties.Add("countrycode", string.Empty);
                                                remitAddressList.Add(addressInfo);
                                                break;
                                            case IdentifierDataTypes.Email:
                                                if (isDetailed)
                                                {
                                                    var emailInfo = new Element();
                                                    emailInfo.Properties.Add("email", identifier.IdentifierValue);
                                                    emailList.Add(emailInfo);
                                                }
                                                break;
                                            case IdentifierDataTypes.URL:
                                                if (isDetailed)
                                                {
                                                    var urlInfo = new Element();
                                                    urlInfo.Properties.Add("url", identifier.IdentifierValue);
                                                    urlList.Add(urlInfo);
                                                }
                                                break;
                                        }
                                    }
                                }
                                vendorList.Add(vendorInfo);
                            }
                        }
                    }
                }
            }

            return vendorsContainer;
        }

        private void transformExtractedDocumentForLearnedDataSubmission(long scanQueueId, long documentTypeId, ExtractedDocument extractedDoc, RecognizedDocument recognizedDocument)
        {
            // Runs synchronously inside SaveAndSendForward after indexing, so its time adds to the
            // save call; failures after the guards are only logged.
            Guard.VerifyArgumentNotNull(recognizedDocument, nameof(recognizedDocument));
            Guard.VerifyArgumentNotNull(extractedDoc, nameof(extractedDoc));

            var singleInstanceKeywords = extractedDoc.SingleInstanceKeywords;
            // Nothing is submitted for a document without single-instance values or matched
            // vendors.
            if (singleInstanceKeywords == null || !singleInstanceKeywords.HasItems())
            {
                return;
            }

            if (extractedDoc.VendorIdentificationData == null || !extractedDoc.VendorIdentificationData.MatchedVendors.HasItems())
            {
                return;
            }

            try
            {
                var learningPackage = new TagLearningPackage();
                // The first matched vendor is used even when several matched.
                var chosenVendor = extractedDoc.VendorIdentificationData.MatchedVendors.First();
                // VendorData holds the identifier first and then the name, the order the server
                // receives.
                learningPackage.VendorData.Add(chosenVendor.VendorIdentifier);
                learningPackage.VendorData.Add(chosenVendor.VendorName);
                learningPackage.ScanQueueID = scanQueueId;
                learningPackage.LearnedDocumentTypeID = documentTypeId;
                learningPackage.LearnedDocument = recognizedDocument;

                IList<LearnedKeywordData> learnedKeywords = new List<LearnedKeywordData>();
                foreach (var keywordValue in singleInstanceKeywords)
                {
                    // Values without a positive keyword type are skipped, because they cannot be
                    // tied to a keyword.
                    if (keywordValue.KeywordTypeID <= 0)
                    {
                        continue;
                    }

                    // The page stays null when the value's page is not recognized; words are still
                    // searched with that null page.
                    RecognizedPage page = null;
                    if (recognizedDocument.RecognizedPageList.ContainsKey(keywordValue.PageLocated))
                    {
                        page = recognizedDocument.RecognizedPageList[keywordValue.PageLocated];
                    }

                    var learnedKeyword = new LearnedKeywordData
                    {
                        FoundOnPage = keywordValue.PageLocated,
                        KeywordTypeID = keywordValue.KeywordTypeID,
                        KeywordValue = keywordValue.Value,
                        KeywordValueWords = ParsingUtility.FindRecognizedWordsInsideRect(keywordValue.ValueRect, page),
                        ValueRect = keywordValue.ValueRect
                    };

                    // currency related capture types
                    var captureTypeBase = (long)keywordValue.CaptureType % 100;
                    // Capture types are compared by their last two digits: 147 % 100 gives 47.
                    // Bases 47, 48 and 49 mark currency fields.
                    if (captureTypeBase == 47 || captureTypeBase == 48 || captureTypeBase == 49)
                    {
                        learnedKeyword.CurrencyTypeValue = keywordValue.Value;
                        learnedKeyword.IsCurrencyTypeRelated = true;
                    }

                    learnedKeywords.Add(learnedKeyword);
                }

                if (extractedDoc.LineItemTableList != null && extractedDoc.LineItemTableList.HasItems())
                {
                    // WinningExtractedTableIndex must be a valid index and its page must be in
                    // RecognizedPageList; otherwise the exception is caught below and nothing is
                    // submitted.
                    var winningTable = extractedDoc.LineItemTableList[extractedDoc.WinningExtractedTableIndex];
                    var tablePage = recognizedDocument.RecognizedPageList[winningTable.PageFound];
                    // The winning table's definition is converted using the page's DPI and written
                    // onto the recognized document, so the package carries it.
                    recognizedDocument.ExtractedDocument.LineItemTableDefinition = winningTable.GetLineItemTableDefinition(tablePage.XDpi, tablePage.YDpi, string.Empty);
                }

                // The same document reference as before, now also holding the table definition.
                learningPackage.LearnedDocument = recognizedDocument;
                learningPackage.LearnedKeywordDataList = learnedKeywords;

                // The client is closed only on success; an exception skips Close and Dispose,
                // leaving it to the catch below to only log.
                var client = ServiceManagerClientFactory.GetServiceClientFromFactory(SyncWcfClientEndPoint);
                // A new client is opened for each submission and closed after the single call.
                client.ServiceModel.Open();
                client.Proxy.SubmitLearnedDataForAnalysis(learningPackage);
                client.ServiceModel.Close();
                client.Dispose();
            }
            catch (Exception e)
            {
                DCLoggingManager.Logger.Diagnostics("An error occurred while submitting Learned Data to the Data Capture Server.", e);
            }
        }

        private void checkProductLicense(Session session)
        {
            // Every service method checks this license first; a missing license becomes a fault
            // for the caller.
            if (!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.IntelligentCaptureForAP))
            {
                // The message names the missing product type.
                throw new InvalidLicensingException(string.Format("Missing license: {0}", ProductType.IntelligentCaptureForAP));
            }
        }

        /// <summary>
        /// Builds, for each multi-instance record type, the list of mapped keyword types and
        /// capture types it holds. Record type 40 with keyword types 101 and 102, and mappings for
        /// 101 and 103, gives one entry for 101 under 40.
        /// </summary>
        private void populateMIKGMappingDataIfNeeded(ExtractedDocument extractedDoc, DocumentType docType, long scanQueueId)
        {
            Guard.VerifyArgumentNotNull(extractedDoc, nameof(extractedDoc));
            Guard.VerifyArgumentNotNull(docType, nameof(docType));

            if (extractedDoc.MIKGMappingData == null)
            {
                extractedDoc.MIKGMappingData = new Dictionary<long, MIKGMappingDataList>();
            }

            // Mapping data already sent by the client is used as is; it is built only when empty.
            if (extractedDoc.MIKGMappingData.HasItems())
            {
                return;
            }

            // Uses the same scan queue-specific mappings as the single-instance keywords in
            // SaveAndSendForward.
            var mappedDataTypes = new DataCaptureDataAccess(this.Session).GetMappedKeywordTypesByDocTypeIDAndScanQueueID(docType.ID, scanQueueId);
            foreach (var recordType in docType.KeywordRecordTypes)
            {
                if (recordType.Type != Meldanix.Keywords.KeywordStorageType.MultiInstance)
                {
                    continue;
                }

                foreach (var mappedDataType in mappedDataTypes)
                {
                    if (recordType.KeywordTypes.Find(mappedDataType.KeywordTypeID) != null)
                    {
                        if (!extractedDoc.MIKGMappingData.ContainsKey(recordType.ID))
                        {
                            extractedDoc.MIKGMappingData.Add(recordType.ID, new MIKGMappingDataList());
                        }

                        var mappingData = new MIKGMappingData(mappedDataType.KeywordTypeID, (CaptureDataTypes)mappedDataType.CaptureDataTypeID);
                        extractedDoc.MIKGMappingData[recordType.ID].Add(mappingData);
                    }
                }
            }
        }

        private void applyLineItemDataToMIKGRecords(DocumentType docType, long scanQueueId, ExtractedDocument extractedDoc, KeywordRecordList recordList)
        {
            // The MIKGMappingData null test means the populate call below only fills an empty
            // dictionary, never a missing one.
            if (extractedDoc?.APLineItemDetailResults == null || extractedDoc?.MIKGMappingData == null || recordList == null)
            {
                return;
            }

            // Fills the mapping data only when it is empty, so what the client sent decides which
            // record types are rebuilt.
            populateMIKGMappingDataIfNeeded(extractedDoc, docType, scanQueueId);

            // remove existing multi-instance records that will be rebuilt from line item data
            var recordsToRemove = new List<KeywordRecord>();
            // Multi-instance records with a mapping are removed and rebuilt one per line item;
            // other records stay.
            foreach (var record in recordList)
            {
                if (record.Type == Meldanix.Keywords.KeywordStorageType.MultiInstance && extractedDoc.MIKGMappingData.ContainsKey(record.KeywordRecordTypeID))
                {
                    recordsToRemove.Add(record);
                }
            }
            // Records are removed in a second pass, because removing from the list while
            // enumerating it would break the enumeration.
            foreach (var record in recordsToRemove)
            {
                recordList.Remove(record);
            }
            recordsToRemove.Clear();

            // Three line items and two mapped record types give up to six records, added row by
            // row with all record types for a row before the next row.
            var lineItemCount = extractedDoc.APLineItemDetailResults.Count;
            // For each row and each mapped record type one record is built, if any keyword could
            // be created.
            for (var rowIndex = 0; rowIndex < lineItemCount; rowIndex++)
            {
                foreach (var mapping in extractedDoc.MIKGMappingData)
                {
                    var keywords = new KeywordList();
                    // Record types are looked up again for each row and mapping; a mapping for a
                    // record type the document type lacks is skipped.
                    var recordType = KeywordRecordType.GetKeywordRecordTypes(this.Session.DataSourceName, docType).Find(mapping.Key);
                    if (recordType == null)
                    {
                        continue;
                    }

                    foreach (var mappingData in mapping.Value)
                    {
                        // The line-number keyword comes first in each record, built from the row
                        // index through the "LineNumber" field.
                        if (ParsingUtility.GetAPDataTypeFromCaptureDataType(mappingData.CaptureDataType) == APDataTypes.LineNumber)
                        {
                            var lineNumberKeyword = createKeyword(docType, extractedDoc, "LineNumber", mappingData.KeywordTypeID, rowIndex);
                            if (lineNumberKeyword != null)
                            {
                                keywords.Add(lineNumberKeyword);
                            }
                            // Only the first line-number mapping is used per record type.
                            break;
                        }
                    }

                    // This loop visits only the row at rowIndex, so each mapping's keyword is
                    // created once for the record.
                    foreach (var lineItemDetail in extractedDoc.APLineItemDetailResults.Skip(rowIndex).Take(1))
                    {
                        foreach (var mappingData in mapping.Value)
                        {
                            var apFieldName = LineItemDetailResult.GetAPFieldNameBasedOnAPCaptureType(ParsingUtility.GetAPDataTypeFromCaptureDataType(mappingData.CaptureDataType));
                            if (!string.IsNullOrWhiteSpace(apFieldName))
                            {
                                var keyword = createKeyword(docType, extractedDoc, apFieldName, mappingData.KeywordTypeID, rowIndex);
                                if (keyword != null)
                                {
                                    keywords.Add(keyword);
                                }
                            }
                        }
                    }

                    if (keywords.HasItems())
                    {
                        // Records with no keywords are not created, so an empty row adds nothing.
                        recordList.Add(recordType.CreateKeywordRecord(this.Session, keywords));
                    }
                }
            }
        }

        private Meldanix.Common.Core.Keywords.Keyword createKeyword(IDocumentType docType, ExtractedDocument extractedDoc, string apFieldName, long keywordTypeId, int recordIndex)
        {
            // Returns null when the document type or the extraction is missing.
            if (docType == null || extractedDoc == null)
            {
                return null;
            }

            var keywordType = docType.KeywordTypes.Find(keywordTypeId) as KeywordType;
            // A keyword type not on the document type uses the default data type, and the value is
            // still built.
            var dataType = keywordType == null ? default(Meldanix.Keywords.KeywordDataType) : keywordType.DataType;
            var lineItemValue = getAPLineItemKeywordValue(extractedDoc, apFieldName, keywordTypeId, dataType, recordIndex);
            // setResult is not checked, so line-item values that fail string matching are not
            // reported, unlike single-instance values.
            KeywordSetterResult setResult = (KeywordSetterResult)(-1);

            return DataCaptureUtility.CreateKeyword(this.Session, docType, lineItemValue, ref setResult, null);
        }

        private APLineItemKeywordValue getAPLineItemKeywordValue(ExtractedDocument extractedDoc, string apFieldName, long keywordTypeId, Meldanix.Keywords.KeywordDataType dataType, int rowIndex)
        {
            Guard.VerifyArgumentNotNull(extractedDoc, nameof(extractedDoc));

            APLineItemKeywordValue keywordValue = null;
            // A row past the end gives a null value, not an exception.
            if (extractedDoc.APLineItemDetailResults.Count <= rowIndex)
            {
                return keywordValue;
            }

            // Rows are read by position, so rowIndex matches the order of APLineItemDetailResults.
            var lineItemDetail = extractedDoc.APLineItemDetailResults[rowIndex];
            keywordValue = LineItemDetailResult.GetAPLineItemKeyowrdValue(apFieldName, lineItemDetail, keywordTypeId, dataType);
            return keywordValue;
        }

        private void doSubmitLearnedDataToDataCaptureServer(object learnedDataElementObject)
        {
            try
            {
                // Runs on the background thread; every failure, including a wrong element type or
                // missing keys, ends in the catch and is only logged.
                var learnedDataElement = learnedDataElementObject as Element;
                var learningPackage = new TagLearningPackage();
                // docEL holds the recognized document and kwEL the learned keywords; as-casts give
                // null for other types.
                var documentElementList = learnedDataElement.Properties["docEL"] as ElementList;
                var keywordElementList = learnedDataElement.Properties["kwEL"] as ElementList;

                long documentTypeId = 0;
                // A failed parse leaves 0 in the ID and the submission still goes ahead.
                long.TryParse(learnedDataElement.Properties["docType"].ToString(), out documentTypeId);
                long scanQueueId = 0;
                long.TryParse(learnedDataElement.Properties["sqid"].ToString(), out scanQueueId);

                // Vendor values are read from keys vid0, vid1 and so on until the first missing
                // number.
                for (var vendorIndex = 0; learnedDataElement.Properties.Contains(string.Format("vid{0}", vendorIndex)); vendorIndex++)
                {
                    learningPackage.VendorData.Add(learnedDataElement.Properties[string.Format("vid{0}", vendorIndex)].ToString());
                }

                learningPackage.LearnedDocumentTypeID = documentTypeId;
                learningPackage.ScanQueueID = scanQueueId;

                var recognizedDocument = RecognitionObjectSerializer.DeserializeRecognizedDocument(documentElementList);
                // When the document cannot be deserialized the package is still sent, with vendor
                // data and IDs only.
                if (recognizedDocument != null)
                {
                    // A missing keyword list throws while being enumerated, which ends the
                    // submission in the catch without sending anything.
                    var learnedKeywords = getKeywordDataFromElementList(keywordElementList, recognizedDocument.RecognizedPageList);
                    if (learnedDataElement.Properties.Contains("tbldef"))
                    {
                        // tbldef is optional; when present it replaces the table definition of the
                        // recognized document.
                        var tableDefinition = RecognitionObjectSerializer.DeserializeParsedLineItemTable(learnedDataElement.Properties["tbldef"] as Element);
                        recognizedDocument.ExtractedDocument.LineItemTableDefinition = tableDefinition;
                    }
                    learningPackage.LearnedDocument = recognizedDocument;
                    learningPackage.LearnedKeywordDataList = learnedKeywords;
                }

                // The package goes to the same endpoint as the synchronous path in
                // SaveAndSendForward.
                var client = ServiceManagerClientFactory.GetServiceClientFromFactory(SyncWcfClientEndPoint);
                client.ServiceModel.Open();
                client.Proxy.SubmitLearnedDataForAnalysis(learningPackage);
                client.ServiceModel.Close();
                client.Dispose();
            }
            catch (Exception e)
            {
                DCLoggingManager.Logger.Diagnostics("An error occurred while submitting Learned Data to the Data Capture Server.", e);
            }
        }

        private IList<LearnedKeywordData> getKeywordDataFromElementList(ElementList learnedElementList, IDictionary<long, RecognizedPage> recognizedPageList)
        {
            IList<LearnedKeywordData> learnedKeywords = new List<LearnedKeywordData>();

            foreach (Element keywordElement in learnedElementList)
            {
                long keywordTypeId = 0;
                // A type ID that does not parse leaves 0, and the keyword is still added.
                long.TryParse(keywordElement.Properties["KeywordTypeID"].ToString(), out keywordTypeId);
                var keywordTypeName = keywordElement.Properties["KeywordTypeName"].ToString();
                long extractStatus = 0;
                long.TryParse(keywordElement.Properties["ext"].ToString(), out extractStatus);

                var isCurrencyTypeRelated = false;
                // IsCTR and CTV are optional; without them the keyword is not currency related and
                // has an empty currency value.
                if (keywordElement.Properties["IsCTR"] != null)
                {
                    // bool.TryParse accepts "true" and "false" in any case; other text leaves
                    // false.
                    bool.TryParse(keywordElement.Properties["IsCTR"].ToString(), out isCurrencyTypeRelated);
                }

                var currencyTypeValue = string.Empty;
                if (keywordElement.Properties["CTV"] != null)
                {
                    currencyTypeValue = keywordElement.Properties["CTV"].ToString();
                }

                long foundOnPage = 0;
                var keywordValue = string.Empty;
                if (keywordElement.Properties["FoundOnPage"] != null)
                {
                    long.TryParse(keywordElement.Properties["FoundOnPage"].ToString(), out foundOnPage);
                }
                if (keywordElement.Properties["KeywordValue"] != null)
                {
                    keywordValue = keywordElement.Properties["KeywordValue"].ToString();
                }

                var keywordValueWords = keywordElement.Properties["KeywordValueWords"] as ElementList;
                var learnedKeyword = new LearnedKeywordData
                {
                    FoundOnPage = foundOnPage,
                    KeywordTypeID = keywordTypeId,
                    KeywordTypeName = keywordTypeName,
                    ExtractionStatus = (DataCaptureExtractStatus)extractStatus,
                    IsCurrencyTypeRelated = isCurrencyTypeRelated,
                    CurrencyTypeValue = currencyTypeValue,
                    KeywordValue = keywordValue,
                    KeywordValueWords = RecognitionObjectSerializer.DeserializeRecognizedWordList(keywordValueWords)
                };

                // without recognized words, locate them from the value rectangle
                var valueRectElement = keywordElement.Properties["vrEl"] as Element;
                // The rectangle is used only when no words were sent, so words from the client
                // take precedence.
                if ((learnedKeyword.KeywordValueWords == null || learnedKeyword.KeywordValueWords.Count == 0) && valueRectElement != null)
                {
                    double top = 0;
                    double left = 0;
                    double height = 0;
                    double width = 0;
                    // All four values must parse. Top 100, Left 50, Height 20 and Width 200 give
                    // Rect(50, 100, 200, 20), because Rect takes x, y, width and height.
                    if (double.TryParse(valueRectElement.Properties["Top"].ToString(), out top)
                        && double.TryParse(valueRectElement.Properties["Left"].ToString(), out left)
                        && double.TryParse(valueRectElement.Properties["Height"].ToString(), out height)
                        && double.TryParse(valueRectElement.Properties["Width"].ToString(), out width))
                    {
                        var valueRect = new System.Windows.Rect(left, top, width, height);
                        // The indexer throws when foundOnPage is not a recognized page; that fails
                        // the whole submission.
                        var page = recognizedPageList[foundOnPage];
                        learnedKeyword.KeywordValueWords = ParsingUtility.FindRecognizedWordsInsideRect(valueRect, page);
                        learnedKeyword.ValueRect = valueRect;
                    }
                }

                learnedKeywords.Add(learnedKeyword);
            }

            return learnedKeywords;
        }

        /// <summary>
        /// Loads the blob into the configuration object itself and then casts its deserialized
        /// form; a configuration of another type gives null.
        /// </summary>
        private T GetDeserializedConfiguration<T>(DataCaptureDataAccess da, ICCaptureConfiguration configuration) where T : class
        {
            var retVal = default(T);
            if (configuration != null)
            {
                da?.LoadConfigurationFromBlob(configuration);
                retVal = configuration?.DeserializedConfiguration as T;
            }
            return retVal;
        }

        private static bool TryAddKeywordFromChosenVendorInformationToKeywordList(ChosenVendorInformation chosenVendorInformation, CaptureDataTypes captureDataType, ICMappedDataType mappedDataType, KeywordList keywordList, KeywordType keywordType, DocumentType documentType, Session session)
        {
            // The guards run outside the try, so a missing argument throws to SaveAndSendForward
            // rather than being logged.
            Guard.VerifyArgumentNotNull(chosenVendorInformation, nameof(chosenVendorInformation));
            Guard.VerifyArgumentNotNull(mappedDataType, nameof(mappedDataType));
            Guard.VerifyArgumentNotNull(keywordList, nameof(keywordList));
            Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType));
            Guard.VerifyArgumentNotNull(documentType, nameof(documentType));
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var retVal = false;
            try
            {
                string keywordValue = null;
                // Only vendor ID, vendor name and vendor company ID have a value from the vendor;
                // other capture types return false.
                switch (ParsingUtility.GetAPDataTypeFromCaptureDataType(captureDataType))
                {
                    case APDataTypes.VendorID:
                        keywordValue = chosenVendorInformation.VendorIdentifier;
                        break;
                    case APDataTypes.VendorName:
                        keywordValue = chosenVendorInformation.VendorName;
                        break;
                    case APDataTypes.VendorCompanyID:
                        keywordValue = chosenVendorInformation.VendorCompanyID;
                        break;
                }

                // A null value is skipped, while an empty string still creates a keyword.
                if (keywordValue != null)
                {
                    retVal = TryCreateKeywordAndAddToKeywordList(captureDataType, mappedDataType.KeywordTypeID, keywordValue, keywordList, keywordType, documentType, session);
                }
            }
            catch
            {
                // Vendor keyword failures are logged and skipped so the save continues.
                DCLoggingManager.Logger.Diagnostics("An error occurred while adding a vendor-related keyword to an AP document.");
                retVal = false;
            }
            return retVal;
        }

        private static bool TryCreateKeywordAndAddToKeywordList(CaptureDataTypes captureDataType, long keywordTypeId, string keywordValue, KeywordList keywordList, KeywordType keywordType, DocumentType documentType, Session session)
        {
            Guard.VerifyArgumentNotNull(keywordValue, nameof(keywordValue));
            Guard.VerifyArgumentNotNull(keywordList, nameof(keywordList));
            Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType));
            Guard.VerifyArgumentNotNull(documentType, nameof(documentType));
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var retVal = false;
            try
            {
                // Existing keywords of the type are removed before creation, so when CreateKeyword
                // returns null the list ends up with none of that type.
                TryRemoveKeywordTypeFromKeywordList(keywordType, keywordList);

                var extractedKeywordValue = new ExtractedKeywordValue
                {
                    CaptureType = captureDataType,
                    KeywordTypeID = keywordTypeId,
                    Value = keywordValue
                };
                // setResult is not checked, so a vendor value that fails string matching does not
                // stop the save.
                KeywordSetterResult setResult = (KeywordSetterResult)(-1);
                var keyword = DataCaptureUtility.CreateKeyword(session, documentType, extractedKeywordValue, ref setResult, null);
                if (keyword != null)
                {
                    keywordList.Add(keyword);
                    retVal = true;
                }
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }

        private static bool TryRemoveKeywordTypeFromKeywordList(KeywordType keywordType, KeywordList keywordList)
        {
            Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType));
            Guard.VerifyArgumentNotNull(keywordList, nameof(keywordList));

            var retVal = false;
            try
            {
                // All existing keywords of the type are removed, so the list holds only the new
                // value after adding.
                var keywordsOfType = keywordList.GetKeywordsOfType(keywordType);
                if (keywordsOfType != null)
                {
                    foreach (var keyword in keywordsOfType)
                    {
                        keywordList.Remove(keyword);
                    }
                    // true means the type's keywords were looked up, even when none were found to
                    // remove.
                    retVal = true;
                }
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }
    }
}
