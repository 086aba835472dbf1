#pragma warning disable CA1506

using System;
using System.Runtime.Serialization;
using Meldanix.Authentication.Configuration;

namespace Meldanix.Authentication.DataContracts
{
	/// <summary>
	/// This class encapsulates the details of an authentication provider.
	/// </summary>
	[DataContract]
	public class AuthenticationProviderDetails : IAuthenticationProvider
	{
		/// <summary>
		/// The name of the authentication provider this object pertains to.
		/// </summary>
		[DataMember]
		public string Name { get; private set; }

		/// <summary>
		/// The authentication method of the authentication provider this object pertains to.
		/// </summary>
		[DataMember]
		public AuthenticationMethod Method { get; private set; }

		/// <summary>
		/// Like the other members, this is copied from the source provider by the copying
		/// constructor.
		/// </summary>
		[DataMember]
		public bool StripDomainFromUsername { get; set; }

		/// <summary>
		/// Detemines if the provider is syncs users and groups.
		/// Matches `userGroups` in <see cref="IAuthenticationProvider"/>.
		/// </summary>
		[DataMember]
		public UserGroupSyncMethod UserGroupSyncMethod { get; set; }

		/// <summary>
		/// The method of how the user name retrieved from the provider is used
		/// to create and modify users and groups in the OnBase database.
		/// Matches `autoUserCreate` in <see cref="IAuthenticationProvider"/>.
		/// </summary>
		[DataMember]
		public DirectoryServiceAttribute DirectoryServiceAttribute { get; set; }

		/// <summary>
		/// Only applies if DirectoryServiceAttribute is set to CustomDirectoryServiceAttribute.
		/// </summary>
		[DataMember]
		public string CustomDirectoryServiceAttribute { get; set; }

		/// <summary>
		/// Type of the claim that contains the user's name.
		/// </summary>
		[DataMember]
		public string UserNameClaimType { get; set; }

		/// <summary>
		/// Type of the claim that contains the user's role.
		/// </summary>
		[DataMember]
		public string RoleClaimType { get; set; }

		/// <summary>
		/// Type of the claim that contains the user's email address.
		/// </summary>
		[DataMember]
		public string EmailClaimType { get; set; }

		/// <summary>
		/// Type of the claim that contains the user's real name.
		/// </summary>
		[DataMember]
		public string RealNameClaimType { get; set; }

		/// <summary>
		/// Gets the domain to use for administrative lookups initiated with this authentication provider.
		/// This may be a fully qualified domain name, an address, a c=US&o=National Govt style DN, or any thing else
		/// that the registered identity provider library can use to create a System.DirectoryServices.DirectoryEntry.
		/// </summary>
		[DataMember]
		public string DomainOverride { get; set; }

		/// <summary>
		/// This method exists for the purposes of serialization/deserialization.  It doesn't make much sense to call manually.
		/// The object resulting from calling this method is in an invalid state.
		/// </summary>
		public AuthenticationProviderDetails()
		{
			// These defaults are the standard WS-Federation claim types, plus a product-specific
			// one for the real name.
			Name = null;
			Method = AuthenticationMethod.Unknown;
			StripDomainFromUsername = false;
			UserGroupSyncMethod = UserGroupSyncMethod.None;
			DirectoryServiceAttribute = DirectoryServiceAttribute.Default;
			CustomDirectoryServiceAttribute = string.Empty;
			DomainOverride = string.Empty;
			UserNameClaimType = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";
			RoleClaimType = "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";
			EmailClaimType = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";
			RealNameClaimType = "urn:meldanix:claimtypes:realname";
		}

		/// <summary>
		/// Creates an instance and initializes its properties from an existing authentication provider.
		/// </summary>
		/// <param name="provider">
		/// This method assumes the caller has set all values in the argument appropriately for their usage.
		/// </param>
		public AuthenticationProviderDetails(IAuthenticationProvider provider)
		{
			// Values are copied, not referenced, so the object serializes without holding the
			// provider itself.
			Name = provider.Name;
			Method = provider.Method;
			StripDomainFromUsername = provider.StripDomainFromUsername;
			UserGroupSyncMethod = provider.UserGroupSyncMethod;
			DirectoryServiceAttribute = provider.DirectoryServiceAttribute;
			CustomDirectoryServiceAttribute = provider.CustomDirectoryServiceAttribute;
			UserNameClaimType = provider.UserNameClaimType;
			RoleClaimType = provider.RoleClaimType;
			EmailClaimType = provider.EmailClaimType;
			RealNameClaimType = provider.RealNameClaimType;
			DomainOverride = provider.DomainOverride;
		}
	}
}
