/*
 * Lets the crypto data access implementation be plugged in at run time: one lazily created
 * registry holds a factory, and a provider wraps whatever that factory creates. InitializeFactory
 * must run before any data source name is converted to a provider, otherwise GetService throws
 * InvalidOperationException. The implicit conversion asks the registry's factory to create the
 * underlying access object, and every provider member then forwards straight to it with no caching
 * or checks of its own.
 */
using System;
using Meldanix.Core.Security.CryptoFactory;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Provides a way to return an Plugin Implementation of the ICryptoDataProvider interface.
    /// </summary>
    public class CryptoDataAccessRegistry
    {
        /// <summary>
        /// Lazy built with only a factory delegate uses thread-safe publication, so concurrent
        /// first reads of Instance all get the same registry.
        /// </summary>
        private static Lazy<CryptoDataAccessRegistry> _instance = new Lazy<CryptoDataAccessRegistry>(() => { return new CryptoDataAccessRegistry(); });
        /// <summary>
        /// Stays null until InitializeFactory is called; replacing it affects only later
        /// conversions, not providers already created.
        /// </summary>
        private ICryptoDataAccessFactory _factory;

        /// <summary>
        /// Gets the static instance of this registry.
        /// </summary>
        /// <returns>The <see cref="CryptoDataAccessRegistry">CryptoDataAccessRegistry</see> instance</returns>
        public static CryptoDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Private Constructor to ensure no public creation
        /// </summary>
        private CryptoDataAccessRegistry()
        {
        }

        /// <summary>
        /// INTERNAL USE ONLY
        /// Sets the factory that will be used for all crypto data provider creation.
        /// </summary>
        /// <param name="factory">the factory to set</param>
        public void InitializeFactory(ICryptoDataAccessFactory factory)
        {
            // There is no null check, so passing null puts the registry back in the uninitialized
            // state and GetService throws again.
            _factory = factory;
        }

        // Internal so it only is accessable to internal Object Model teams
        internal ICryptoDataAccessFactory GetService()
        {
            // Unlike the custom batch and custom query registries, which fall back to a default
            // factory, this one has no default and fails fast.
            return _factory ?? throw new InvalidOperationException("Factory object has not been initialized.");
        }
    }

    public class CryptoDataAccessProvider : ICryptoDataAccess
    {
        /// <summary>
        /// A null passed in is not rejected here; it only surfaces as a NullReferenceException on
        /// the first forwarded member call.
        /// </summary>
        private ICryptoDataAccess _dataAccess;

        public CryptoDataAccessProvider(ICryptoDataAccess dataAccess)
        {
            _dataAccess = dataAccess;
        }

        /// <summary>
        /// Allows assigning a data source name string where a provider is expected; each conversion
        /// makes a new underlying access object through the current factory.
        /// </summary>
        public static implicit operator CryptoDataAccessProvider(string dataSourceName)
        {
            return new CryptoDataAccessProvider(CryptoDataAccessRegistry.Instance.GetService().Create(dataSourceName));
        }

        public string Name
        {
            get
            {
                return _dataAccess.Name;
            }
        }

        public bool Supports64BitNumericEntropy
        {
            get
            {
                return _dataAccess.Supports64BitNumericEntropy;
            }
        }

        public CryptoConfig GetCryptConfigTable()
        {
            return _dataAccess.GetCryptConfigTable();
        }

        public KeyProviderConfig GetKeyProviderConfigForKeyType(DynamicKeyType keytype, long isolationID)
        {
            return _dataAccess.GetKeyProviderConfigForKeyType(keytype, isolationID);
        }

        public KeyProviderConfig GetKeyProviderConfigForProviderID(KeyProviderType providerID, long isolationID)
        {
            return _dataAccess.GetKeyProviderConfigForProviderID(providerID, isolationID);
        }

        public EncryptionKeyEntity GetActiveGeneratedKey(KeyProviderType providerID, DynamicKeyType keytype, DynamicKeyContext keycontext, long isolationID)
        {
            return _dataAccess.GetActiveGeneratedKey(providerID, keytype, keycontext, isolationID);
        }

        public CertDerivedKeyEntity GetActiveCertDerivedKey(KeyProviderType providerID, DynamicKeyType keytype, DynamicKeyContext keycontext, long isolationID)
        {
            return _dataAccess.GetActiveCertDerivedKey(providerID, keytype, keycontext, isolationID);
        }

        public EncryptionKeyEntity GetSpecificGeneratedKey(KeyProviderType providerID, DynamicKeyType keytype, string keyguid, long isolationID)
        {
            return _dataAccess.GetSpecificGeneratedKey(providerID, keytype, keyguid, isolationID);
        }

        public CertDerivedKeyEntity GetSpecificCertDerivedKey(KeyProviderType providerID, DynamicKeyType keytype, string keyguid, long isolationID)
        {
            return _dataAccess.GetSpecificCertDerivedKey(providerID, keytype, keyguid, isolationID);
        }

        public CryptoEnvironment GetEnvironment()
        {
            return _dataAccess.GetEnvironment();
        }
    }
}
