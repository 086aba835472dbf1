using System;

namespace Meldanix.Common.Core.ChangeControl.Engine {
    public class ImportItemMapping {
        public ImportItemMapping(object arg1) { }
        public long GetImportingId(object arg1, object arg2) { throw new NotImplementedException(); }
        public object IndexMappings { get; set; }
        public string OnBaseDocumentTypeName { get; set; }
        public long UniqueID { get; set; }
        public object GroupMappings { get; set; }
    }
}
