/*
 * One user group's GIS settings held together: its configured and Esri layers, geocoding service,
 * global settings and proxy configuration, tied to UserGroupId.
 */
using System;
using System.Collections.Generic;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.GIS.Common.Models.FeatureBasedAccess;

namespace Meldanix.Common.Core.GIS {
    public class GISConfigGroupObject {
        public List<ConfiguredLayer> ConfiguredLayers { get; set; }
        public long UserGroupId { get; set; }
        public GeoCodingService GeoCodingServiceObject { get; set; }
        public List<GISMapLayerJson> EsriLayers { get; set; }
        public GlobalConfig GlobalConfigSettings { get; set; }
        public GisProxyConfig ProxyConfigObject { get; set; }
    }
}
