using System;

namespace Meldanix.Common.Core.GIS {
    public class GisProxyConfig {
        public object ServerUrls { get; set; }
        public object MustMatch { get; set; }
    }
}
