using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class DiskGroupModel {
        public object DiskGroupNumber { get; set; }
        public string DiskGroupName { get; set; }
    }
}
