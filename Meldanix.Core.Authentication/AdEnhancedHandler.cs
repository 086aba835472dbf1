/*
 * Authenticates users against Active Directory and ties each AD account to a user record, matched
 * by SID first and by name second. The domain is resolved and then the user, and both are stored
 * on the shared execution context. Later steps read them from there: the name attribute lookup,
 * the post-authentication linking and the group mapping. setUserOnContext also records in
 * _adAccountDisabled whether the AD account is disabled, and PostAuthenticationActions reads that
 * flag afterwards. Group mappings become user group numbers in GetUserDetailsImpl, and the
 * TryAdd/TryRemove overrides then apply those numbers to the user's actual memberships.
 */
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Authentication.ActiveDirectory;
using Meldanix.Core.Authentication.ActiveDirectory.Enhanced;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Active Directory Enhanced Handler class.
    /// Provides authentication for users by utilizing the authentication stored within an
    /// Active Directory instance.
    /// </summary>
    internal sealed class AdEnhancedHandler
        : ActiveDirectoryHandler<ActiveDirectoryEnhancedSettings, ActiveDirectoryEnhancedExecutionContext>
    {
        /// <summary>
        /// Written by every successful AD user resolution in setUserOnContext and read later in
        /// PostAuthenticationActions, so it holds the state of the last user resolved on this
        /// handler instance.
        /// </summary>
        private bool _adAccountDisabled;
        /// <summary>
        /// Gets or sets the AD domains currently bound to.
        /// </summary>
        private SecDomainList domains
        {
            // Filled on every auto logon, and lazily by setDomainOnContext when still null;
            // getOnBaseGroupsForADUser does not use it and loads its own list.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdEnhancedHandler"/> class.
        /// </summary>
        public AdEnhancedHandler()
            : base("Authentication.AdEnhancedHandler", new UserSecurityIDMatch(), new UserGroupIDMatch())
        {
        }

        /// <summary>
        /// Invoked if no password is specified.
        /// </summary>
        /// <param name="authProps">
        /// Authentication properties and configuration info passed by the core login logic that can be used to call the core login system to resolve users and groups.
        /// </param>
        /// <param name="result">The current authentication result.</param>
        protected override void PerformAutoLogon(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            // Reloaded on each auto logon, whereas other paths load it only once through the null
            // check in setDomainOnContext.
            this.domains = SecDomain.GetSecDomains(authProps.Datasource);
            this.Log("PerformAutoLogon", "Entering Active Directory Enhanced autologin code.");
            // An unconfigured domain throws inside setDomainOnContext; a domain that cannot be
            // resolved returns false with ServerError already on the result.
            if (!this.setDomainOnContext(authProps.Domain, result))
            {
                return;
            }
            // On failure setUserOnContext has already set InvalidUser or AccountLocked, so
            // returning here keeps that status.
            if (!this.setUserOnContext(authProps.Username, result))
            {
                return;
            }
            // Must follow setUserOnContext, because the custom name attribute is read from
            // Context.ADUser.
            result.OnBaseUserName = this.GetCustomUserNameFromDomain(authProps.Domain, authProps.Username, out _);
            result.Status = AuthenticationStatus.Successful;
        }

        /// <summary>
        /// Retrieves the user name from the domain controller.
        /// </summary>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="domainUserName">Name of the domain user.</param>
        /// <param name="retrievedFromDomain">Out parameter for whether the username was retrieved from the domain controller.</param>
        /// <returns>The domain user name</returns>
        /// <exception cref="Meldanix.Core.AuthenticationException">Failed to connect. Failed to resolve AD user attribute '" + this.Settings.ActiveDirectoryUserNameAttribute + "' for user '" + domainUserName + "'.</exception>
        protected override string GetCustomUserNameFromDomain(string domainName, string domainUserName, out bool retrievedFromDomain)
        {
            // The name supplied at logon is returned unchanged unless a user name attribute is
            // configured.
            string domainUser = domainUserName;
            retrievedFromDomain = false;
            if (!string.IsNullOrEmpty(this.Settings.ActiveDirectoryUserNameAttribute))
            {
                // Reads the configured attribute from the AD user stored on the context, so a
                // resolved ADUser is a precondition.
                domainUser = this.Context.ADUser.GetProperty(this.Settings.ActiveDirectoryUserNameAttribute);
                // A missing or empty attribute value is a hard failure, with no fallback to the
                // logon name.
                if (string.IsNullOrEmpty(domainUser))
                {
                    throw new AuthenticationException(
                        (long)MeldanixErrorCodes
                .GetHRESULT(
                MeldanixErrorCodeIndexes.CoreSvr_NoSuchObject),
                        "Failed to connect. Failed to resolve AD user attribute '" + this.Settings.ActiveDirectoryUserNameAttribute + "' for user '" + domainUserName + "'.");
                }
                retrievedFromDomain = true;
            }
            return domainUser;
        }

        /// <summary>
        /// Invoked when a password is specified.
        /// </summary>
        /// <param name="authProps">
        /// Authentication properties and configuration info passed by the core login logic that can be used to call the core login system to resolve users and groups.
        /// </param>
        /// <param name="result">The current authentication result.</param>
        protected override void PerformInteractiveLogon(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            this.setDomainOnContext(authProps.Domain, result);
            // The base credential check runs only if the AD user resolves and is enabled;
            // otherwise the status left by setUserOnContext stands.
            if (this.setUserOnContext(authProps.Username, result))
            {
                base.PerformInteractiveLogon(authProps, result);
            }
            // The custom name is computed only after the base class reports success, so a failed
            // logon never reads the attribute.
            if (result.Status == AuthenticationStatus.Successful)
            {
                result.OnBaseUserName = this.GetCustomUserNameFromDomain(authProps.Domain, authProps.Username, out _);
            }
        }

        /// <summary>
        /// Performs actions required post authentication.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <exception cref="Meldanix.Core.AuthenticationException">Domain with user name already exist.</exception>
        protected override void PostAuthenticationActions(CoreAuthnResult result)
        {
            // Set by setUserOnContext; it is empty when no AD user was resolved for this result.
            string adUserSid = result.ADSecurityId;

            if (string.IsNullOrWhiteSpace(adUserSid))
            {
                this.Log("PostAuthenticationActions", "AD User Account not found");
                result.Status = AuthenticationStatus.InvalidUser;
                return;
            }

            string onBaseUserName = result.OnBaseUserName;
            var datasource = result.Datasource;

            // Lookup by SID comes first, so an AD account keeps the same user record even when its
            // name differs.
            User onBaseUser = User.FromSID(datasource, adUserSid, result.UserType);

            if (onBaseUser != null)
            {
                result.User = onBaseUser;
                // A disabled AD account disables the matching user exactly once and saves it; when
                // the user is already disabled, this branch is skipped and the rename below runs
                // instead.
                if (this._adAccountDisabled && !onBaseUser.IsDisabled)
                {
                    this.Log("PostAuthenticationActions", "AD User Account SID '" + adUserSid + "' ('" + onBaseUser.Name + "') is disabled. Disabling OnBase User Account");
                    onBaseUser.IsDisabled = true;
                    onBaseUser.Save();
                    result.Status = AuthenticationStatus.AccountLocked;
                }
                else if (this.updateOnBaseUserName(onBaseUser, result) == false)
                {
                    result.Status = AuthenticationStatus.InvalidUser;
                }
            }

            // No user carries this SID, so the name derived from AD decides what happens next.
            if (onBaseUser == null)
            {
                User existingUser = User.FromName(datasource, onBaseUserName, result.UserType);

                // If no user has this name either, the result is left untouched here.
                if (existingUser != null)
                {
                    if (string.IsNullOrEmpty(existingUser.SecurityID))
                    {
                        onBaseUser = existingUser;
                        onBaseUser.SecurityID = adUserSid;
                        onBaseUser.Save();
                        result.User = onBaseUser;
                    }
                    else
                    {
                        // The name belongs to a user with a different SID, so numeric suffixes 2
                        // through 9 are tried; for "JSMITH" the candidates run from "JSMITH2" to
                        // "JSMITH9", and the first free one wins.
                        bool foundAvailableName = false;
                        for (int i = 2; i < 10; ++i)
                        {
                            string nameAttempt = onBaseUserName + i.ToString();
                            if (User.FromName(datasource, nameAttempt, result.UserType) == null)
                            {
                                onBaseUserName = nameAttempt;
                                foundAvailableName = true;
                                break;
                            }
                        }

                        // All eight suffixed names are taken, so the logon fails with the generic
                        // localized login-failed text.
                        if (foundAvailableName == false)
                        {
                            this.Log("PostAuthenticationActions", "Could not find an available name for new user that doesn't collide with existing name.");
                            throw new AuthenticationException((long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.CoreSvr_DomainWithUserNameExist), Localization.Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED"));
                        }
                        else
                        {
                            // Marks the result as a user that does not exist yet, under the
                            // suffixed name, with the id -17, the same value the IdP handler
                            // stores when no user is found.
                            result.OnBaseUserName = onBaseUserName;
                            result.UserExistsInOnBase = false;
                            result.OnBaseUserId = -17L;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the user on context.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="result">The result.</param>
        /// <returns>Whether the user property could be set.</returns>
        private bool setUserOnContext(string userName, CoreAuthnResult result)
        {
            this.Log("setUserOnContext", "Resolving user '" + userName + "'.");

            // Resolution uses both the current context and the handler settings.
            ADUser adUser = ADUser.Resolve(userName, this.Context, this.Settings);

            bool retVal = false;
            if (adUser == null)
            {
                this.Log("setUserOnContext", "Unable to resolve AD object for user '" + userName + "'.");
                result.Status = AuthenticationStatus.InvalidUser;
            }
            else
            {
                this.Log("setUserOnContext", string.Format("Successfully resolved AD object for user '{0}' (SID='{1}')." , userName, adUser.SID));

                // Stored on the shared context for the attribute lookup, group mapping and
                // membership checks that follow.
                this.Context.ADUser = adUser;
                // Saved as a string for PostAuthenticationActions, which treats an empty value as
                // "user not found".
                result.ADSecurityId = adUser.SID.ToString();
                // Recorded even when the method returns false, so a disabled account can still be
                // handled after authentication.
                this._adAccountDisabled = adUser.IsADAccountDisabled();
                if (this._adAccountDisabled)
                {
                    this.Log("setUserOnContext", string.Format("AD object for user '{0}' (SID='{1}') is disabled.", userName, adUser.SID));
                    // The context user and SID remain set even though false is returned.
                    result.Status = AuthenticationStatus.AccountLocked;
                }
                else
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sets the domain on the context
        /// </summary>
        /// <param name="domain">The domain to retrieve</param>
        /// <param name="result">Result object to store results</param>
        /// <returns>Whether the domain property could be set.</returns>
        /// <exception cref="Meldanix.Core.AuthenticationException">
        /// User's domain " + domain + " is not one of the configured domains.
        /// or
        /// The specified log on (client) domain is not allowed.
        /// </exception>
        private bool setDomainOnContext(string domain, CoreAuthnResult result)
        {
            // Lazy load for callers that did not go through PerformAutoLogon, such as the
            // interactive logon and GetUserDetailsImpl.
            if (this.domains == null)
            {
                this.domains = SecDomain.GetSecDomains(result.Datasource);
            }
            // Looks the logon domain up among the configured security domains.
            SecDomain secDomain = this.domains.FindDomain(domain);

            // An unconfigured domain throws instead of returning false, so the exception reaches
            // the caller of the logon method.
            if (secDomain == null)
            {
                this.Log("setDomainOnContext", "User's domain '" + domain + "' is not one of the configured domains.");
                throw new AuthenticationException(
                    (long)MeldanixErrorCodes
            .GetHRESULT(
            MeldanixErrorCodeIndexes.LicenseSvr_InvalidInputParameter),
                    "The specified log on (client) domain '" + domain + "' is not allowed. It must be one of the configured domains.");
            }

            this.Log("setDomainOnContext", "User's domain '" + domain + "' is one of the configured domains.");

            this.Log("setDomainOnContext", "Resolving user's domain '" + domain + "'.");
            // The configured domain must still resolve in AD; otherwise ServerError is set and
            // false is returned.
            ADDomain adDomain = ADDomain.Resolve(secDomain);
            if (adDomain == null)
            {
                result.Status = AuthenticationStatus.ServerError;
                return false;
            }

            this.Log("setDomainOnContext", "Successfully resolved user's domain '" + domain + "'.");
            
            // Later steps read this domain's SecDomainId, SecDomainSID, AlwaysRecurseGroups and
            // ResolveFSPs from the context.
            this.Context.ADDomain = adDomain;

            return true;
        }

        /// <summary>
        /// Gets the user details implementation.
        /// </summary>
        /// <param name="authProps">The authentication properties.</param>
        /// <param name="result">The authentication result.</param>
        /// <returns>Whether the user details were retrieved.</returns>
        protected override bool GetUserDetailsImpl(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            // Domain and user are resolved only if the context does not already hold them, so
            // values left by an earlier logon on this instance are reused.
            if (this.Context.ADDomain == null && !this.setDomainOnContext(authProps.Domain, result))
            {
                result.UserGroupSyncStatus = UserGroupSyncStatus.Failed;
                return false;
            }
            // This path resolves the foreign user name, whereas the logon paths use the plain user
            // name.
            if (this.Context.ADUser == null && !this.setUserOnContext(authProps.ForeignUserName, result))
            {
                result.UserGroupSyncStatus = UserGroupSyncStatus.Failed;
                return false;
            }

            try
            {
                // Exclusion matches can throw from inside the mapping; the catch below turns that
                // into a false return.
                var onbaseGroupNums = this.getOnBaseGroupsForADUser();

                // Success is set only once the mapping has finished without throwing.
                result.UserGroupSyncStatus = UserGroupSyncStatus.Success;
                foreach (var groupNum in onbaseGroupNums)
                {
                    // Group numbers are passed as strings, and RoleValueType tells the consumer
                    // that they are user group ids.
                    result.ForeignRoles.Add(groupNum.ToString());
                }
                result.RoleValueType = RoleValueType.UserGroupId;

                // Display name and mail are copied when attribute sync on auto logon is enabled,
                // or when the user does not exist yet.
                if (this.Settings.SyncUserAttributesOnAutoLogon || !result.UserExistsInOnBase)
                {
                    result.RealName = this.Context.ADUser.GetProperty("displayName");
                    result.EmailAddress = this.Context.ADUser.GetProperty("mail");
                }
            }
            catch (Exception)
            {
                // Any failure, a global exclusion included, yields false without setting
                // UserGroupSyncStatus.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the OnBase groups for AD user.
        /// </summary>
        /// <returns>The OnBase groups for the AD user.</returns>
        /// <exception cref="Meldanix.Core.AuthenticationException">Failed to find matching secdomain for secdomainnum</exception>
        private IEnumerable<long> getOnBaseGroupsForADUser()
        {            
            // A set, so a group reached through several principals is reported only once.
            HashSet<long> onbaseGroupNums = new HashSet<long>();
            // Caches group membership results under "secdomainnum:SID" keys for the length of this
            // call, shared with tryMapGroupPrincipal.
            Dictionary<string, bool> resolvedADGroups = new Dictionary<string, bool>();
            // Each mapping entry carries a list of principals; the first principal that matches
            // the user, whether by inclusion or exclusion, ends the scan of that list.
            OBGroupMappingMap groupMappings = SecPrincipal.GetGroupMappings(this.Context.Datasource);
            // A fresh domain list, read independently of the domains property.
            SecDomainList secDomains = SecDomain.GetSecDomains(this.Context.Datasource);

            // Each security domain is resolved at most once per call; lookup is a linear scan by
            // SecDomainId.
            HashSet<ADDomain> domainCache = new HashSet<ADDomain>();
            foreach (var pair in groupMappings)
            {
                foreach (var principal in pair.Value)
                {   
                    // A principal that refers to a security domain which is not configured aborts
                    // the whole mapping.
                    SecDomain dom = secDomains.Find(principal.SecDomainNum);
                    if (dom == null)
                    {
                        throw new AuthenticationException((long)MeldanixErrorCodes
                .GetHRESULT(
                MeldanixErrorCodeIndexes.CoreSvr_ObjectNotMarkedForDeletion), string.Format("Failed to find matching secdomain for secdomainnum {0}", principal.SecDomainNum));
                    }

                    // With UserDomainGroupsOnly set, only principals from the user's own domain
                    // are considered.
                    if (this.Settings.UserDomainGroupsOnly && principal.SecDomainNum != this.Context.ADDomain.SecDomainId)
                    {
                        this.Log("getOnBaseGroupsForADUser", "Skipping the mapping object for AD object with SID " + principal.SID + " (Does not belong to user's domain)");
                        continue;
                    }

                    if (dom.IsDisabled)
                    {
                        this.Log("getOnBaseGroupsForADUser", "Skipping the mapping object for AD object with SID " + principal.SID + " (Domain is disabled)");
                        continue;
                    }

                    // Each security domain is resolved only once per call; later principals from
                    // the same domain reuse the cached result.
                    ADDomain adDomain = domainCache.FirstOrDefault(d => d.SecDomainId == dom.ID);
                    if (adDomain == null)
                    {
                        this.Log("getOnBaseGroupsForADUser", "Resolving security domain " + dom.CanonicalName + ".");
                        adDomain = ADDomain.Resolve(dom);
                        // A domain that fails to resolve is not cached, so another resolve is
                        // attempted for the next principal in that domain.
                        if (adDomain == null)
                        {
                            this.Log("getOnBaseGroupsForADUser", "Unable to resolve security domain " + dom.CanonicalName + ".");
                            continue;
                        }
                        domainCache.Add(adDomain);
                    }

                    // The stored SID string is parsed into a SecurityIdentifier for comparison.
                    var si = new System.Security.Principal.SecurityIdentifier(principal.SID);
                    if (principal.Type == SecPrincipal.SecurityPrincipalType.User)
                    {
                        // True means the user's SID matched this principal, so the rest of this
                        // entry's list is skipped.
                        if (this.tryMapUserPrincipal(si, principal, onbaseGroupNums))
                        {
                            break;
                        }
                    }
                    else if (principal.Type == SecPrincipal.SecurityPrincipalType.Group)
                    {
                        // True means the user is a member; an exclusion earlier in the list
                        // therefore wins over an inclusion later in it.
                        if (this.tryMapGroupPrincipal(principal, resolvedADGroups, si, adDomain, onbaseGroupNums))
                        {
                            break;
                        }
                    }
                }
            }

            return onbaseGroupNums;
        }

        /// <summary>
        /// Tries the map group principal.
        /// </summary>
        /// <param name="principal">The principal.</param>
        /// <param name="resolvedADGroups">The resolved AD groups.</param>
        /// <param name="si">The si.</param>
        /// <param name="domain">The domain.</param>
        /// <param name="onbaseGroupNums">The onbase group nums.</param>
        /// <returns>Whether the principal was mapped to a group.</returns>
        /// <exception cref="System.Exception">This group (or a nested group) is in a global exclusion.  Skip all further checking.</exception>
        private bool tryMapGroupPrincipal(SecPrincipal principal, Dictionary<string, bool> resolvedADGroups, System.Security.Principal.SecurityIdentifier si, ADDomain domain, HashSet<long> onbaseGroupNums)
        {
            bool isMember = false;

            // The key includes the security domain number, so the same SID in two domains is
            // cached separately.
            string key = principal.SecDomainNum.ToString() + ":" + principal.SID;
            if (!resolvedADGroups.TryGetValue(key, out isMember))
            {
                this.Log("tryMapGroupPrincipal", "Checking user's tokenGroups");
                // Fast path: membership found in the user's token groups.
                isMember = this.Context.ADUser.IsMemberOf(si);

                if (isMember)
                {
                    this.Log("tryMapGroupPrincipal", "Found AD group " + principal.Name + " in user's list of group SIDs");
                }
                else if (this.Context.ADDomain.AlwaysRecurseGroups == false && this.Context.ADUser.TokenGroupsResolved && this.Context.ADDomain.SecDomainSID.Equals(domain.SecDomainSID))
                {
                    this.Log("tryMapGroupPrincipal", "Skipping resolution of AD group " + principal.Name + " because it's not in the user's token groups, but is in their domain.");
                }
                else
                {
                    this.Log("tryMapGroupPrincipal", "Binding to group '" + principal.Name + "' on domain '" + domain.Name + "'");
                    // Any other case binds to the group in its own domain and asks it directly;
                    // only this result is stored in the cache.
                    ADGroup group = ADGroup.Resolve(domain, principal);

                    this.Log("tryMapGroupPrincipal", "Checking user membership. (" + (this.Context.ADDomain.ResolveFSPs ? "Including FSPs" : "Not including FSPs") + ")");
                    isMember = group.IsMember(this.Context.ADUser);
                    // Reached only after TryGetValue failed, so Add cannot meet an existing key.
                    resolvedADGroups.Add(key, isMember);
                }
            }

            if (isMember)
            {
                // A match on an exclusion adds nothing and still returns true, which stops the
                // entry's remaining principals.
                if (principal.Purpose == SecPrincipal.SecurityPrincipalPurpose.Exclusion)
                {
                    // An exclusion with user group number 0 is global: the exception aborts all
                    // mapping and GetUserDetailsImpl then returns false.
                    if (principal.UserGroupNum == 0)
                    {
                        this.Log("tryMapGroupPrincipal", "This group (or a nested group) is in a global exclusion.  Skip all further checking.");
                        throw new Exception("AuthenticationStatus.InvalidUser");
                    }

                    this.Log("tryMapGroupPrincipal", string.Format("This group (or a nested group) is in an exclusion associated with usergroupnum {0}.  Skip further checking for this group", principal.UserGroupNum));
                }
                else
                {
                    // An inclusion adds its user group number.
                    onbaseGroupNums.Add(principal.UserGroupNum);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries the map user principal.
        /// </summary>
        /// <param name="si">The si.</param>
        /// <param name="principal">The principal.</param>
        /// <param name="onbaseGroupNums">The onbase group nums.</param>
        /// <returns>Whether the principal was mapped to a user.</returns>
        /// <exception cref="System.Exception">
        /// User mapping is in a global exclusion.  Skip all further checking.
        /// </exception>
        private bool tryMapUserPrincipal(System.Security.Principal.SecurityIdentifier si, SecPrincipal principal, HashSet<long> onbaseGroupNums)
        {
            this.Log("tryMapUserPrincipal", "Found mapping to a user security principal. Comparing SIDs.");
            // User principals match only on exact SID equality with the resolved AD user.
            if (this.Context.ADUser.SID.Equals(si))
            {
                this.Log("tryMapUserPrincipal", "Matched user's SID");
                if (principal.Purpose == SecPrincipal.SecurityPrincipalPurpose.Exclusion)
                {
                    // Same rule as for groups: number 0 means a global exclusion, which throws and
                    // ends the mapping.
                    if (principal.UserGroupNum == 0)
                    {
                        this.Log("tryMapUserPrincipal", "User SID is in a global exclusion.  Skip all further checking.");
                        throw new Exception("AuthenticationStatus.InvalidUser");
                    }

                    this.Log("tryMapUserPrincipal", string.Format("User SID is in an exclusion associated with usergroupnum {0}.  Skip further checking for this group", principal.UserGroupNum));
                }
                else
                {
                    this.Log("tryMapUserPrincipal", string.Format("User SID is in an inclusion mapping for usergroupnum {0}.  Skip further checking for this group.", principal.UserGroupNum));
                    onbaseGroupNums.Add(principal.UserGroupNum);
                }

                return true;
            }

            this.Log("tryMapUserPrincipal", "Did not match user's SID");
            return false;
        }

        /// <summary>
        /// Tries the add groups to user.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="allOnBaseUserGroups">All onBase user groups.</param>
        /// <param name="mappedUserGroups">The mapped user groups.</param>
        /// <param name="currentUserGroups">The current user groups.</param>
        /// <param name="user">The user object.</param>
        /// <returns>Whether the groups were added to the user.</returns>
        protected override bool TryAddGroupsToUser(
            Session session,
            UserGroupList allOnBaseUserGroups,
            UserGroupList mappedUserGroups,
            UserGroupList currentUserGroups,
            User user)
        {
            // Administration service calls run under overridden default security until the using
            // block ends.
            using (session.Security.OverrideAdministrationServiceDefaultSecurity())
            {
                IAdministrationService administrationService = session.GetAdministrationService(null);
                UserGroupList additionalUserGroups = new UserGroupList();
                foreach (UserGroup currentGroup in mappedUserGroups)
                {
                    // Only mapped groups the user does not already belong to are added.
                    if (currentUserGroups.ContainsID(currentGroup.ID) == false)
                    {
                        additionalUserGroups.Add(currentGroup);
                        this.Log("TryAddGroupsToUser", "Adding user to group '" + currentGroup.Name + "'.");
                    }
                }
                // The service is not called when there is nothing to add.
                if (additionalUserGroups.Count != 0)
                {
                    administrationService.AddToUserGroups(user, additionalUserGroups);
                }
            }
            // The result reports whether any groups were mapped at all, not whether any were
            // added.
            return !mappedUserGroups.IsEmpty;
        }

        /// <summary>
        /// Tries the remove groups from user.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="user">The user.</param>
        /// <param name="matchedUserGroups">The matched user groups.</param>
        /// <param name="alwaysRemove">Whether to always remove the user from the group.</param>
        /// <returns>The groups of the user as read before the removal.</returns>
        protected override UserGroupList TryRemoveGroupsFromUser(
            Session session,
            User user,
            UserGroupList matchedUserGroups,
            bool alwaysRemove)
        {
            using (session.Security.OverrideAdministrationServiceDefaultSecurity())
            {
                // Read before removal; this pre-removal list is what the method returns, which is
                // why both log lines show the same count.
                UserGroupList allGroups = user.GetUserGroups();
                this.Log("TryRemoveGroupsFromUser", "AdEnhancedHandler.TryRemoveGroupsFromUser  In: User '" + user.Name + "' Groups " + allGroups.Count);
                UserGroupList removeable = new UserGroupList();
                foreach (UserGroup currentGroup in allGroups)
                {
                    this.Log("TryRemoveGroupsFromUser", "Processing group '" + currentGroup.Name + "'.");
                    // A group is removed when bit 64 of its PasswordOptions is clear and the group
                    // was not matched; groups with that bit set are always kept.
                    if ((currentGroup.PasswordOptions & 64) == 0 && !matchedUserGroups.ContainsID(currentGroup.ID))
                    {
                        removeable.Add(currentGroup);
                        this.Log("TryRemoveGroupsFromUser", "Removing user from group '" + currentGroup.Name + "'.");
                    }
                }
                var administrationService = session.GetAdministrationService(null);
                if (removeable.Count != 0)
                {
                    // Removal happens in one call, and only when the list is non-empty.
                    administrationService.RemoveFromUserGroups(user, removeable);
                }

                this.Log("TryRemoveGroupsFromUser", "AdEnhancedHandler.TryRemoveGroupsFromUser Out: Groups " + allGroups.Count);
                return allGroups;
            }
        }

        /// <summary>
        /// Updates the name of the on base user.
        /// </summary>
        /// <param name="onbaseUser">The onbase user.</param>
        /// <param name="result">The authentication result.</param>
        /// <returns>Whether the user name was updated.</returns>
        private bool updateOnBaseUserName(User onbaseUser, CoreAuthnResult result)
        {
            // The method returns false only when the names differ and the target name is held by
            // another user.
            bool same = false;
            bool alreadyExists = false;

            this.Log("updateOnBaseUserName", "SID '" + onbaseUser.SecurityID + "' AD User '" + result.OnBaseUserName + "' Domain '" + result.Domain + "' - checking OnBase User '" + onbaseUser.Name + "'");

            // An empty AD-derived name leaves the user unchanged and returns true.
            if (string.IsNullOrWhiteSpace(result.OnBaseUserName) == false)
            {
                string domain = result.Domain;

                var parsedADUser = Meldanix.Authentication.Utility.UserNameParser.Parse(result.OnBaseUserName, true);
                string adDomain = parsedADUser.Domain;
                string adUserName = parsedADUser.Username;
                bool adHasDomain = string.IsNullOrWhiteSpace(adDomain) == false;
                // Only a domain-qualified AD name can match the logon domain, compared ignoring
                // case.
                bool adDomainMatches = adHasDomain ? string.Compare(adDomain, domain, StringComparison.OrdinalIgnoreCase) == 0 : false;

                var parsedOnBaseUser = Meldanix.Authentication.Utility.UserNameParser.Parse(onbaseUser.Name, true);
                string obDomain = parsedOnBaseUser.Domain;
                string obUserName = parsedOnBaseUser.Username;
                bool obHasDomain = string.IsNullOrWhiteSpace(obDomain) == false;

                // Compares the bare user names, without domains, ignoring case.
                same = string.Compare(adUserName, obUserName, StringComparison.OrdinalIgnoreCase) == 0;

                string name = string.Empty;
                // AD name without a domain: a user record with a different unqualified name, or
                // with any qualified name, is renamed to the bare AD name unless that name is
                // already taken.
                if (adHasDomain == false)
                {
                    if (obHasDomain == false)
                    {
                        // When both names are unqualified and equal, name stays empty, but same is
                        // true, so nothing is saved.
                        if (same == false)
                        {
                            User existingUser = User.FromName(result.Datasource, adUserName, result.UserType);
                            if (existingUser != null)
                            {
                                alreadyExists = true;
                                string reason = "SID '" + onbaseUser.SecurityID + "' - can't update OnBase User Name '" + onbaseUser.Name + "' to match AD User Name '" + result.OnBaseUserName + "' because User Name already exists (SID '" + existingUser.SecurityID + "')";
                                ErrorViewerWriter.Write(
                (int)MeldanixErrorCodeIndexes.CoreSvr_DomainWithUserNameExist,
                 reason,
                Microsoft.Extensions.Logging.LogLevel.Error);
                                this.Log("updateOnBaseUserName", reason);
                                result.Status = AuthenticationStatus.InvalidUser;
                            }
                            else
                            {
                                this.Log("updateOnBaseUserName", "SID '" + onbaseUser.SecurityID + "' - update OnBase User Name '" + onbaseUser.Name + "' to match AD User Name '" + adUserName + "'");
                                name = adUserName;
                            }
                        }
                    }
                    else
                    {
                        // A qualified user name always differs from the bare AD name, so same is
                        // forced to false to trigger the rename.
                        same = false;

                        // User was logged in successfully through AD using NTLM, updating OB user name to not be domain qualified
                        User existingUser = User.FromName(result.Datasource, adUserName, result.UserType);
                        if (existingUser != null)
                        {
                            alreadyExists = true;
                            string reason = "SID '" + onbaseUser.SecurityID + "' - can't update OnBase User Name '" + onbaseUser.Name + "' to match AD User Name '" + result.OnBaseUserName + "' because User Name already exists (SID '" + existingUser.SecurityID + "')";
                            ErrorViewerWriter.Write(
                (int)MeldanixErrorCodeIndexes.CoreSvr_DomainWithUserNameExist,
                 reason,
                Microsoft.Extensions.Logging.LogLevel.Error);
                            this.Log("updateOnBaseUserName", reason);
                            result.Status = AuthenticationStatus.InvalidUser;
                        }
                        else
                        {
                            this.Log("updateOnBaseUserName", "SID '" + onbaseUser.SecurityID + "' - update OnBase User Name '" + onbaseUser.Name + "' to match AD User Name '" + adUserName + "'");
                            name = adUserName;
                        }
                    }
                }
                else
                {
                    // Qualified AD name: for AD domain CORP, user JSMITH and logon domain "corp",
                    // the target is "JSMITH"; with logon domain OTHER, the full qualified AD name
                    // is kept.
                    name = adDomainMatches ? adUserName : result.OnBaseUserName;
                    // Here the full target is compared with the full current name, domain
                    // included.
                    same = string.Compare(
                    name,
                    onbaseUser.Name,
                    StringComparison.OrdinalIgnoreCase) == 0;

                    this.Log("updateOnBaseUserName", "SID '" + onbaseUser.SecurityID + "' - OnBase User Name current '" + onbaseUser.Name + "' updated '" + name + "'");

                    if (same == false)
                    {
                        User existingUser = User.FromName(result.Datasource, name, result.UserType);
                        if (existingUser != null)
                        {
                            alreadyExists = true;
                            string reason = "SID '" + onbaseUser.SecurityID + "' - can't update OnBase User Name '" + onbaseUser.Name + "' to match AD User Name '" + name + "' because User Name already exists (SID '" + existingUser.SecurityID + "')";
                            ErrorViewerWriter.Write(
                (int)MeldanixErrorCodeIndexes.CoreSvr_DomainWithUserNameExist,
                 reason,
                Microsoft.Extensions.Logging.LogLevel.Error);
                            this.Log("updateOnBaseUserName", reason);
                            result.Status = AuthenticationStatus.InvalidUser;
                        }
                        else
                        {
                            this.Log("updateOnBaseUserName", "SID '" + onbaseUser.SecurityID + "' - update OnBase User Name '" + onbaseUser.Name + "' to match AD User Name '" + name + "'");
                        }
                    }
                }

                // The new name is saved only if it differs and no other user holds it.
                if (same == false && alreadyExists == false)
                {
                    this.Log("updateOnBaseUserName", "SID '" + onbaseUser.SecurityID + "' AD User '" + result.OnBaseUserName + "' Domain '" + result.Domain + "' - update OnBase User from '" + onbaseUser.Name + "' to '" + name + "'");
                    onbaseUser.Name = name;
                    onbaseUser.Save();
                }
            }
            return same || !alreadyExists;
        }
    }
}
