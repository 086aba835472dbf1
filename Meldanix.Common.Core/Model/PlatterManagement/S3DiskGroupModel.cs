using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class S3DiskGroupModel {
        public string DiskGroupName { get; set; }
        public object DiskGroupNumber { get; set; }
        public object Objects { get; set; }
        public object TotalSize { get; set; }
    }
}
