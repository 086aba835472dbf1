
namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Holds only constants; the nested classes group them by use.
    /// </summary>
    internal sealed class Constants
    {
        internal sealed class ExtendedTokenTypes
        {
            /// <summary>
            /// Access token used to access the EHR where the scopes determine what the user has access to.
            /// </summary>
            internal const string FHIR_ACCESS_TOKEN = "fhir_access_token";
        }


        /// <summary>
        /// These endings are added to, or removed from, issuer addresses when building discovery
        /// and metadata URLs.
        /// </summary>
        internal sealed class URL
        {
            /// <summary>
            /// The URL ending that determines a URL is linking to a SMART on FHIR configuration
            /// </summary>
            internal const string SMART_CONFIGURATION_URL_ENDING = "/.well-known/smart-configuration";

            /// <summary>
            /// The URL ending that determines a URL is linking to an OpenID Configuration
            /// </summary>
            internal const string OPENID_CONFIGURATION_URL_ENDING = "/.well-known/openid-configuration";

            /// <summary>
            /// The URL ending that determines a URL is linking to a capability statement
            /// </summary>
            internal const string METADATA_URL_ENDING = "/metadata";
        }

        /// <summary>
        /// Counter names must stay stable; a rename makes monitors lose earlier readings under the
        /// old name.
        /// </summary>
        internal sealed class Performance
        {
            /// <summary>
            /// The category for all performance tracking which will show up as a grouping folder in performance monitors.
            /// </summary>
            internal const string PERFORMANCE_COUNTER_CATEGORY = "Meldanix - SMART on FHIR";

            /// <summary>
            /// The default instance name we will use for performance tracking.
            /// </summary>
            internal const string INSTANCE_NAME = "SOF Service";

            /// <summary>
            /// The number of failed IDP requests
            /// </summary>
            internal const string FAILED_IDP_REQUEST_NAME = "Failed IdP Requests";

            /// <summary>
            /// The percent of failed IDP requests over the last 5 minutes
            /// </summary>
            internal const string FAILED_IDP_PERCENT_FIVE_MINUTE = "Failed IdP Requests % (last 5 minutes)";

            /// <summary>
            /// The total number of failed IDP requests over the last 5 minutes (this is the base value for the failed IDP percentage)
            /// </summary>
            internal const string FAILED_IDP_PERCENT_FIVE_MINUTE_TOTAL = "Failed IdP Requests % (last 5 minutes) Base";

            /// <summary>
            /// The total time it took to perform all Identity Provider requests from the last 5 minutes
            /// </summary>
            internal const string TOTAL_IDP_TIME_FIVE_MINUTE = "Average Time (in ms) to Complete IdP Requests (last 5 minutes)";

            /// <summary>
            /// The total number of IDP requests that were called over the last 5 minutes (this is the base value for the total IdP request time)
            /// </summary>
            internal const string TOTAL_IDP_TIME_FIVE_MINUTE_BASE = "Average Time (in ms) to Complete IdP Requests (last 5 minutes) Base";

            /// <summary>
            /// The number of failed EHR client requests
            /// </summary>
            internal const string FAILED_EHR_REQUEST_NAME = "Failed EHR Client Requests";

            /// <summary>
            /// The percent of failed EHR client requests over the last 5 minutes
            /// </summary>
            internal const string FAILED_EHR_PERCENT_FIVE_MINUTE = "Failed EHR Client Requests % (last 5 minutes)";

            /// <summary>
            /// The total number of failed EHR client requests over the last 5 minutes (this is the base value for the failed EHR percentage)
            /// </summary>
            internal const string FAILED_EHR_PERCENT_FIVE_MINUTE_TOTAL = "Failed EHR Client Requests % (last 5 minutes) Base";

            /// <summary>
            /// The total time it took to perform all EHR client requests from the last 5 minutes
            /// </summary>
            internal const string TOTAL_EHR_TIME_FIVE_MINUTE = "Average Time (in ms) to Complete EHR Requests (last 5 minutes)";

            /// <summary>
            /// The total number of EHR client requests that were called over the last 5 minutes (this is the base value for the total EHR request time)
            /// </summary>
            internal const string TOTAL_EHR_TIME_FIVE_MINUTE_BASE = "Average Time (in ms) to Complete EHR Requests (last 5 minutes) Base";

            /// <summary>
            /// The number of successful SOF launches
            /// </summary>
            internal const string SUCCESSFUL_SOF_LAUNCHES_NAME = "Successful SOF Launches";

            /// <summary>
            /// The number of failed SOF launches
            /// </summary>
            internal const string FAILED_SOF_LAUNCHES_NAME = "Failed SOF Launches";

            /// <summary>
            /// The total number of SOF launches
            /// </summary>
            internal const string TOTAL_SOF_LAUNCHES_NAME = "Total SOF Launches";

            /// <summary>
            /// The percent of failed SOF launches over the last 5 minutes
            /// </summary>
            internal const string FAILED_SOF_LAUNCHES_FIVE_MINUTE = "Failed SOF Launches % (last 5 minutes)";

            /// <summary>
            /// The total number of failed SOF launches over the last 5 minutes (this is the base value for the failed SOF launches percentage)
            /// </summary>
            internal const string FAILED_SOF_LAUNCHES_FIVE_MINUTE_TOTAL = "Failed SOF Launches % (last 5 minutes) Base";

            /// <summary>
            /// The total time it took to perform all SOF Launch requests from the last 5 minutes
            /// </summary>
            internal const string TOTAL_SOF_LAUNCH_TIME_FIVE_MINUTE = "Average Time (in ms) to Complete SOF Launch (last 5 minutes)";

            /// <summary>
            /// The total number of SOF Launch requests that were called over the last 5 minutes (this is the base value for the total SOF Launch request time)
            /// </summary>
            internal const string TOTAL_SOF_LAUNCH_TIME_FIVE_MINUTE_BASE = "Average Time (in ms) to Complete SOF Launch (last 5 minutes) Base";
        }
    }
}
