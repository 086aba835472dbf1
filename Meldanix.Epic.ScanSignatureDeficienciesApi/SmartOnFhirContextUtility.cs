using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Logging;
using Newtonsoft.Json;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	/// <summary>
	/// Looks up launch-context claims by name, exact match first, then case-insensitive.
	/// </summary>
	internal static class SmartOnFhirContextUtility
	{
		/// <summary>
		/// Attempts to retrieve the value of the claim in the context using a case-insensitive search and surrounding whitespace will be ignored.
		/// </summary>
		/// <param name="smartOnFhirContext">The SMART on FHIR page-launch context</param>
		/// <param name="claimName">The name of the claim whose value you wish to retrieve.</param>
		/// <param name="claimValue">If found, the claim's value. Else, an empty string.</param>
		/// <returns>Whether a claim with the name <paramref name="claimName"/> exists in the SMART on FHIR page-launch context.</returns>
		/// <see href="https://www.hl7.org/fhir/smart-app-launch/STU1/scopes-and-launch-context.html#SMART-launch-context">SMART on FHIR page-launch context</see>
		public static bool TryGetClaimValue( IReadOnlyDictionary<string, string> smartOnFhirContext, string claimName, out string claimValue )
		{
			Guard.VerifyArgumentNotNull( smartOnFhirContext, nameof( smartOnFhirContext ) );
			Guard.StringIsNotNullOrWhitespace( claimName, nameof( claimName ) );

			// Overwritten by TryGetValue; on a miss it ends as null, not the empty string the docs
			// describe.
			claimValue = "";
			// Only the requested name is trimmed; keys in the context are compared as stored.
			claimName = claimName.Trim();
			// Fast exact-case lookup before the linear case-insensitive scan.
			if( smartOnFhirContext.TryGetValue( claimName, out claimValue ) )
			{
				_logger.LogDebug( "Found value '{0}' for claim '{1}' in SMART on FHIR launch context.", claimValue, claimName );

				return true;
			}

			// The first key matching without regard to case wins if several differ only by case.
			foreach( var pair in smartOnFhirContext )
			{
				if( pair.Key.Equals( claimName, StringComparison.OrdinalIgnoreCase ) )
				{
					claimValue = pair.Value;

					_logger.LogDebug( "Found value '{0}' for claim '{1}' in SMART on FHIR launch context.", claimValue, claimName );

					return true;
				}
			}

			_logger.LogInfo( "No value found for claim '{0}' in SMART on FHIR launch context.", claimName );

			return false;
		}

		/// <summary>
		/// Sets the <see cref="ILogger"/> for the SmartOnFhirContextUtility class.
		/// </summary>
		/// <param name="logger">the logger</param>
		public static void SetLogger( Microsoft.Extensions.Logging.ILogger logger )
		{
			// Replaces the logger for every caller, since the field is static.
			Guard.VerifyArgumentNotNull( logger, nameof( logger ) );

			_logger = new EpicScanSigApiLogger( logger );
		}

		/// <summary>
		/// The <see cref="EpicScanSigApiLogger"/> for this class.
		/// </summary>
		private static EpicScanSigApiLogger _logger = new EpicScanSigApiLogger( Logger.ILogger );
	}
}
