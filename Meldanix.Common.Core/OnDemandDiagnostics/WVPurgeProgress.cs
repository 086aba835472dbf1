using System;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public class WVPurgeProgress {
        public bool IsPurgeCancelled { get; set; }
        public long TotalWVObjectToBePurgedCount { get; set; }
        public long WVObjectsPurgedCount { get; set; }
    }
}
