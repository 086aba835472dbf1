using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class DatabaseRow {
        public DatabaseRow(object arg1, object arg2) { }
        public long GetColumnAsLong(object arg1) { throw new NotImplementedException(); }
        public bool GetColumnAsString(object arg1) { throw new NotImplementedException(); }
        public object Data { get; set; }
        public object GetColumn(object arg1) { throw new NotImplementedException(); }
        public long DocumentID { get; set; }
        public bool ContainsColumn(object arg1) { throw new NotImplementedException(); }
        public object ToGenericDataObject() { throw new NotImplementedException(); }
        public static object Empty { get; set; }
    }
}
