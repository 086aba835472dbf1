using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DiskGroupModel {
        public long DiskGroupNumber { get; set; }
        public string DiskGroupName { get; set; }
    }
}
