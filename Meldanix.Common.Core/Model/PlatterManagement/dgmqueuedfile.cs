using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class dgmqueuedfile {
        public long QueuedFileNum { get; set; }
        public long DGMJobNum { get; set; }
        public long DiskGroupNum { get; set; }
        public long LogicalPlatterNum { get; set; }
        public string FilePath { get; set; }
        public object DataObject { get; set; }
        public object dgmqueuedfilenum { get; set; }
        public static object Columns { get; set; }
        public object dgmigratorjobnum { get; set; }
        public object diskgroupnum { get; set; }
        public int failurecount { get; set; }
        public object filepath { get; set; }
        public object logicalplatternum { get; set; }
    }
}
