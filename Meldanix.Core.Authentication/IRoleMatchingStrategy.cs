using System.Collections.Generic;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// Maps external role identifiers to OnBase user groups for a given data source.
    /// MatchedUserGroups and AllUserGroups are read after MatchRoleIdentifiersToOnBaseGroups, so
    /// the call order matters.
    /// </summary>
    public interface IRoleMatchingStrategy
    {
        /// <summary>
        ///	For each of the relevant role identifiers, pull out the matching <see cref="Meldanix.UserGroup"/> from OnBase.
        /// </summary>
        /// <param name="datasource">The data source which will be associated with the login.</param>
        /// <param name="roleIdentifiers">The role identifiers to match to OnBase user groups.</param>
        void MatchRoleIdentifiersToOnBaseGroups(string datasource, IEnumerable<string> roleIdentifiers);

        /// <summary>
        ///	User groups which have been	matched from role identifiers.
        /// </summary>
        UserGroupList MatchedUserGroups
        { 
            // Holds only the groups that matched an identifier passed to
            // MatchRoleIdentifiersToOnBaseGroups.
            get;
        }

        /// <summary>
        /// 	All user groups encountered by logging in.
        /// </summary>
        UserGroupList AllUserGroups
        {
            // Can hold more groups than MatchedUserGroups, since it covers every group encountered
            // during login.
            get;
        }
    }
}
