using Meldanix.Common;
using Meldanix.Common.Core.FHIR;
using Newtonsoft.Json;
using System;

namespace Meldanix.Core.SmartOnFhir
{
    /// <summary>
    /// Object containing SMART on FHIR launch configuration.
    /// </summary>
    public sealed class SmartOnFhirSettings
    {
        /// <summary>
        /// The schema version.
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }

        /// <summary>
        /// The application's client_id.
        /// </summary>
        [JsonProperty("client_id")]
        public string ID { get; set; }

        /// <summary>
        /// The application's name.
        /// </summary>
        [JsonProperty("client_name")]
        public string Name { get; set; }

        /// <summary>
        /// Flag that is true if the settings are enabled; otherwise false.
        /// </summary>
        [JsonProperty("is_enabled", DefaultValueHandling = DefaultValueHandling.Populate)]
        [System.ComponentModel.DefaultValue(true)]
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// The grant type to use for the launch.
        /// </summary>
        [JsonConverter(typeof(Legacy.Json.SmartOnFhirGrantTypeConverter))]
        [JsonProperty("grant_type")]
        public SmartOnFhirGrantType GrantType { get; set; }

        /// <summary>
        /// The claim to look up when attempting to match users. Defaults to preferred_username.
        /// </summary>
        [JsonProperty("username_claim", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string UsernameClaim { get; set; }

        /// <summary>
        /// The Meldanix IdP configuration.
        /// </summary>
        [JsonProperty("meldanix_idp")]
        public MeldanixIdPSettings MeldanixIdPClient { get; set; }

        /// <summary>
        /// The EHR authorization configuration.
        /// </summary>
        [JsonProperty("ehr_authorization")]
        public EhrAuthzSettings EhrAuthorizationClient { get; set; }

        /// <summary>
        /// Loads the SMART on FHIR configuration settings.
        /// </summary>
        /// <param name="dataSource">The name of the data source.</param>
        /// <param name="applicationId">The application ID from the SMART on FHIR application registry.</param>
        /// <returns>The SMART on FHIR configuration settings.</returns>
        public static SmartOnFhirSettings Load(string dataSource, string applicationId)
        {
            // Both arguments must be non-blank before any lookup, so a blank ID fails here and
            // never reaches the cache or database.
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            Guard.StringIsNotNullOrWhitespace(applicationId, nameof(applicationId));

            var settings = FhirSettings.GetSmartOnFhirSettingsByAppId(dataSource, applicationId);

            // A null result covers both a missing settings row and a blob that failed to
            // deserialize, since the blob reader logs and returns null rather than throwing.
            if (settings == null)
            {
                throw new Exception(string.Format("Failed to load SMART on FHIR configuration settings. An application with ID '{0}' was not found.", applicationId));
            }

            // Settings that exist but are disabled are treated as an error rather than returned,
            // so callers never see a disabled configuration from this method.
            if (!settings.IsEnabled)
            {
                throw new Exception(string.Format("SMART on FHIR configuration settings are disabled for application ID '{0}'.", applicationId));
            }

            return settings;
        }

        /// <summary>
        /// Saves the SMART on FHIR settings.
        /// </summary>
        /// <param name="dataSource">The name of the data source.</param>
        /// <param name="settings">The SMART on FHIR configuration settings.</param>
        /// <returns>The blob number where the settings are stored.</returns>
        public static long Save(string dataSource, SmartOnFhirSettings settings)
        {
            // The settings ID is the client_id and is used as the lookup key, so it decides
            // whether this call inserts a new record or overwrites an existing one.
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            return FhirSettings.SaveSmartOnFhirSettings(dataSource, settings);
        }
    }
}
