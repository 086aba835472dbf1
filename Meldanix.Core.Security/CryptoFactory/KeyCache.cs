/*
 * Thread-safe caches of key providers and keys for CryptoKeyManager. Providers are stored twice,
 * by key type and by provider type. Active keys are stored by key type and context, and each key
 * is also stored by its locator string. All adds use TryAdd, so the first entry for a key stays
 * and later adds for it are ignored; every lookup returns null on a miss.
 */
using System.Collections.Concurrent;


namespace Meldanix.Core.Security.CryptoFactory
{
    internal class KeyCache
    {
        private readonly ProviderCacheByKeyTypeCache providerByKeyTypeCache = new ProviderCacheByKeyTypeCache();
        private readonly ProviderCacheByProviderTypeCache providerByProviderTypeCache = new ProviderCacheByProviderTypeCache();

        private readonly ActiveKeyCache activeKeyCache = new ActiveKeyCache();
        private readonly SpecificKeyCache specificKeyCache = new SpecificKeyCache();

        public void AddProvider(KeyProvider provider)
        {
            // Indexed under both of its types so either GetProvider overload finds it; for
            // example, a provider with KeyType T and ProviderType P is returned by both
            // GetProvider(T) and GetProvider(P).
            this.providerByKeyTypeCache.Add(provider.KeyType, provider);
            this.providerByProviderTypeCache.Add(provider.ProviderType, provider);
        }

        public KeyProvider GetProvider(DynamicKeyType keytype)
        {
            return this.providerByKeyTypeCache.Get(keytype);
        }

        public KeyProvider GetProvider(KeyProviderType providertype)
        {
            return this.providerByProviderTypeCache.Get(providertype);
        }

        public void AddKey(KeyRec key)
        {
            this.specificKeyCache.Add(key.Locator, key);
        }

        /// <summary>
        /// Also stored by locator, so GetKey(locator) finds an active key without another call to
        /// the provider.
        /// </summary>
        public void AddKey(DynamicKeyType keytype, DynamicKeyContext keycontext, KeyRec activeKey)
        {
            this.activeKeyCache.Add(keytype, keycontext, activeKey);
            this.specificKeyCache.Add(activeKey.Locator, activeKey);
        }

        public KeyRec GetKey(DynamicKeyType keytype, DynamicKeyContext keycontext)
        {
            return this.activeKeyCache.Get(keytype, keycontext);
        }

        public KeyRec GetKey(string locator)
        {
            return this.specificKeyCache.Get(locator);
        }

        #region Nested classes

        private class ProviderCacheByKeyTypeCache : ConcurrentDictionary<DynamicKeyType, KeyProvider>
        {
            public void Add(DynamicKeyType keytype, KeyProvider provider)
            {
                this.TryAdd(keytype, provider);
            }

            public KeyProvider Get(DynamicKeyType keytype)
            {
                KeyProvider keyProvider = null;
                // TryGetValue leaves keyProvider null on a miss, which callers treat as not
                // cached.
                this.TryGetValue(keytype, out keyProvider);

                return keyProvider;
            }
        }

        private class ProviderCacheByProviderTypeCache : ConcurrentDictionary<KeyProviderType, KeyProvider>
        {
            public void Add(KeyProviderType providertype, KeyProvider provider)
            {
                this.TryAdd(providertype, provider);
            }

            public KeyProvider Get(KeyProviderType providertype)
            {
                KeyProvider keyProvider = null;
                this.TryGetValue(providertype, out keyProvider);

                return keyProvider;
            }
        }

        /// <summary>
        /// Used as a dictionary key; default struct equality compares both fields, so the new index
        /// built in Get matches the one built in Add.
        /// </summary>
        private struct ActiveKeyIndex
        {
            public DynamicKeyType KeyType { get; set; }
            public DynamicKeyContext KeyContext { get; set; }
        }

        private class ActiveKeyCache : ConcurrentDictionary<ActiveKeyIndex, KeyRec>
        {
            public void Add(DynamicKeyType keytype, DynamicKeyContext keycontext, KeyRec key)
            {
                ActiveKeyIndex index = new ActiveKeyIndex()
                {
                    KeyType = keytype,
                    KeyContext = keycontext
                };

                // TryAdd keeps any existing active key for the same pair, so a newer active key is
                // not cached over it.
                this.TryAdd(index, key);
            }

            public KeyRec Get(DynamicKeyType keytype, DynamicKeyContext keycontext)
            {
                KeyRec keyrec = null;

                ActiveKeyIndex index = new ActiveKeyIndex()
                {
                    KeyType = keytype,
                    KeyContext = keycontext
                };

                this.TryGetValue(index, out keyrec);

                return keyrec;
            }
        }

        private class SpecificKeyCache : ConcurrentDictionary<string, KeyRec>
        {
            /// <summary>
            /// Add and Get both use this dictionary, keyed by locator string.
            /// </summary>
            private ConcurrentDictionary<string, KeyRec> _cache = new ConcurrentDictionary<string,KeyRec>();

            public void Add(string locator, KeyRec key)
            {
                _cache.TryAdd(locator, key);
            }

            public KeyRec Get(string locator)
            {
                KeyRec key = null;
                _cache.TryGetValue(locator, out key);

                return key;
            }
        }
        #endregion
    }
}
