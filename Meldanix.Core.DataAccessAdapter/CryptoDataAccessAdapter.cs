/*
 * Reads encryption configuration and key records from one database context and maps each row to
 * the crypto layer's own objects. Every lookup runs one of the prebuilt static queries, keeps only
 * the first matching row, and returns null when nothing matches, so callers must handle a missing
 * record. All key provider and key lookups are scoped by an isolation ID together with type,
 * provider and either a context or a GUID. GetEnvironment passes this adapter itself to
 * CryptoEnvironment.CreateEnvironment through a data-source loader.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Linq;

namespace Meldanix.Core.DataAccessAdapter
{
    internal class CryptoDataAccessAdapter : ICryptoDataAccess
    {
        /// <summary>
        /// Static, so it is built once and shared by every instance; it has no filter, so it can
        /// return every config row, though only the first is used.
        /// </summary>
        private static IQuery _getCryptConfigTable = Select.From<cryptoconfig>().EndQuery;
        /// <summary>
        /// Each Value placeholder is filled by the Execute arguments in order, here key type then
        /// isolation ID; ISDEFAULT is fixed at 1 in the query itself, so only a default provider
        /// row can match.
        /// </summary>
        private static IQuery _getKeyProviderConfigurationForKeyType = Select.From<cryptokeyproviderconfig>()
            .Where.Column(cryptokeyproviderconfig.Columns.DYNKEYTYPE).Equals.Value
            .And.Column(cryptokeyproviderconfig.Columns.ISOLATIONID).Equals.Value
            .And.Column(cryptokeyproviderconfig.Columns.ISDEFAULT).Equals.ConstantValue(1)
            .EndQuery;
        /// <summary>
        /// Unlike the key-type query this has no ISDEFAULT filter, so a non-default provider row
        /// can match; arguments are provider number then isolation ID.
        /// </summary>
        private static IQuery _getKeyProviderConfigurationForProviderID = Select.From<cryptokeyproviderconfig>()
            .Where.Column(cryptokeyproviderconfig.Columns.KEYPROVIDERNUM).Equals.Value
            .And.Column(cryptokeyproviderconfig.Columns.ISOLATIONID).Equals.Value
            .EndQuery;
        /// <summary>
        /// Matches only rows whose STATUS equals KeyStatus.Active; arguments go provider, key type,
        /// key context, isolation ID, the order GetActiveGeneratedKey passes them.
        /// </summary>
        private static IQuery _getActiveGeneratedKey = Select.From<cryptoencryptionkey>()
            .Where.Column(cryptoencryptionkey.Columns.KEYPROVIDERNUM).Equals.Value
            .And.Column(cryptoencryptionkey.Columns.DYNKEYTYPE).Equals.Value
            .And.Column(cryptoencryptionkey.Columns.DYNKEYCONTEXT).Equals.Value
            .And.Column(cryptoencryptionkey.Columns.ISOLATIONID).Equals.Value
            .And.Column(cryptoencryptionkey.Columns.STATUS).Equals.ConstantValue(KeyStatus.Active)
            .EndQuery;
        /// <summary>
        /// Same filter shape as the generated-key query, but over the certificate-derived key
        /// table.
        /// </summary>
        private static IQuery _getActiveCertDerivedKey = Select.From<cryptocertderivedkey>()
            .Where.Column(cryptocertderivedkey.Columns.KEYPROVIDERNUM).Equals.Value
            .And.Column(cryptocertderivedkey.Columns.DYNKEYTYPE).Equals.Value
            .And.Column(cryptocertderivedkey.Columns.DYNKEYCONTEXT).Equals.Value
            .And.Column(cryptocertderivedkey.Columns.ISOLATIONID).Equals.Value
            .And.Column(cryptocertderivedkey.Columns.STATUS).Equals.ConstantValue(KeyStatus.Active)
            .EndQuery;
        /// <summary>
        /// Finds a key by its GUID instead of by context and has no status filter, so a key in any
        /// status can be returned.
        /// </summary>
        private static IQuery _getSpecificGeneratedKey = Select.From<cryptoencryptionkey>()
            .Where.Column(cryptoencryptionkey.Columns.KEYPROVIDERNUM).Equals.Value
            .And.Column(cryptoencryptionkey.Columns.DYNKEYTYPE).Equals.Value
            .And.Column(cryptoencryptionkey.Columns.CRYPTOKEYGUID).Equals.Value
            .And.Column(cryptoencryptionkey.Columns.ISOLATIONID).Equals.Value
            .EndQuery;
        /// <summary>
        /// Certificate-derived counterpart of the GUID lookup, also with no status filter.
        /// </summary>
        private static IQuery _getSpecificCertDerivedKey = Select.From<cryptocertderivedkey>()
            .Where.Column(cryptocertderivedkey.Columns.KEYPROVIDERNUM).Equals.Value
            .And.Column(cryptocertderivedkey.Columns.DYNKEYTYPE).Equals.Value
            .And.Column(cryptocertderivedkey.Columns.CRYPTOKEYGUID).Equals.Value
            .And.Column(cryptocertderivedkey.Columns.ISOLATIONID).Equals.Value
            .EndQuery;

        /// <summary>
        /// Supplies the data source name and runs every query; it is set once in the constructor.
        /// </summary>
        private DatabaseContext _context;

        public CryptoDataAccessAdapter(DatabaseContext context)
        {
            _context = context;
        }

        public string Name { get { return _context.DataSourceName; } }
        /// <summary>
        /// Read from the data source's system properties on every access rather than stored in the
        /// adapter.
        /// </summary>
        public bool Supports64BitNumericEntropy { get { return SystemProperties.GetSystemProperties(_context.DataSourceName).Use64BitNumbers; } }

        public CryptoConfig GetCryptConfigTable()
        {
            // The null-conditional operator skips GetDataObject when no row comes back, leaving
            // entity null and the method returning null.
            var entity = _context.Execute(_getCryptConfigTable).FirstOrDefault()?.GetDataObject<cryptoconfig>();
            CryptoConfig config = null;

            if(entity != null)
            {
                // The stored numbers are cast straight to enums, so a value with no named member
                // still yields an enum value rather than an error.
                config = new CryptoConfig()
                {
                    CompatibilityVersion = (InauguralOnBaseVersion) entity.versioncompat,
                    EncryptionSuite = (EncryptionSuite) entity.encryptionsuite,
                    Flags = entity.flags
                };
            }
            return config;
        }

        public KeyProviderConfig GetKeyProviderConfigForKeyType(DynamicKeyType keytype, long isolationID)
        {
            // Because the query already requires ISDEFAULT = 1, IsDefault comes out true for any
            // row this method returns.
            var entity = _context.Execute(_getKeyProviderConfigurationForKeyType, keytype, isolationID).FirstOrDefault()?.GetDataObject<cryptokeyproviderconfig>();
            KeyProviderConfig config = null;

            if (entity != null)
            {
                // KeyProviderType is taken from the same keyprovidernum column as KeyProviderNum,
                // cast to the enum; isdefault maps 0 to false and any other value to true.
                config = new KeyProviderConfig()
                {
                    KeyProviderNum = entity.keyprovidernum,
                    KeyParams = entity.keyparams,
                    ProviderName = entity.keyprovidername,
                    KeyType = (DynamicKeyType) entity.dynkeytype,
                    KeyProviderType = (KeyProviderType) entity.keyprovidernum,
                    IsDefault = entity.isdefault != 0
                };
            }
            return config;
        }

        public KeyProviderConfig GetKeyProviderConfigForProviderID(KeyProviderType providerID, long isolationID)
        {
            // The provider type is matched against the KEYPROVIDERNUM column, the reverse of the
            // cast to KeyProviderType below.
            var entity = _context.Execute(_getKeyProviderConfigurationForProviderID, providerID, isolationID).FirstOrDefault()?.GetDataObject<cryptokeyproviderconfig>();
            KeyProviderConfig config = null;

            if (entity != null)
            {
                config = new KeyProviderConfig()
                {
                    KeyProviderNum = entity.keyprovidernum,
                    KeyParams = entity.keyparams,
                    ProviderName = entity.keyprovidername,
                    KeyType = (DynamicKeyType) entity.dynkeytype,
                    KeyProviderType = (KeyProviderType) entity.keyprovidernum,
                    IsDefault = entity.isdefault != 0
                };
            }
            return config;

        }
        public EncryptionKeyEntity GetActiveGeneratedKey(KeyProviderType providerID, DynamicKeyType keytype, DynamicKeyContext keycontext, long isolationID)
        {
            // If several active keys share provider, type, context and isolation ID, only the
            // first row returned is used.
            var entity = _context.Execute(_getActiveGeneratedKey, providerID, keytype, keycontext, isolationID).FirstOrDefault()?.GetDataObject<cryptoencryptionkey>();
            EncryptionKeyEntity encKey = null;

            if (entity != null)
            {
                encKey = new EncryptionKeyEntity
                {
                    KeyNum = entity.cryptokeynum,
                    KeyProviderType = (KeyProviderType) entity.keyprovidernum,
                    KeyType = (DynamicKeyType) entity.dynkeytype,
                    KeyContext = (DynamicKeyContext) entity.dynkeycontext,
                    Status = (KeyStatus) entity.status,
                    EncryptKeyData = entity.encryptkeydata,
                    InitVectorData = entity.initvectordata,
                    CryptoType = (GeneratedKeyCryptoType) entity.cryptotype,
                    GUID = entity.cryptokeyguid,
                    KeyLocator = entity.keylocator,
                    IsolationID = entity.isolationid,
                    CreationDate = entity.creationdate,
                    EscrowDate = entity.escrowdate,
                    ExpiryDate = entity.expiry,
                    Flags = entity.flags
                };
            }
            return encKey;
        }

        public CertDerivedKeyEntity GetActiveCertDerivedKey(KeyProviderType providerID, DynamicKeyType keytype, DynamicKeyContext keycontext, long isolationID)
        {
            // The mapping below carries the certificate thumbprint, derivation type and key
            // length, and sets no encrypted key data.
            var entity = _context.Execute(_getActiveCertDerivedKey, providerID, keytype, keycontext, isolationID).FirstOrDefault()?.GetDataObject<cryptocertderivedkey>();
            CertDerivedKeyEntity encKey = null;

            if (entity != null)
            {
                encKey = new CertDerivedKeyEntity
                {
                    CertKeyNum = entity.cryptocertkeynum,
                    CertificateThumbprint = entity.certificatethumbprint,
                    DerivationType = (DerivationType) entity.derivationtype,
                    KeyProviderType = (KeyProviderType) entity.keyprovidernum,
                    KeyType = (DynamicKeyType) entity.dynkeytype,
                    KeyContext = (DynamicKeyContext) entity.dynkeycontext,
                    Status = (KeyStatus) entity.status,
                    InitVectorData = entity.initvectordata,
                    GUID = entity.cryptokeyguid,
                    IsolationID = entity.isolationid,
                    CreationDate = entity.creationdate,
                    EscrowDate = entity.escrowdate,
                    ExpiryDate = entity.expiry,
                    Flags = entity.flags,
                    KeyLength = entity.keylength
                };
            }
            return encKey;
        }
        public EncryptionKeyEntity GetSpecificGeneratedKey(KeyProviderType providerID, DynamicKeyType keytype, string keyguid, long isolationID)
        {
            // keyguid is compared as a string against the CRYPTOKEYGUID column.
            var entity = _context.Execute(_getSpecificGeneratedKey, providerID, keytype, keyguid, isolationID).FirstOrDefault()?.GetDataObject<cryptoencryptionkey>();
            EncryptionKeyEntity encKey = null;

            if (entity != null)
            {
                // Fills fewer fields than GetActiveGeneratedKey: isolation ID, creation, escrow
                // and expiry dates and flags are not set here and keep their defaults.
                encKey = new EncryptionKeyEntity
                {
                    KeyNum = entity.cryptokeynum,
                    KeyProviderType = (KeyProviderType) entity.keyprovidernum,
                    KeyType = (DynamicKeyType) entity.dynkeytype,
                    KeyContext = (DynamicKeyContext) entity.dynkeycontext,
                    Status = (KeyStatus) entity.status,
                    EncryptKeyData = entity.encryptkeydata,
                    InitVectorData = entity.initvectordata,
                    CryptoType = (GeneratedKeyCryptoType) entity.cryptotype,
                    GUID = entity.cryptokeyguid,
                    KeyLocator = entity.keylocator
                };
            }
            return encKey;
        }

        public CertDerivedKeyEntity GetSpecificCertDerivedKey(KeyProviderType providerID, DynamicKeyType keytype, string keyguid, long isolationID)
        {
            var entity = _context.Execute(_getSpecificCertDerivedKey, providerID, keytype, keyguid, isolationID).FirstOrDefault()?.GetDataObject<cryptocertderivedkey>();
            CertDerivedKeyEntity encKey = null;

            if (entity != null)
            {
                // As with the generated-key GUID lookup, isolation ID, dates, flags and KeyLength
                // are not set here and keep their defaults.
                encKey = new CertDerivedKeyEntity
                {
                    CertKeyNum = entity.cryptocertkeynum,
                    CertificateThumbprint = entity.certificatethumbprint,
                    DerivationType = (DerivationType) entity.derivationtype,
                    KeyProviderType = (KeyProviderType) entity.keyprovidernum,
                    KeyType = (DynamicKeyType) entity.dynkeytype,
                    KeyContext = (DynamicKeyContext) entity.dynkeycontext,
                    Status = (KeyStatus) entity.status,
                    InitVectorData = entity.initvectordata,
                    GUID = entity.cryptokeyguid
                };
            }

            return encKey;
        }

        public CryptoEnvironment GetEnvironment()
        {
            // Delegates to CoreUtility.GetDatasourceCollection keyed by this adapter's data source
            // name and CacheKey.CryptoEnvironment; the loader ignores its dsn argument and builds
            // from this adapter.
            return CoreUtility.GetDatasourceCollection<CryptoEnvironment>(_context.DataSourceName,
                                                                           new DatasourceLoader<CryptoEnvironment>((dsn) =>
                                                                           {
                                                                               return CryptoEnvironment.CreateEnvironment(this);
                                                                           }),
                                                                           CacheKey.CryptoEnvironment);
        }
    }
}
