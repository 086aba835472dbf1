using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class Name {
        public Name(object arg1) { }
        public Name(object arg1, object arg2) { }
        public object Real { get; set; }
        public object Display { get; set; }
        public object Empty { get; set; }
    }
}
