/*
 * Collects the names of the groups a user belongs to across a set of domains, through two
 * strategies behind IForeignGroupSearchStrategy. DeepForeignGroupDiscovery searches each domain
 * with a filter built by the context and binds the user by distinguished name, trying LDAP first
 * and then the global catalog. It then reads the user's TokenGroups SIDs and resolves each to a
 * group entry whose sAMAccountName is kept. ShallowForeignGroupDiscovery builds a WinNT path for
 * the user, resolving the sAMAccountName by search first when configured to, and asks ADSI for the
 * user's groups, keeping each group's Name. Both add to a HashSet and catch errors per domain, so
 * one failing domain does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

using Meldanix.Authentication;
using Meldanix.Authentication.Utility;
using Meldanix.Core.Authentication.AutoLogon;
using Meldanix.Logging;

namespace Meldanix.Core.Authentication.ActiveDirectory.Basic
{
    /// <summary>
    /// Represents an Active Directory Foreign Group Search Strategy.
    /// </summary>
    internal abstract class ForeignGroupDiscoveryStrategy : ILoggingSource, IForeignGroupSearchStrategy
    {
        /// <summary>
        /// Starts as an ExternalSecurityProfile labelled with the subclass's name; BindLoggingSink
        /// can replace it or set it to null.
        /// </summary>
        private ILoggingSink loggingSink;
        /// <summary>
        /// Supplies the directory attribute setting and the search-filter builder used by both
        /// strategies.
        /// </summary>
        protected ActiveDirectoryExecutionContext Context;

        protected ForeignGroupDiscoveryStrategy(ActiveDirectoryExecutionContext context, string className)
        {
            Context = context;
            loggingSink = new ExternalSecurityProfile(className, "");
        }

        public void BindLoggingSink(ILoggingSink sink)
        {
            loggingSink = sink;
        }

        public ILoggingSink GetLoggingSink()
        {
            return loggingSink;
        }

        public void Log(string methodName, string message)
        {
            // A null sink drops messages instead of failing the group lookup.
            if (loggingSink != null) //Check for null for two reasons: 1) method might be called before sink is bound and 2) consumer may choose not to bind a sink
            {
                loggingSink.Log(methodName, message);
            }
        }

        /// <summary>
        /// Implementations return the collected group names and handle per-domain failures
        /// themselves, so they return a set, possibly empty, rather than throwing.
        /// </summary>
        public abstract IEnumerable<string> GetForeignGroups(string domainUserName, IEnumerable<string> domains);
    }

    /// <summary>
    /// Represents an Active Directory Deep Foreign Group Search Strategy.
    /// </summary>
    /// <remarks>
    /// Why the name "deep"?
    /// Because searching using the LDAP:// namespace gets you deep into the root!!!
    /// https://technet.microsoft.com/en-us/library/cc961549.aspx?f=255&MSPPError=-2147217396
    /// </remarks>
    internal sealed class DeepForeignGroupDiscovery : ForeignGroupDiscoveryStrategy
    {
        /// <summary>
        /// The sink is labelled "DeepGroupDiscovery", the name that appears in its log output.
        /// </summary>
        public DeepForeignGroupDiscovery(ActiveDirectoryExecutionContext context)
            : base(context, "DeepGroupDiscovery")
        {

        }

        /// <summary>
        /// Get the domains associated with the users AD Groups
        /// </summary>
        /// <param name="domainUserName">The name of the user that will be searched for.</param>
        /// <param name="domains">The domains that will be searched for the user and its groups.</param>
        /// <returns>A set of unique group names for the user ( <paramref name="domainUserName"/> ).</returns>
        public override IEnumerable<string> GetForeignGroups(string domainUserName, IEnumerable<string> domains)
        {
            Log("GetForeignGroups", "Attempting to retrieve AD groups for user '" + domainUserName + "' via deep discovery.");

            // The filter is built once per call and reused for every domain.
            string filter = Context.CreateSearchFilter(domainUserName);
            // The searcher returns only distinguishedName, the one value read from the result.
            var distinguishedNameAttribute = new string[] { "distinguishedName" };
            // The HashSet uses the default case-sensitive comparer, so "Staff" and "STAFF" from
            // different domains are kept as two entries.
            HashSet<string> groupNames = new HashSet<string>();
            foreach (var domainName in domains)
            {
                // This try covers one domain; on any exception the loop moves on, and groups
                // already added from earlier domains are kept.
                try
                {
                    // A null domain object skips the domain with a log entry rather than an
                    // exception.
                    Domain ad = AutoLogon.Support.GetDomainObject(domainName);
                    if (ad == null)
                    {
                        Log("GetForeignGroups", "Could not reach domain '" + domainName + "' even though it was already validated.");
                        continue;
                    }

                    Log("GetForeignGroups - User Search", "Searching domain '" + domainName + "' for user matching: " + filter);
                    Log("GetForeignGroups - User Search", "Requesting attribute: distinguishedName");

                    // The searcher is rooted at the domain's own directory entry, so the filter
                    // matches only users in that domain.
                    using (DirectorySearcher ds = new DirectorySearcher(ad.GetDirectoryEntry(), filter, distinguishedNameAttribute))
                    {
                        // Null means no user matched and an empty string means the match had no
                        // distinguishedName; both skip the domain.
                        string distinguishedName = getDistinguishedName(ds, domainUserName, domainName, "GetForeignGroups - User Existence");
                        if (string.IsNullOrEmpty(distinguishedName))
                        {
                            continue;
                        }

                        // Declared outside the inner try so the finally block can dispose
                        // whichever entry was bound, including on the continue paths.
                        DirectoryEntry userObject = null;
                        try
                        {
                            var localDomainPath = "LDAP://" + domainName + "/" + distinguishedName;
                            var globalCatalogPath = "GC://" + domainName + "/" + distinguishedName;

                            // The && short-circuits, so the global catalog path is tried only when
                            // the LDAP attempt returns false, and its result overwrites
                            // userObject. If both fail, the domain is skipped.
                            if (!tryRetrieveUserByPath(domainName, domainUserName, distinguishedName, localDomainPath, "GetForeignGroups - User Retrieval LDAP", out userObject) &&
                                !tryRetrieveUserByPath(domainName, domainUserName, distinguishedName, globalCatalogPath, "GetForeignGroups - User Retrieval Global Catalog", out userObject))
                            {
                                Log("GetForeignGroups - User Retrieval", "Unable to load user '" + domainUserName + "' in domain '" + domainName + "'.");
                                continue;
                            }

                            Log("GetForeignGroups - Load Groups", "User object found for '" + domainUserName + "'. About to load groups.");

                            PropertyValueCollection groups;
                            // The boolean result only decides whether the count is logged; the
                            // loop below runs on the returned collection either way.
                            if (tryGetAllSecurityGroups(userObject, domainUserName, domainName, out groups, "GetForeignGroups - Load Groups"))
                            {
                                Log("GetForeignGroups - Enumerate Groups", string.Format("Looping through {0} groups.", groups.Count));
                            }

                            // Each TokenGroups value is a SID in binary form, hence the byte[]
                            // element type.
                            foreach (byte[] tokenBytes in groups)
                            {
                                Log("GetForeignGroups - Retrieve Group", "Found next group; preparing to search for sAMAccountName.");

                                string samAccountName;
                                // The SID bytes become a "<SID=...>" path against this same
                                // domain, so the group is bound by SID rather than by name.
                                var groupPath = groupSIDtoLDAPSIDPath(tokenBytes, domainName);

                                // SIDs that do not resolve to an object at that path are skipped
                                // without a log entry.
                                if (!DirectoryEntry.Exists(groupPath))
                                {
                                    continue;
                                }

                                // The using block disposes each group entry once its name has been
                                // read, whichever way the block exits.
                                using (var groupEntry = getGroupUsingPath(groupPath, domainName, "GetForeignGroups - Retrieve Group"))
                                {
                                    if (groupEntry == null)
                                    {
                                        Log("GetForeignGroups - Retrieve Group", "Could not bind group for path: " + groupPath);
                                        continue;
                                    }

                                    Log("GetForeignGroups - Retrieve Group", "Successfully bound group with path: " + groupPath);

                                    samAccountName = getSAMAccountNameOfGroup(groupEntry, domainName, groupPath, "GetForeignGroups - Retrieve sAMAccountName");

                                    // A null or whitespace name, returned when the attribute is
                                    // missing or the read failed, is not added to the result.
                                    if (!string.IsNullOrWhiteSpace(samAccountName))
                                    {
                                        Log("GetForeignGroups - Retrieve sAMAccountName", "Found group with sAMAccountName '" + samAccountName + "' for user '" + domainUserName + "' in domain '" + domainName + "'.");
                                        groupNames.Add(samAccountName);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Runs on every path out of the inner try, including each continue, so
                            // the user entry is released before the next domain.
                            if (userObject != null)
                            {
                                userObject.Dispose();
                            }
                        }
                    }
                }
                catch (COMException ex)
                {
                    // COMException is caught first so its ErrorCode (the HRESULT) can be logged;
                    // in both branches the error goes to ErrorViewerWriter and the loop continues.
                    ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                    Log("GetForeignGroups", "COM Exception Error: " + ex.Message);
                    Log("GetForeignGroups", "COM Exception Error Code: " + string.Format("{0}", ex.ErrorCode));
                    Log("GetForeignGroups", "COM Exception Error finding user '" + domainUserName + "' in domain '" + domainName + "'.");
                }
                catch (Exception ex)
                {
                    // Any other exception is handled the same way but without an error code.
                    ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                    Log("GetForeignGroups", "Error: " + ex.Message);
                    Log("GetForeignGroups", "Error finding user '" + domainUserName + "' in domain '" + domainName + "'.");
                }
            }

            // Empty when no domain yielded a named group; the caller gets a set, never null.
            return groupNames;
        }

        /// <summary>
        /// Returns null when the search finds nothing, an empty string when the match lacks
        /// distinguishedName, and otherwise the DN escaped for use inside an ADsPath.
        /// </summary>
        private string getDistinguishedName(DirectorySearcher ds, string domainUserName, string domainName, string callingMethod)
        {
            // FindOne takes only the first match, so if the filter matches several objects in a
            // domain only one is used.
            SearchResult result = ds.FindOne();
            if (result == null)
            {
                Log(callingMethod, "User '" + domainUserName + "' not found in domain '" + domainName + "'.");
                return null;
            }

            string distinguishedName = string.Empty;

            if (result.Properties.Contains("distinguishedName"))
            {
                var foundDistinguishedName = result.Properties["distinguishedName"][0].ToString();
                Log(callingMethod, "Found user distinguished name: " + foundDistinguishedName);
                // A slash inside a DN would be read as an ADsPath separator, so it is escaped:
                // "OU=A/B" becomes "OU=A\/B".
                distinguishedName = foundDistinguishedName.Replace("/", "\\/");
            }
            else
            {
                Log(callingMethod, "Failed to find distinguished name for user '" + domainUserName + "'.");
            }

            return distinguishedName;
        }

        /// <summary>
        /// Returns true whenever a DirectoryEntry was created for the path; on an exception it
        /// logs, sets the out value to null and returns false.
        /// </summary>
        private bool tryRetrieveUserByPath(string domainName, string domainUserName, string distinguishedName, string path, string callingMethod, out DirectoryEntry userObject)
        {
            Log(callingMethod, "Attempting to retrieve user object via deep discovery path: " + path);
            try
            {
                userObject = new DirectoryEntry(path);
            }
            catch (COMException ex)
            {
                ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                Log(callingMethod, "COM Exception Error during discovery: " + ex.Message);
                Log(callingMethod, "COM Exception Error Code discovery: " + string.Format("{0}", ex.ErrorCode));
                Log(callingMethod, "COM Exception Error finding user '" + domainUserName + "' in domain '" + domainName + "' with discovery path: " + path);
                userObject = null;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                Log(callingMethod, "Error during discovery: " + ex.Message);
                Log(callingMethod, "Error finding user '" + domainUserName + "' in domain '" + domainName + "' with discovery path: " + path);
                userObject = null;
            }

            // The result is taken from the out value, so the two catch branches, which null it,
            // always yield false.
            return userObject != null;
        }

        /// <summary>
        /// Returns false for a missing or empty TokenGroups collection, but still hands back
        /// whatever collection was read through the out parameter.
        /// </summary>
        private bool tryGetAllSecurityGroups(DirectoryEntry userObject, string domainUserName, string domainName, out PropertyValueCollection groups, string callingMethod)
        {
            // tokenGroups is computed by the directory on request, so it has to be loaded
            // explicitly with RefreshCache before Properties can return it.
            userObject.RefreshCache(new string[] { "TokenGroups" });
            groups = userObject.Properties["TokenGroups"];
            if (groups == null)
            {
                Log(callingMethod, "No groups available for user '" + domainUserName + "' in domain '" + domainName + "'.");
                return false;
            }
            else if (groups.Count == 0)
            {
                Log(callingMethod, "No AD groups found for user '" + domainUserName + "' in domain '" + domainName + "'.");
                return false;
            }
            else
            {
                Log(callingMethod, string.Format("{0} groups loaded.", groups.Count));
            }

            return true;
        }

        /***
         * Converts a group's SID (in byte form) into an LDAP compatible path.
         * 
         * groupSID: SID of the group in byte form.
         * domainName: name of the domain that the group belongs to.
         ***/
        private string groupSIDtoLDAPSIDPath(byte[] groupSID, string domainName)
        {
            // Constructing the SecurityIdentifier throws for bytes that are not a valid binary
            // SID; that exception reaches the per-domain catch in GetForeignGroups.
            SecurityIdentifier sid = new SecurityIdentifier(groupSID, 0);

            // Create a path for the direct group.
            StringBuilder path = new StringBuilder(groupSID.Length * 2);
            // Each byte becomes two uppercase hex digits, which is why the builder's capacity is
            // twice the byte count; bytes 0x01 0x05 give "0105".
            foreach (byte token in groupSID)
            {
                path.Append(token.ToString("X2"));
            }

            return "LDAP://" + domainName + "/<SID=" + path.ToString() + ">";
        }

        /// <summary>
        /// Returns the entry for the path, or null after logging any exception; the caller checks
        /// for null before using it.
        /// </summary>
        private DirectoryEntry getGroupUsingPath(string groupPath, string domainName, string callingMethod)
        {
            Log(callingMethod, "Preparing to bind group using path: " + groupPath);

            try
            {
                return new DirectoryEntry(groupPath);
            }
            catch (COMException ex)
            {
                ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                Log(callingMethod, "COM Exception Error while binding group: " + ex.Message);
                Log(callingMethod, "COM Exception Error Code while binding group: " + string.Format("{0}", ex.ErrorCode));
                Log(callingMethod, "COM Exception Error binding group in domain '" + domainName + "' with path: " + groupPath);

                return null;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                Log(callingMethod, "Error while binding group: " + ex.Message);
                Log(callingMethod, "Error while binding group in domain '" + domainName + "' with path: " + groupPath);

                return null;
            }
        }

        /// <summary>
        /// Returns the first sAMAccountName value, or null when the attribute is absent or reading
        /// the properties throws.
        /// </summary>
        private string getSAMAccountNameOfGroup(DirectoryEntry entry, string domainName, string groupSIDPath, string callingMethod)
        {
            try
            {
                if (entry.Properties.Contains("sAMAccountName"))
                {
                    Log(callingMethod, "sAMAccountName present for group; preparing to retrieve it.");
                    return entry.Properties["sAMAccountName"][0].ToString();
                }
                else
                {
                    Log(callingMethod, "No sAMAccountName present for group; skipping it.");
                    return null;
                }
            }
            catch (COMException ex)
            {
                ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                Log(callingMethod, "COM Exception Error while retrieving sAMAccountName for group: " + ex.Message);
                Log(callingMethod, "COM Exception Error Code while retrieving sAMAccountName for group: " + string.Format("{0}", ex.ErrorCode));
                Log(callingMethod, "COM Exception Error while retrieving sAMAccountName for group in domain '" + domainName + "' with path: " + groupSIDPath);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                Log(callingMethod, "Error while retrieving sAMAccountName for group: " + ex.Message);
                Log(callingMethod, "Errorwhile retrieving sAMAccountName for group in domain '" + domainName + "' with path: " + groupSIDPath);
            }


            // Reached only after one of the catch blocks, so every failure is reported to the
            // caller as null.
            return null;
        }
    }

    /// <summary>
    /// Finds groups through the WinNT provider, which identifies users by sAMAccountName within a
    /// named domain.
    /// </summary>
    internal sealed class ShallowForeignGroupDiscovery : ForeignGroupDiscoveryStrategy
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="context">Context object.</param>
        public ShallowForeignGroupDiscovery(ActiveDirectoryExecutionContext context)
            : base(context, "ShallowGroupDiscovery")
        {

        }

        /// <summary>
        /// Get the domains associated with the users AD Groups
        /// </summary>
        /// <param name="domainUserName">The name of the user that will be searched for.</param>
        /// <param name="domains">The root domains that will be searched using shallow discovery to validate the user and locate its groups.</param>
        /// <returns>A set of unique group names associated with <paramref name="domainUserName"/>.</returns>
        public override IEnumerable<string> GetForeignGroups(string domainUserName, IEnumerable<string> domains)
        {
            Log("GetForeignGroups", "Attempting to retrieve AD groups for user '" + domainUserName + "' via shallow discovery.");

            // Case-sensitive set of group names, so duplicates across domains are removed only
            // when the names match exactly.
            var nonDupeGrps = new HashSet<string>();
            foreach (var domainName in domains)
            {
                // Declared outside the try so the finally block can dispose it; it is still null
                // when the loop continues before binding.
                DirectoryEntry userObject = null;
                try
                {
                    // Defaults to the name as supplied and is replaced in both branches below.
                    var samAccountName = domainUserName;
                    // When the configured attribute is UserName, the real sAMAccountName is looked
                    // up by directory search; if none is found, the domain is skipped.
                    if (Context.DirectoryServiceAttribute == DirectoryServiceAttribute.UserName)
                    {
                        Log("GetForeignGroups", "Attempting to retrieve sAMAccountName of object with User Principal Name of '" + domainUserName + "'.");
                        if (!tryGetSAMAccountName(domainName, domainUserName, out samAccountName))
                        {
                            continue;
                        }
                        Log("GetForeignGroups", "Using '" + samAccountName + "' in user path.");
                    }
                    else
                    {
                        // Otherwise the account name is taken from UserNameParser.GetUsername
                        // applied to the supplied name.
                        samAccountName = UserNameParser.GetUsername(domainUserName);
                    }

                    var userPath = "WinNT://" + domainName + "/" + samAccountName + ",user";
                    Log("GetForeignGroups", "Using '" + userPath + "' to search for user.");
                    userObject = new DirectoryEntry(userPath);
                    object groups = null;
                    // Groups are enumerated only when the Invoke call succeeded; if it failed, the
                    // domain contributes nothing.
                    if (tryInvokeGroupsOnDirectoryEntry(userObject, domainUserName, domainName, out groups, "GetForeignGroups - Get User Groups"))
                    {
                        // The ADSI Groups call returns a COM collection, which is enumerated
                        // through the non-generic IEnumerable.
                        foreach (object group in (System.Collections.IEnumerable) groups)
                        {
                            DirectoryEntry groupEntry = null;
                            // Each group object is wrapped in a DirectoryEntry only to read its
                            // Name.
                            if (tryGetDirectoryEntry(group, domainUserName, domainName, out groupEntry, "GetForeignGroups - Retrieve Group"))
                            {
                                nonDupeGrps.Add(groupEntry.Name);
                            }

                            // Disposed on each iteration whether or not the wrap succeeded.
                            if (groupEntry != null)
                            {
                                groupEntry.Dispose();
                            }
                        }
                    }
                }
                catch (COMException ex)
                {
                    ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                    Log("GetForeignGroups", "COM Exception Error: " + ex.Message);
                    Log("GetForeignGroups", "COM Exception Error Code: " + string.Format("{0}", ex.ErrorCode));
                    Log("GetForeignGroups", "COM Exception Error finding user '" + domainUserName + "' in domain '" + domainName + "'.");
                }
                catch (Exception ex)
                {
                    // Unlike the COM branch, general errors here are only logged to the sink and
                    // not written to ErrorViewerWriter.
                    Log("GetForeignGroups", "Error: " + ex.Message);
                    Log("GetForeignGroups", "User '" + domainUserName + "' not found in domain '" + domainName + "'.");
                }
                finally
                {
                    // Releases the user entry before the next domain, including after a continue
                    // or an exception.
                    if (userObject != null)
                    {
                        userObject.Dispose();
                    }
                }
            }

            // Empty when no domain produced groups.
            return nonDupeGrps;
        }

        /// <summary>
        /// Exceptions from Domain.GetDomain or the search are not caught here; they reach the
        /// per-domain catch in GetForeignGroups.
        /// </summary>
        private bool tryGetSAMAccountName(string domainName, string domainUserName, out string sAMAccountName)
        {
            sAMAccountName = null;
            var domainObject = Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, domainName));
            var filter = Context.CreateSearchFilter(domainUserName);

            var requestedAttributes = new string[] { "sAMAccountName" };
            Log("tryGetSAMAccountName", "Searching for sAMAccountName of user object using filter: " + filter);
            using (var ds = new DirectorySearcher(domainObject.GetDirectoryEntry(), filter, requestedAttributes))
            {
                var result = ds.FindOne();
                // The null-conditional chain treats a missing result and a missing attribute
                // alike, leaving the name null.
                if (result?.Properties?.Contains("sAMAccountName") == true)
                {
                    sAMAccountName = result.Properties["sAMAccountName"][0].ToString();
                    Log("tryGetSAMAccountName", "Retrieved sAMAccountName '" + sAMAccountName + "'.");
                }

                if (string.IsNullOrWhiteSpace(sAMAccountName))
                {
                    Log("tryGetSAMAccountName", "sAMAccountName not found or is just whitepace.");
                }

                // True only for a non-blank sAMAccountName, so the caller never builds a path from
                // an empty name.
                return !string.IsNullOrWhiteSpace(sAMAccountName);
            }
        }

        /// <summary>
        /// Calls the ADSI Groups method on the user entry; this is also the point where the entry
        /// is first bound, so a missing user surfaces here as an exception.
        /// </summary>
        private bool tryInvokeGroupsOnDirectoryEntry(DirectoryEntry userObject, string domainUserName, string domainName, out object groups, string callingMethod)
        {
            groups = null;
            try
            {
                // Returns true from inside the try; the finally block still runs and logs the
                // outcome.
                groups = userObject.Invoke("Groups", null);
                return true;
            }
            catch (COMException ex)
            {
                Log(callingMethod, "COM Exception Error while retrieving user groups: " + ex.Message);
                Log(callingMethod, "COM Exception Error Code while retrieving user groups: " + string.Format("{0}", ex.ErrorCode));
                Log(callingMethod, "COM Exception Error while retrieving user groups for user '" + domainUserName + "' in domain '" + domainName + "'.");

                groups = null;
                return false;
            }
            catch (Exception ex)
            {
                Log(callingMethod, "Error while retrieving user groups for user: " + ex.Message);
                Log(callingMethod, "Error while retrieving user groups for user '" + domainUserName + "' in domain '" + domainName + "'.");

                groups = null;
                return false;
            }
            finally
            {
                // The catch blocks clear groups, so this log line reports failure whenever an
                // exception occurred.
                if (groups != null)
                {
                    Log(callingMethod, "Found groups for user '" + domainUserName + "' in domain '" + domainName + "'.");
                }
                else
                {
                    Log(callingMethod, "Could not get groups for user '" + domainUserName + "' in domain '" + domainName + "'.");
                }
            }
        }

        /// <summary>
        /// Wraps one element of the Groups collection in a DirectoryEntry; true is returned from
        /// inside the try, and false only after an exception.
        /// </summary>
        private bool tryGetDirectoryEntry(object group, string domainUserName, string domainName, out DirectoryEntry entry, string callingMethod)
        {
            entry = null;
            try
            {
                entry = new DirectoryEntry(group);
                return true;
            }
            catch (COMException ex)
            {
                ErrorViewerWriter.Write(ex, false, null, Microsoft.Extensions.Logging.LogLevel.Error);

                Log(callingMethod, "COM Exception Error while retrieving group: " + ex.Message);
                Log(callingMethod, "COM Exception Error Code while retrieving group: " + string.Format("{0}", ex.ErrorCode));
                Log(callingMethod, "COM Exception Error while retrieving group for user '" + domainUserName + "' in domain '" + domainName + "'.");
            }
            catch (Exception ex)
            {
                Log(callingMethod, "Error while retrieving group: " + ex.Message);
                Log(callingMethod, "Error while retrieving group for user '" + domainUserName + "' in domain '" + domainName + "'.");
            }
            finally
            {
                // Logs the bound group's name on success and a bind failure otherwise, on both
                // return paths.
                if (entry != null)
                {
                    Log(callingMethod, "Found group '" + entry.Name + "' in for user '" + domainUserName + "' in domain '" + domainName + "'.");
                }
                else
                {
                    Log(callingMethod, "Could not bind group for user '" + domainUserName + "' in domain '" + domainName + "'.");
                }
            }

            // Reached only after one of the catch blocks.
            return false;
        }
    }
}
