/*
 * Loads and caches cryptography key providers and keys, backed by a KeyCache and by configuration
 * read through ICryptoDataAccess. CheckConfiguration follows the chain of key types starting at
 * DEK and builds each type's provider, then loads each type's active GeneralPurpose key in reverse
 * order. GetKey returns either the active key for a type and context or a specific key named by a
 * locator. Both forms check the cache first; on a miss they resolve a provider, fetch the key and
 * cache it. Providers are built from KeyProviderConfig on first use and cached under both their
 * key type and their provider type.
 */
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Logging;


namespace Meldanix.Core.Security.CryptoFactory
{
    public class CryptoKeyManager
    {
        /// <summary>
        /// Shared by every lookup in this instance; this class only adds entries, so a cached
        /// provider or key is reused for the manager's lifetime.
        /// </summary>
        private KeyCache _keycache;

        #region Constructor & Public Factory Method

        internal CryptoKeyManager(KeyCache keycache)
        {
            _keycache = keycache;
        }

        /// <summary>
        /// Each call gets its own empty KeyCache, so separate managers share no cached providers or
        /// keys.
        /// </summary>
        public static CryptoKeyManager Create()
        {
            return new CryptoKeyManager(new KeyCache());
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Any exception, including the CryptoException raised for missing provider configuration,
        /// is logged here and not rethrown.
        /// </summary>
        internal bool CheckConfiguration(ICryptoDataAccess cryptoDataAccess)
        {
            bool initializationSuccessful = false;

            try
            {
                Logger.ILogger.LogInformation("Initializing cryptography key manager");

                List<DynamicKeyType> validkeytypes = new List<DynamicKeyType>();

                //  Walk across the entire set of key-dependent providers by keytype to
                //  detect incomplete or missing configuration data

                Logger.ILogger.LogInformation("Checking the presence of configuration data for key providers");

                // Each step gets or builds the provider for dktype, then moves to the key type
                // that provider names in EncryptWithKeyType; the walk stops only at 0. Example: if
                // DEK's provider names type T and T's provider names 0, validkeytypes becomes
                // [DEK, T]. Providers built here stay cached, so the second loop finds them
                // without data access.
                for (DynamicKeyType dktype = DynamicKeyType.DEK; dktype != 0; dktype = this.GetKeyProvider(cryptoDataAccess, dktype).EncryptWithKeyType)
                {
                    Logger.ILogger.LogInformation("Checking for configuration data for key type {0}", dktype.ToString());

                    validkeytypes.Add(dktype);
                }

                //  OK, we made it to the end without error, so all required configuration was found valid.
                //  Let's load each key dependent provider's current, valid encryption key

                Logger.ILogger.LogInformation("All configuration data is present.  Attempting to load active keys.");

                // Reversed so that keys load from the end of the chain back to DEK; with [DEK, T],
                // T's active key is cached before DEK's.
                validkeytypes.Reverse();
                foreach (DynamicKeyType dktype in validkeytypes)
                {
                    Logger.ILogger.LogInformation("Checking for active key for key type {0}", dktype.ToString());

                    KeyProvider provider = this.GetKeyProvider(cryptoDataAccess, dktype);

                    Logger.ILogger.LogInformation("Attempting to load active key for key type {0}", dktype.ToString());

                    // If this fails after earlier types were cached, those keys stay in _keycache
                    // even though the method returns false.
                    KeyRec key = provider.GetActiveKey(cryptoDataAccess, DynamicKeyContext.GeneralPurpose);
                    Logger.ILogger.LogInformation("Successfully loaded active key for key type {0}.  Key locator: {1}", dktype.ToString(), key.Locator);

                    //  We don't currently use multiple contexts for anything, so just using GeneralPurpose for each.
                    //  If we ever need context-specific keys, this provider architecture will need to change a bit.
                    _keycache.AddKey(dktype, DynamicKeyContext.GeneralPurpose, key);

                    //  Set a flag indicating we were able to initialize the key manager
                    initializationSuccessful = true;
                }

            }
            catch (System.Exception ex)
            {
                // Only ex.Message is logged, not the stack trace.
                Logger.ILogger.LogError("An error occurred while attempting to initialize the key manager: {0}", ex.Message);
                initializationSuccessful = false;
            }

            // Stays false when no key loaded, and also when any key failed to load, even after an
            // earlier one succeeded.
            return initializationSuccessful;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// On a cache miss, loads the default provider configuration for the key type within
        /// KeyProvider.IsolationID; missing configuration throws CryptoException. The provider is
        /// initialized before it is cached. If two calls miss at the same time, each builds its own
        /// provider, the cache keeps the first one added, and each caller uses the one it built.
        /// </summary>
        private KeyProvider GetKeyProvider(ICryptoDataAccess cryptoDataAccess, DynamicKeyType keytype)
        {
            //  Find it in the cache or ask the db

            KeyProvider provider = _keycache.GetProvider(keytype);

            if (provider == null)
            {
                KeyProviderConfig kpc = cryptoDataAccess.GetKeyProviderConfigForKeyType(keytype, KeyProvider.IsolationID);
                
                if (kpc == null)
                {
                    Logger.ILogger.LogError("There is no default key provider configured for keytype {0}", keytype.ToString());
                    throw new CryptoException("There is no default key provider configured for keytype", CryptoErrorKeys.UNABLE_TO_OBTAIN_CRYPTO_OBJECT, MeldanixErrorCodeIndexes.SECURITY);
                }

                provider = KeyProvider.Create(kpc.KeyProviderType);
                provider.Initialize(kpc);

                _keycache.AddProvider(provider);
            }

            return provider;
        }

        /// <summary>
        /// Same pattern, but keyed by provider type and loaded by provider ID; locators and
        /// InitializeNewKey resolve providers this way.
        /// </summary>
        private KeyProvider GetKeyProvider(ICryptoDataAccess cryptoDataAccess, KeyProviderType providertype)
        {
            //  Find it in the cache or ask the db

            KeyProvider provider = _keycache.GetProvider(providertype);

            if (provider == null)
            {
                KeyProviderConfig kpc = cryptoDataAccess.GetKeyProviderConfigForProviderID(providertype, KeyProvider.IsolationID);
                
                if (kpc == null)
                {
                    Logger.ILogger.LogError("There is no key provider configured for providertype {0}", providertype.ToString());
                    throw new CryptoException("There is no key provider configured for provider type", CryptoErrorKeys.UNABLE_TO_OBTAIN_CRYPTO_OBJECT, MeldanixErrorCodeIndexes.SECURITY);
                }

                provider = KeyProvider.Create(kpc.KeyProviderType);
                provider.Initialize(kpc);

                _keycache.AddProvider(provider);
            }

            return provider;
        }

        #endregion

        /// <summary>
        /// Hands key creation to the provider for providertype; this method adds nothing to
        /// _keycache.
        /// </summary>
        public void InitializeNewKey(ICryptoDataAccess cryptoDataAccess, KeyProviderType providertype, DynamicKeyContext keycontext, System.DateTime currentTime, KeyEntity keyobj)
        {
            KeyProvider provider = GetKeyProvider(cryptoDataAccess, providertype);

            provider.InitializeNewKey(cryptoDataAccess, keycontext, currentTime, keyobj);
        }

        /// <summary>
        /// On a miss, the provider's active key for keycontext is fetched and stored both as the
        /// active key and under its locator. Later calls return the cached key without asking the
        /// provider again.
        /// </summary>
        internal KeyRec GetKey(ICryptoDataAccess cryptoDataAccess, DynamicKeyType keytype, DynamicKeyContext keycontext)
        {
            //  Find it in the cache or ask the db

            KeyRec key = _keycache.GetKey(keytype, keycontext);

            if (key == null)
            {                
                KeyProvider provider = GetKeyProvider(cryptoDataAccess, keytype);

                key = provider.GetActiveKey(cryptoDataAccess, keycontext);
                
                Logger.ILogger.LogInformation("Caching active key with locator: {0}", key.Locator);
                _keycache.AddKey(keytype, keycontext, key);
            }

            return key;
        }

        /// <summary>
        /// Takes a locator in the format KeyRec.Locator produces. On a miss the locator is parsed,
        /// its provider resolved, and the specific key fetched and cached under key.Locator.
        /// </summary>
        internal KeyRec GetKey(ICryptoDataAccess cryptoDataAccess, string keyLocator)
        {
            //  Find it in the cache or ask the db

            KeyRec key = _keycache.GetKey(keyLocator);

            if (key == null)
            {
                KeyLocator loc = new KeyLocator(keyLocator);

                KeyProvider provider = GetKeyProvider(cryptoDataAccess, loc.ProviderType);

                key = provider.GetSpecificKey(cryptoDataAccess, loc.ID);

                _keycache.AddKey(key);
            }

            return key;
        }

        #region Nested classes

        private class KeyLocator
        {
            public KeyProviderType ProviderType { get; }

            public string ID { get; }

            public KeyLocator(string keyLocator)
            {
                // Expects exactly one ':'; for example, "3:abc" gives provider type 3 and ID
                // "abc". An ID that contains ':' splits into three parts and is rejected. A
                // non-numeric first part makes int.Parse throw FormatException, and the cast
                // accepts any integer.
                string[] parts = keyLocator.Split(':');
                if (parts.Length != 2)
                {
                    Logger.ILogger.LogError("Malformed key locator format: '{0}", keyLocator);
                    throw new CryptoException(string.Format("Malformed key locator format.  Should be '<provider>:<identifier>'.  Found '{0}' instead", keyLocator), CryptoErrorKeys.UNABLE_TO_OBTAIN_CRYPTO_OBJECT, MeldanixErrorCodeIndexes.SECURITY);
                }

                this.ProviderType = (KeyProviderType)int.Parse(parts[0]);
                this.ID = parts[1];
            }
        }

        #endregion
    }
}
