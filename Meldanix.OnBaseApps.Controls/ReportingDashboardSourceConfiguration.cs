using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Reporting dashboard source configuration
    /// </summary>
    public class ReportingDashboardSourceConfiguration : ISourceConfiguration
    {
        /// <summary>
        /// Dashboard ID of the reporting dashboard that we want to embed
        /// </summary>
        [JsonProperty("dashboardId")]
        public string DashboardID { get; set; }
    }
}
