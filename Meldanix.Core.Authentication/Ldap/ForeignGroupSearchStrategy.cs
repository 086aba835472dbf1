/*
 * Looks up the names of the LDAP groups a user belongs to, with one strategy for each place the
 * user-to-group link can live. Both strategies build the user filter through the context, search
 * under the configured user root, and check the reply with ValidateUserSearchResponse. They then
 * run group searches and add names to one list through GatherGroupNamesFromGroupSearchResponse.
 * UserContainsGroups reads group identifiers off the user entry and makes one group search per
 * identifier. GroupContainsUsers makes a single search for groups whose association attribute
 * holds the user's distinguished name or an alternate attribute value. LdapFilterValue escapes the
 * values placed into these filters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.DirectoryServices.Protocols;

namespace Meldanix.Core.Authentication.Ldap
{
    /// <summary>
    /// Base class for implementing group search strategies, taking the 
    /// context and logging handling out of the subtypes.
    /// </summary>
    internal abstract class GroupSearchStrategy : IForeignGroupSearchStrategy
    {
        /// <summary>
        /// Created once per strategy instance from the class name passed up by each subtype's
        /// constructor.
        /// </summary>
        private ILoggingSink loggingSink;

        protected GroupSearchStrategy(string className)
        {
            this.loggingSink = new ExternalSecurityProfile(className);
        }

        public abstract IEnumerable<string> GetForeignGroups(string username, LdapExecutionContext context);

        protected void Log(string methodName, string message)
        {
            if (this.loggingSink != null)
            {
                this.loggingSink.Log(methodName, message);
            }
        }
    }

    internal abstract class LdapGroupSearchStrategy : GroupSearchStrategy
    {
        protected LdapGroupSearchStrategy(string className) : base(className) { }

        public abstract override IEnumerable<string> GetForeignGroups(string username, LdapExecutionContext context);

        /// <summary>
        /// A null response throws, but zero entries only logs and returns false, so a missing user
        /// ends as an empty group list rather than an error. Callers read Entries[0] only after
        /// this returns true.
        /// </summary>
        protected bool ValidateUserSearchResponse(string userName, SearchResponse userSearchResponse, string settingsName)
        {
            if (userSearchResponse == null)
            {
                throw new LdapGeneralException("Error retrieving user object for user '" + userName + "'" + " from Ldap setting '" + settingsName + "'.");
            }

            if (userSearchResponse.Entries.Count == 0)
            {
                // A informational log message should do. No exception needs to be thrown.
                Log("ValidateUserSearchResponse", "User '" + userName + "' not found in ldap setting '" + settingsName + "'.");
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Appends to the caller's list instead of building a new one, so results from several
        /// group searches add up in one list. groupIdentifier is used only in log text. The
        /// response itself is not null-checked here, so callers check it before calling.
        /// </summary>
        protected void GatherGroupNamesFromGroupSearchResponse(SearchResponse groupSearchResponse, List<string> ldapGroups, string groupNameAttribute, string groupIdentifier)
        {
            if (ldapGroups == null)
            {
                throw new ArgumentNullException("ldapGroups");
            }

            foreach (SearchResultEntry searchEntry in groupSearchResponse.Entries)
            {
                if (searchEntry.Attributes.Contains(groupNameAttribute))
                {
                    // Only the first value of a multi-valued name attribute is kept; an empty
                    // first value is logged and skipped, the same as a missing attribute.
                    string groupName = searchEntry.Attributes[groupNameAttribute][0].ToString();
                    if (groupName.Length <= 0)
                    {
                        Log("GatherGroupNamesFromGroupSearchResponse", "Configured name attribute not available on group object retrieved from Ldap with id: " + groupIdentifier);
                    }
                    else
                    {
                        Log("GatherGroupNamesFromGroupSearchResponse", "Configured name attribute with value '" + groupName + "' found on group object retrieved from Ldap with id: " + groupIdentifier);
                        ldapGroups.Add(groupName);
                    }
                }
                else
                {
                    Log("GatherGroupNamesFromGroupSearchResponse", "Configured name attribute not available on group object retrieved from Ldap with id: " + groupIdentifier);
                }
            }
        }
    }

    /// <summary>
    /// Escapes values that are placed into LDAP search filters.
    /// </summary>
    internal static class LdapFilterValue
    {
        /// <summary>
        /// Each character is mapped on its own, so "a*(b)" becomes "a\2a\28b\29". The backslash is
        /// escaped too, so an input that already contains "\2a" becomes "\5c2a" and keeps its
        /// literal meaning. Null or empty input is returned unchanged, so null stays null.
        /// </summary>
        public static string Escape(object value)
        {
            string text = value?.ToString();
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder builder = new StringBuilder(text.Length);
            foreach (char character in text)
            {
                switch (character)
                {
                    case '\\':
                        builder.Append("\\5c");
                        break;
                    case '*':
                        builder.Append("\\2a");
                        break;
                    case '(':
                        builder.Append("\\28");
                        break;
                    case ')':
                        builder.Append("\\29");
                        break;
                    case '\0':
                        builder.Append("\\00");
                        break;
                    default:
                        builder.Append(character);
                        break;
                }
            }
            return builder.ToString();
        }
    }

    internal sealed class UserContainsGroups : LdapGroupSearchStrategy
    {
        public UserContainsGroups() : base("UserContainsGroups") { }

        public override IEnumerable<string> GetForeignGroups(string username, LdapExecutionContext context)
        {
            List<string> ldapGroups = new List<string>();

            // The user filter comes from the context, not from these settings, so it follows
            // whatever user attribute the context is set up for.
            string filter = context.GenerateFilterForUserName(username);
            Log("GetForeignGroups", "Filter for current user: " + filter);

            LdapServerSettings settings = context.CurrentSettings;

            // Retrieve group information by searching for the user
            SearchRequest userRequest = new SearchRequest(settings.UserSearchRoot, filter, SearchScope.Subtree, 
                new string[] { settings.AssociationAttrib });

            // The request asks only for AssociationAttrib, the attribute on the user entry that
            // holds the group identifiers.
            SearchResponse userSearchResponse = context.SendLdapRequest(userRequest);

            // Both checks run in order, and the second reads Entries[0]; it is reached only after
            // the first has confirmed that at least one entry exists.
            SearchResultEntry userEntry;
            // Retrieved groups by searching for user in ldap
            // Invalid user and no-groups are special cases, dont throw exceptions
            if (!this.ValidateUserSearchResponse(username, userSearchResponse, context.CurrentSettings.SettingsName) ||
                !this.userEntryContainsAttribute(userSearchResponse, settings.AssociationAttrib, username))
            {
                return ldapGroups;
            }
            else
            {
                // If the filter matches several users, only the first entry is used.
                userEntry = userSearchResponse.Entries[0];
            }

            // Every value comes back as a string. For example, two group references on the user
            // give two identifiers and so two group searches.
            object[] groupObjects = userEntry.Attributes[settings.AssociationAttrib].GetValues(typeof(string));
            this.getGroupsUsingGroupIdentifiers(groupObjects, ldapGroups, context);

            return ldapGroups;
        }

        /// <summary>
        /// This makes one LDAP round trip per identifier. A null reply or a reply with no entries
        /// is logged and skipped, so the other groups are still collected in identifier order.
        /// </summary>
        private void getGroupsUsingGroupIdentifiers(object[] groupIdentifiers, List<string> ldapGroups, LdapExecutionContext context)
        {
            foreach (object groupIdentifier in groupIdentifiers)
            {
                Log("getGroupsUsingGroupIdentifiers", string.Format("Attempting to retrieve group name for distinguished user: {0}", groupIdentifier));
                LdapServerSettings settings = context.CurrentSettings;

                SearchRequest groupRequest = this.createGroupSearchRequest(groupIdentifier, settings);

                SearchResponse groupSearchResponse = context.SendLdapRequest(groupRequest);

                if (groupSearchResponse == null || groupSearchResponse.Entries.Count == 0)
                {
                    Log("getGroupsUsingGroupIdentifiers", string.Format("Could not find group object for distinguished user: {0}", groupIdentifier));
                }
                else
                {
                    this.GatherGroupNamesFromGroupSearchResponse(groupSearchResponse, ldapGroups, settings.GroupNameAttrib, groupIdentifier.ToString());
                }
            }
        }

        private SearchRequest createGroupSearchRequest(object groupIdentifier, LdapServerSettings settings)
        {
            SearchRequest groupRequest;
            // In alternate mode the identifier is matched against AssociationValueMatchAttribute
            // under GroupSearchRoot. For example, class "group", match attribute "gidNumber" and
            // value "1001" give "(&(objectClass=group)(gidNumber=1001))".
            if (settings.UseAltAssocValueAttr)
            {
                string filter = string.Format("(&(objectClass={0})({1}={2}))", settings.GroupClassName, 
                    settings.AssociationValueMatchAttribute, LdapFilterValue.Escape(groupIdentifier));
                
                Log("createGroupSearchRequest", "Filter to retrieve group belonging to this user: " + filter);

                groupRequest = new SearchRequest(settings.GroupSearchRoot, filter, SearchScope.Subtree,
                    new string[] { settings.GroupNameAttrib });
            }
            else
            {
                // Otherwise the identifier is used as a distinguished name and read with Base
                // scope. The filter holds only the group class, so an identifier naming a
                // non-group object yields no entry.
                string filter = "(objectClass=" + settings.GroupClassName + ")";
                Log("createGroupSearchRequest", "Filter to retrieve group belonging to this user: " + filter);
                groupRequest = new SearchRequest(groupIdentifier.ToString(), filter, SearchScope.Base,
                    new string[] { settings.GroupNameAttrib });
            }

            return groupRequest;
        }

        private bool userEntryContainsAttribute(SearchResponse userSearchResponse, string attribute, string userName)
        {
            bool toReturn = false;
            if (userSearchResponse.Entries[0].Attributes.Contains(attribute))
            {
                toReturn = true;
            }
            else
            {
                // Info. There may not be any groups associated with this user in ldap
                Log("userEntryContainsAttribute", "user '" + userName + "' does not belong to any Ldap groups.");
            }
            return toReturn;
        }
    }

    internal sealed class GroupContainsUsers : LdapGroupSearchStrategy
    {
        public GroupContainsUsers() : base("GroupContainsUsers") { }

        public override IEnumerable<string> GetForeignGroups(string username, LdapExecutionContext context)
        {
            List<string> ldapGroups = new List<string>();

            string filter = context.GenerateFilterForUserName(username);
            Log("GetForeignGroups", "Filter for current user: " + filter);

            // Retrieve group information by searching for the user
            string[] attribVals = null;
            LdapServerSettings settings = context.CurrentSettings;
            // With attribVals left null, the request names no attributes. Only alternate mode
            // needs a specific value from the user entry, because the distinguished name comes
            // with every entry.
            if (settings.UseAltAssocValueAttr)
            {
                attribVals = new string[] { settings.AssociationValueMatchAttribute };
            }

            SearchRequest userRequest = new SearchRequest(settings.UserSearchRoot, filter, SearchScope.Subtree, attribVals);

            SearchResponse userSearchResponse = context.SendLdapRequest(userRequest);

            if (!this.ValidateUserSearchResponse(username, userSearchResponse, settings.SettingsName))
            {
                // A user not found gives an empty list; a null response has already thrown inside
                // ValidateUserSearchResponse.
                return ldapGroups;
            }

            string matchValue;

            SearchRequest groupRequest = this.createGroupSearchRequest(username, userSearchResponse, settings, 
                out matchValue);

            // One search returns every group that links to the user, unlike UserContainsGroups,
            // which searches once per group.
            SearchResponse groupSearchResponse = context.SendLdapRequest(groupRequest);

            if (groupSearchResponse == null || groupSearchResponse.Entries.Count == 0)
            {
                Log("GetForeignGroups", "user '" + username + "' found in ldap setting '" + settings.SettingsName + " but does not belong to any groups in it.");
                return ldapGroups;
            }

            // matchValue is passed only so the log lines can name the value that was matched.
            this.GatherGroupNamesFromGroupSearchResponse(groupSearchResponse, ldapGroups, settings.GroupNameAttrib, matchValue);
            return ldapGroups;
        }

        /// <summary>
        /// matchValue is the first value of AssociationValueMatchAttribute in alternate mode, and
        /// otherwise the user's distinguished name. A user missing the alternate attribute throws
        /// LdapGeneralException, while a user with no groups returns an empty list.
        /// </summary>
        private SearchRequest createGroupSearchRequest(string userName, SearchResponse userSearchResponse, LdapServerSettings server, out string matchValue)
        {
            matchValue = null;
            if (server.UseAltAssocValueAttr)
            {
                if (userSearchResponse.Entries[0].Attributes.Contains(server.AssociationValueMatchAttribute))
                {
                    matchValue = userSearchResponse.Entries[0].Attributes[server.AssociationValueMatchAttribute][0].ToString();
                }
                else
                {
                    throw new LdapGeneralException("Could not find attribute '" + server.AssociationValueMatchAttribute + "'" + " for user '" + userName + "'" + " from Ldap setting '" + server.SettingsName + "'.");
                }
            }
            else
            {
                matchValue = userSearchResponse.Entries[0].DistinguishedName;
            }

            // The match value is escaped but the class and attribute names are not. For example,
            // "cn=J(r),ou=x" is inserted as "cn=J\28r\29,ou=x" in
            // "(&(objectClass=groupOfNames)(member=cn=J\28r\29,ou=x))".
            string filter = "(&(objectClass=" + server.GroupClassName + ")(" + server.AssociationAttrib + "=" + LdapFilterValue.Escape(matchValue) + "))";
            Log("createGroupSearchRequest", "Filter for retrieving groups containing the current user: " + filter);
            // The search covers the subtree under GroupSearchRoot and asks only for the group name
            // attribute that GatherGroupNamesFromGroupSearchResponse reads.
            return new SearchRequest(server.GroupSearchRoot, filter, SearchScope.Subtree, new string[] { server.GroupNameAttrib });
        }
    }
}
