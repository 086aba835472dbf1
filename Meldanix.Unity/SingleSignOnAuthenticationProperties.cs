/*
 * Connects through single sign-on by passing these properties and the domain part of the current
 * Windows account name to the connect service.
 */
using System;
using System.Linq;
using Meldanix.Types;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    public class SingleSignOnAuthenticationProperties : AuthenticationProperties
    {
        internal SingleSignOnAuthenticationProperties( string url, string datasource ) : base( url, datasource )
        {
        }

        internal override IApplicationOptions ConnectAndGetIntegrationApplicationOptions(
            IConnectServiceAccess connectServiceAccess )
        {
            // Datasource is checked before the identity lookup or any service call.
            if ( String.IsNullOrEmpty( Datasource ) ) throw new InvalidOperationException( "Cannot Connect with SingleSignOnAuthenticationProperties when Datasource is null or empty." );

            string domainName;
            using ( var identity = System.Security.Principal.WindowsIdentity.GetCurrent() )
            {
                domainName = ( identity.Name ?? String.Empty ).Split( '\\' ).FirstOrDefault();
            }

            return connectServiceAccess.ConnectSSO( this, domainName );
        }
    }
}
