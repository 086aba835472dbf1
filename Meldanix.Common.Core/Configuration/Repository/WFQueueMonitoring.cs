namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// The monitoring settings of a workflow queue: the item count watermarks, the document age
    /// limits (with their duration units and tolerances) and the keyword sum limits, each with a
    /// warning and an alert level.
    /// </summary>
    public class WFQueueMonitoring
    {
        public long WatermarkHighWarning { get; set; }

        public long WatermarkHighAlert { get; set; }

        public long WatermarkLowWarning { get; set; }

        public long WatermarkLowAlert { get; set; }

        public bool UseWatermarkHighLog { get; set; }

        public bool UseWatermarkLowLog { get; set; }

        public long MonitorDocumentAgeWarning { get; set; }

        public long MonitorDocumentAgeWarningDuration { get; set; }

        public long MonitorDocumentAgeToleranceWarning { get; set; }

        public long MonitorDocumentAgeAlert { get; set; }

        public long MonitorDocumentAgeAlertDuration { get; set; }

        public long MonitorDocumentAgeToleranceAlert { get; set; }

        public long MonitorKeywordSumKeywordTypeID { get; set; }

        public long MonitorKeywordSumWarning { get; set; }

        public long MonitorKeywordSumAlert { get; set; }
    }
}
