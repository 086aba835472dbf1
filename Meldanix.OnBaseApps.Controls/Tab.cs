using Newtonsoft.Json;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Tabs component for displaying tab bar
    /// </summary>
    public class Tab
    {
        /// <summary>
        /// Icon or image url displayed for Tab
        /// </summary>
        [JsonProperty("icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Display Name that shows on the tab
        /// </summary>
        [JsonProperty("label")]
        public string Label { get; set; }

        /// <summary>
        /// This is the url path of the tabs source
        /// </summary>
        [JsonProperty("route")]
        public string Route { get; set; }
    }
}
