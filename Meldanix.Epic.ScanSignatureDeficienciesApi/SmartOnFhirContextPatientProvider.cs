using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	/// <summary>
	/// Provides an identifier based off the SMART on FHIR context.
	/// </summary>
	public sealed class SmartOnFhirContextPatientProvider
		: IPatientProvider
	{
		internal const string DEFAULT_IDENTIFIER_TYPE = "FHIR STU3";
		private readonly EpicScanSigApiLogger _logger;
		private readonly IEpicIdentifier _identifier;

		/// <summary>
		/// Creates a new instance of the <see cref="SmartOnFhirContextPatientProvider"/> class.
		/// </summary>
		/// <param name="logger">Used for logging.</param>
		/// <param name="smartOnFhirContext">The SMART on FHIR page-launch context</param>
		/// <param name="epicSettings">The <see cref="IEpicSettings"/> instance. Can be null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="logger"/> is null</exception>
		/// <exception cref="Exception">Epic Scan Signature Deficiencies API Patient ID was not found.</exception>
		public SmartOnFhirContextPatientProvider( Microsoft.Extensions.Logging.ILogger logger, IReadOnlyDictionary<string, string> smartOnFhirContext, IEpicSettings epicSettings )
		{
			Guard.VerifyArgumentNotNull( logger, nameof( logger ) );

			_logger = new EpicScanSigApiLogger( logger );

			// see https://hl7.org/fhir/smart-app-launch/scopes-and-launch-context.html#standalone-launch
			TryGetIdentifierAndTypeFromSmartOnFhirContext( smartOnFhirContext, out string id, out string type );
			// A missing or blank patient ID is fatal; the provider cannot be built without one.
			if( StringUtils.IsNullOrWhitespace( id ) )
			{
				throw new Exception( "Epic Scan Signature Deficiencies API Patient ID was not found." );
			}

			// A configured type takes precedence over one parsed from the context.
			if( epicSettings is not null
				&& StringUtils.IsNotNullOrWhiteSpace( epicSettings.ScanSignatureDeficienciesApiPatientIDType ) )
			{
				_logger.LogTrace( "Setting Epic Scan Signature Deficiencies API Patient ID Type from configuration." );
				type = epicSettings.ScanSignatureDeficienciesApiPatientIDType;
			}

			// Final fallback, e.g. context "123" with no configured type gives ID "123", type
			// "FHIR STU3".
			if( StringUtils.IsNullOrWhitespace( type ) )
			{
				_logger.LogInfo( "Epic Scan Signature Deficiencies API Patient ID Type was not specified or configured. Using default value: {0}", DEFAULT_IDENTIFIER_TYPE );
				type = DEFAULT_IDENTIFIER_TYPE;
			}

			_identifier = new EpicIdentifier( id, type );
		}

		/// <summary>
		/// Retrieves the specified patient to be used with the
		/// ScanSignatureDeficienciesApi.
		/// </summary>
		/// <returns>An Epic identifier containing the user identifier and type</returns>
		public IEpicIdentifier GetPatient() => _identifier;

		/// <summary>
		/// Returns false on a missing claim or any error; the outputs then stay null.
		/// </summary>
		private bool TryGetIdentifierAndTypeFromSmartOnFhirContext( IReadOnlyDictionary<string, string> _smartOnFhirContext, out string id, out string type )
		{
			id = null;
			type = null;

			try
			{
				// A claim pertaining to the launch context (e.g. "patient"); all launch claims are returned as simple strings (such as resource IDs), even if otherwise non-string in the access token.
				// https://hl7.org/fhir/smart-app-launch/STU1/scopes-and-launch-context.html
				IReadOnlyDictionary<string, string> smartOnFhirContext = _smartOnFhirContext;
				string fhirPatientId;
				if( smartOnFhirContext == null
					|| !SmartOnFhirContextUtility.TryGetClaimValue( smartOnFhirContext, "patient", out fhirPatientId )
					|| StringUtils.IsNullOrWhitespace( fhirPatientId ) )
				{
					return false;
				}

				_logger.LogTrace( "Parsing Epic Scan Signature Deficiencies API Patient ID from SMART on FHIR launch context." );
				// Splits "ID^^^Type"; e.g. "123^^^MRN" gives ID "123" and type "MRN", while "123"
				// alone gives no type.
				var splitValue = fhirPatientId.Split( new string[] { "^^^" }, StringSplitOptions.None );
				// A blank part becomes null so the caller's blank checks apply.
				id = StringUtils.IsNotNullOrWhiteSpace( splitValue[ 0 ] ) ? splitValue[ 0 ] : default( string );
				type = ( splitValue.Length > 1 && StringUtils.IsNotNullOrWhiteSpace( splitValue[ 1 ] ) ) ? splitValue[ 1 ] : default( string );
				_logger.LogTrace( "Identifier: {0}, Type: {1}", id ?? "null", type ?? "null" );
				return true;
			}
			catch( Exception ex )
			{
				// Exceptions are logged and swallowed so the constructor reports the missing ID
				// instead.
				_logger.LogException( ex );
			}

			return false;
		}
	}
}
