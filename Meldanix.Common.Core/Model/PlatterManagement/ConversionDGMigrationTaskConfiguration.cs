using System;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Types;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    /// <summary>
    /// The conversion disk group migration settings of one scheduler task, kept on its
    /// tpcfschedulertask row; as an element for clients.
    /// </summary>
    public class ConversionDGMigrationTaskConfiguration : ISchedulerTaskConfiguration {
        public ConversionDGMigrationTaskConfiguration(FenteLor.tpcfschedulertask dataObject) {
            DataObject = dataObject;
        }
        /// <summary>Settings sent by a client as an element.</summary>
        public ConversionDGMigrationTaskConfiguration(Element element) : this(new FenteLor.tpcfschedulertask()) {
            var values = new ModelBase(element);
            TaskID = values.GetValue<long>("TaskID");
            Flags = (ConversionDGMigrationTaskFlags)values.GetValue<long>("Flags");
        }
        public long TaskID {
            get { return DataObject.schedtasknum; }
            set { DataObject.schedtasknum = value; }
        }
        public ConversionDGMigrationTaskFlags Flags {
            get { return (ConversionDGMigrationTaskFlags)DataObject.flags; }
            set { DataObject.flags = (long)value; }
        }
        public FenteLor.tpcfschedulertask DataObject { get; private set; }
        public Element ToElement() {
            return new Element("ConversionDGMigrationTaskConfiguration", "TaskID", TaskID, "Flags", (long)Flags);
        }
    }
}
