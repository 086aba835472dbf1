/*
 * Decides whether a resolved Active Directory user belongs to one group, directly or through
 * nested groups. Resolve binds to the group by SID through its ADDomain; IsMember then resets a
 * per-thread set of visited group GUIDs and runs recursiveSearch, which asks ADSI about direct
 * membership, compares member SIDs and recurses into member groups. Foreign security principals
 * that name groups in other domains are followed when the domain enables it, by looking up their
 * SID and rebinding in the owning domain through the same ADDomain bind method. A match unwinds by
 * throwing FoundMatchException, which the catch at each level turns into true.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace Meldanix.Core.Authentication.ActiveDirectory.Enhanced
{
    internal class ADGroup
    {
        private static ILoggingSink loggingSink = new ExternalSecurityProfile("Authentication.ActiveDirectory.Enhanced.ADGroup", "");
        private DirectoryEntry groupDirectoryEntry;
        /// <summary>
        /// Supplies the bind method and the ResolveFSPs switch for every group reached in the
        /// search, including groups in foreign domains.
        /// </summary>
        private ADDomain domain;
        /// <summary>
        /// One set per thread, so IsMember calls on different threads don't share it; it is
        /// replaced at the start of each IsMember call and filled by recursiveSearch.
        /// </summary>
        [ThreadStatic]
        private static HashSet<Guid> visitedGroups;

        private void log(string method, string message)
        {
            loggingSink.Log(method, message);
        }

        /// <summary>
        /// Used purely as a control-flow signal: it carries no data and is caught inside
        /// recursiveSearch.
        /// </summary>
        public class FoundMatchException : ApplicationException
        {
            public FoundMatchException() { }
        }

        /// <summary>
        /// Depth-first search; errors at any level are logged and treated as not a member. Groups
        /// already visited in the current search are skipped.
        /// </summary>
        private bool recursiveSearch(DirectoryEntry grp, ADUser user)
        {
            bool isMember = false;

            try
            {
                // Add returns false for a GUID already seen, which stops cycles of mutually nested
                // groups and skips a group reached by a second path; e.g. if A contains B and C
                // and both contain D, D is searched once.
                if (!visitedGroups.Add(grp.Guid))
                {
                    return false;
                }
                // The ADSI group interface provides IsMember and Members, which DirectoryEntry
                // does not expose directly.
                ActiveDs.IADsGroup curGroup = (ActiveDs.IADsGroup)grp.NativeObject;

                log("recursiveSearch", "Checking group " + curGroup.Name + " for user " + user.DistinguishedName);

                bool immediateMember = false;

                try
                {
                    immediateMember = curGroup.IsMember("LDAP://" + user.DistinguishedName);
                    log("recursiveSearch", "IADsGroup.IsMember returned " + immediateMember.ToString());
                }
                catch (Exception e)
                {
                    log("recursiveSearch", "IADsGroup.IsMember threw an exception.  Assuming user is not an immediate member of the group. Error: " + e.Message);
                    Meldanix.Logging.ErrorViewerWriter.Write(e);
                }

                if (immediateMember)
                {
                    log("recursiveSearch", "IADsGroup.IsMember returned true");
                    // Throwing skips the member scan and the nested recursion; the catch at the
                    // end of this method turns it into true for this level.
                    throw new FoundMatchException();
                }

                log("recursiveSearch", "Retrieving nested group members");
                //get the list of nested groups
                ActiveDs.IADsMembers grpMembers = curGroup.Members();

                // Two filtered passes over the same member collection, groups first and then
                // foreign security principals; user objects are not enumerated, so direct user
                // membership depends on IsMember above.
                string[] memberTypes = { "group", "foreignSecurityPrincipal" };
                log("recursiveSearch", "Checking nested groups");

                // Filled across both passes and searched only after both finish, so every direct
                // member of this group is compared with the user SID before any recursion starts.
                List<DirectoryEntry> nestedGroups = new List<DirectoryEntry>();

                foreach (string type in memberTypes)
                {
                    grpMembers.Filter = new object[] { type };
                    foreach (System.Object member in grpMembers)
                    {
                        DirectoryEntry curMemberEntry = new DirectoryEntry(member);
                        // Takes the first objectSID value as the binary SID; an entry without one
                        // throws, and the outer catch then reports this group as not containing
                        // the user.
                        byte[] memberSID = (byte[])curMemberEntry.Properties["objectSID"][0];
                        SecurityIdentifier secId = new SecurityIdentifier(memberSID, 0);

                        // A foreign security principal carrying the user's own SID matches here
                        // too, because the SID is compared before the class name is checked.
                        if (secId.Equals(user.SID))
                        {
                            log("recursiveSearch", "Group contains SID for user");
                            curMemberEntry.Dispose();
                            throw new FoundMatchException();
                        }
                        //it's a direct member, but not the user we are searching for.
                        else if (curMemberEntry.SchemaClassName == "group")
                        {
                            // Kept open until recursion ends; one of the loops below disposes it.
                            nestedGroups.Add(curMemberEntry);
                        }
                        else if (curMemberEntry.SchemaClassName == "foreignSecurityPrincipal")
                        {
                            // Foreign principals are looked up only when the domain's ResolveFSPs
                            // flag is set; otherwise they are logged and dropped.
                            if (domain.ResolveFSPs)
                            {
                                resolveFSPs(memberSID, secId, nestedGroups);
                            }
                            else
                            {
                                log("recursiveSearch", "Ignoring FSP " + secId.ToString());
                            }
                        }
                        else
                        {
                            curMemberEntry.Dispose();
                        }
                    }
                }

                // Depth-first: each nested group, with everything nested under it, is searched
                // before its next sibling.
                foreach (DirectoryEntry nestedEntry in nestedGroups)
                {
                    log("recursiveSearch", "Recursing into nested group " + nestedEntry.Name);
                    // A true result from any deeper level is passed upward by disposing this
                    // level's nested entries and throwing again here.
                    if (recursiveSearch(nestedEntry, user))
                    {
                        foreach (DirectoryEntry group in nestedGroups)
                        {
                            group.Dispose();
                        }
                        throw new FoundMatchException();
                    }
                }

                foreach (DirectoryEntry group in nestedGroups)
                {
                    group.Dispose();
                }
            }
            catch (FoundMatchException)
            {
                // Reached from a match at this level or from a rethrow after a nested match.
                isMember = true;
            }
            catch (Exception e)
            {
                log("recursiveSearch", "Unexpected exception.  Assuming user is not a member of the group. Error: " + e.Message);
                Meldanix.Logging.ErrorViewerWriter.Write(e);
            }

            log("recursiveSearch", "Returning " + (isMember ? "true" : "false"));
            return isMember;
        }

        /// <summary>
        /// Adds to nestedGroups only when the SID resolves to SidTypeGroup and the owning domain
        /// can be bound; aliases, well-known groups, users and failed lookups add nothing and raise
        /// nothing.
        /// </summary>
        private void resolveFSPs(byte[] memberSID, SecurityIdentifier secId, List<DirectoryEntry> nestedGroups)
        {
            log("resolveFSPs", "Checking FSP to determine if it references a foreign group");

            // Buffers hold 255 characters; a longer account or domain name makes LookupAccountSid
            // return false, and the principal is skipped.
            uint cchName = 255;
            StringBuilder name = new StringBuilder((int)cchName);

            uint cchReferencedDomainName = 255;
            StringBuilder referencedDomainName = new StringBuilder((int)cchReferencedDomainName);
            SID_NAME_USE sidUse;
            // A null system name asks the local computer to resolve the SID, which can reach
            // trusted domains; referencedDomainName receives the name of the domain that owns the
            // SID.
            if (LookupAccountSid(null, memberSID, name, ref cchName, referencedDomainName, ref cchReferencedDomainName, out sidUse))
            {
                if (sidUse == SID_NAME_USE.SidTypeGroup)
                {
                    log("resolveFSPs", string.Format("FSP refers to a group.  Attempting to resolve FSP in foreign domain {0}", referencedDomainName));
                    string fspBindStr = "LDAP://" + referencedDomainName.ToString() + "/<SID=" + secId.ToString() + ">";
                    DirectoryEntry fspEntry = domain.GetBoundDirectoryEntry(fspBindStr);
                    if (fspEntry != null)
                    {
                        log("resolveFSPs", "Resolved FSP by SID");
                        // The entry searched next is the DN-bound one when rebinding works,
                        // otherwise the SID-bound one.
                        fspEntry = tryResolveByDistinguishedName(fspEntry, referencedDomainName.ToString());
                        nestedGroups.Add(fspEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Never returns null: the SID-bound entry comes back unchanged when distinguishedName is
        /// missing or the DN bind fails.
        /// </summary>
        private DirectoryEntry tryResolveByDistinguishedName(DirectoryEntry sIdBoundDE, string referencedDomainName)
        {
            DirectoryEntry ret = sIdBoundDE;
            // Loads only distinguishedName into the property cache so the check below can see it.
            sIdBoundDE.RefreshCache(new string[] { "distinguishedName" });
            if (sIdBoundDE.Properties.Contains("distinguishedName"))
            {
                string distName = sIdBoundDE.Properties["distinguishedName"][0].ToString();
                // A forward slash separates server from DN in an ADSI path, so one inside the DN
                // is escaped: "CN=A/B,DC=x" becomes "CN=A\/B,DC=x".
                string escDN = distName.Replace("/", "\\/");
                if (!string.Equals(escDN, distName, StringComparison.Ordinal))
                {
                    log("tryResolveByDistinguishedName", "Escaped distinguished name: '" + escDN + "'");
                }

                log("tryResolveByDistinguishedName", "Retrieved distinguished name of group '" + escDN + "'");
                log("tryResolveByDistinguishedName", "Re-binding to object using distinguished name");

                // Uses the foreign domain name as the server part, the same as the SID bind.
                string ddnStr = "LDAP://" + referencedDomainName + "/" + escDN;
                DirectoryEntry ddnEntry = domain.GetBoundDirectoryEntry(ddnStr);
                if (ddnEntry != null)
                {
                    log("tryResolveByDistinguishedName", "Bind succeeded");
                    ret = ddnEntry;
                }
                else
                {
                    log("tryResolveByDistinguishedName", "Bind failed.  Using SID-bound object instead.");
                }
            }
            return ret;
        }

        #region private enums and structs
        /// <summary>
        /// Values start at 1 to line up with the Win32 SID_NAME_USE numbering that LookupAccountSid
        /// writes into peUse.
        /// </summary>
        private enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }
        #endregion

        /// <summary>
        /// CharSet.Auto selects the Unicode entry point on current Windows, matching the
        /// StringBuilder buffers; the cch arguments are in/out character counts that the call
        /// updates.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern bool LookupAccountSid(
            string lpSystemName,
            [MarshalAs(UnmanagedType.LPArray)] byte[] Sid,
            StringBuilder lpName,
            ref uint cchName,
            StringBuilder ReferencedDomainName,
            ref uint cchReferencedDomainName,
            out SID_NAME_USE peUse);

        /// <summary>
        /// Private, so groups are created only through Resolve.
        /// </summary>
        private ADGroup()
        {
        }

        /// <summary>
        /// Returns null when domain is null or the bind by SID fails.
        /// </summary>
        public static ADGroup Resolve(ADDomain domain, SecPrincipal principal)
        {
            ADGroup group = null;

            if (domain != null)
            {
                group = new ADGroup();
                if (!group.initialize(domain, principal))
                {
                    loggingSink.Log("Resolve", "Failed to bind to '" + principal.Name + "'");
                    group = null;
                }
            }
            loggingSink.Log("Resolve", "Successful bind to AD group.");
            return group;
        }

        private bool IsValid
        {
            get { return groupDirectoryEntry != null; }
        }

        private bool initialize(ADDomain domain, SecPrincipal principal)
        {
            this.domain = domain;
            string groupBinding = "LDAP://" + domain.Name + "/" + "<SID=" + principal.SID + ">";
            groupDirectoryEntry = domain.GetBoundDirectoryEntry(groupBinding);
            return groupDirectoryEntry != null;
        }

        public bool IsMember(ADUser user)
        {
            bool isMember = false;
            // Both sides must already be bound; otherwise the result is false without touching the
            // directory.
            if (IsValid && user.IsValid)
            {
                // A fresh set for each call, so groups visited by an earlier check on this thread
                // are searched again.
                visitedGroups = new HashSet<Guid>();
                isMember = recursiveSearch(groupDirectoryEntry, user);
            }
            return isMember;
        }
    }
}
