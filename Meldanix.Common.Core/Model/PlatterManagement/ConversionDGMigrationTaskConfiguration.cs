using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class ConversionDGMigrationTaskConfiguration {
        public ConversionDGMigrationTaskConfiguration(object arg1) { }
        public object Flags { get; set; }
        public object DataObject { get; set; }
    }
}
