/*
 * A plain statistics holder. Its document counts are untyped objects that readers must cast, while
 * FirstLogDate is a DateTime.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class ConversionProcessorStatsModel {
        public object LastDayDocs { get; set; }
        public object LastWeekDocs { get; set; }
        public object LastMonthDocs { get; set; }
        public object AllTimeDocs { get; set; }
        public object RemainingDocs { get; set; }
        public object FailedDocs { get; set; }
        public DateTime FirstLogDate { get; set; }
    }
}
