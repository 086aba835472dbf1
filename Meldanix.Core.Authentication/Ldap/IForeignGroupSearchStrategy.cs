using System.Collections.Generic;

namespace Meldanix.Core.Authentication.Ldap
{
    /// <summary>
    /// Interface encapsulating the search for an Active Directory user's groups in foreign domains.
    /// </summary>
    internal interface IForeignGroupSearchStrategy
    {
        /// <summary>
        /// Given a set of domains, determine the set of groups of which the user is a member in the list of foreign
        /// domains.
        /// </summary>
        /// <param name="username">User name to search for in the foreign domains.</param>
        /// <param name="context">An <see cref="LdapExecutionContext"/> which represents the context of the initial domain querying occured in.</param>
        /// <returns>Set of foreign groups to which the user belongs.</returns>
        IEnumerable<string> GetForeignGroups(string username, LdapExecutionContext context);
    }
}
