/*
 * Holds connection credentials encrypted with Windows DPAPI at machine scope, with extra entropy
 * built from the component instance name, component type, host name and domain. Credentials arrive
 * either in plain form, which is serialized and encrypted at once, or as a Base64 blob from
 * Base64EncodedSecuredData, which stays encrypted until first read. The sensitiveData property
 * decrypts on demand and caches the resulting SensitiveData. Public getters read through it and
 * fall back to null, None or 0 when decryption fails, while the two setters edit the cached copy
 * and encrypt it again. A blob therefore decrypts only on a machine and component matching the
 * entropy it was made with.
 */
using System;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using Meldanix.Services.Client;
using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Core.AdvancedAdmin.Common.Interfaces;
using static Meldanix.Core.AdvancedAdmin.Common.Utilities;

namespace Meldanix.Core.AdvancedAdmin
{
    [Serializable()]
     public class SecuredCredentials : IConnectionProps
    {
        private readonly ComponentType _componentType;
        private readonly string _componentInstanceName = string.Empty;

        // the entropy and decryption of the secured data are expensive and invariant of the instances, so
        // they are lazy loaded and reused (rather than making static content, which limits other functionality)
        private byte[] _entropy;
        /// <summary>
        /// DPAPI-protected bytes of the serialized SensitiveData; each setter re-encrypts them so
        /// they stay in step with _unsecuredData.
        /// </summary>
        private byte[] _securedData;
        /// <summary>
        /// Decrypted cache, null until the first successful decrypt; it stays null after a failure,
        /// so each later read retries the decrypt and logs again.
        /// </summary>
        private SensitiveData _unsecuredData;

        /// <summary>
        /// Part of the entropy, set by initializeHostAndDomain in the constructors that take
        /// arguments; the parameterless constructor leaves it empty.
        /// </summary>
        private string _hostName = string.Empty;
        private string _hostDomainName = string.Empty;
        /// <summary>
        /// One lock serves both lazy fields, each behind a double check, so a successful value is
        /// computed only once.
        /// </summary>
        private readonly object _lock = new object();
        
        public SecuredCredentials()
        {
        }

        public SecuredCredentials(string componentinstancename, ComponentType componenttype, string odbcname, 
            string url, string username, byte[] password, ServiceLoginInformation.AuthType authenticationtype, 
            long institutionid, bool isserviceaccount)
        {
            Guard.StringIsNotNullOrEmpty(componentinstancename, "componentinstancename");
            Guard.StringIsNotNullOrEmpty(username, "username");
            Guard.VerifyArgumentNotNull(password, "password");

            _componentInstanceName = componentinstancename;
            _componentType = componenttype;

            // Must run before encrypt, because Entropy is cached on first use and reading it
            // earlier would fix empty host values into the key.
            initializeHostAndDomain();

            // The plain SensitiveData is kept as the cache, so this instance never needs to
            // decrypt its own blob.
            _unsecuredData = new SensitiveData(odbcname, url, username, password, authenticationtype, institutionid, isserviceaccount);
            _securedData = encrypt(_unsecuredData.Serialize());

            Scrub();
        }

        public SecuredCredentials(string componentinstancename, ComponentType componenttype, string encodedencryptedsecureddata)
        {
            Guard.StringIsNotNullOrEmpty(componentinstancename, "componentinstancename");
            Guard.StringIsNotNullOrEmpty(encodedencryptedsecureddata, "encodedencryptedsecureddata");

            _componentInstanceName = componentinstancename;
            _componentType = componenttype;

            initializeHostAndDomain();

            // Only decodes the Base64; decryption waits until a credential is first read, and a
            // blob from another machine or component shows up then as CredentialsAvailable being
            // false.
            _securedData = Convert.FromBase64String(encodedencryptedsecureddata);
        }

        /// <summary>
        /// Copies by reading the decrypted values and encrypting them again, so the copy's entropy
        /// uses the current host rather than the source's.
        /// </summary>
        public SecuredCredentials(SecuredCredentials credentials)
            : this(credentials.ComponentInstanceName, credentials.ComponentType, credentials.DataSourceName, credentials.AppServerUrl,
                    credentials.UserName, credentials.Password, credentials.AuthType, credentials.InstitutionID, credentials.IsServiceAccount)
        {
        }

        public ComponentType ComponentType
        {
            get { return _componentType; }
        }

        public string ComponentInstanceName
        {
            get { return _componentInstanceName; }
        }

        public string HostName
        {
            get { return _hostName; }
        }

        public string HostDomain
        {
            get { return _hostDomainName; }
        }

        public byte[] SecuredData
        {
            get { return _securedData; }
        }

        private SensitiveData sensitiveData
        {
            get
            {
                // The unlocked outer test avoids taking the lock once the cache is filled.
                if (_unsecuredData == null)
                {
                    lock(_lock)
                        if (_unsecuredData == null)
                        {
                            try
                            {
                                object temp = SensitiveData.Deserialize(decrypt(_securedData));
                                // The as cast leaves null if the deserialized object is some other
                                // type, which also counts as unavailable.
                                _unsecuredData = temp as SensitiveData;
                            }
                            catch (Exception ex)
                            {
                                // Any decrypt or deserialize failure is logged, not thrown; the
                                // resulting null is what CredentialsAvailable reports.
                                Log(Microsoft.Extensions.Logging.LogLevel.Error, string.Format("Credentials Unavailable - {0}", ex));
                            }
                        }
                }

                return _unsecuredData;
            }
        }

        public string UserName
        {
            get { return CredentialsAvailable ? sensitiveData.UserName : null; }
        }

        public string UserDomain
        {
            get { return CredentialsAvailable ? sensitiveData.Domain : null; }
        }

        public byte[] Password
        {
            get { return CredentialsAvailable ? sensitiveData.Password : null; }
        }

        public string DataSourceName
        {
            get { return CredentialsAvailable ? sensitiveData.DataSourceName : null; }

            set
            {
                // Writes into the decrypted cache and re-encrypts at once, so SecuredData and
                // Base64EncodedSecuredData carry the new name; with no decrypted credentials,
                // sensitiveData is null and this dereference throws.
                sensitiveData.DataSourceName = value;
                _securedData = encrypt(sensitiveData.Serialize());
                Scrub();
            }
        }

        public string AppServerUrl
        {
            get { return CredentialsAvailable ? sensitiveData.AppServerUrl : null; }

            set
            {
                // Same pattern as the DataSourceName setter: edit the cache, then encrypt it
                // again.
                sensitiveData.AppServerUrl = value;
                _securedData = encrypt(sensitiveData.Serialize());

                Scrub();
            }
        }

        public ServiceLoginInformation.AuthType AuthType
        {
            get { return CredentialsAvailable ? sensitiveData.AuthenticationType : ServiceLoginInformation.AuthType.None; }
        }

        public long InstitutionID
        {
            get { return CredentialsAvailable ? sensitiveData.InstitutionID : 0; }
        }

        public string Base64EncodedSecuredData
        {
            // Inverse of the three-argument constructor's Base64 decode.
            get { return Convert.ToBase64String(SecuredData); }
        }

        public ISession ExistingSession
        {
            // Always null, so these credentials cannot pass ExistingSessionConnection's non-null
            // ExistingSession guard.
            get { return null; }
        }

        public bool CredentialsAvailable
        {
            get
            {
                return sensitiveData != null;
            }
        }

        protected byte[] Entropy
        {
            get
            {
                if (_entropy == null)
                {
                    lock (_lock)
                        if (_entropy == null)
                        {
                            UnicodeEncoding enc = new UnicodeEncoding();
                            // Example: instance name "A", a component type whose name is "B", host
                            // "h" and domain "d" give "ABhd", which is 8 bytes in UTF-16.
                            StringBuilder sb = new StringBuilder(ComponentInstanceName);
                            sb.Append(ComponentType);
                            sb.Append(HostName);
                            sb.Append(HostDomain);
                            _entropy = enc.GetBytes(sb.ToString());
                        }
                }

                return _entropy;
            }
        }

        public bool HasDataSourceName
        {
            get { return !string.IsNullOrWhiteSpace(DataSourceName); }
        }

        public bool HasAppServerUrl
        {
            get { return !string.IsNullOrWhiteSpace(AppServerUrl); }
        }

        public bool IsServiceAccount
        {
            // Requires decrypted credentials, since it reads sensitiveData without the
            // CredentialsAvailable check that the other getters use.
            get { return sensitiveData.IsServiceAccount; }
        }

        public void Scrub()
        {
            // Scrub is now a no-op, as it is obsolete now that we use configuration values that have been encrypted.
        }

        private void initializeHostAndDomain()
        {
            IPGlobalProperties ipglobalprops = IPGlobalProperties.GetIPGlobalProperties();

            // Falls back to Environment.MachineName when the network properties give no host name.
            _hostName = ipglobalprops == null || string.IsNullOrEmpty(ipglobalprops.HostName) ? Environment.MachineName : ipglobalprops.HostName;

            // With no DNS domain, the machine name is used as the domain part of the entropy as
            // well.
            _hostDomainName = ipglobalprops == null || string.IsNullOrEmpty(ipglobalprops.DomainName) ? Environment.MachineName : ipglobalprops.DomainName;
        }

        private byte[] encrypt(byte[] serializedobject)
        {
            Guard.VerifyArgumentNotNull(serializedobject, "serializedobject");

            // LocalMachine scope lets any account on this machine decrypt, as long as it supplies
            // the same entropy.
            return ProtectedData.Protect(serializedobject, Entropy, DataProtectionScope.LocalMachine);
        }

        private byte[] decrypt(byte[] encryptedserializedobject)
        {
            Guard.VerifyArgumentNotNull(encryptedserializedobject, "encryptedserializedobject");

            // Throws a CryptographicException for a blob protected on another machine or with
            // different entropy; the sensitiveData getter catches it.
            return ProtectedData.Unprotect(encryptedserializedobject, Entropy, DataProtectionScope.LocalMachine);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Serialization is handed to the decrypted SensitiveData, so credentials must be
            // available.
            sensitiveData.GetObjectData(info, context);
        }
    }
}
