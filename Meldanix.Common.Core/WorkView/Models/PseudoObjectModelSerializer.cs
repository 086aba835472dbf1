using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class PseudoObjectModelSerializer {
        public static object CreateFromElement(object arg1) { throw new NotImplementedException(); }
        public static object CreateElementList(object arg1) { throw new NotImplementedException(); }
    }
}
