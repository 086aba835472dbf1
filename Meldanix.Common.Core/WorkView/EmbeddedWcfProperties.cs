using System;

namespace Meldanix.Common.Core.WorkView {
    public class EmbeddedWcfProperties {
        public EmbeddedWcfProperties() { }
        public EmbeddedWcfProperties(object arg1) { }
        public object RawMaxReceivedMessageSize { get; set; }
        public object ResolvedMaxReceivedMessageSize { get; set; }
        public object OverrideMaxReceivedMessageSize { get; set; }
    }
}
