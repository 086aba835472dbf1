using System.Collections.Generic;

namespace Meldanix.Core.Authentication.ActiveDirectory.Basic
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
        /// <param name="domainUserName">User name to search for in the foreign domains.</param>
        /// <param name="domains">Set of domains which represent the foreign domains to search.</param>
        /// <returns>Set of foreign groups to which the user belongs.</returns>
        IEnumerable<string> GetForeignGroups(string domainUserName, IEnumerable<string> domains);
    }
}
