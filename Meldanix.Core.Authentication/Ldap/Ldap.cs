using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices.Protocols;
using System.Net;
using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Authentication.AutoLogon;
using Meldanix.Core.Security;
using Meldanix.Data.Legacy;
using Meldanix.Logging;

namespace Meldanix.Core.Authentication.Ldap
{
    /// <summary>
    /// Describes LDAP settings, which control parameters of the system's interactions
    /// with an LDAP instance.
    /// </summary>
    /// <remarks>Often incorrectly called a LDAP server, when really it points to an instance within a LDAP server.</remarks>
    internal sealed class LdapSettings : AutoLogonSettings
    {
        /// <summary>
        /// Gets a value indicating if the system should exhaustively search
        /// all LDAP Settings for user attributes and group memberships, or if it
        /// should consider the attributes found in the first LDAP Setting to return
        /// valid user attributes to be true, and short circuit the search.
        /// </summary>
        public bool ExhaustiveSearch
        {
            get
            {
                return FlagUtility.IsFlagSet( AuthenticationFlags,
                                              Core.AuthenticationFlags.LdapExhaustiveSearch );
            }
        }

        /// <summary>Describes if the setting allows any foreign domain for authentication.</summary>
        public bool AllowAnyDomain
        {
            get
            {
                return FlagUtility.IsFlagSet( AuthenticationFlags,
                                              Core.AuthenticationFlags.AllowAnyDomain );
            }
        }
    }

    /// <summary>
    /// Encapsulates a connection to an LDAP instance during authentication, as well as execution context
    /// for the authentication system.
    /// </summary>
    internal sealed class LdapExecutionContext: ExecutionContext, IDisposable
    {
        /// <summary>Returns the current LDAP setting to be used.</summary>
        public LdapServerSettings CurrentSettings
        {
            get
            {
                return activeServerSettings[currentSettingIndex];
            }
        }
        
        ///<summary>A collection of LDAP settings to try in succession during a login.</summary>
        private LdapServerSettingsList activeServerSettings;
        
        ///<summary>Indicates whether this object has been disposed.</summary>
        private bool disposed;
        
        /// <summary>
        /// Contains a LdapConnection to the LDAP server with which we are communicating.
        /// </summary>
        private LdapConnection _currentConnection;

        /// <summary>Backing field for LdapExecutionContext.currentSettingIndex</summary>
        private int _currentSettingIndex;

        /// <summary>Describes which provided LDAP setting is currently being tried, if any.</summary>
        private int currentSettingIndex
        {
            get
            {
                return _currentSettingIndex;
            }
            set
            {
                loggingSink.Log("currentSettingIndex_Set", $"Setting currentSettingIndex from {_currentSettingIndex} to {value}.");
                _currentSettingIndex = value;
            }
        }

        #region Lifetime Management

        protected override void Initialize(string datasource)
        {
            base.Initialize(datasource);

            activeServerSettings = LdapServerSettings.GetActiveLdapSettings(datasource);
        }

        protected override void Initialize(string datasource, string domain)
        {
            base.Initialize(datasource, domain);

            activeServerSettings = LdapServerSettings.GetActiveLdapSettings(datasource);
        }

        #endregion

        /// <summary>Returns the current ldap connection. If none are available, it will create an anonymous connection with the current ldap setting.</summary>
        private LdapConnection currentConnection
        {
            get
            {
                return _currentConnection ?? (_currentConnection = CurrentSettings.CreateLdapConnection(true));
            }
            set
            {
                _currentConnection?.Dispose();
                _currentConnection = value;
            }
        }
        private ILoggingSink loggingSink = new ExternalSecurityProfile("LdapExecutionContext","");

        /// <summary>Returns the LDAP filter to use when searching foruserName</summary>
        public string GenerateFilterForUserName(string userName)
        {
            string filterValue = escapeFilterValue(userName);
            switch (this.DirectoryServiceAttribute)
            {
            case DirectoryServiceAttribute.Default:
                return "(&(objectClass=" + CurrentSettings.UserClassName + ")(" + this.CurrentSettings.UserNameAttrib + "=" + filterValue + "))";
            case DirectoryServiceAttribute.SAMAccountName:
                return "(&(objectClass=" + CurrentSettings.UserClassName + ")(sAMAccountName=" + filterValue + "))";
            case DirectoryServiceAttribute.UserPrincipalName:
                return "(&(objectClass=" + CurrentSettings.UserClassName + ")(userPrincipalName=" + filterValue + "))";
            default:
                throw new InvalidEnumArgumentException("DirectoryServiceAttribute");
            }
        }

        /// <summary>Escapes the characters that have a special meaning in an LDAP search filter.</summary>
        private static string escapeFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var builder = new System.Text.StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': builder.Append("\\5c"); break;
                    case '*': builder.Append("\\2a"); break;
                    case '(': builder.Append("\\28"); break;
                    case ')': builder.Append("\\29"); break;
                    case '\0': builder.Append("\\00"); break;
                    default: builder.Append(c); break;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// This is the entry point into an ILdapAuthenticationContext instance to perform user verification
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public AuthenticationStatus ValidateCredentials(string username, string password)
        {
            loggingSink.Log("ValidateCredentials", $"Validating credentials of user '{username}'.");

            AuthenticationStatus stat = AuthenticationStatus.BadPassword;

            while (currentSettingIndex < activeServerSettings.Count)
            {
                stat = validateCredentials(username, password);

                if (stat == AuthenticationStatus.Success)
                {
                    break;
                }
                currentConnection = null;
                currentSettingIndex++; // try next Setting
            }

            return stat;
        }

        /// <summary>This is the entry point into an ILdapAuthenticationContext instance for ensuring that foreign users exist
        /// </summary>
        public bool ValidateUserExistance(string username)
        {
            loggingSink.Log("ValidateUserExistance", $"Validating existance of user '{username}'.");

            bool found = false;
            SearchResponse response;
            
            while (currentSettingIndex < activeServerSettings.Count)
            {
                if (validateUserExistance(username, out response) != AuthenticationStatus.Success)
                {
                    currentConnection = null;
                }
                else
                {
                    found = true;
                    break;
                }

                currentSettingIndex++; // try next Setting
            }

            return found;
        }

        /// <summary>This is the entry point into an ILdapAuthenticationContext instance to retrieve user details from a foreign user store
        /// </summary>
        /// <param name="result">An RFCA Login Result.</param>
        /// <param name="getGroups">Get user's LDAP Group memberships</param>
        /// <param name="getUserAttributes">Get user's LDAP Attributes</param>
        /// <returns></returns>
        public void GetUserDetails(CoreAuthnResult result, bool getGroups, bool getUserAttributes, bool exhaustiveSearch )
        {
            loggingSink.Log("GetUserDetails", $"Getting details of user '{result.ForeignUserName}'.");

            SearchResponse response;

            while (currentSettingIndex < activeServerSettings.Count)
            {
                if (validateUserExistance(result.OnBaseUserName, out response) != AuthenticationStatus.Success)
                {
                    currentConnection = null;
                }
                else
                {
                    getUserDetails(result, getUserAttributes, getGroups);

                    if (!exhaustiveSearch)
                    {
                        break;
                    }
                    getGroups = exhaustiveSearch;
                }              

                currentSettingIndex++; // try next Setting
            }
        }

        public SearchResponse SendLdapRequest(SearchRequest searchRequest)
        {
            try
            {
                return (SearchResponse)currentConnection.SendRequest(searchRequest);
            }
            catch (LdapException le)
            {
                loggingSink.Log("SendLdapRequest", $"LdapException when searching for user object in Ldap. Error code: '{le.ErrorCode}'; Message: '{le.Message}'.");
                return null;
            }
            catch (DirectoryOperationException doe)
            {
                loggingSink.Log("SendLdapRequest", $"DirectoryOperationException when searching for user object in Ldap. Message: '{doe.Message}'.");
                return null;
            }
            catch (System.Exception ex)
            {
                loggingSink.Log("SendLdapRequest", $"Exception when searching for user object in Ldap. Message: '{ex.Message}'.");
                return null;
            }
        }


        /// <summary>
        /// Compares the LDAP password with the OnBase password.
        /// </summary>
        /// <param name="userName">User name entered by user for login.</param>
        /// <param name="password">Password entered by user for login.</param>
        /// <returns>Authentication result based on login attempt.</returns>
        private AuthenticationStatus validateCredentials(string userName, string password)
        {
            loggingSink.Log("validateCredentials", $"Attempting to authenticate user '{userName}' against Ldap setting '{CurrentSettings.SettingsName}'.");
            SearchResponse response;
            var stat = validateUserExistance(userName, out response);
            if ( stat != AuthenticationStatus.Success)
            {
                return stat;
            }

            var userdn = response.Entries[0].DistinguishedName;
            if (userdn.Length > 0)
            {
                stat = bindWithCustomCredentials(userdn, password);
            }
            else
            {
                loggingSink.Log("validateCredentials", $"No distinguished name available for user '{userName}' with Ldap setting '{CurrentSettings.SettingsName}'.");
                stat = AuthenticationStatus.BadPassword;
            }

            if (stat == AuthenticationStatus.Success)
            {
                loggingSink.Log("validateCredentials", $"User '{userName}' successfully authenticated with Ldap setting '{CurrentSettings.SettingsName}'.");
            }
            else
            {
                loggingSink.Log("validateCredentials", $"Failed to authenticate user '{userName}' with Ldap setting '{CurrentSettings.SettingsName}'.");
            }

            return stat;
        }

        private AuthenticationStatus bindWithCustomCredentials(string distinguishedUserName, string password)
        {
            AuthenticationStatus authenticationStatus;

            if (string.IsNullOrEmpty(password))
            {
                return AuthenticationStatus.BadPassword;
            }

            try
            {
                loggingSink.Log("bindWithCustomCredentials", $"Distinguished name for current user: {distinguishedUserName}");
                var customCredentials = new NetworkCredential(distinguishedUserName, password);

                using (var customLdapConnection = CurrentSettings.CreateLdapConnection(false))
                {
                    customLdapConnection.AuthType = AuthType.Basic;
                    customLdapConnection.Bind(customCredentials);
                    authenticationStatus = AuthenticationStatus.Success;
                }
            }
            catch (LdapException le)
            {
                loggingSink.Log("bindWithCustomCredentials", $"LdapException when binding against LDAP server. Error code: '{le.ErrorCode}'; Message: '{le.Message}'.");
                authenticationStatus = AuthenticationStatus.BadPassword;
            }
            catch (DirectoryOperationException doe)
            {
                loggingSink.Log("bindWithCustomCredentials", $"DirectoryOperationException when binding against LDAP server. Message: '{doe.Message}'.");
                authenticationStatus = AuthenticationStatus.BadPassword;
            }
            catch (System.Exception ex)
            {
                loggingSink.Log("bindWithCustomCredentials", $"Exception when searching for user object in Ldap. Message: '{ex.Message}'.");
                authenticationStatus = AuthenticationStatus.BadPassword;
            }

            return authenticationStatus;
        }

        /// <summary>
        /// Checks the AD User store for this user
        /// </summary>
        /// <param name="userName">credentials!</param>
        /// <param name="userSearchResponse">response containing existence information about this user</param>
        /// <returns>Authentication results based on the attempty to find relevant information about the user in AD</returns>
        private AuthenticationStatus validateUserExistance(string userName, out SearchResponse userSearchResponse)
        {
            loggingSink.Log("validateUserExistance", $"Attempting to find user '{userName}' against Ldap setting '{activeServerSettings[currentSettingIndex].SettingsName}'.");

            // Formulate the search filter for ADS
            string searchFilter = GenerateFilterForUserName(userName);
            loggingSink.Log("validateUserExistance", $"Filter for current user: {searchFilter}");

            var searchRequest = new SearchRequest(CurrentSettings.UserSearchRoot, searchFilter, SearchScope.Subtree, null);

            userSearchResponse = SendLdapRequest(searchRequest);

            if (userSearchResponse == null || userSearchResponse.Entries.Count == 0)
            {
                loggingSink.Log("validateUserExistance", $"Failed to find user '{userName}' with Ldap setting '{CurrentSettings.SettingsName}'.");
                return AuthenticationStatus.UserNotFound;
            }

            loggingSink.Log("validateUserExistance", $"Found user '{userName}' with Ldap setting '{CurrentSettings.SettingsName}'.");
            return AuthenticationStatus.Success;
        }

        /// <summary>
        /// Queries AD for memberOf attributes and groups the user is a active group member to.
        /// </summary>
        /// <param name="details">Stores previously acquired information from the AD login.</param>
        /// <param name="getAttributes">Determines if additional user attributes should be queried from AD.</param>
        /// <param name="getGroups">Determines if additional group information should be queried from AD.</param>
        private void getUserDetails(CoreAuthnResult details, bool getAttributes, bool getGroups)
        {
            var userName = details.ForeignUserName;            

            //Get the foreign domain user's group memberships
            loggingSink.Log("getUserDetails", $"Attempting to load group memberships from Ldap for user '{userName}'.");

            try
            {
                if (getAttributes)
                {
                    getUserAttributes(details);
                }

                if (getGroups)
                {
                    getGroupAssociations(details);
                }
            }
            catch (System.Exception e)
            {
                ErrorViewerWriter.Write(e, false, null, Microsoft.Extensions.Logging.LogLevel.Error);
                return;
            }
        }

        private void getUserAttributes(CoreAuthnResult result)
        {
            string searchFilter = GenerateFilterForUserName(result.OnBaseUserName);

            SearchRequest searchRequest = new SearchRequest(CurrentSettings.UserSearchRoot, searchFilter, SearchScope.Subtree, CurrentSettings.RealNameAttribute, CurrentSettings.EmailAttribute);

            var response = SendLdapRequest(searchRequest);

            if (response != null && response.Entries.Count > 0)
            {
                //--- Get the real name
                if (response.Entries[0].Attributes.Contains(CurrentSettings.RealNameAttribute))
                {
                    string realname = response.Entries[0].Attributes[CurrentSettings.RealNameAttribute][0].ToString();

                    if (realname.Length > 0)
                    {
                        loggingSink.Log("getUserAttributes", $"Found user's real name: '{realname}'.");
                        
                        if(string.IsNullOrWhiteSpace(result.RealName))
                        {
                            result.RealName = realname;
                        }
                        else
                        {
                            loggingSink.Log("getUserAttributes", $"Real name has alredy been gathered: '{result.RealName}'. It will not be overwritten.");
                        }
                    }
                }
                else
                {
                    loggingSink.Log("getUserAttributes", "User found, but real name attribute missing.");
                }

                //--- Get the email address
                if (response.Entries[0].Attributes.Contains(CurrentSettings.EmailAttribute))
                {
                    string email = response.Entries[0].Attributes[CurrentSettings.EmailAttribute][0].ToString();

                    if (email.Length > 0)
                    {
                        loggingSink.Log("getUserAttributes", $"Found user's email address: '{email}'.");

                        if (string.IsNullOrWhiteSpace(result.EmailAddress))
                        {
                            result.EmailAddress = email;
                        }
                        else
                        {
                            loggingSink.Log("getUserAttributes", $"Email address has alredy been gathered: '{result.EmailAddress}'. It will not be overwritten.");
                        }
                    }
                }
                else
                {
                    loggingSink.Log("getUserAttributes", $"User found, but email address attribute missing.");
                }
            }
            else
            {
                loggingSink.Log("getUserAttributes", $"Could not find user object with Ldap setting '{CurrentSettings.SettingsName}'.");
            }
        }

        private void getGroupAssociations(CoreAuthnResult result)
        {
            switch (CurrentSettings.UserGroupAssociation)
            {
                case LdapServerSettings.UserGroupAssociationType.GroupContainsUsers:
                    loggingSink.Log("getGroupAssociations", "Using 'Group Contains Users' schema.");
                    break;

                case LdapServerSettings.UserGroupAssociationType.UserContainsGroups:
                    loggingSink.Log("getGroupAssociations", "Using 'User Contains Groups' schema.");
                    break;
            }

            var groups = CurrentSettings.GroupSearchStrategy.GetForeignGroups(result.OnBaseUserName, this);

            result.ForeignRoles.AddRange(groups);
            result.UserGroupSyncStatus = UserGroupSyncStatus.Success;
            result.RoleValueType = RoleValueType.UserGroupName;
        }

        #region IDisposable Members

        ///<summary>Disposes of the object.</summary>
        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        ///<summary>Performs actual disposal</summary>
        private void dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    _currentConnection?.Dispose();

                    // Indicate that the instance has been disposed.
                    disposed = true;
                }
            }
        }


        #endregion
    }


    /// <summary>
    /// This list is used and is deemed 'external' to the Core Web module because we 
    /// rely on this API during active-directory login authentication.
    /// </summary>
    public sealed class LdapTrustedDomainList : DataObjectList<FenteLor.ldapdomains>
    {
        private static readonly DatasourceLoader<LdapTrustedDomainList> ldapDomainLoader = new DatasourceLoader<LdapTrustedDomainList>(loadLdapTrustedDomains);


        /// <summary>
        /// This method does not need to be wrapped in an exception handler.
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        public static LdapTrustedDomainList GetLdapTrustedDomains(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection(datasourceName, ldapDomainLoader, Meldanix.Core.CacheKey.LDAPTrustedDomainList);
        }

        private static LdapTrustedDomainList loadLdapTrustedDomains(string dsname)
        {
            return Meldanix.Core.Data.SystemDataAccessRegistry.Instance.GetService().Create(dsname).GetLdapTrustedDomains();
        }

        internal bool IsDomainTrusted(string domainName)
        {
            bool trusted = false;
            for (int i = 0; i < Count; i++)
            {
                if (String.Compare(this[i].validdomain, domainName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    trusted = true;
                    break;
                }
            }
            return trusted;
        }
    }
}
