using System;

namespace Meldanix.Common.Core.Scheduler.PlatterManagement {
    /// <summary>
    /// The settings of an analysis scheduler task, kept on its analysistask row (a new row when
    /// the task has none yet).
    /// </summary>
    public class AnalysisTaskConfiguration {
        public AnalysisTaskConfiguration(FenteLor.analysistask dataObject) {
            DataObject = dataObject ?? new FenteLor.analysistask();
        }
        public long Parallelism {
            get { return DataObject.parallelism; }
            set { DataObject.parallelism = value; }
        }
        public long Flags {
            get { return DataObject.flags; }
            set { DataObject.flags = value; }
        }
        public FenteLor.analysistask DataObject { get; }
    }
}
