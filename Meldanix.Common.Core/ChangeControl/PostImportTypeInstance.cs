using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class PostImportTypeInstance {
        public object TypeDefinition { get; set; }
        public object BaseObject { get; set; }
        public object TypeDecision { get; set; }
        public string Name { get; set; }
        public bool IsScopeRequired { get; set; }
        public object Parents { get; set; }
        public object GetFullInstance() { throw new NotImplementedException(); }
        public bool GetNameRestrictions() { throw new NotImplementedException(); }
    }
}
