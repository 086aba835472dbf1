using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler.PlatterManagement {
    /// <summary>
    /// The settings of an analysis scheduler task, kept on its analysistask row (a new row when
    /// the task has none yet); as an element for clients.
    /// </summary>
    public class AnalysisTaskConfiguration : ISchedulerTaskConfiguration {
        public AnalysisTaskConfiguration(FenteLor.analysistask dataObject) {
            DataObject = dataObject ?? new FenteLor.analysistask();
        }
        /// <summary>Settings sent by a client as an element.</summary>
        public AnalysisTaskConfiguration(Element element) : this((FenteLor.analysistask)null) {
            var values = new ModelBase(element);
            TaskID = values.GetValue<long>("TaskID");
            Parallelism = values.GetValue<long>("Parallelism");
            Flags = values.GetValue<long>("Flags");
        }
        public long TaskID {
            get { return DataObject.schedtasknum; }
            set { DataObject.schedtasknum = value; }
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
        public Element ToElement() {
            return new Element("AnalysisTaskConfiguration", "TaskID", TaskID, "Parallelism", Parallelism, "Flags", Flags);
        }
    }
}
