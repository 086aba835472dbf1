using System.Configuration;

namespace Meldanix.Authentication.Configuration
{
	/// <summary>
	/// A settings object for backend web services validating JWT tokens
	/// using an introspection endpoint.
	/// </summary>
	public class AccessTokenValidationElement : ConfigurationElement, IAccessTokenValidationSettings
	{
		private const string idp = "idp";

		/// <summary>
		/// The OP whose endpoint to use for validating incoming JWTs.
		/// This can be the name of any authentication provider in the
		/// application's AuthN service client configuration, which can
		/// then be changed once without modifying every service as
		/// long as they all use the same backing identity provider.
		/// </summary>
		[ConfigurationProperty(idp, DefaultValue = "", IsRequired = false)]
		public string IdP
		{
			// Empty by default; the provider name is resolved against the AuthN client
			// configuration.
			get { return (string)this[idp]; }
			set { this[idp] = value; }
		}

		/// <summary>
		/// A token passes when it carries at least one of the listed audiences.
		/// </summary>
		private const string audience = "audience";
		/// <summary>
		/// The audiences from the client application that will use the access tokens.
		/// A token must have one or more of the audiences within it to be validated.
		/// </summary>
		[ConfigurationProperty(audience, DefaultValue = "", IsRequired = false)]
		public string Audience
		{
			get { return (string)this[audience]; }
			set { this[audience] = value; }
		}

		private const string nameClaimType = "nameClaimType";
		/// <summary>
		/// The JSON Web Token claim to use for the identity.
		/// </summary>
		[ConfigurationProperty(nameClaimType, DefaultValue = "username", IsRequired = false)]
		public string NameClaimType
		{
			// Defaults to the "username" claim when not configured.
			get { return (string)this[nameClaimType]; }
			set { this[nameClaimType] = value; }
		}

		private const string apiName = "apiName";
		/// <summary>
		/// A client ID for this service to use when presenting the
		/// access token to an introspect endpoint.
		/// </summary>
		[ConfigurationProperty(apiName, DefaultValue = "", IsRequired = false)]
		public string ApiName
		{
			get { return (string)this[apiName]; }
			set { this[apiName] = value; }
		}

		private const string apiSecret = "apiSecret";
		/// <summary>
		/// A client secret for this service to use when presenting the
		/// access token to an introspect endpoint.
		/// </summary>
		[ConfigurationProperty(apiSecret, DefaultValue = "", IsRequired = false)]
		public string ApiSecret
		{
			get { return (string)this[apiSecret]; }
			set { this[apiSecret] = value; }
		}
	}
}
