using System;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices.Protocols;
using System.Configuration.Assemblies;
using System.Security.Policy;
using System.Security.Permissions;

using Meldanix.Common;
using Meldanix.Authentication;
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication.AutoLogon
{
    /// <summary>
    /// Supporting classes used in AutoLogon implementations.
    /// </summary>
    internal static class Support
    {
        private static ILoggingSink sink = new ExternalSecurityProfile("AutoLogon");
        /// <summary>
        /// Retrieves an ADDomain object associated with the input domain name.
        /// </summary>
        /// <param name="domainName">Name of the requested domain.</param>
        /// <returns>Returns a configured ADDomain object if the requested domain is reachable.</returns>
        public static Domain GetDomainObject(string domainName)
        {
            Domain domain = null;
            try
            {
                sink.Log("GetDomainObject", "Verifying that we can reach domain '" + domainName + "'.");
                DirectoryContext context = new DirectoryContext(DirectoryContextType.Domain, domainName);
                domain = Domain.GetDomain(context);
            }
            catch (Exception e)
            {
                sink.Log("GetDomainObject", "Error: " + e.Message);
                // Don't throw an exception here.  Instead, just mark this as a missing LDAP domain and
                // ignore any checks or attempts to use it in the future.
                sink.Log("GetDomainObject", "Domain '" + domainName + "' could not be reached.");
            }
            return domain;
        }
    }
}
