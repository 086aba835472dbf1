/*
 * Proxy server URLs with a MustMatch switch kept beside them.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.GIS {
    public class GisProxyConfig {
        public List<ProxyServerInfo> ServerUrls { get; set; }
        public bool MustMatch { get; set; }
    }
}
