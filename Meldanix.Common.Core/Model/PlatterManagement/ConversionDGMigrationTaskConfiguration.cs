using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    /// <summary>
    /// The conversion disk group migration settings of one scheduler task, kept on its
    /// tpcfschedulertask row.
    /// </summary>
    public class ConversionDGMigrationTaskConfiguration {
        public ConversionDGMigrationTaskConfiguration(FenteLor.tpcfschedulertask dataObject) {
            DataObject = dataObject;
        }
        public ConversionDGMigrationTaskFlags Flags {
            get { return (ConversionDGMigrationTaskFlags)DataObject.flags; }
            set { DataObject.flags = (long)value; }
        }
        public FenteLor.tpcfschedulertask DataObject { get; private set; }
    }
}
