using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ImportedInstanceMetadata {
        public bool IsVisible { get; set; }
        public long TypeID { get; set; }
        public object Action { get; set; }
        public object MappedItem { get; set; }
        public long PackageID { get; set; }
        public string InstanceName { get; set; }
        public object ReplacedChildren { get; set; }
        public object ModifiedColumns { get; set; }
    }
}
