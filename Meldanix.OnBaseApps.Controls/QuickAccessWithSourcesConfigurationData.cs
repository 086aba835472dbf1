using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps.Operations;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Component for Quick Access With Sources Layout galaxy images and configuration data
    /// </summary>
    [ControlSelector("hy-quick-access-w-sources")]
    public class QuickAccessWithSourcesConfigurationData : IControlConfigurationData
    {
        /// <summary>
        /// Hero banner title
        /// </summary>
        [JsonProperty("heroBannerTitle")]
        public string HeroBannerTitle { get; set; }

        /// <summary>
        /// Hero banner subtitle
        /// </summary>
        [JsonProperty("heroBannerSubtitle")]
        public string HeroBannerSubtitle { get; set; }

        /// <summary>
        /// Hero banner image source URL
        /// </summary>
        [JsonProperty("heroBannerImageSrc")]
        public string HeroBannerImageSrc { get; set; }

        /// <summary>
        /// List of cards
        /// </summary>
        [JsonProperty("cards")]
        public IList<QuickAccessCard> Cards { get; set; } = new List<QuickAccessCard>();
    }
}
