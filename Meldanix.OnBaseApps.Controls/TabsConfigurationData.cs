using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps.Operations;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Component for Tabs's configuration data
    /// </summary>
    [ControlSelector("hy-tabs")]
    public class TabsConfigurationData : IControlConfigurationData
    {
        /// <summary>
        /// Tab items
        /// </summary>
        [JsonProperty("tabs")]
        public IEnumerable<Tab> Tabs { get; set; }

        /// <summary>
        /// Active tab item, null by default require route expr binding
        /// </summary>
        [JsonProperty("activeTab")]
        public Tab ActiveTab { get; set; }

        /// <summary>
        /// Base URL, e.g. "other-tabs/" or empty string
        /// </summary>
        [JsonProperty("baseUrl")]
        public string BaseURL { get; set; }
    }
}
