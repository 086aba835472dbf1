/*
 * One proxy server, known only by its URL string.
 */
using System;

namespace Meldanix.Common.Core.GIS {
    public class ProxyServerInfo {
        public string Url { get; set; }
    }
}
