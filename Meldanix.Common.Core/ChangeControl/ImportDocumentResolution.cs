using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ImportDocumentResolution {
        public ImportDocumentResolution(object arg1, object arg2, object arg3) { }
        public long MappedDocumentID { get; set; }
    }
}
