using System;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public class WVPurgeProgress {
        public bool IsPurgeCancelled { get; set; }
        public int TotalWVObjectToBePurgedCount { get; set; }
        public int WVObjectsPurgedCount { get; set; }
    }
}
