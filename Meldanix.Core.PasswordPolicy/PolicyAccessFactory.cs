/*
 * Creates a new PolicyAccess bound to the given data source name on every call, keeping no state
 * between calls.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    /// <summary>
    /// PolicyAccessFactory Class
    /// </summary>
    class PolicyAccessFactory : IPolicyAccessFactory
    {
        public IPolicyAccess Create( String dataSource )
        {
            return new PolicyAccess( dataSource );
        }
    }
}
