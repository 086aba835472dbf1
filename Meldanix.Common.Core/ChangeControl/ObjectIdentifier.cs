using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ObjectIdentifier {
        public ObjectIdentifier(object arg1) { }
        public ObjectIdentifier(object arg1, object arg2, object arg3) { }
        public string TableName { get; set; }
        public object Columns { get; set; }
        public void AddColumn(object arg1, object arg2) { throw new NotImplementedException(); }
        public object ColumnValue { get; set; }
        public string ColumnName { get; set; }
        public string GetColumnAsString(object arg1) { throw new NotImplementedException(); }
        public long GetColumnAsLong(object arg1) { throw new NotImplementedException(); }
        public long DocumentID { get; set; }
    }
}
