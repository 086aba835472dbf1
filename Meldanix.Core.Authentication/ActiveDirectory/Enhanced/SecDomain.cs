/*
 * Exposes one stored security domain record to the Active Directory code: its names, domain SID, a
 * bit field of options and optionally encrypted alternate credentials. It also builds the Active
 * Directory Domain object the record points at. Each option property tests one bit of the stored
 * flags value. The alternate user name and password are read through getAlternateCredentials,
 * which decrypts them with the legacy TriDES chain or a CryptoHelper for the record's data source.
 * CreateDomain combines the canonical name, the requested context type and those credentials into
 * a DirectoryContext, and SecDomainList finds an active record by either of its names.
 */
using System;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Security;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using System.DirectoryServices.ActiveDirectory;

namespace Meldanix.Core.Authentication.ActiveDirectory.Enhanced
{
    public sealed class SecDomain : CoreDataObjectContainerDataSourceBased<secdomain>, IDataIndexedById, ICoreObjectIndexedById
    {
        #region Private Members
        private ILoggingSink loggingSink = new ExternalSecurityProfile("Meldanix.Core.Authentication.ActiveDirectory.Enhanced.SecDomain", "");
        #endregion

        /// <summary>
        /// Bits combine: a stored flags value of 33 means UseAlternateCredentials (1) plus
        /// PreferSSLBinds (32).
        /// </summary>
        [Flags]
        internal enum SecDomainFlags : long
        {
            UseAlternateCredentials = 1,
            ResolveFSPs = 2,
            Suspended = 4,
            EncryptedCredentials = 8,
            AlwaysRecurseGroups = 16,
            PreferSSLBinds = 32
        }

        #region Constructors
        /// <summary>
        /// Loader handed to the cached lookup in GetSecDomains; it calls loadSecDomains with the
        /// data source name.
        /// </summary>
        private static DatasourceLoader<SecDomainList> _secdomainLoader = new DatasourceLoader<SecDomainList>(loadSecDomains);
        #endregion

        /// <summary>
        /// Checked by both credential getters and by getAlternateCredentials itself.
        /// </summary>
        private bool _altCredentialsRetrieved;
        /// <summary>
        /// Backing fields that the setters write directly; getAlternateCredentials fills them
        /// through those setters.
        /// </summary>
        private string _altUsername, _altPassword;

        #region Properties
        public long ID
        {
            get { return dataObject.secdomainnum; }
        }

        internal string CanonicalName
        {
            get { return dataObject.secdomainname; }
        }

        internal string NETBIOSName
        {
            get { return dataObject.netbiosname; }
        }

        internal string DomainSID
        {
            get { return dataObject.domainsid; }
        }

        /// <summary>
        /// Stored entropy passed to the non-legacy decryption together with the algorithm ID.
        /// </summary>
        internal string CredentialsEntropy
        {
            get { return dataObject.initvectordata; }
        }

        internal SecDomainCredentialsEncryptionType CredentialsEncryptionType
        {
            // The same stored number is later cast to long and handed to CryptoHelper as the
            // algorithm ID.
            get { return (SecDomainCredentialsEncryptionType)dataObject.pswdencrypttype; }
        }

        /// <summary>
        /// Decrypts on first read; when credentials are not flagged as encrypted the stored value
        /// is used as is.
        /// </summary>
        internal string AltUsername
        {
            get
            {
                if (_altCredentialsRetrieved == false)
                {
                    getAlternateCredentials();
                }
                return _altUsername;
            }
            set
            {
                _altUsername = value;
            }
        }

        internal string AltPassword
        {
            get
            {
                if (_altCredentialsRetrieved == false)
                {
                    getAlternateCredentials();
                }
                return _altPassword;
            }
            set
            {
                _altPassword = value;
            }
        }

        /// <summary>
        /// Plain stored values are copied into the backing fields as stored; the retrieved flag is
        /// never set, so every read repeats the check and decryption.
        /// </summary>
        private void getAlternateCredentials()
        {
            if (_altCredentialsRetrieved)
            {
                return;
            }

            string escapedUsername = dataObject.altcreduser;
            string escapedPassword = dataObject.altcredpswd;

            // Without the EncryptedCredentials bit, the stored strings are used as they stand.
            if (Flags.IsFlagSet(SecDomainFlags.EncryptedCredentials))
            {
                string un = string.Empty, ps = string.Empty;

                // TriDES values go through the legacy chain, which decrypts the user name and
                // password in one call.
                if (CredentialsEncryptionType == SecDomainCredentialsEncryptionType.TriDES)
                {
                    CryptoHelper.LegacyChainDecryptUserNameAndPassword(escapedUsername, escapedPassword, out un, out ps);
                }
                else
                {
                    // Any other type uses a CryptoHelper created for this record's data source in
                    // the ActiveDirectory crypto context.
                    CryptoHelper c = CryptoHelper.CreateCryptoHelper((CryptoDataAccessProvider)DataSourceName, CryptoContext.ActiveDirectory);
                    // One property set serves both values: only EncryptedValue changes between the
                    // two Decrypt calls, so they share algorithm and entropy.
                    CryptoProperties dec = new CryptoProperties();
                    dec.AlgorithmID = (long)CredentialsEncryptionType;
                    dec.Entropy = CredentialsEntropy;
                    dec.EncryptedValue = escapedUsername;
                    un = c.Decrypt(dec);
                    dec.EncryptedValue = escapedPassword;
                    ps = c.Decrypt(dec);
                }

                AltUsername = un;
                AltPassword = ps;
            }
            else
            {
                AltUsername = escapedUsername;
                AltPassword = escapedPassword;
            }
        }

        /// <summary>
        /// Casts the stored number to the flag enum on each read; nothing is cached.
        /// </summary>
        private SecDomainFlags Flags
        {
            get { return (SecDomainFlags)dataObject.flags; }
        }

        internal bool IsDisabled
        {
            // Suspended domains are skipped by SecDomainList.FindDomain.
            get { return Flags.IsFlagSet<SecDomainFlags>(SecDomainFlags.Suspended); }
        }

        internal bool UseAlternateCredentials
        {
            get
            {
                return Flags.IsFlagSet<SecDomainFlags>(SecDomainFlags.UseAlternateCredentials);
            }
        }

        internal bool AlwaysRecurseGroups
        {
            get
            {
                return Flags.IsFlagSet<SecDomainFlags>(SecDomainFlags.AlwaysRecurseGroups);
            }
        }

        internal bool ResolveFSPs
        {
            get
            {
                return Flags.IsFlagSet<SecDomainFlags>(SecDomainFlags.ResolveFSPs);
            }
        }

        internal bool PreferSSLBinds
        {
            get
            {
                return Flags.IsFlagSet<SecDomainFlags>(SecDomainFlags.PreferSSLBinds);
            }
        }
        #endregion Properties

        #region Methods
        public static SecDomainList GetSecDomains(string datasourceName)
        {
            // Returns the list cached under CacheKey.SecDomainList for this data source, loading
            // it through _secdomainLoader.
            return CoreUtility.GetDatasourceCollection<SecDomainList>(datasourceName, _secdomainLoader, CacheKey.SecDomainList);
        }

        private static SecDomainList loadSecDomains(string dsname)
        {
            return SystemDataAccessRegistry.Instance.GetService().Create(dsname).GetSecDomains();
        }

        /// <summary>
        /// Returns null instead of throwing: errors are logged, written to the error viewer and
        /// swallowed. With alternate credentials it passes the plain user name, not the
        /// domain-qualified form ADDomain uses for binds.
        /// </summary>
        public System.DirectoryServices.ActiveDirectory.Domain CreateDomain(DirectoryContextType contextType)
        {
            loggingSink.Log("CreateDomain", "Creating domain.");

            try
            {                
                DirectoryContext dirContext = null;
                if (UseAlternateCredentials)
                {
                    loggingSink.Log("CreateDomain", "Using Alternate Credentials.");

                    // Reading AltUsername and AltPassword runs getAlternateCredentials, so any
                    // decryption happens here.
                    dirContext = new DirectoryContext(contextType, CanonicalName, AltUsername, AltPassword);
                }
                else
                {
                    loggingSink.Log("CreateDomain", "Not using Alternate Credentials.");
                    dirContext = new DirectoryContext(contextType, CanonicalName);
                }

                // GetDomain contacts the directory, so a bad name, an unreachable server or
                // rejected credentials throw here and end in the catch.
                return System.DirectoryServices.ActiveDirectory.Domain.GetDomain(dirContext);
            }
            catch (Exception e)
            {
                string m = UseAlternateCredentials ?
                    string.Format("Error resolving domain {0} using the specified credentials for alternate binding credentials [{1}]:\n{2}", CanonicalName, AltUsername, e.Message)
                    :
                    string.Format("Error resolving domain {0}:\n{1}", CanonicalName, e.Message);

                loggingSink.Log("CreateDomain", m);
                ErrorViewerWriter.Write(e);                    
            }

            return null;
        }

        #endregion
    }

    public sealed class SecDomainList : DataObjectList<SecDomain>
    {
        #region Methods
        /// <summary>
        /// Case-insensitive match against either the canonical or the NetBIOS name, skipping
        /// suspended domains; e.g. "corp" matches a NetBIOS name "CORP". The first match in list
        /// order wins, and null means none matched.
        /// </summary>
        public SecDomain FindDomain(string domainname)
        {
            SecDomain ret = null;
            foreach (SecDomain curDomain in this)
            {
                //disregard disabled domains
                if (!curDomain.IsDisabled)
                {
                    if (string.Compare(curDomain.CanonicalName, domainname, true) == 0 || string.Compare(curDomain.NETBIOSName, domainname, true) == 0)
                    {
                        ret = curDomain;
                        break;
                    }
                }
            }
            return ret;
        }

        #endregion Methods
    }
}
