using System;

namespace Meldanix.Common.Core.IDOL {
    public class HighlightParameters {
        public string ViewText { get; set; }
        public object RequestedPage { get; set; }
        public object Navigation { get; set; }
    }
}
