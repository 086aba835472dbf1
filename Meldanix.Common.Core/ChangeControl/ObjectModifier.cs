using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ObjectModifier {
        public ObjectModifier(object arg1, object arg2) { }
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public object ColumnValue { get; set; }
        public object UpdatedColumnValue { get; set; }
    }
}
