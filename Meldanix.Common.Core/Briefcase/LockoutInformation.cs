/*
 * Settable record of an ID, name, last sync time, and lockout days typed as object.
 */
using System;

namespace Meldanix.Common.Core.Briefcase {
    public class LockoutInformation {
        public long ID { get; set; }
        public DateTime LastSyncTime { get; set; }
        public object LockoutDays { get; set; }
        public string Name { get; set; }
    }
}
