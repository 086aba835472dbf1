using System.Configuration;
using Meldanix.Authentication.Configuration;
using Meldanix.Authentication.Configuration.Polymorphic;

namespace Meldanix.Authentication.Providers.WsFederation
{
	/// <summary>
	/// An authentication provider similar to <see cref="AdAuthenticationProvider"/> models authentication against active directory but instead of using DNS to find the domain controller WsFederationProvider expects a URL that returns a signed metadata document which contains a URI to the STS endpoint.
	/// This relies on the Security Token Service behind WS-Federation to authenticate users.
	/// </summary>
	[TypeKey("builtin:wsfed")]
	public sealed class WsFederationProviderElement : AuthenticationProviderElementBase, IWsFederationProviderConfiguration
	{
		/// <summary>
		/// The method is fixed at construction so configuration cannot select a different method
		/// for this element type.
		/// </summary>
		public WsFederationProviderElement()
		{
			Method = AuthenticationMethod.WsFederation;
		}

		private const string metadata = "metadata";

		/// <summary>
		/// Gets the location where the metadata for the IP-STS can be found.
		/// </summary>
		[ConfigurationProperty(metadata)]
		public UrlElement Metadata
		{
			get
			{
				return (UrlElement)base[metadata];
			}
		}

		/// <summary>
		/// Explicit implementation exposes the same UrlElement through the interface type without a
		/// second configuration lookup.
		/// </summary>
		IUrlLocator IWsFederationProviderConfiguration.Metadata
		{
			get
			{
				return Metadata;
			}
		}

		private const string realm = "realm";

		/// <summary>
		/// Gets the realm for the Federation Provider and Service Providers.
		/// </summary>
		[ConfigurationProperty(realm)]
		public UrlElement Realm
		{
			get
			{
				return (UrlElement)base[realm];
			}
		}

		/// <summary>
		/// Same pattern as Metadata: the interface sees the configuration element as an
		/// IUrlLocator.
		/// </summary>
		IUrlLocator IWsFederationProviderConfiguration.Realm
		{
			get
			{
				return Realm;
			}
		}
	}
}
