using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices.Protocols;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Authentication.Ldap
{
    /// <summary>
    /// Class that tracks the settings for a single LDAP server connection.
    /// </summary>
    public sealed class LdapServerSettings : CoreDataObjectContainerDataSourceBased<ldapsettings>
    {
        #region Constant Values
        private enum ldapFlags : long
        {
            SettingsDisabled                = 0x00001,  // entire setting group is disabled without removing it from the database
            EncryptedPassword               = 0x00002,  // password is stored encrypted
            Primary                         = 0x00004,  // identifies the first (or primary) server in a group of servers
            IndependentSearchRoots          = 0x00008,  // use separate search roots for users and groups
            AltAssocAttribute               = 0x00010   // use an alternate attribute to associate groups with users
        }

        private enum ldapConnectFlags : long
        {
            UseSssl                 = 0x00001,  // ssl is enabled
        }

        /// <summary>
        /// Gets and sets the search agent mode type (e.g. specific, current, anonymous)
        /// </summary>
        public enum SearchAgentModeType : long
        {
            /// <summary>
            /// The anonymous
            /// </summary>
            Anonymous,
            /// <summary>
            /// The current user
            /// </summary>
            CurrentUser,
            /// <summary>
            /// A specific user
            /// </summary>
            SpecificUser
        }

        /// <summary>
        /// Gets and sets the user/group association type (e.g. user contains groups, group contains users)
        /// </summary>
        public enum UserGroupAssociationType : long
        {
            /// <summary>
            /// Group contains users
            /// </summary>
            GroupContainsUser,
            /// <summary>
            /// User contains groups
            /// </summary>
            UserContainsGroups,
            GroupContainsUsers,
        }
        #endregion

        #region Properties
        /// <summary>
        /// The Name appearing on the login dialog.
        /// </summary>
        internal string SettingsName => this.dataObject.ldapsettingsname;

        /// <summary>
        /// Gets or sets sequence number of this element.
        /// </summary>
        internal long SequenceNumber => this.dataObject.seqnum;

        /// <summary>
        /// Gets the name of the server.
        /// </summary>
        internal string ServerName => this.dataObject.hostname;

        /// <summary>
        /// Gets the server port.
        /// </summary>
        internal long ServerPort => this.dataObject.hostport;

        /// <summary>
        /// Gets a flag indicating whether SSL is used
        /// </summary>
        internal bool UseSsl => this.connectFlags.IsFlagSet(ldapConnectFlags.UseSssl);

        /// <summary>
        /// Gets the setup type for the default account (that is the default account that
        /// this application uses to connect to the LDAP server, not the account used to
        /// authenticate a user.)
        /// </summary>
        internal SearchAgentModeType SearchAgentMode => (SearchAgentModeType)this.dataObject.authflags;

        /// <summary>
        /// Gets the specific user value.
        /// </summary>
        internal string SpecificUser
        {
            get
            {
                string val = string.Empty;
                if (this.SearchAgentMode == SearchAgentModeType.SpecificUser)
                {
                    val = this.dataObject.connectuser;
                }

                return val;
            }
        }

        /// <summary>
        /// Gets the specific password value.
        /// </summary>
        internal string SpecificPassword
        {
            get
            {
                string val = string.Empty;
                if (this.SearchAgentMode == SearchAgentModeType.SpecificUser)
                {
                    val = this.dataObject.connectpassword;
                }

                return val;
            }
        }

        /// <summary>
        /// Gets the initialization vector for password encryption when UseEncryptedPassword is true.
        /// </summary>
        internal string PasswordIV => this.dataObject.initvectordata;

        /// <summary>
        /// Gets the encryption method that should be used when encrypting or decrypting the password. 
        /// </summary>
        internal Meldanix.Common.Core.LDAPSettingsEncryptionType PasswordEncryptionType => (Meldanix.Common.Core.LDAPSettingsEncryptionType)this.dataObject.encryptiontype;

        /// <summary>
        /// Gets the user/group association type. (e.g. user contains group obj-class, group contains user obj-class)
        /// </summary>
        public UserGroupAssociationType UserGroupAssociation => (UserGroupAssociationType)this.dataObject.associationflag;

        /// <summary>
        /// Gets the root location in LDAP for users. 
        /// </summary>
        internal string UserSearchRoot => this.dataObject.basedistname;

        /// <summary>
        /// Gets the root location in LDAP for groups. 
        /// </summary>
        internal string GroupSearchRoot
        {
            get
            {
                if (this.flags.IsFlagSet(ldapFlags.IndependentSearchRoots))
                {
                    return this.dataObject.groupsearchroot;
                }
                else
                {
                    return this.dataObject.basedistname;
                }
            }
        }

        /// <summary>
        /// Gets a flag indicating whether an alternate attribute should be used to associate users with groups
        /// </summary>
        internal bool UseAltAssocValueAttr => this.flags.IsFlagSet(ldapFlags.AltAssocAttribute);

        /// <summary>
        /// Gets the attribute for which user and group association are matched. (Populated when UseAltAssocValueAttr is true)
        /// </summary>
        internal string AssociationValueMatchAttribute => this.dataObject.assocvalueattr;

        /// <summary>
        /// The name of the object class used to find users in LDAP.
        /// </summary>
        internal string UserClassName => this.dataObject.userclassname;

        /// <summary>
        /// The name of the attribute to use as the login name for users.
        /// </summary>
        internal string UserNameAttrib => this.dataObject.usernameattr;
        
        /// <summary>
        /// The name of the class for groups.
        /// </summary>
        internal string GroupClassName => this.dataObject.groupclassname;

        /// <summary>
        /// The name of the attribute of the groups to use as the Name.
        /// </summary>
        internal string GroupNameAttrib => this.dataObject.groupnameattr;

        /// <summary>
        /// The name of the association attribute used for linking users with groups. 
        /// </summary>
        internal string AssociationAttrib => this.dataObject.associationattr;

        /// <summary>
        /// Gets the RealNameAttribute. 
        /// </summary>
        internal string RealNameAttribute => this.dataObject.realnameattr;

        /// <summary>
        /// Gets the EmailAttribute. 
        /// </summary>
        internal string EmailAttribute => this.dataObject.emailattr;

        /// <summary>
        /// Gets whether or not these settings are active.
        /// </summary>
        internal bool IsEnabled => !(this.flags.IsFlagSet(ldapFlags.SettingsDisabled));

        /// <summary>
        /// Gets whether or not the password is encrypted and needs to be decrypted before binding.
        /// </summary>
        internal bool IsEncryptedPassword => this.flags.IsFlagSet(ldapFlags.EncryptedPassword);

        /// <summary>
        /// Gets a flag indicating whether or not the LDAP connection is Primary. This property applies only if other
        /// friendly LDAP settings exist for redundancy purposes.
        /// </summary>
        internal bool IsPrimary => this.flags.IsFlagSet(ldapFlags.Primary);

        private ldapFlags flags => (ldapFlags)this.dataObject.flags;
        private ldapConnectFlags connectFlags => (ldapConnectFlags)this.dataObject.connectflags;
        #endregion Properties

        /// <summary>
        /// Loader class for creating a datasource-based collection of <see cref="LdapServerSettingsGroupList"/>
        /// </summary>
        private static readonly DatasourceLoader<LdapServerSettingsGroupList> ldapLoader =
            new DatasourceLoader<LdapServerSettingsGroupList>(loadLdapSettingsGroups);

        /// <summary>
        /// Loader class for creating a datasource-based collection of <see cref="LdapServerSettingsList"/>
        /// containing all the active LDAP settings
        /// </summary>
        private static readonly DatasourceLoader<LdapServerSettingsList> activeLdapLoader =
            new DatasourceLoader<LdapServerSettingsList>(loadActiveLdapSettings);

        internal LdapGroupSearchStrategy GroupSearchStrategy
        {
            get
            {
                switch (this.UserGroupAssociation)
                {
                    case UserGroupAssociationType.GroupContainsUser:
                        return new GroupContainsUsers();
                    case UserGroupAssociationType.UserContainsGroups:
                        return new UserContainsGroups();
                    default:
                        throw new InvalidEnumArgumentException("Unknown UserGroupAssociationType.");
                }
            }
        }

        /// <summary>
        /// Retrieves the collection of LDAP settings groups
        /// </summary>
        /// <returns>The LDAP settings</returns>
        internal static LdapServerSettingsGroupList GetLdapSettings(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<LdapServerSettingsGroupList>(
                datasourceName, ldapLoader, CacheKey.LDAPSettingsList);
        }

        /// <summary>
        /// Loads all of the LDAP settings from the specified datasource, organized into LDAP server groups
        /// </summary>
        /// <param name="dsname">The datasource to load the LDAP settings from</param>
        /// <returns>A collection of the LDAP settings in the datasource, organized into groups</returns>
        private static LdapServerSettingsGroupList loadLdapSettingsGroups(string dsname)
        {
            LdapServerSettingsList allSettings = Meldanix.Core.Data.SystemDataAccessRegistry.Instance.GetService().Create(dsname).GetLdapSettings();

            LdapServerSettingsGroupList result = new LdapServerSettingsGroupList();
            LdapServerSettingsGroup group = new LdapServerSettingsGroup();

            foreach (LdapServerSettings setting in allSettings)
            {
                if (setting.IsEnabled)
                {
                    if (setting.IsPrimary && group.Count > 0)
                    {
                        // close off previous group, start new one
                        result.Add(group);
                        group = new LdapServerSettingsGroup();
                    }

                    group.Add(setting);
                }
            }
            if (group.Count > 0)
            {
                // add last setting group
                result.Add(group);
            }
            return result;
        }

        /// <summary>
        /// Retrieves the collection of the active LDAP settings.
        /// Attempts to bind against the configured LDAP servers, if no successful bind is achievable an empty list
        /// is returned.
        /// </summary>
        /// <returns>The collection of the active LDAP settings.</returns>
        public static LdapServerSettingsList GetActiveLdapSettings(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<LdapServerSettingsList>(
                datasourceName, activeLdapLoader, CacheKey.LDAPActiveSettingsList);
        }

        /// <summary>
        /// Loads the active LDAP settings from the given datasource
        /// </summary>
        /// <param name="dsname">The datasource to load the settings from</param>
        /// <returns>The active LDAP settings</returns>
        private static LdapServerSettingsList loadActiveLdapSettings(string dsname)
        {
            LdapServerSettingsGroupList ldapServerSettingsList = GetLdapSettings(dsname);

            return ldapServerSettingsList.GetActiveSettings();
        }

        private ILoggingSink loggingSink = new ExternalSecurityProfile("LdapServerSettings");

        /// <summary>
        /// This attempts to create an ldap connection given the connection settings that are part of the server settings object.
        /// </summary>
        /// <param name="bindUsingConfiguredBindingMethod">A flag indicating whether to only create an ldap connection, or to created an ldap connection and bind to it using
        /// the configured binding method. [true = create and bind, false = create only]. Also, if the connection flags are such that ssl is used, this method will use ssl as well.</param>
        /// <returns>An LdapConnection instance if a connection using the settings given can be established </returns>
        public LdapConnection CreateLdapConnection(bool bindUsingConfiguredBindingMethod)
        {

            loggingSink.Log("CreateLdapConnection", "---- New Attempt to Connect to LDAP server ----");
            loggingSink.Log("CreateLdapConnection", string.Format("Attempting LDAP connection using settings '{0}'", this.SettingsName));
            loggingSink.Log("CreateLdapConnection", string.Format("Attempting LDAP connection using server '{0}'", this.ServerName));
            loggingSink.Log("CreateLdapConnection", string.Format("Attempting LDAP connection using port '{0}'", this.ServerPort));
            LdapConnection ldapConnection = new LdapConnection(new LdapDirectoryIdentifier(string.Format("{0}:{1}", this.ServerName, this.ServerPort)));

            LdapSessionOptions options = ldapConnection.SessionOptions;
            options.ProtocolVersion = 3;
            options.ReferralChasing = ReferralChasingOptions.None;
            options.VerifyServerCertificate = new VerifyServerCertificateCallback(this.verifyServerCert);
            options.SecureSocketLayer = this.UseSsl;
            loggingSink.Log("CreateLdapConnection", this.UseSsl ? "Attempting Ldap connection with SSL." : "Attempting LDAP connection without SSL.");

            if (bindUsingConfiguredBindingMethod)
            {
                loggingSink.Log("CreateLdapConnection", "Attempting to bind to LDAP server using configured binding method.");
                if (!this.authenticateConfiguredLdapUser(ldapConnection, false))
                {
                    ldapConnection.Dispose();
                    ldapConnection = null;
                    loggingSink.Log("CreateLdapConnection", "LDAP connection failed.");
                }
                else
                {
                    loggingSink.Log("CreateLdapConnection", "Successfully bound to LDAP server.");
                }
            }
            else
            {
                loggingSink.Log("CreateLdapConnection", "Successfully connected to LDAP server.");
            }
           
            return ldapConnection;
        }

        /// <summary>
        /// Verifies ldap server is accessible using given credentials
        /// </summary>
        /// <param name="ldapConnection">Ldap connection object</param>
        /// <param name="throwException">Whether to throw an exception when the bind fails</param>
        /// <returns>True if the bind succeeded</returns>
        private bool authenticateConfiguredLdapUser(LdapConnection ldapConnection, bool throwException)
        {
            Guard.VerifyArgumentNotNull(ldapConnection, "LdapConnection");
            
            loggingSink.Log("authenticateConfiguredLdapUser", "Attempting to access LDAP server.");

            try
            {
                bindConnection(ldapConnection);
                loggingSink.Log("authenticateConfiguredLdapUser", "Successfully accessed LDAP server.");
                return true;
            }
            catch (LdapException e)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(e);
                loggingSink.Log("authenticateConfiguredLdapUser", string.Format("LdapException when binding against LDAP server. Error code: '{0}'.\nMessage: '{1}'.",
                    e.ErrorCode, e.Message));
            }
            catch (DirectoryOperationException e)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(e);
                loggingSink.Log("authenticateConfiguredLdapUser", string.Format("DirectoryOperationException when binding against LDAP server.\nMessage: '{0}'.",
                    e.Message));
            }
            catch (Exception e)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(e);
                loggingSink.Log("authenticateConfiguredLdapUser", string.Format("Exception when binding against LDAP server.\nMessage: '{0}'.",
                    e.Message));
            }

            if (throwException)
            {
                throw new LdapGeneralException("Error rebinding the Ldap connection against the configured settings.");
            }

            return false;
        }

        private void bindConnection(LdapConnection ldapConnection)
        {
            switch (this.SearchAgentMode)
            {
                case SearchAgentModeType.Anonymous:                 // Anonymous Bind
                    this.loggingSink.Log("bindConnection", "Attempting anonymous access to LDAP server.");
                    ldapConnection.Credential = null;
                    ldapConnection.AuthType = AuthType.Anonymous;
                    ldapConnection.Bind();
                    break;
                case SearchAgentModeType.CurrentUser:                   // Bind against the current domain policy using Kerboros
                    this.loggingSink.Log("bindConnection", "Attempting to access LDAP server with current user credentials.");
                    ldapConnection.Credential = null;
                    ldapConnection.AuthType = AuthType.Negotiate;
                    ldapConnection.Bind();
                    break;
                case SearchAgentModeType.SpecificUser:   // Bind with a specific user
                    this.loggingSink.Log("bindConnection", "Attempting to access LDAP server with credentials for specific user '" + this.SpecificUser + "'.");
                    ldapConnection.Credential = null;
                    ldapConnection.AuthType = AuthType.Basic;
                    string pwd = this.SpecificPassword;

                    if (this.IsEncryptedPassword)
                    {
                        // Decrypt the password
                        Meldanix.Core.Security.CryptoFactory.CryptoProperties cp = new Core.Security.CryptoFactory.CryptoProperties();
                        cp.EncryptedValue = this.SpecificPassword;
                        cp.AlgorithmID = (long)this.PasswordEncryptionType;
                        cp.Entropy = this.PasswordIV;
                        pwd = Meldanix.Core.Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(this.DataSourceName, Meldanix.CryptoContext.LdapSettings).Decrypt(cp);
                    }

                    NetworkCredential credential = new NetworkCredential(this.SpecificUser, pwd);
                    ldapConnection.Bind(credential);
                    break;
                default:
                    this.loggingSink.Log("bindConnection", "Invalid SearchAgentMode.");
                    break;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("GeneratedCodeAnalysis", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification = "Debug builds fail if the CA1313 rule is enabled (mostly because of the 'cert' parameter.")]
        private bool verifyServerCert(LdapConnection connection, X509Certificate cert)
        {
            if (cert == null)
            {
                return false;
            }

            using (X509Certificate2 certificate = new X509Certificate2(cert))
            using (X509Chain chain = new X509Chain())
            {
                return chain.Build(certificate) && this.certificateMatchesHost(certificate);
            }
        }

        private bool certificateMatchesHost(X509Certificate2 certificate)
        {
            foreach (X509Extension extension in certificate.Extensions)
            {
                if (extension.Oid != null && extension.Oid.Value == "2.5.29.17")
                {
                    foreach (string entry in extension.Format(true).Split(new[] { '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int separator = entry.IndexOfAny(new[] { '=', ':' });
                        if (separator >= 0 && this.hostNameMatches(entry.Substring(separator + 1).Trim()))
                        {
                            return true;
                        }
                    }
                }
            }

            return this.hostNameMatches(certificate.GetNameInfo(X509NameType.DnsName, false));
        }

        private bool hostNameMatches(string name)
        {
            string host = this.ServerName;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(host))
            {
                return false;
            }

            if (string.Equals(name, host, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            int dot = host.IndexOf('.');
            return name.StartsWith("*.", StringComparison.Ordinal) && dot > 0
                && string.Equals(name.Substring(1), host.Substring(dot), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Collection of <see cref="LdapServerSettings"/>.
    /// </summary>
    public class LdapServerSettingsList : DataObjectList<LdapServerSettings>
    {
    }

    /// <summary>
    /// Collection of <see cref="LdapServerSettings"/> for use in <see cref="LdapServerSettingsGroupList"/>.  No public members inherited from <see cref="LdapServerSettingsList"/> are exposed.
    /// </summary>
    internal sealed class LdapServerSettingsGroup : LdapServerSettingsList
    {
    }

    /// <summary>
    /// Collection of LDAP server groups
    /// </summary>
    internal sealed class LdapServerSettingsGroupList : List<LdapServerSettingsGroup>
    {
        /// <summary>
        /// Retrieves all of the LDAP settings which are reachable in any of the LDAP server groups,
        /// preferring reachable settings in the first LDAP server group, but falling back to reachable settings
        /// in the second, etc.
        /// </summary>
        /// <returns>The active LDAP settings in the collection.</returns>
        public LdapServerSettingsList GetActiveSettings()
        {
            LdapServerSettingsList result = new LdapServerSettingsGroup();
            foreach (LdapServerSettingsGroup group in this)
            {
                // Test the connectivity to an ldap server using LdapConnection.Bind and choose the first LdapServerSetting
                // of each group where a bind succeeds.
                foreach (LdapServerSettings server in group)
                {
                    using (LdapConnection ldapConnection = server.CreateLdapConnection(true))
                    {
                        if (ldapConnection == null)
                        {
                            continue;
                        }
                        else
                        {
                            result.Add(server);
                        }
                        break;
                    }
                }
            }
            return result;
        }
    }
}
