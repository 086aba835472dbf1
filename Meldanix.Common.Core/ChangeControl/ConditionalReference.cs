using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ConditionalReference {
        public string ColumnName { get; set; }
        public object ReferencedTable { get; set; }
        public object GetReferencedIds { get; set; }
        public static object ReferenceType { get; set; }
        public object ReferencedType { get; set; }
    }
}
