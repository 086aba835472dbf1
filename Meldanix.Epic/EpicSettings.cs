using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Configuration;
using Meldanix.Core;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Epic
{
	/// <summary>
	/// This class is responsible for reading Epic and OnBase External System configurations. Setting instances
	/// are cached per datasource to improve performance.
	/// </summary>
	public sealed class EpicSettings : ExternalSystemSettingsBase, IEpicSettings
	{
		private const string LOG_PROFILE = "Epic Settings";

		/// <summary>
		/// Entries are split on this exact multi-character token, so a comma or pipe inside an
		/// environment ID is kept as part of that ID.
		/// </summary>
		private static readonly string[] ENVIRONMENT_ID_SEPARATOR = { "|~~~|" };

		/// <summary>
		/// Upper bound for the token clock skew; a configured value above one day (1440 minutes) is
		/// replaced by this value.
		/// </summary>
		private static readonly TimeSpan CLOCK_SKEW_MAX = TimeSpan.FromDays( 1d );

		/// <summary>
		/// Lower bound for the token clock skew; a configured value under one minute, including
		/// zero or a negative number, is replaced by this value.
		/// </summary>
		private static readonly TimeSpan CLOCK_SKEW_MIN = TimeSpan.FromMinutes( 1d );

		/// <summary>
		/// Used only when the clock skew key is missing, blank or unreadable, not when it is out of
		/// range; out-of-range values are clamped to the nearest bound instead.
		/// </summary>
		private static readonly TimeSpan DEFAULT_CLOCK_SKEW = TimeSpan.FromMinutes( 5d );

		/// <summary>
		/// Used when the key size is missing, blank, unreadable or not one of the allowed sizes.
		/// </summary>
		private static readonly int DEFAULT_ENCRYPTION_KEY_SIZE = 128;

		/// <summary>
		/// Only these sizes are accepted; any other configured number, such as 192, falls back to
		/// the default of 128.
		/// </summary>
		private static readonly HashSet<int> ALLOWED_ENCRYPTION_KEY_SIZES = new HashSet<int>
		{
			128,
			256
		};

		/// <summary>
		/// This constructor will load all relevant Epic and OnBase External System settings and
		/// store them internally for future use.
		/// </summary>
		/// <param name="dataSourceName">The target datasource name name for which to retrieve configurations.</param>
		private EpicSettings( string dataSourceName )
			: base( ExternalSystemType.Epic )
		{
			// Facility installations are loaded before the external system values and do not
			// depend on them, so they are set even when no Epic external system exists.
			GetOnBaseFacilityInstallations = LoadOnBaseFacilityInstallations( dataSourceName );
			// Instance 0 of the Epic external system supplies the mapped name/value pairs read by
			// every setting below.
			var externalSystem = ExternalSystemManager.GetExternalSystemManager( dataSourceName )
				.GetExternalSystem( ExternalSystemType.Epic, 0 );
			// With no Epic external system the dictionary stays empty, and every setting falls
			// back to its default or to null.
			if( externalSystem != null )
			{
				foreach( var value in externalSystem.Values )
				{
					// Add throws on a duplicate mapped name, so two values with the same name make
					// construction fail.
					_settings.Add( value.MappedName, value.MappedValue );
				}
			}

			// These values are validated and logged once per datasource here, because the instance
			// is cached; the other properties are read from the dictionary on each access.
			EnvironmentIDWhitelist = GetEnvironmentIdWhitelist();
			EpicTokenClockSkew = GetEpicTokenClockSkew();
			EpicEncryptionKeySize = GetEpicEncryptionKeySize();
			ScanSignatureDeficienciesApiPatientIDType = GetScanSignatureDeficienciesApiPatientIDType();
			ScanSignatureDeficienciesApiPhysicianIDType = GetScanSignatureDeficienciesApiPhysicianIdType();
			ScanSignatureDeficienciesApiUserIDType = GetScanSignatureDeficienciesApiUserIdType();
			ScanSignatureDeficienciesApiUri = GetScanSignatureDeficienciesApiUri();
		}

		/// <summary>
		/// This function queries Epic and OnBase External System settings for a datasource name and caches the settings
		/// for future datasource requests. Returns the cached EpicSettings object for the datasource specified or if the
		/// object does not exist a new EpicSettings object will be created, cached and returned.
		/// </summary>
		/// <param name="dataSourceName">The datasource name for which to retrieve data.</param>
		/// <returns>Returns the cached EpicSettings object for the datasource name or a new EpicSettings created.</returns>
		public static EpicSettings GetSettings( string dataSourceName )
		{
			// The factory runs only when no instance is cached for the datasource, so
			// configuration changes appear only after that cache entry is rebuilt.
			return CoreUtility.GetDatasourceCollection(
				dataSourceName,
				dsn => { return new EpicSettings( dsn ); },
				CacheKey.EpicSettings );
		}

		/// <summary>
		/// The BypassTimestampValidation setting indicates whether or not OnBase should allow requests from
		/// Epic when the timestamp is expired.
		/// </summary>
		public bool BypassTimestampValidation
		{
			get
			{
				// A missing or blank value keeps timestamp validation on.
				return GetSettingFromKey( "Bypass Timestamp Validation", false );
			}
		}

		/// <summary>
		/// The DefaultDocumentTypeName is the suggested document type to launch import with default setting. The Name is unique value.
		/// </summary>
		public string DefaultDocumentTypeName
		{
			get
			{
				return GetSettingFromKey( "Default Document Type Name", string.Empty );
			}
		}

		/// <summary>
		/// The key used to encrypt the StudyID.
		/// </summary>
		public string EpicEncryptionKey
		{
			get
			{
				return GetSettingFromKey( "Epic Encryption Key", string.Empty );
			}
		}

		/// <summary>
		/// The RetrieveNativePdfInEpicIra setting indicates whether or not OnBase should return PDF's as native
		/// files when accessed via Epic IRA.
		/// </summary>
		public bool RetrieveNativePDFInEpicIRA
		{
			get
			{
				return GetSettingFromKey( "Retrieve Native PDF in Epic IRA", false );
			}
		}

		/// <summary>
		/// The RetrieveNativeImageInEpicIra setting indicates whether or not OnBase should return Image's as native
		/// files when accessed via Epic IRA.
		/// </summary>
		public bool RetrieveNativeImageInEpicIRA
		{
			get
			{
				return GetSettingFromKey( "Retrieve Native Image in Epic IRA", false );
			}
		}

		/// <summary>
		/// The EpicEncryptionInitializationVectorRequired setting indicated whether or not the InitializationVector (IV) is required on inbound encrypted requests.
		/// </summary>
		public bool EpicEncryptionInitializationVectorRequired
		{
			get
			{
				// Defaults to true, so an initialization vector is required unless the setting
				// explicitly turns this off.
				return GetSettingFromKey( "Epic Encryption Initialization Vector Required", true );
			}
		}
		
		/// <summary>
		/// The EpicEncryptionKeySize setting indicated the key size used to encrypt/decrypt the studyId and the corresponding Initialization Vector (IV).
		/// </summary>
		public int EpicEncryptionKeySize { get; private set; }

		/// <summary>
		/// The EpicTokenClockSkew setting indicates how much leeway there is between the OnBase and Epic servers when
		/// considering whether or not a token has expired. This value will never be less than or greater than the minimum or maximum clock skew.
		/// </summary>
		public TimeSpan EpicTokenClockSkew { get; private set; }

		/// <summary>
		/// The EpicUsername setting indicates the OnBase username. This setting is used for launching the OnBase Login page from ChartPop or DocPop.
		/// </summary>
		public string EpicUsername
		{
			get
			{
				// When the key is missing or blank the key name itself is returned as the value.
				return GetSettingFromKey( "EpicUsername", "EpicUsername" );
			}
		}

		/// <summary>
		/// The EpicPassword setting indicates the OnBase password. This setting is used for launching the OnBase Login page from ChartPop or DocPop.
		/// </summary>
		public string EpicPassword
		{
			get
			{
				// When the key is missing or blank the key name itself is returned as the value.
				return GetSettingFromKey( "EpicPassword", "EpicPassword" );
			}
		}

		/// <summary>
		/// The EnvironmentIDWhitelist setting indicates that only the environment IDs listed in the Environment ID Whitelist
		/// will have requests validated against it.
		/// </summary>
		public IReadOnlyCollection<string> EnvironmentIDWhitelist { get; private set; }

		/// <summary>
		/// The FacilityID setting indicates which facility this system's initiatives are within.
		/// </summary>
		public string FacilityID
		{
			get
			{
				return GetSettingFromKey( "Facility ID", string.Empty );
			}
		}

		/// <summary>
		/// This property gets an object representing the installed instances of OnBase facilities
		/// from the Epic External System settings. If no installations are found in the
		/// configuration, the list representing the installed instances will be empty.
		/// </summary>
		public OnBaseFacilityInstallList GetOnBaseFacilityInstallations { get; private set; }

		/// <summary>
		/// The ROI Filter Keys configuration is a comma separated string containing the Keywords used for filtering documents from ROI.
		/// </summary>
		public string RoiFilterKeys
		{
			get
			{
				return GetSettingFromKey( "ROI Filter Keys", string.Empty );
			}
		}

		/// <summary>
		/// The ROI Print Notes After Document configuration is a boolean indicating whether or not notes should
		/// be printed immediately following a ROI document when printing directly from ChartPop.
		/// </summary>
		public bool RoiPrintNotesAfterDocument
		{
			get
			{
				return GetSettingFromKey( "ROI Print Notes After Document", false );
			}
		}

		/// <summary>
		/// The Standard Document External System CSN prefix setting indicates how the CSN for the Standard Document External System
		/// will be prefixed when the request is made.
		/// </summary>
		public string SD4ECsnPrefix
		{
			get
			{
				return GetSettingFromKey( "SD4ECsnPrefix", string.Empty );
			}
		}

		/// <summary>
		/// The Healthcare Web Viewer URL setting indicates the URL used to build the Healthcare Web Viewer request URI
		/// and includes the scheme, hostname, port and original application path, if any. The remainder of the URI will
		/// be appended to this base URL by OnBase.
		/// </summary>
		public string HealthcareWebViewerURL
		{
			get
			{
				return GetSettingFromKey( "Healthcare Web Viewer URL", string.Empty );
			}
		}

		/// <summary>
		/// The DeficiencyPop URL setting indicates the URL used to build the DeficiencyPop request URI
		/// and includes the scheme, hostname, port and original application path, if any. The remainder of the URI will
		/// be appended to this base URL by OnBase.
		/// </summary>
		public string DeficiencyPopURL
		{
			get
			{
				return GetSettingFromKey( "DeficiencyPop URL", string.Empty );
			}
		}

		/// <summary>
		/// The PatientID Type that should be used when querying the Epic Scan Signature Deficiencies API.
		/// </summary>
		public string ScanSignatureDeficienciesApiPatientIDType { get; private set; }

		/// <summary>
		/// The PhysicianID Type that should be used when querying the Epic Scan Signature Deficiencies API.
		/// </summary>
		public string ScanSignatureDeficienciesApiPhysicianIDType { get; private set; }

		/// <summary>
		/// The UserID Type that should be used when querying the Epic Scan Signature Deficiencies API.
		/// </summary>
		public string ScanSignatureDeficienciesApiUserIDType { get; private set; }

		/// <summary>
		/// The system Uri that will be queried to retrieve deficiency information from the Epic Scan Signature Deficiencies API.
		/// </summary>
		public Uri ScanSignatureDeficienciesApiUri { get; private set; }

		private static OnBaseFacilityInstallList LoadOnBaseFacilityInstallations( string dataSourceName )
		{
			return EpicSettingsDataAccess.GetOnBaseFacilityInstallations( dataSourceName );
		}

		/// <summary>
		/// Returns the default when the dictionary is null, the key is blank, the key is absent,
		/// the value is blank or conversion throws; this method itself never throws.
		/// </summary>
		private T GetSettingFromKey<T>( string key, T defaultValue )
		{
			try
			{
				if( _settings == null )
				{
					Log( LogLevel.Warning, "Epic External System settings not found!" );

					return defaultValue;
				}

				if( StringUtils.IsNullOrWhitespace( key ) )
				{
					LogWithKey( LogLevel.Debug, key, "Specified key is invalid." );

					return defaultValue;
				}

				string value;
				if( _settings.TryGetValue( key, out value ) )
				{
					if( StringUtils.IsNullOrWhitespace( value ) )
					{
						LogWithKey( LogLevel.Debug, key, "Specified key does not contain a value." );

						return defaultValue;
					}

					// Conversion to T is done by the base class; a failure there is caught below
					// and also yields the default.
					return GetSettingFromValue( value, defaultValue );
				}

				LogWithKey( LogLevel.Debug, key, "Specified key not found." );

				return defaultValue;
			}
			catch( Exception e )
			{
				LogKeyError( key, e );

				return defaultValue;
			}
		}

		/// <summary>
		/// Works like GetSettingFromKey, but reports with the return value whether a configured
		/// value was actually used, so callers can tell a real value from a fallback.
		/// </summary>
		private bool TryGetSettingFromKey<T>( string key, T defaultValue, out T setting )
		{
			// The out value always holds the default first, so it is defined even when false is
			// returned.
			setting = defaultValue;

			try
			{
				if( _settings == null )
				{
					Log( LogLevel.Warning, "{0} External System settings not found!", _type );

					return false;
				}

				if( StringUtils.IsNullOrWhitespace( key ) )
				{
					LogWithKey( LogLevel.Debug, key, "Specified key is invalid." );

					return false;
				}

				string value;
				if( _settings.TryGetValue( key, out value ) )
				{
					if( StringUtils.IsNullOrWhitespace( value ) )
					{
						LogWithKey( LogLevel.Debug, key, "Specified key does not contain a value." );

						return false;
					}

					// If this conversion throws, setting keeps the default and false is returned
					// from the catch block.
					setting = GetSettingFromValue( value, defaultValue );

					return true;
				}

				LogWithKey( LogLevel.Debug, key, "Specified key not found." );

				return false;
			}
			catch( Exception e )
			{
				LogKeyError( key, e );

				return false;
			}
		}

		/// <summary>
		/// Returns an empty collection, never null, when the whitelist is absent or holds only
		/// separators.
		/// </summary>
		private IReadOnlyCollection<string> GetEnvironmentIdWhitelist()
		{
			string environmentIDWhitelist;
			if( !TryGetSettingFromKey( "Environment ID Whitelist", null, out environmentIDWhitelist ) )
			{
				LogWithKey( LogLevel.Warning,
						"Environment ID Whitelist",
						"The Environment ID Whitelist is not configured in Epic external system settings." );

				return (new List< string >()).ToReadOnlyCollection();
			}


			// Example: " A |~~~| |~~~|B" splits into " A ", " " and "B", and trimming gives "A",
			// "", "B"; the whitespace-only entry survives as an empty string because trimming
			// happens after empty entries are removed.
			var environmentIDs =
				environmentIDWhitelist.Split( ENVIRONMENT_ID_SEPARATOR, StringSplitOptions.RemoveEmptyEntries )
					.Select( envID => envID.Trim() )
					.ToReadOnlyCollection();

			// Only a value made up entirely of separators reaches this branch, since a non-blank
			// value always yields at least one entry otherwise.
			if( environmentIDs.Count == 0 )
			{
				LogWithKeyAndValue( LogLevel.Warning,
						"Environment ID Whitelist",
						environmentIDWhitelist,
						"The configured Environment ID Whitelist in Epic external system settings does not contain any valid values." );

				return (new List< string >()).ToReadOnlyCollection();
			}

			var environmentIDsListing = string.Join( ", ", environmentIDs );

			LogWithKeyAndValue( LogLevel.Information,
					"Environment ID Whitelist",
					environmentIDsListing,
					"{0} Environment ID Whitelist found in Epic external system settings.",
					environmentIDs.Count );


			return environmentIDs;
		}

		private TimeSpan GetEpicTokenClockSkew()
		{
			int minutesClockSkew;
			// The 5 passed here is replaced by DEFAULT_CLOCK_SKEW whenever false is returned, so
			// the two must be kept equal to avoid confusion.
			if( !TryGetSettingFromKey( "Epic Token Clock Skew In Minutes", 5, out minutesClockSkew ) )
			{
				LogWithKey( LogLevel.Warning,
						"Epic Token Clock Skew In Minutes",
						"The Epic Token Clock Skew is not configured in Epic external system settings. Using default value: {0} minutes",
						DEFAULT_CLOCK_SKEW.TotalMinutes );

				return DEFAULT_CLOCK_SKEW;
			}

			// Minutes are a whole number from the configuration, so one day is 1440 and the
			// smallest accepted value is 1.
			var epicClockSkew = TimeSpan.FromMinutes( minutesClockSkew );

			// The maximum is checked first; both checks are exclusive, so exactly 1 or 1440
			// minutes is kept as configured.
			if( epicClockSkew > CLOCK_SKEW_MAX )
			{
				LogMultiLine( LogLevel.Warning, new List< string >
				{
					$"The configured Epic Token Clock Skew value is greater than the maximum allowed. Setting value to: {CLOCK_SKEW_MAX.TotalMinutes} minutes",
					"Key: 'Epic Token Clock Skew In Minutes'",
						$"Value: {epicClockSkew.TotalMinutes}",
						$"Maximum: {CLOCK_SKEW_MAX.TotalMinutes} minutes"
				} );

				return CLOCK_SKEW_MAX;
			}

			if( epicClockSkew < CLOCK_SKEW_MIN )
			{
				LogMultiLine( LogLevel.Warning, new List< string >
				{
					$"The configured Epic Token Clock Skew value is less than the minimum allowed. Setting value to: {CLOCK_SKEW_MIN.TotalMinutes} minutes",
					"Key: 'Epic Token Clock Skew In Minutes'",
						$"Value: {epicClockSkew.TotalMinutes}",
						$"Minimum: {CLOCK_SKEW_MIN.TotalMinutes} minutes"
				} );

				return CLOCK_SKEW_MIN;
			}

			LogWithKeyAndValue( LogLevel.Information,
					"Epic Token Clock Skew In Minutes",
					$"{epicClockSkew.TotalMinutes} minutes",
					"Epic Token Clock Skew found in Epic external system settings." );

			return epicClockSkew;
		}

		private int GetEpicEncryptionKeySize()
		{
			int encryptionKeySize;
			if( !TryGetSettingFromKey( "Epic Encryption Key Size", DEFAULT_ENCRYPTION_KEY_SIZE, out encryptionKeySize ) )
			{
				LogWithKey( LogLevel.Warning,
						"Epic Encryption Key Size",
						"The Epic Encryption Key Size is not configured in Epic external system settings. Using default value: {0}",
						DEFAULT_ENCRYPTION_KEY_SIZE );

				return DEFAULT_ENCRYPTION_KEY_SIZE;
			}

			// Missing and invalid sizes take the same default, but they log different warnings.
			if( !ALLOWED_ENCRYPTION_KEY_SIZES.Contains( encryptionKeySize ) )
			{
				LogWithKeyAndValue( LogLevel.Warning,
						"Epic Encryption Key Size",
						encryptionKeySize,
						$"The configured Epic Encryption Key Size value is invalid. Setting value to: {DEFAULT_ENCRYPTION_KEY_SIZE}" );

				return DEFAULT_ENCRYPTION_KEY_SIZE;
			}

			LogWithKeyAndValue( LogLevel.Information,
					"Epic Encryption Key Size",
					encryptionKeySize,
					"Epic Encryption Key Size found in Epic external system settings." );

			return encryptionKeySize;
		}

		private string GetScanSignatureDeficienciesApiPatientIDType()
		{
			string patientIDType;
			if( !TryGetSettingFromKey( "Sig Def Patient ID Type", string.Empty, out patientIDType ) )
			{
				LogWithKey( LogLevel.Warning,
						"Sig Def Patient ID Type",
						"Epic Scan Signature Deficiencies API Patient ID Type not found in Epic external system settings." );

				// Null, not the string.Empty passed as the default, marks an unconfigured type for
				// callers.
				return null;
			}

			// Trimmed after the blank check, so the result is never empty when it is not null.
			patientIDType = patientIDType.Trim();

			LogWithKeyAndValue( LogLevel.Information,
					"Sig Def Patient ID Type",
					patientIDType,
					"Epic Scan Signature Deficiencies API Patient ID Type found in Epic external system settings" );

			return patientIDType;
		}

		private string GetScanSignatureDeficienciesApiPhysicianIdType()
		{
			string physicianIDType;
			if( !TryGetSettingFromKey( "Sig Def Physician ID Type", string.Empty, out physicianIDType ) )
			{
				LogWithKey( LogLevel.Warning,
						"Sig Def Physician ID Type",
						"Epic Scan Signature Deficiencies API Physician ID Type not found in Epic external system settings." );

				return null;
			}

			physicianIDType = physicianIDType.Trim();

			LogWithKeyAndValue( LogLevel.Information,
					"Sig Def Physician ID Type",
					physicianIDType,
					"Epic Scan Signature Deficiencies API Physician ID Type found in Epic external system settings" );

			return physicianIDType;
		}

		private string GetScanSignatureDeficienciesApiUserIdType()
		{
			string userIDType;
			if( !TryGetSettingFromKey( "Sig Def User ID Type", string.Empty, out userIDType ) )
			{
				LogWithKey( LogLevel.Warning,
						"Sig Def User ID Type",
						"Epic Scan Signature Deficiencies API User ID Type not found in Epic external system settings." );

				return null;
			}

			userIDType = userIDType.Trim();

			LogWithKeyAndValue( LogLevel.Information,
					"Sig Def User ID Type",
					userIDType,
					"Epic Scan Signature Deficiencies API User ID Type found in Epic external system settings." );

			return userIDType;
		}

		private Uri GetScanSignatureDeficienciesApiUri()
		{
			string apiUrl;
			// The URL must be absolute; a relative path or an unparsable value yields null, the
			// same as a missing key.
			if( !TryGetSettingFromKey( "Sig Def API URL", string.Empty, out apiUrl ) )
			{
				LogWithKey( LogLevel.Warning,
						"Sig Def API URL",
						"Epic Scan Signature Deficiencies API URL not found in Epic external system settings." );

				return null;
			}

			apiUrl = apiUrl.Trim();

			Uri apiUri;
			if( !Uri.TryCreate( apiUrl, UriKind.Absolute, out apiUri ) )
			{
				LogWithKeyAndValue( LogLevel.Error,
						"Sig Def API URL",
						apiUrl,
						"Epic Scan Signature Deficiencies API URL found in Epic external system settings but is not a valid Uri." );

				return null;
			}

			LogWithKeyAndValue( LogLevel.Information,
					"Sig Def API URL",
					apiUri,
					"Epic Scan Signature Deficiencies API URL found in Epic external system settings." );

			return apiUri;
		}

		private static void Log( LogLevel traceLevel, string message, params object[] args )
		{
			Logger.ILogger.LogWithProfile( traceLevel, LOG_PROFILE, message, args );
		}

		/// <summary>
		/// When indent is true, every line after the first is prefixed with two spaces so the Key
		/// and Value lines sit under their message.
		/// </summary>
		private static void LogMultiLine( LogLevel traceLevel, IEnumerable< string > messages, bool indent = true )
		{
			if( !messages.Any() )
			{
				return;
			}

			var builder = new System.Text.StringBuilder();
			if( indent )
			{
				builder.AppendLine( messages.First() );

				if( messages.Count() > 1 )
				{
					foreach( var message in messages.Skip( 1 ) )
					{
						builder.Append( "  " ).AppendLine( message );
					}
				}
			}
			else
			{
				foreach( var message in messages )
				{
					builder.AppendLine( message );
				}
			}

			Log( traceLevel, builder.ToString() );
		}

		private static void LogWithKey( LogLevel traceLevel, string key, string message, params object[] args )
		{
			// The message goes through string.Format even with no arguments, so a literal brace in
			// it would make formatting throw.
			LogMultiLine( traceLevel, new List< string >
				{
					string.Format( message, args ),
					$"Key: '{key}'"
				} );
		}

		private static void LogWithKeyAndValue< T >(
			LogLevel traceLevel,
			string key,
			T value,
			string message,
			params object[] args )
		{
			LogMultiLine( traceLevel, new List< string >
				{
					string.Format( message, args ),
					$"Key: '{key}'",
						string.Format( "Value: {0}", value )
				} );
		}

		private static void LogKeyError( string key, Exception exception )
		{
			// The key is only a label here, so a null key is printed as the text "null" instead of
			// failing.
			string keyMessage = key ?? "null";

			LogMultiLine( LogLevel.Error, new List< string >
				{
					"An exception was encountered while attempting to read the specified key.",
					$"Key: '{keyMessage}'",
						$"Error: {exception}"
				} );
		}

		private sealed class EpicSettingsDataAccess
		{
			internal static OnBaseFacilityInstallList GetOnBaseFacilityInstallations( string dataSourceName )
			{
				// Throws on a blank datasource name, and the exception propagates out of the
				// EpicSettings constructor.
				Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

				return OnBaseFacilityInstallList.GetOnBaseFacilityInstallList( dataSourceName );
			}
		}
	}
}
