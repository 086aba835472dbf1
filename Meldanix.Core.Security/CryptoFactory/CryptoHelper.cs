/*
 * Encrypts, decrypts and compares values for one CryptoContext, and separately decrypts a legacy
 * user name and password pair. A helper holds a data access provider and a context, both set at
 * construction. Each Encrypt, Decrypt or IsEqual call asks the nested CryptoFactoryMap singleton
 * for a new Encryptor or Decryptor bound to that context's algorithm enum, then copies values
 * between it and a CryptoProperties object. The map is filled once from a fixed table of contexts
 * and enum types, and a context missing from it makes every call on that helper throw
 * CryptoException.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Logging;
using Meldanix.Security;
using Meldanix.Types.Security.Cryptography.Legacy;

namespace Meldanix.Core.Security.CryptoFactory
{
    public class CryptoHelper : ICryptoHelper
    {
        #region Private members declaration

        /// <summary>
        /// Passed to every Encryptor and Decryptor this helper creates; it is set only in the
        /// constructor.
        /// </summary>
        private Core.Data.CryptoDataAccessProvider DataAccessProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Selects the CryptoFactoryMap entry, and so the enum type, on every call; an unmapped
        /// value fails at the first Encrypt, Decrypt or IsEqual, not at construction.
        /// </summary>
        private CryptoContext Context
        {
            get;
            set;
        }

        #endregion Private members declaration

        #region CryptoHelper private Constructor
        internal CryptoHelper(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider, CryptoContext context)
        {
            this.DataAccessProvider = cryptoDataAccessProvider;
            this.Context = context;
        }
        #endregion CryptoHelper private Constructor

        #region CryptoHelper Static Method
        /// <summary>
        /// Public route to a helper from outside the assembly, because the constructor is internal;
        /// it only stores its arguments and validates nothing.
        /// </summary>
        public static CryptoHelper CreateCryptoHelper(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider, CryptoContext context)
        {
            return new CryptoHelper(cryptoDataAccessProvider, context);
        }
        #endregion CryptoHelper Static Method

        #region CryptoHelper Public Method

        public CryptoProperties Encrypt(string val)
        {
            // Passes null as providedEntropy, so Encryptor.Encrypt decides how entropy is handled.
            return Encrypt(val, null);
        }

        public CryptoProperties Encrypt(string val, string providedEntropy)
        {
            // Each callback below copies one output of the encryptor into p; KeyLocator is never
            // set on this path.
            CryptoProperties p = new CryptoProperties();
            // The two Entropy registrations take a string and a long, matching the Entropy and
            // NumericEntropy fields, so both forms of entropy are kept.
            CryptoFactoryMap.CreateEncryptor(this.DataAccessProvider, this.Context).EncryptedValue(v => p.EncryptedValue = v)
                                                                              .Entropy(v => p.Entropy = v)
                                                                              .Entropy(v => p.NumericEntropy = v)
                                                                              .AlgorithmID(v => p.AlgorithmID = v)
                                                                              .Encrypt(val, providedEntropy);
            return p;
        }

        public bool IsEqual(CryptoProperties properties, string val)
        {
            // A new decryptor for each call; CreateDecryptor throws CryptoException when Context
            // has no map entry, before properties is read, and a null properties then fails on the
            // next line.
            Decryptor Decryptor = CryptoFactoryMap.CreateDecryptor(this.DataAccessProvider, this.Context);
            // Feeds back the same three fields that Encrypt fills, so a CryptoProperties produced
            // by Encrypt supplies everything this decryptor receives.
            Decryptor.EncryptedValue(properties.EncryptedValue)
                     .Entropy(properties.Entropy)
                     .Entropy(properties.NumericEntropy);
            // AlgorithmID is nullable; when it is null this step is skipped and no algorithm is
            // passed to the decryptor.
            if (properties.AlgorithmID.HasValue)
            {
                Decryptor.AlgorithmID(properties.AlgorithmID.Value);
            }
            return Decryptor.IsEqual(val);
        }

        public string Decrypt(CryptoProperties properties)
        {
            // Builds the decryptor exactly as IsEqual does; a change to one setup belongs in both,
            // so the two read CryptoProperties the same way.
            Decryptor Decryptor = CryptoFactoryMap.CreateDecryptor(this.DataAccessProvider, this.Context);
            Decryptor.EncryptedValue(properties.EncryptedValue)
                     .Entropy(properties.Entropy)
                     .Entropy(properties.NumericEntropy);
            if (properties.AlgorithmID.HasValue)
            {
                Decryptor.AlgorithmID(properties.AlgorithmID.Value);
            }
            return Decryptor.Decrypt();
        }
        #endregion

        //It is used to Decrypt LegacyChain
        public static void LegacyChainDecryptUserNameAndPassword(string encryptedUserName, string encryptedPassword, out string decryptedUserName, out string decryptedPassword)
        {
            // Uses AES-256 with the key from Key.PrepareOBLicenseKey rather than the data access
            // provider or a context, which is why the method is static; the provider is disposed
            // when the block ends.
            using (var legacyCrypto = new SymmetricCryptoProvider(Key.PrepareOBLicenseKey(), CryptoAlgorithm.AES256))
            {
                // The cipher mode is set before decrypting and has to match the mode the stored
                // values were encrypted with.
                legacyCrypto.Cipher = System.Security.Cryptography.CipherMode.CFB;

                // Both inputs are base-16 strings; each is decoded separately so that its byte
                // length is known when the decrypted output is split.
                var userNameBytes = Converters.ConvertFromBase16String(encryptedUserName);
                var userNameBytesLength = userNameBytes.Length;

                var passwordBytes = Converters.ConvertFromBase16String(encryptedPassword);
                var passwordBytesLength = passwordBytes.Length;

                // User name bytes come first and password bytes directly after, so both are
                // decrypted in one call. Example: 4 user name bytes and 6 password bytes give a
                // 10-byte buffer with the password starting at offset 4.
                var inputByteArray = new byte[userNameBytesLength + passwordBytesLength];

                System.Buffer.BlockCopy(userNameBytes, 0, inputByteArray, 0, userNameBytesLength);
                System.Buffer.BlockCopy(passwordBytes, 0, inputByteArray, userNameBytesLength, passwordBytesLength);

                // The second argument is an empty byte array; the output is read back at the
                // input's offsets, so the split assumes decryption keeps each byte at its
                // position.
                var output = legacyCrypto.Decrypt(inputByteArray, new byte[] { });

                // Bytes 0 to userNameBytesLength-1 become the user name and the next
                // passwordBytesLength bytes become the password, both as ASCII; with the example
                // above that is output[0..3] and output[4..9].
                decryptedUserName = System.Text.Encoding.ASCII.GetString(output, 0, userNameBytesLength);
                decryptedPassword = System.Text.Encoding.ASCII.GetString(output, userNameBytesLength, passwordBytesLength);
            }
        }

        /// <summary>
        /// Maps each CryptoContext to a factory that binds a new Decryptor or Encryptor to that
        /// context's enum type. Outside code uses only the static CreateDecryptor and
        /// CreateEncryptor, which read the single Instance.
        /// </summary>
        private class CryptoFactoryMap : ConcurrentDictionary<CryptoContext, CryptoFactoryMap.CryptoFactory>
        {
            /// <summary>
            /// A non-generic base, so factories for different enum types fit under one dictionary
            /// value type.
            /// </summary>
            internal abstract class CryptoFactory
            {
                public abstract Decryptor CreateDecryptor(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider);
                public abstract Encryptor CreateEncryptor(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider);
            }
            /// <summary>
            /// ENUM must be an enum struct, and it is the only thing that differs between the
            /// contexts' factories.
            /// </summary>
            private class CryptoFactory<ENUM> : CryptoFactory
                where ENUM : struct, System.Enum
            {
                public override Decryptor CreateDecryptor(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider)
                {
                    return new Decryptor<ENUM>(cryptoDataAccessProvider);
                }

                public override Encryptor CreateEncryptor(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider)
                {
                    return new Encryptor<ENUM>(cryptoDataAccessProvider);
                }
            }

            internal class Decryptor<ENUM> : Core.Security.CryptoFactory.Decryptor
                where ENUM : struct, System.Enum
            {
                /// <summary>
                /// Calls TranslateWith&lt;ENUM&gt; on the base InputAdapter right after base
                /// construction, so each decryptor leaves the factory already bound to its enum.
                /// </summary>
                internal Decryptor(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider) : base(cryptoDataAccessProvider)
                {
                    InputAdapter.TranslateWith<ENUM>();
                }
            }

            internal class Encryptor<ENUM> : Core.Security.CryptoFactory.Encryptor
                where ENUM : struct, System.Enum
            {
                /// <summary>
                /// Mirrors the decryptor, but binds OutputAdapter instead of InputAdapter.
                /// </summary>
                internal Encryptor(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider) : base(cryptoDataAccessProvider)
                {
                    OutputAdapter.TranslateWith<ENUM>();
                }
            }
            
            /// <summary>
            /// Private, so only Instance builds the table. TryAdd leaves an existing key alone, so
            /// a repeated context would keep its first entry. Several contexts share an enum type;
            /// for example, both s3provider contexts use S3ProviderEncryptionType.
            /// </summary>
            private CryptoFactoryMap()
            {
                TryAdd(CryptoContext.useraccount_HashedPassword, new CryptoFactory<PasswordEncryptionAlgorithm>());
                TryAdd(CryptoContext.useraccount_PIN, new CryptoFactory<PinEncryptionAlgorithm>());
                TryAdd(CryptoContext.licensetable_CustomerInformation, new CryptoFactory<LicenseTableEncryptionAlgorithm>());
                TryAdd(CryptoContext.passwordhistory_Password, new CryptoFactory<PasswordHistoryEncryptionType>());
                TryAdd(CryptoContext.secdomain_Credentials, new CryptoFactory<SecDomainCredentialsEncryptionType>());
                TryAdd(CryptoContext.ldapsettings_Password, new CryptoFactory<LDAPSettingsEncryptionType>());
                TryAdd(CryptoContext.gisMapConfiglayer_Password, new CryptoFactory<GISAlgorithmType>());
                TryAdd(CryptoContext.cicconfigsettings_Password, new CryptoFactory<DocuSignEncryptionType>());
                TryAdd(CryptoContext.sapintegration_Password, new CryptoFactory<SAPIntegrationEncryptionAlgoritm>());
                TryAdd(CryptoContext.stmtrecipient_PdfPassword, new CryptoFactory<StmtRecipientEncryptionType>());
                TryAdd(CryptoContext.distributionhistory_PdfPassword, new CryptoFactory<DistributionHistoryEncryptionType>());
                TryAdd(CryptoContext.itemtypegroup_DMAUserPassword, new CryptoFactory<DocumentTypeGroupDMAUserPasswordEncryptionType>());
                TryAdd(CryptoContext.lminfo_UbbInfo, new CryptoFactory<LminfoHashAlgorithm>());
                TryAdd(CryptoContext.lmlog_UbbInfo, new CryptoFactory<LmlogHashAlgorithm>());
                TryAdd(CryptoContext.rmapplication_Password, new CryptoFactory<WVApplicationPasswordEncryptionType>());
                TryAdd(CryptoContext.rmclass_Password, new CryptoFactory<WVODBCPasswordEncryptionType>());
                // Uses the same enum type as rmclass_Password, in a separate factory instance.
                TryAdd(CryptoContext.rmexternaldatasetsinfo_Password, new CryptoFactory<WVODBCPasswordEncryptionType>());
                TryAdd(CryptoContext.rmwsdlinfo_Password, new CryptoFactory<WVWSDLODBCPasswordEncryptionType>());
                TryAdd(CryptoContext.eisexternalauth_Password, new CryptoFactory<EisExternalAuthenticatorAlgorithm>());
                TryAdd(CryptoContext.obsystemkey_keycheckstring, new CryptoFactory<KeyCheckStringHashAlgorithm>());
                TryAdd(CryptoContext.keywordset_connectstring, new CryptoFactory<ConnectStringEncryptionType>());
                TryAdd(CryptoContext.keyworddataset_connectstring, new CryptoFactory<ConnectStringEncryptionType>());
                TryAdd(CryptoContext.s3provider_accesskey, new CryptoFactory<S3ProviderEncryptionType>());
                TryAdd(CryptoContext.s3provider_secretkey, new CryptoFactory<S3ProviderEncryptionType>());
                TryAdd(CryptoContext.webintegrations_mailpassword, new CryptoFactory<WebIntegrationSettingsEncryptionType>());
                TryAdd(CryptoContext.webintegrations_clientsecret, new CryptoFactory<WebIntegrationSettingsEncryptionType>());
                TryAdd(CryptoContext.webintegrations_privatekey, new CryptoFactory<WebIntegrationSettingsPrivateKeyEncryptionType>());
                TryAdd(CryptoContext.adobewebintegrations_clientsecret, new CryptoFactory<WebIntegrationSettingsClientSecretForAdobeEncryptionType>());
                TryAdd(CryptoContext.tpcfpluginparam_value, new CryptoFactory<TpcfPluginParamEncryptionType>());
                TryAdd(CryptoContext.rmattribute_Data, new CryptoFactory<WVAttributeDataEncryptionType>());
                TryAdd(CryptoContext.unityscript_configvalue, new CryptoFactory<UnityScriptEncryptionType>());
                TryAdd(CryptoContext.rmPCAPIPassword_value, new CryptoFactory<WVAttributeDataEncryptionType>());
                TryAdd(CryptoContext.changecontrol_environment_value, new CryptoFactory<ChangeControlEnvrionmentValueType>());
                TryAdd(CryptoContext.parsefiledesc_ftppassword, new CryptoFactory<ProcessorEncryptionType>());
                TryAdd(CryptoContext.dcodbcinput_Password, new CryptoFactory<DocumentCompositionOdbcInputEncryptionType>());
                TryAdd(CryptoContext.sharebaseprofile_authtoken, new CryptoFactory<ShareBaseTokenEncryptionVersion>());
                TryAdd(CryptoContext.approvalrole_connectionstring, new CryptoFactory<ApprovalRoleSQLEncryptionType>());
            }
            
            /// <summary>
            /// TryGetValue leaves cryptoFactory null for an unmapped context, and the
            /// null-conditional call then yields null. The single null check turns that into a
            /// CryptoException whose message names the context.
            /// </summary>
            public static Decryptor CreateDecryptor(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider, CryptoContext context)
            {
                CryptoFactory cryptoFactory = null;
                Instance.TryGetValue(context, out cryptoFactory);
                var d = cryptoFactory?.CreateDecryptor(cryptoDataAccessProvider);
                if (d == null)
                {
                    throw new CryptoException(string.Format("Unable to create decryptor based on the specified CryptoContext '{0}'.", context), "UNABLE_TO_DETERMINE_ALGORITHM", MeldanixErrorCodeIndexes.CORE_EXTENSIONS);
                }
                return d;
            }

            /// <summary>
            /// Same lookup and failure path as CreateDecryptor, with a message about the encryptor.
            /// </summary>
            public static Encryptor CreateEncryptor(Core.Data.CryptoDataAccessProvider cryptoDataAccessProvider, CryptoContext context)
            {
                CryptoFactory cryptoFactory = null;
                Instance.TryGetValue(context, out cryptoFactory);
                var d = cryptoFactory?.CreateEncryptor(cryptoDataAccessProvider);
                if (d == null)
                {
                    throw new CryptoException(string.Format("Unable to create encryptor based on the specified CryptoContext '{0}'.", context), "UNABLE_TO_DETERMINE_ALGORITHM", MeldanixErrorCodeIndexes.CORE_EXTENSIONS);
                }
                return d;
            }

            /// <summary>
            /// Built once, when CryptoFactoryMap is first used. Nothing here adds entries after the
            /// constructor, so later calls only read it.
            /// </summary>
            private static CryptoFactoryMap Instance { get; } = new CryptoFactoryMap();
        }
    }
}
