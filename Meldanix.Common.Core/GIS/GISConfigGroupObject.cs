using System;

namespace Meldanix.Common.Core.GIS {
    public class GISConfigGroupObject {
        public object ConfiguredLayers { get; set; }
        public long UserGroupId { get; set; }
        public object GeoCodingServiceObject { get; set; }
        public object EsriLayers { get; set; }
        public object GlobalConfigSettings { get; set; }
        public GisProxyConfig ProxyConfigObject { get; set; }
    }
}
