using System.Collections.Generic;

namespace Meldanix.Core.Authentication.ActiveDirectory.Basic
{
    /// <summary>
    /// Interface encapsulating the determination of the entirety of the Active Directory domain structure.
    /// </summary>
    internal interface IDomainDiscovery
    {
        /// <summary>
        /// Returns paths of LDAP servers representing each of the domains in an Active Directory forest.
        /// </summary>
        /// <returns>LDAP paths of domains.</returns>
        IEnumerable<string> GetDomains();
    }
}
