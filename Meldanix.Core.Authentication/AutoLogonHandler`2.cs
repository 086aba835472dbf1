/*
 * Generic auto-logon pipeline that subclasses finish with directory-specific credential checks,
 * auto logons and detail lookups. Authenticate screens out requests that have nothing to
 * authenticate with. authenticateAgainstDirectory then rebuilds Context and Settings from the
 * request, looks up the existing OnBase user, and branches: an empty password means a trusted auto
 * logon, otherwise an interactive logon. After the post-authentication hook, only successful
 * results fetch user details. Context and Settings are instance state reused by later calls.
 * GetUserDetails, FinalizeUser and SyncGroupsAndAttributes load them when missing, so they also
 * work on a handler that never ran Authenticate.
 */
using System;
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.Core.Authentication.AutoLogon;
using Meldanix.Core.Security;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Authentication
{
    internal abstract class AutoLogonHandler<TSettings, TContext> : AutoLogonHandler where TSettings : AutoLogonSettings, new() where TContext : ExecutionContext, new()
    {
        /// <summary>
        /// Per-datasource settings, replaced on every authenticateAgainstDirectory call and
        /// otherwise loaded on first use.
        /// </summary>
        protected TSettings Settings { get; set; }
        /// <summary>
        /// Information about the current execution context.
        /// </summary>
        protected TContext Context { get; set; }

        protected AutoLogonHandler(String className, IUserMatchingStrategy userMatcher, IRoleMatchingStrategy rolematcher) : base(className, userMatcher, rolematcher)
        {
        }

        public override CoreAuthnResult Authenticate(AuthenticationProperties authProps)
        {
            // Fails early only when all three are absent. Because of short-circuit evaluation,
            // SetVerifiedUserName is called only when both the password and the signature-and-key
            // are empty.
            if (String.IsNullOrEmpty(authProps.Password) && String.IsNullOrEmpty(authProps.UsernameSignatureAndKey) && !authProps.SetVerifiedUserName())
            {
                CoreAuthnResult failResult = new CoreAuthnResult(authProps);
                failResult.Status = AuthenticationStatus.InvalidUserName;
                return failResult;
            }

            // The default lets result.ForeignUserName, copied below, carry the login name when no
            // separate foreign name was given.
            if (String.IsNullOrEmpty(authProps.ForeignUserName))
            {
                authProps.ForeignUserName = authProps.Username;
            }

            CoreAuthnResult result = new CoreAuthnResult(authProps);
            authenticateAgainstDirectory(authProps, result);

            // The hook sees failed results too; GetUserDetails runs only on Success.
            PostAuthenticationActions(result);

            if (result.Status == AuthenticationStatus.Success)
                GetUserDetails(authProps, result);

            return result;
        }

        private void authenticateAgainstDirectory(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            // Built before the user-name check, so Context and Settings match the current request
            // even when it then fails. Any values from an earlier call on this instance are
            // overwritten.
            Context = ExecutionContext.CreateContext<TContext>(authProps);
            Settings = AutoLogonSettings.GetSettings<TSettings>(authProps.Datasource);

            if (String.IsNullOrEmpty(authProps.Username))
            {
                result.Status = AuthenticationStatus.InvalidUserName;
                return;
            }
            // A null user means the name is not in OnBase yet; FinalizeUser may create it later.
            result.User = User.FromName(authProps.Datasource, authProps.Username, UserType.NormalUser);
            result.UserExistsInOnBase = (result.User != null);
            result.ForeignUserName = authProps.ForeignUserName;

            // Method is combined with |=. An empty password adds the TrustedLogin flag and
            // requires IsUserNameVerified, while any password adds Interactive and goes through
            // ValidateCredentials.
            if (String.IsNullOrEmpty(authProps.Password))
            {
                result.Method |= AuthenticationMethod.TrustedLogin;

                if (!authProps.IsUserNameVerified)
                {
                    result.Status = AuthenticationStatus.InvalidUserName;
                    return;
                }

                PerformAutoLogon(authProps, result);
            }
            else
            {
                result.Method |= AuthenticationMethod.Interactive;

                PerformInteractiveLogon(authProps, result);
            }
        }

        /// <summary>
        /// The custom user name is resolved before the password is checked, so a missing domain or
        /// a failed attribute lookup throws before ValidateCredentials runs. ActiveDirectoryHandler
        /// overrides this to validate first and to reuse an existing Context.
        /// </summary>
        protected virtual void PerformInteractiveLogon(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            Context = ExecutionContext.CreateContext<TContext>(authProps);

            bool retrievedFromDomain;
            result.OnBaseUserName = GetCustomUserNameFromDomain(authProps.Domain, authProps.Username, out retrievedFromDomain);

            result.Status = ValidateCredentials(authProps.Username, authProps.Password);
        }


        /// <summary>
        /// A null authProps is replaced by an empty AuthenticationProperties so GetUserDetailsImpl
        /// always receives an object. Context and Settings are created only when absent, so values
        /// from an earlier Authenticate on this instance are kept.
        /// </summary>
        public override void GetUserDetails(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            if (authProps == null)
            {
                // The null path, which occurs when called from CoreAuthnResultUserFinalizer, relies 
                // on Context and Settings being filled in from a previous successful model bind.
                authProps = new AuthenticationProperties();
            }

            if (Context == null)
            {
                Context = ExecutionContext.CreateContext<TContext>(authProps);
            }

            if (Settings == null)
            {
                // Keyed on result.Datasource because authProps may be the empty replacement built
                // above.
                Settings = AutoLogonSettings.GetSettings<TSettings>(result.Datasource);
            }

            GetUserDetailsImpl(authProps, result);
        }


        /// <summary>
        /// Reached only for empty-password requests whose user name is verified.
        /// </summary>
        protected abstract void PerformAutoLogon(AuthenticationProperties authProps, CoreAuthnResult result);
        public abstract bool VerifyPassword(String datasource, String domain, String username, String password);
        /// <summary>
        /// With no ActiveDirectoryUserNameAttribute configured, the login name comes back
        /// unchanged; for example, "user1" returns "user1" with retrievedFromDomain false. With an
        /// attribute configured, a missing domain or a failed lookup throws the bad-connect-info
        /// AuthenticationException instead of falling back. The method reads Settings, so it must
        /// run after Settings is loaded.
        /// </summary>
        protected virtual string GetCustomUserNameFromDomain(String domainName, String domainUserName, out bool retrievedFromDomain)
        {
            Log("GetCustomUserNameFromDomain", "Getting value for user name");
            string CustomAttribute = Settings.ActiveDirectoryUserNameAttribute;
            if (String.IsNullOrEmpty(CustomAttribute))
            {
                Log("GetCustomUserNameFromDomain", "No custom configuration for user name; using '" + domainUserName + "'.");
                retrievedFromDomain = false;
                return domainUserName;
            }
            else
            {
                String sCustomUserName;
                if (String.IsNullOrEmpty(domainName))
                {
                    throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_BAD_CONNECT_INFO), "Failed to connect. No domain information available; cannot resolve AD user attribute '" + CustomAttribute + "' for user '" + domainUserName + "'.");
                }
                if (!getCustomUserNameFromDomain(domainName, domainUserName, CustomAttribute, out sCustomUserName))
                {
                    throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_BAD_CONNECT_INFO), "Failed to connect. Failed to resolve AD user attribute '" + CustomAttribute + "' for user '" + domainUserName + "'.");
                }
                Log("GetCustomUserNameFromDomain", "Found value of '" + sCustomUserName + "' for attribute '" + CustomAttribute + "' for userName '" + domainUserName + "'.");
                retrievedFromDomain = true;
                return sCustomUserName;
            }
        }


        /// <summary>
        /// Finds the user through UserMatcher. When no user matches, it throws if
        /// AuthenticationOnly is set, creates the user if the result's Method allows auto-creation,
        /// and throws otherwise.
        /// </summary>
        public override User FinalizeUser(IdPToken token, CoreAuthnResult result, UserType type, Session session)
        {
            if (Settings == null)
            {
                Settings = AutoLogonSettings.GetSettings<TSettings>(session.DataSourceName);
            }

            User user = this.UserMatcher.GetUser(result);

            bool userCreated = false;

            if (user == null)
            {
                if (Settings.AuthenticationOnly)
                {
                    // If the option is set to allow authentication only but disallow new user creation,
                    // we error out in the case that we attempt to authenticate a user that does not
                    // already exist in OnBase.
                    throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_AUTOCREATE_PROHIBITED), "Automatic User Creation is prohibited by system configuration.");
                }
                
                if(result.Method.AllowUserAutoCreation())
                {
                    user = TryCreateUser(session, result);
                    // Reached only when AuthenticationOnly is false, so group syncing follows the
                    // same rule as for existing users. A newly created user gets no attribute
                    // update here.
                    SyncUserGroups(session, user, result, true, false);
                    userCreated = true;
                }
                else
                {
                    throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_AUTOCREATE_METHOD_PROHIBITED), "Authentication Method does not allow automatic user creation.");
                }
            }

            // Only sync the user's groups and attributes the first time the user object is retrieved
            if (!userCreated)
            {
                if (!Settings.AuthenticationOnly)
                {
                    // Uses the same flags as the creation path.
                    SyncUserGroups(session, user, result, true, false);
                }

                if (Settings.SyncUserAttributesOnAutoLogon)
                {
                    UpdateOnBaseUserAttributes(user, result);
                }
            }

            return user;
        }


        /// <summary>
        /// Applies the same settings-driven group and attribute updates as FinalizeUser does for an
        /// existing user, with no lookup or creation. The first flag passed to SyncUserGroups is
        /// false here, whereas FinalizeUser passes true.
        /// </summary>
        public override void SyncGroupsAndAttributes(Session session, User user, CoreAuthnResult result)
        {
            if (Settings == null)
            {
                Settings = AutoLogonSettings.GetSettings<TSettings>(session.DataSourceName);
            }

            if (!Settings.AuthenticationOnly)
            {
                SyncUserGroups(session, user, result, false, false);
            }

            if (Settings.SyncUserAttributesOnAutoLogon)
            {
                UpdateOnBaseUserAttributes(user, result);
            }
        }


        /// <summary>
        /// Runs the base checks first, then refuses creation when AllowGuest is off, naming the
        /// OnBase user name in the error.
        /// </summary>
        protected override void UserCreationPrechecks(Session session, CoreAuthnResult data)
        {
            base.UserCreationPrechecks(session, data);

            if (!Settings.AllowGuest)
            {
                throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_AUTOCREATE_PROHIBITED), "The specified username '" + data.OnBaseUserName + "' is not valid. System configuration prevents automatic user creation.");
            }
        }

        /// <summary>
        /// Run the domain lookup for the custom attribute, assign it to customUserName, and return success.
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="domainUserName"></param>
        /// <param name="attrib"></param>
        /// <param name="customUserName"></param>
        /// <returns></returns>
        private bool getCustomUserNameFromDomain(string domainName, string domainUserName, string attrib, out string customUserName)
        {
            // Starting at null means every early return and every caught exception ends as false
            // through the final IsNullOrEmpty check.
            customUserName = null;
            try
            {
                var domainObj = AutoLogon.Support.GetDomainObject(domainName);
                if (domainObj == null)
                {
                    Log("getCustomUserNameFromDomain", "Could not reach domain '" + domainName + "' even though it was already validated.");
                    return false;
                }

                // The login name is escaped before it is placed in the filter, so "a*b" is sent as
                // sAMAccountName=a\2ab and matches literally rather than as a wildcard.
                string sFilter = string.Format("(&(objectClass=user)(sAMAccountName={0}))", escapeLdapFilterValue(domainUserName));
                // Only the configured attribute is requested from the directory.
                string[] aSearchAttribs = { attrib };

                Log("getCustomUserNameFromDomain", "Search for user matching: " + sFilter);
                Log("getCustomUserNameFromDomain", "Requesting attribute: " + attrib);

                var directoryEntry = domainObj.GetDirectoryEntry();
                using (var searcher = new System.DirectoryServices.DirectorySearcher(directoryEntry, sFilter, aSearchAttribs))
                {
                    var result = searcher.FindOne();
                    // No matching account counts as a failed lookup, which makes the caller throw.
                    if (result == null)
                    {
                        Log("getCustomUserNameFromDomain", "User '" + domainUserName + "' not found in domain '" + domainName + "'.");
                        return false;
                    }

                    Log("getCustomUserNameFromDomain", "User '" + domainUserName + "' found in domain '" + domainName + "'.");
                    // An account without the attribute leaves customUserName null, so the method
                    // returns false.
                    if (result.Properties.Contains(attrib))
                    {
                        var values = result.Properties[attrib];
                        Log("getCustomUserNameFromDomain", "Found " + values.Count + " values for attribute '" + attrib + "'");
                        // Each value is cast to string. A non-string value throws here and is
                        // caught by the general handler below, making the lookup fail.
                        foreach (string i in values)
                        {
                            Log("getCustomUserNameFromDomain", string.Format("{0} attribute value: '{1}'", Settings.ActiveDirectoryUserNameAttribute, i));
                        }

                        // AD allows multiple values for any attribute. OnBase allows only a single value per domain.
                        customUserName = result.Properties[attrib][0].ToString();
                    }
                    else
                    {
                        Log("getCustomUserNameFromDomain", "Failed to get real name for user '" + domainUserName + "'.");
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // Directory COM errors go to the error viewer as well as the log; other exceptions
                // are only logged. Neither kind is rethrown.
                ErrorViewerWriter.Write(ex, false, null, LogLevel.Error);
                Log("getCustomUserNameFromDomain", "COM Exception Error: " + ex.Message);
                Log("getCustomUserNameFromDomain", "COM Exception Error Code: " + ex.ErrorCode.ToString());
                Log("getCustomUserNameFromDomain", "COM Exception Error updating info for user '" + domainUserName + "'.");
            }
            catch (Exception ex)
            {
                Log("getCustomUserNameFromDomain", "Error: " + ex.Message);
                Log("getCustomUserNameFromDomain", "Error updating info for user '" + domainUserName + "'.");
            }

            // An empty attribute value also counts as a failure.
            return !String.IsNullOrEmpty(customUserName);
        }

        /// <summary>
        /// Replaces the filter metacharacters backslash, '*', '(', ')' and NUL with a backslash and
        /// two hex digits, so "a(b)" becomes "a\28b\29". Null or empty input is returned unchanged.
        /// </summary>
        private static string escapeLdapFilterValue(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }

            var escaped = new System.Text.StringBuilder(value.Length);
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '\\': escaped.Append(@"\5c"); break;
                    case '*': escaped.Append(@"\2a"); break;
                    case '(': escaped.Append(@"\28"); break;
                    case ')': escaped.Append(@"\29"); break;
                    case '\0': escaped.Append(@"\00"); break;
                    default: escaped.Append(ch); break;
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// For interactive logons, the returned status becomes result.Status directly.
        /// </summary>
        protected abstract AuthenticationStatus ValidateCredentials(string username, string password);
        /// <summary>
        /// GetUserDetails ignores the bool this returns.
        /// </summary>
        protected abstract bool GetUserDetailsImpl(AuthenticationProperties authProps, CoreAuthnResult result);
    }
}
