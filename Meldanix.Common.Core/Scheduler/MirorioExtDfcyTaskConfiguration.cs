using System;

namespace Meldanix.Common.Core.Scheduler {
    public class MirorioExtDfcyTaskConfiguration {
        public DateTime StartTime { get; set; }
        public bool UseFacilityCode { get; set; }
        public object RequireChartInAnalysis { get; set; }
        public long TaskID { get; set; }
    }
}
