using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class RepositoryItemType2RelationshipKeyPair {
        public object ToElement() { throw new NotImplementedException(); }
        public object ParentType { get; set; }
        public object RelationshipKeys { get; set; }
    }
}
