using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class DocumentMapTarget {
        public bool TryGetDescription(out string arg1) { throw new NotImplementedException(); }
        public string Name { get; set; }
        public string GetColumnAsString(object arg1) { throw new NotImplementedException(); }
        public long GetColumnAsLong(object arg1) { throw new NotImplementedException(); }
        public long DocumentID { get; set; }
    }
}
