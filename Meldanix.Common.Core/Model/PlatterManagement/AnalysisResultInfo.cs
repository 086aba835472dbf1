/*
 * A plain holder, not a ModelBase, whose abort reason, history number and result are all typed as
 * object.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class AnalysisResultInfo {
        public object AbortReason { get; set; }
        public object HistoryNumber { get; set; }
        public object Result { get; set; }
    }
}
