using System;

namespace Meldanix.ChangeControl.Shared.Import {
    public class PackageDocumentInstance {
        public bool IsNothing() { throw new NotImplementedException(); }
        public PackageDocumentInstance Value() { throw new NotImplementedException(); }
        public string Keywords { get; set; }
        public string ItemName { get; set; }
        public long DocumentTypeId { get; set; }
    }
}
