using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using Meldanix.Authentication.Configuration;
using Meldanix.Authentication.Providers.X509;

namespace Meldanix.Authentication.Providers.FIPS201
{
	/// <summary>
	/// The base class for FIPS201 Authentication providers. FIPS201 is a federal identity standard.
	/// It supports PIV cards and CAC cards (an earlier version of PIV cards).  </p>
	/// The certificate is expected to be in <see cref="X509AuthenticationProvider{T}.Keys.Certificate"/>.
	/// </summary>
	public abstract class Fips201AuthenticationProvider : X509AuthenticationProvider<IFips201AuthenticationProviderConfiguration>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		public Fips201AuthenticationProvider(IFips201AuthenticationProviderConfiguration configuration)
			: base(configuration)
		{
		}

		/// <summary>
		/// RegEx for parsing out the FASC-N identifier otherName.
		/// </summary>
		protected readonly Regex FascnRegex = new Regex(@"otherName=(?<identifier>\S+)");
		/// <summary>
		/// RegEx for parsing out the Card UUID identifier uniformResourceIdentifier
		/// </summary>
		protected readonly Regex UuidRegex = new Regex(@"uniformResourceIdentifier=(?<identifier>\S+)");

		/// <summary>
		/// Returns username from the certificate, depending on the type of identifier in the config.
		/// </summary>
		/// <param name="cert">The certificate.</param>
		/// <returns>User name.</returns>
		protected override string GetUserName(X509Certificate2 cert)
		{
			string userName = null;
			// An identifier value not listed here leaves the user name null, which makes
			// authentication fail.
			switch (Configuration.Identifier)
			{
				case Identifier.Subject:
					userName = getSubject(cert);
					break;
				case Identifier.UserPrincipalName:
					userName = parseSubjAltName(cert, PrincipalNameRegex);
					break;
				case Identifier.FASC_N:
					userName = parseSubjAltName(cert, FascnRegex);
					break;
				case Identifier.CardUUID:
					userName = parseSubjAltName(cert, UuidRegex);
					break;
			}

			return userName;
		}

		/// <summary>
		/// Returns the Subject from the certificate.
		/// </summary>
		/// <param name="cert">The certificate.</param>
		/// <returns>Subject of the cert.</returns>
		private string getSubject(X509Certificate2 cert)
		{
			return cert.Subject;
		}

		/// <summary>
		/// Parses out the specified value from the Subject Alternative Name.
		/// </summary>
		/// <param name="cert">The certificate.</param>
		/// <param name="pattern">A regex to match the identifier with.</param>
		/// <returns>The parsed out username.</returns>
		private string parseSubjAltName(X509Certificate2 cert, Regex pattern)
		{
			string userName = null;
			string subjAltName = getSubjectAlternativeName(cert);
			if (string.IsNullOrWhiteSpace(subjAltName))
			{
				return null;
			}
			// userName stays null when parsing fails, since tryParseSubjAltName leaves its ref
			// argument unchanged on failure.
			if (!tryParseSubjAltName(subjAltName, pattern, ref userName))
			{
				return null;
			}

			return userName;
		}

		/// <summary>
		/// Gets the subject alternative name from the certificate.
		/// </summary>
		/// <param name="cert">The certificate.</param>
		/// <returns>The certificate's extension formatted as a string.</returns>
		private static string getSubjectAlternativeName(X509Certificate2 cert)
		{
			var asnData = cert.Extensions[SubjAltNameOid];
			if (asnData == null)
			{
				return null;
			}
			else
			{
				// Format(true) produces the multi-line, human-readable text that the regexes are
				// written against.
				return new AsnEncodedData(asnData.Oid, asnData.RawData).Format(true);
			}
		}

		/// <summary>
		/// Attempts to parse out the value specified in the identifier from the Subject Alternative Name.
		/// </summary>
		/// <param name="subjAltName">The Subject Alternative Name.</param>
		/// <param name="pattern">A regex to match the identifier with.</param>
		/// <param name="identifierString">The parsed out value. Left unchanged if this method fails.</param>
		/// <returns>False if attempts to parse out the value result in a security event.</returns>
		private bool tryParseSubjAltName(string subjAltName, Regex pattern, ref string identifierString)
		{
			// Guards against a pattern without the named group, which would otherwise yield empty
			// values silently.
			if (!pattern.GetGroupNames().Contains("identifier"))
			{
				Trace.WriteLine($"{nameof(Fips201AuthenticationProvider)}.{nameof(tryParseSubjAltName)} Error: Identifier cannot be found.");
				return false;
			}
			var matches = pattern.Matches(subjAltName);
			if (matches.Count == 0)
			{
				Trace.WriteLine($"{nameof(Fips201AuthenticationProvider)}.{nameof(tryParseSubjAltName)} Error: Principal Name cannot be found.");
				return false;
			}
			else if (matches.Count > 1)
			{
				// Repeats that differ only by case collapse to one entry, so the same name listed
				// twice is accepted.
				HashSet<string> ids = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				foreach (Match m in matches)
				{
					ids.Add(m.Groups["identifier"].Value);
				}
				Trace.WriteLine($"{nameof(Fips201AuthenticationProvider)}.{nameof(tryParseSubjAltName)} Principal Names found: {string.Join(", ", ids)}");
				// Two distinct identifiers are ambiguous, so no user name is chosen rather than
				// picking one.
				if (ids.Count > 1)
				{
					Trace.WriteLine($"{nameof(Fips201AuthenticationProvider)}.{nameof(tryParseSubjAltName)} Error: Multiple Principal Names found.");
					return false;
				}
				identifierString = ids.First();
			}
			else
			{
				var principalName = matches[0];
				identifierString = principalName.Groups["identifier"].Value;
			}

			return true;
		}
	}
}
