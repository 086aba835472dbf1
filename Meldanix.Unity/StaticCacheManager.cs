/*
 * Hands out Cache objects that are shared by every instance in the process, one for each pair of
 * server key and language code, with at most five held at a time. Initialize asks the session
 * service for the server key, and it must run before StaticCache is read; otherwise the read
 * throws. Each read of StaticCache stamps that cache with the current UTC ticks. When a sixth
 * cache would be added, AddNewCache uses those stamps to dispose and drop the least recently read
 * one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Types;

namespace Meldanix.Unity
{
    internal class StaticCacheManager
    {
        private class Key
        {
            private string _languageCode;
            private string _serverKey;

            public string LanguageCode
            {
                get { return _languageCode; }
                // A null language code is replaced by the current thread's UI culture name when
                // the key is built, not each time it is read.
                private set { _languageCode = !( value is null ) ? value : Thread.CurrentThread.CurrentUICulture.Name; }
            }

            public string ServerKey
            {
                get { return _serverKey; }
                // Null becomes an empty string, so both key parts are non-null and GetHashCode and
                // Equals never meet null.
                private set { _serverKey = !( value is null ) ? value : string.Empty; }
            }

            public Key( string serverKey, string languageCode )
            {
                ServerKey = serverKey;
                LanguageCode = languageCode;
            }

            public override bool Equals( object value )
            {
                var key = value as Key;
                return key != null && ServerKey == key.ServerKey && LanguageCode == key.LanguageCode;
            }

            public override int GetHashCode()
            {
                // Equality is ordinal on both parts, matching the XOR of the two string hashes.
                return ServerKey.GetHashCode() ^ LanguageCode.GetHashCode();
            }

            public override string ToString()
            {
                return ServerKey + "~" + LanguageCode;
            }
        }

        private const string CacheAccessedKey = "LastCacheAccessTime";
        /// <summary>
        /// The field is static, so all managers share it, and the class takes no lock on it itself;
        /// StaticCacheLock is the one static lock object exposed beside it.
        /// </summary>
        private static readonly Dictionary<Key, Cache> StaticCacheDict = new Dictionary<Key, Cache>();

        private readonly Application application;
        private Key staticCacheKey;

        public static object StaticCacheLock { get; } = new object();

        public string LanguageCode
        {
            get { return staticCacheKey.LanguageCode; }
            set
            {
                // The key is replaced rather than changed, since it serves as a dictionary key; an
                // equal value keeps the current key.
                if ( !string.Equals( value, staticCacheKey.LanguageCode, StringComparison.Ordinal ) )
                    staticCacheKey = new Key( staticCacheKey.ServerKey, value );
            }
        }

        public Cache StaticCache
        {
            get
            {
                // Returns null, not an exception, when caching is off.
                if ( !StaticCachingEnabled ) return null;

                if ( string.IsNullOrEmpty( staticCacheKey.ServerKey ) )
                    throw new InvalidOperationException(
                        "Cannot access the static cache. The static cache key was not initialized." );

                if ( !StaticCacheDict.ContainsKey( staticCacheKey ) ) AddNewCache();
                StaticCacheDict[staticCacheKey].AddItem( CacheAccessedKey, DateTime.UtcNow.Ticks, true );
                return StaticCacheDict[staticCacheKey];
            }
        }

        public bool StaticCachingEnabled { get; }

        public StaticCacheManager( Application app, bool staticCachingEnabled )
        {
            application = app;
            StaticCachingEnabled = staticCachingEnabled;
            staticCacheKey = new Key( null, null );
        }

        public void Initialize()
        {
            if ( StaticCachingEnabled ) InitializeStaticCache();
        }

        private void AddNewCache()
        {
            // remove an old cache object when too many exist with "least recently used" logic
            if ( StaticCacheDict.Count >= 5 )
            {
                Key cacheKeyToRemove = null;
                var leastRecentlyAccessedCacheTick = long.MaxValue;
                foreach ( var staticCacheKVP in StaticCacheDict )
                {
                    object lastAccessedTickObj;
                    // A cache without a stamp counts as oldest, because its tick becomes
                    // long.MinValue and no stamped cache can be lower. With stamps 100, 50 and
                    // 200, the cache stamped 50 is removed.
                    if ( !staticCacheKVP.Value.TryGetItem( CacheAccessedKey, out lastAccessedTickObj ) ||
                         (long)lastAccessedTickObj < leastRecentlyAccessedCacheTick )
                    {
                        leastRecentlyAccessedCacheTick = (long?)lastAccessedTickObj ?? long.MinValue;
                        cacheKeyToRemove = staticCacheKVP.Key;
                    }
                }

                if ( !( cacheKeyToRemove is null ) )
                {
                    StaticCacheDict[cacheKeyToRemove].Dispose();
                    StaticCacheDict.Remove( cacheKeyToRemove );
                }
            }

            var newCache = new Cache();
            // If storing fails, the new cache is disposed before the exception goes on.
            try { StaticCacheDict[staticCacheKey] = newCache; }
            catch
            {
                newCache.Dispose();
                throw;
            }
        }

        private void InitializeStaticCache()
        {
            var serverKey = application.CoreContext.SessionServiceAccess.GetStaticCacheKey();
            // Keeps the language code already set and replaces only the server key.
            staticCacheKey = new Key( serverKey, staticCacheKey.LanguageCode );

            if ( string.IsNullOrEmpty( staticCacheKey.ServerKey ) )
                throw new InvalidOperationException(
                    "Cannot access the static cache. The static cache key was not initialized." );
        }
    }
}
