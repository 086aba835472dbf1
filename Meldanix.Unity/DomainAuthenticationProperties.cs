using System;
using Meldanix.Unity.Services;
using Meldanix.Unity.Util;

#pragma warning disable 1591

namespace Meldanix.Unity
{
	/// <summary>
	/// Use the DomainAuthenticationProperties class to specify for which user to authenticate a Session based
	/// on the Domain, Username, and Password strings provided.
	/// </summary>
	public class DomainAuthenticationProperties : AuthenticationProperties
	{
		/// <summary>
		/// Get or sets the domain the authenticated user is a member of
		/// </summary>
		public string Domain { get; set; }

		/// <summary>
		/// Get or sets the user's password for establishing the Session
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// Gets or sets the user's username to authenticate
		/// </summary>
		public string Username { get; set; }

		internal DomainAuthenticationProperties( string url, string datasource ) :
			base( url, datasource ) { }

		/// <summary>
		/// Datasource must be non-empty before connecting. Domain, Username and Password are not
		/// checked here; they go to ConnectNT as they are.
		/// </summary>
		internal override IApplicationOptions ConnectAndGetIntegrationApplicationOptions( IConnectServiceAccess connectServiceAccess )
		{
			if ( string.IsNullOrEmpty( Datasource ) )
				throw new InvalidOperationException(
					"Cannot Connect with DomainAuthenticationProperties when Datasource is null or empty." );

			return connectServiceAccess.ConnectNT( this );
		}
	}
}
