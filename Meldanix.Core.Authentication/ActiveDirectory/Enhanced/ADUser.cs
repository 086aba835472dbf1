/*
 * Finds one Active Directory user from a user name and keeps a bound DirectoryEntry for reading
 * that user's attributes and group SIDs. Resolve gets a search filter from the execution context
 * and searches the context's domain for the objectSID. Then initialize binds to the object by that
 * SID, first serverless unless settings skip it, then through the domain name. Each bind attempt
 * rebinds by the escaped distinguished name when it can, and records that name for the group
 * membership search. Once bound, GetProperty, IsADAccountDisabled and IsMemberOf read from the
 * entry on demand, with IsMemberOf caching the token group SIDs for the object's lifetime.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;

namespace Meldanix.Core.Authentication.ActiveDirectory.Enhanced
{
    internal class ADUser
    {
        #region private data members
        private static ILoggingSink loggingSink = new ExternalSecurityProfile("Authentication.ActiveDirectory.Enhanced.ADUser", "");
        /// <summary>
        /// When built by Resolve, this is the context's ADDomain; here only its name is read, for
        /// server binding strings.
        /// </summary>
        private ADDomain domain;
        /// <summary>
        /// Null when no bind succeeded; IsValid and the readers below check it.
        /// </summary>
        private DirectoryEntry user;
        /// <summary>
        /// Null until the first IsMemberOf call, then filled once and reused.
        /// </summary>
        private List<SecurityIdentifier> _tokenGroups;
        /// <summary>
        /// Bit 0x0002 of userAccountControl is the account-disabled flag.
        /// </summary>
        private const int ACCOUNTDISABLE = 0x0002;
        #endregion

        #region public properties
        public bool IsValid
        {
            get { return user != null; }
        }

        public string DistinguishedName { get; private set; }

        public SecurityIdentifier SID { get; private set; }

        public bool TokenGroupsResolved
        {
            // False both before the first IsMemberOf call and when tokenGroups came back empty.
            get { return (_tokenGroups != null) && (_tokenGroups.Count > 0); }
        }

        public bool IsADAccountDisabled()
        {
            bool isDisabled = false;
            if (IsValid)
            {
                string uac = GetProperty("userAccountControl");
                // An unbound user or a missing attribute both give an empty string, which reports
                // the account as not disabled.
                if (!string.IsNullOrEmpty(uac))
                {
                    // Example: "514" is 0x202, and 0x202 & 0x2 = 2, so disabled; "512" is 0x200,
                    // which gives 0, so not disabled.
                    isDisabled = ((Convert.ToUInt32(uac) & ACCOUNTDISABLE) != 0);
                }
            }
            return isDisabled;
        }
        #endregion

        /// <summary>
        /// Resolve uses the other constructor, so on a resolved user DistinguishedName stays null
        /// until trySetDistinguishedName stores a value.
        /// </summary>
        private ADUser()
        {
            SID = null;
            DistinguishedName = string.Empty;
        }

        private ADUser(ADDomain domain)
        {
            this.domain = domain;
        }

        #region static resolution methods
        /// <summary>
        /// Returns null when the context has no domain, no account matches the filter, or no bind
        /// succeeds; otherwise the returned user has a bound entry.
        /// </summary>
        public static ADUser Resolve(string domainUserName, ActiveDirectoryEnhancedExecutionContext context, ActiveDirectoryEnhancedSettings settings)
        {
            loggingSink.Log("Resolve", "Attempting to resolve user " + domainUserName);
            SecurityIdentifier userSid = null;
            ADUser user = null;

            loggingSink.Log("Resolve", "Context domain is " + (context.ADDomain?.Name ?? "[null]"));
            if (context.ADDomain != null)
            {
                loggingSink.Log("Resolve", "Getting user SID.");

                // The SID comes from a directory search, so the filter built by the context
                // decides which account the name maps to.
                userSid = getUserSid(context, domainUserName);
                loggingSink.Log("Resolve", "Retrieved user SID: " + (userSid?.Value ?? "[null]"));

                if (userSid != null)
                {
                    user = new ADUser(context.ADDomain);
                    loggingSink.Log("Resolve", "Initializing ADUser");
                    if (!user.initialize(context, settings, userSid))
                    {
                        user = null;
                    }
                    loggingSink.Log("Resolve", "User initialization " + (user == null ? "failed" : "succeeded") + ".");
                }
            }
            return user;
        }

        private static SecurityIdentifier getUserSid(ActiveDirectoryEnhancedExecutionContext context, string domainUserName)
        {
            SecurityIdentifier userSid = null;

            loggingSink.Log("getUserSid", "Domain = '" + context.ADDomain.Name + "' Authenticating Domain '" + context.AuthenticatingDomain + "' User Name '" + domainUserName + "'");
            string filter = context.CreateSearchFilter(domainUserName);
            string[] propNames = { "objectSID" };

            loggingSink.Log("getUserSid", "Searching for user. Filter: " + filter);

            // Searches from the domain's root entry and loads only objectSID; FindOne returns the
            // first match or null.
            using (DirectorySearcher searcher = new DirectorySearcher(context.ADDomain.GetDirectoryEntry(), filter, propNames))
            {
                SearchResult result = searcher.FindOne();
                if (result == null)
                {
                    loggingSink.Log("getUserSid", "No AD User '" + domainUserName + "' Found");
                }
                else
                {
                    loggingSink.Log("getUserSid", "Found user. Getting objectSID property");

                    if (result.Properties.Contains("objectSID"))
                    {
                        // Offset 0 means the whole byte array is the SID.
                        userSid = new SecurityIdentifier((byte[])result.Properties["objectSID"][0], 0);
                        loggingSink.Log("getUserSid", string.Format("Resolving AD user via SID {0}", userSid));
                    }
                    else
                    {
                        loggingSink.Log("getUserSid", "Search result does not contain 'objectSID' property.");
                    }
                }
            }
            return userSid;
        }

        private bool initialize(ActiveDirectoryEnhancedExecutionContext context, ActiveDirectoryEnhancedSettings settings, SecurityIdentifier userSID)
        {
            loggingSink.Log("initialize", "Initializing user object.");
            // Set before binding, so it is populated even when both binds fail; Resolve then
            // discards the object.
            this.SID = userSID;
            loggingSink.Log("initialize", string.Format("Skip Serverless Binds? {0}", settings.SkipServerlessBinds));
            //first try to bind to the user's distinguished name.
            //this way, the user's distinguished name will be known which limits AD redirection and respects AD Users and Computer search scope (It Should...) 
            if (!settings.SkipServerlessBinds)
            {
                loggingSink.Log("initialize", "Attempting to resolve user using a serverless bind.");
                // A serverless path lets ADSI pick a domain controller for the SID; only a
                // DN-bound entry is accepted from this attempt.
                user = resolveUser(context, settings, userSID, true);
            }
            if (user == null)
            {
                loggingSink.Log("initialize", "Attempting to resolve user using a server bind.");
                // Runs when serverless binding is skipped or returned null; this attempt may
                // return the SID-bound entry.
                user = resolveUser(context, settings, userSID, false);
            }
            return user != null;
        }

        /// <summary>
        /// Returns the DN-bound entry when both binds succeed. For server binding it falls back to
        /// the SID-bound entry when the DN step fails; otherwise it returns null. Exceptions are
        /// logged and also give null.
        /// </summary>
        private DirectoryEntry resolveUser(ActiveDirectoryEnhancedExecutionContext context, ActiveDirectoryEnhancedSettings settings, SecurityIdentifier userSID, bool useServerlessBinding)
        {
            DirectoryEntry user = null;
            try
            {
                DirectoryEntry sIDBoundUser = null;

                string userBindingString = useServerlessBinding ? "LDAP://" + "<SID=" + userSID.ToString() + ">" : "LDAP://" + domain.Name + "/<SID=" + userSID.ToString() + ">";
                loggingSink.Log("resolveUser", "Attempting to bind to " + userBindingString);

                sIDBoundUser = context.ADDomain.GetBoundDirectoryEntry(userBindingString);
                if (sIDBoundUser != null)
                {
                    loggingSink.Log("resolveUser", "Bind succeeded. Refreshing cache to get distinguishedName");
                    // Loads only distinguishedName so trySetDistinguishedName can read it from the
                    // cache.
                    sIDBoundUser.RefreshCache(new string[] { "distinguishedName" });
                    loggingSink.Log("resolveUser", "Refresh complete.");
                    // Stores the DN on this object as a side effect, so a later server attempt can
                    // overwrite the value from the serverless one.
                    if (trySetDistinguishedName(sIDBoundUser))
                    {
                        loggingSink.Log("resolveUser", "Retrieved distinguishedName.");
                        // Forward slashes are escaped because ADSI reads them as path separators,
                        // the same rule as the group rebind.
                        string escDN = DistinguishedName.Replace("/", "\\/");
                        if (!string.Equals(escDN, DistinguishedName, StringComparison.Ordinal))
                        {
                            loggingSink.Log("resolveUser", "Escaped distinguished name " + escDN);
                        }

                        loggingSink.Log("resolveUser", "Re-binding to user object with distinguished name " + escDN);

                        string escDNBindingString = useServerlessBinding ? "LDAP://" + escDN : "LDAP://" + domain.Name + "/" + escDN;
                        loggingSink.Log("resolveUser", "userBindingString: " + escDNBindingString);
                        //data source should filter the bind based on security settings
                        user = context.ADDomain.GetBoundDirectoryEntry(escDNBindingString);
                    }
                    else
                    {
                        loggingSink.Log("resolveUser", "Failed to retrieve distinguishedName");
                    }

                    // A serverless attempt never keeps the SID-bound entry, so initialize goes on
                    // to the server attempt instead.
                    if (user == null && !useServerlessBinding)
                    {
                        loggingSink.Log("resolveUser", "Distinguished name bind failed.  Using SID-bound user instead");
                        user = sIDBoundUser;
                    }
                }
            }
            catch (Exception e)
            {
                loggingSink.Log("resolveUser", "Exception: " + e.Message);
                user = null;
            }
            return user;
        }

        /// <summary>
        /// Returns false and leaves DistinguishedName unchanged when the cache holds no
        /// distinguishedName value.
        /// </summary>
        private bool trySetDistinguishedName(DirectoryEntry sIDBoundUser)
        {
            string propName = "distinguishedName";
            bool ret = true;
            if (!sIDBoundUser.Properties.Contains(propName))
            {
                loggingSink.Log("trySetDistinguishedName", "SID bound user does not contain the '" + propName + "' property.");
                ret = false;
            }
            else
            {
                DistinguishedName = sIDBoundUser.Properties[propName][0].ToString();
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Refreshes just this attribute on each call and returns its first value as a string; an
        /// unbound user or a missing attribute gives an empty string.
        /// </summary>
        public string GetProperty(string propname)
        {
            loggingSink.Log("GetProperty", "Attempting to retrieve user property '" + propname + "'");
            string ret = string.Empty;

            if (user != null)
            {
                user.RefreshCache(new string[] { propname });
                if (user.Properties.Contains(propname))
                {
                    ret = user.Properties[propname][0].ToString();
                    loggingSink.Log("GetProperty", "Retrieved property value '" + ret + "'");
                }
                else
                {
                    loggingSink.Log("GetProperty", "Property '" + propname + "' was not found.");
                }
            }
            return ret;
        }

        public bool IsMemberOf(SecurityIdentifier grpSID)
        {
            if (_tokenGroups == null)
            {
                _tokenGroups = new List<SecurityIdentifier>();

                if (user != null)
                {
                    // tokenGroups is a constructed attribute that is only returned when requested
                    // explicitly like this; it holds the SIDs of the user's groups, nested ones
                    // included.
                    user.RefreshCache(new string[] { "tokenGroups" });
                    PropertyValueCollection grpSIDs = user.Properties["tokenGroups"];
                    // Each value is a binary SID; an unbound user leaves the list empty, and it is
                    // not fetched again for this object.
                    foreach (byte[] curGrpSID in grpSIDs)
                    {
                        _tokenGroups.Add(new SecurityIdentifier(curGrpSID, 0));
                    }
                }
            }

            loggingSink.Log("IsMemberOf", "Checking user's token groups for SID " + grpSID.ToString());

            bool foundIt = false;
            // Linear scan using SecurityIdentifier value equality.
            foreach (SecurityIdentifier sid in _tokenGroups)
            {
                if (grpSID.Equals(sid))
                {
                    foundIt = true;
                    break;
                }
            }

            loggingSink.Log("IsMemberOf", "SID " + (foundIt ? "found" : "not found"));

            return foundIt;
        }
    }
}
