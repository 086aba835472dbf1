using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models.FeatureBasedAccess
{
    /// <summary>
    /// A web page opened for a map feature: its base address and the layer attributes handed to
    /// it.
    /// </summary>
    public class WebPageConfigured
    {
        public List<string> MapAttributes { get; set; }

        public string WebPageFriendlyName { get; set; }

        public string BaseURL { get; set; }
    }
}
