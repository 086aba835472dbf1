using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Meldanix.Authentication.Configuration;

namespace Meldanix.Authentication.Providers.X509
{
	/// <summary>
	/// A base authentication provider that supports X509 certificates. </p>
	/// The certificate is expected to be in <see cref="Keys.Certificate"/>.
	/// </summary>
	/// <typeparam name="T">Specific configuration element to use</typeparam>
	public abstract class X509AuthenticationProvider<T> : AuthenticationProviderBase<T>
		where T : ICertificateAuthenticationProviderConfiguration
	{
		/// <summary>
		/// Keys for the collection of parameters that <see cref="IImpersonationProvider"/> implementations take.
		/// </summary>
		public static class Keys
		{
			/// <summary>
			/// Key for the certificate that will be authenticated.  This is expected to be an instance of <see cref="X509Certificate2"/> and not null.
			/// </summary>
			public const string Certificate = "Certificate";
			/// <summary>
			/// Key for the authentication mechanism (e.g. CAC, PIV, etc) that is being used to authenticate.  This expected to a string and is optional.  If it is not present the configuration of the instance will be used.
			/// </summary>
			public const string AuthType = "AuthType";
		}

		/// <summary>
		/// Constructor that takes the provider configuration.
		/// </summary>
		/// <param name="configuration">The configuration element for the provider.</param>
		protected X509AuthenticationProvider(T configuration) : base(configuration)
		{
		}

		/// <summary>
		/// Validates that the caller provided the correct parameters for authentication.  If <see cref="AuthenticateUserAsync"/> is overridden or the PerformAuthenticationAsync method is not called, this method is not used.
		/// </summary>
		/// <param name="parameters">Parameters passed into #AuthenticateUserAsync.  This collection should have a value associated with the key <see cref="Keys.Certificate"/>.</param>
		/// <returns>True if the provided parameters are sufficient for authentication, false otherwise.</returns>
		protected override bool ValidateParameters(Dictionary<string, object> parameters)
		{
			// Absence of the certificate key is a plain failure; indexing the dictionary directly
			// would throw KeyNotFoundException instead.
			if (!parameters.ContainsKey(Keys.Certificate))
			{
				return false;
			}

			// The "as" cast turns a value of any other type into null, so a wrong type fails the
			// same way as a missing one.
			X509Certificate2 cert = parameters[Keys.Certificate] as X509Certificate2;
			if (cert == null)
			{
				return false;
			}

			// Validation runs only after the type check, so the validator and Verify always
			// receive a non-null certificate.
			if (!tryValidateCertificate(cert))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Authenticates the user based on the passed in set of parameters.
		/// </summary>
		/// <param name="parameters">Optional collection of name-value pairs that can be used as hints by the provider.  It is possible that no parameters need to be passed to extract the identity.</param>
		/// <returns>The authenticated identity.</returns>
		protected override ClaimsIdentity AuthenticateUser(Dictionary<string, object> parameters)
		{
			// This indexer throws if the key is absent; the method relies on ValidateParameters
			// having run first when called through the normal flow.
			X509Certificate2 cert = parameters[Keys.Certificate] as X509Certificate2;
			if (cert == null)
			{
				Trace.WriteLine($"{nameof(X509AuthenticationProvider<T>)}.{nameof(AuthenticateUser)} Certificate cannot be null.");
				return null;
			}

			string authType = getAuthenticationType(parameters);
			string userName = null;
			// A configured test user name replaces whatever the certificate holds, so every valid
			// certificate signs in as that one user.
			if (!string.IsNullOrWhiteSpace(Configuration.TestUserName))
			{
				userName = Configuration.TestUserName;
			}
			else
			{
				userName = GetUserName(cert);
			}


			// GetUserName may return null when the configured identifier is not found or is
			// ambiguous; no identity is issued then.
			if (string.IsNullOrEmpty(userName))
			{
				Trace.WriteLine($"{nameof(X509AuthenticationProvider<T>)}.{nameof(AuthenticateUser)} User name cannot be null.");
				return null;
			}

			ClaimsIdentity ident = CreateBasicIdentity(userName, authType);
			// The issuer claim records which CA issued the certificate, with Configuration.Name as
			// the claim issuer.
			ident.AddClaim(new Claim("http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider", cert.Issuer, "http://www.w3.org/2001/XMLSchema#string", Configuration.Name));
			Trace.WriteLine($"{nameof(X509AuthenticationProvider<T>)}.Authenticate returned identity: {ident.Name}.");

			return ident;
		}

		/// <summary>
		/// Validates the certificate.
		/// </summary>
		/// <param name="cert">The certificate.</param>
		/// <returns>`false` if the certificate is invalid, otherwise `true`.</returns>
		private bool tryValidateCertificate(X509Certificate2 cert)
		{
			try
			{
				// A configured validator replaces the default chain check entirely; cert.Verify is
				// used only when none is set.
				if (Configuration.Validator != null)
				{
					Configuration.Validator.Validate(cert);
				}
				else
				{
					cert.Verify();
				}
			}
			catch (Exception e)
			{
				// Any exception, including one from a custom validator, is treated as an invalid
				// certificate rather than propagated.
				Trace.WriteLine($"{nameof(X509AuthenticationProvider<T>)}.{nameof(AuthenticateUser)} Invalid certificate. Exception: {e}");
				return false;
			}

			Trace.WriteLine($"{nameof(X509AuthenticationProvider<T>)}.{nameof(AuthenticateUser)} Valid certificate.");
			return true;
		}

		/// <summary>
		/// Helper to determine what the authentication mechanism is.
		/// </summary>
		private string getAuthenticationType(Dictionary<string, object> parameters)
		{
			object value = null;
			// A present key with a non-string or null value yields null here rather than falling
			// back to the configuration name.
			if (parameters.TryGetValue(Keys.AuthType, out value))
			{
				return value as string;
			}
			else
			{
				return Configuration.Name;
			}
		}

		/// <summary>
		/// OID for Subject Alternative Name
		/// </summary>
		protected static string SubjAltNameOid = "2.5.29.17";
		/// <summary>
		/// RegEx for parsing out Microsoft Principal Name otherName
		/// </summary>
		protected readonly Regex PrincipalNameRegex = new Regex(@"Principal Name=(?<identifier>\S+@\S+)");

		/// <summary>
		/// Returns the user name from the certificate.
		/// </summary>
		/// <param name="cert">The certificate.</param>
		/// <returns>User name.</returns>
		protected abstract string GetUserName(X509Certificate2 cert);
	}
}
