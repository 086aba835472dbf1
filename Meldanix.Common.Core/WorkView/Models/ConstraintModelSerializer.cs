using System;

namespace Meldanix.Common.Core.WorkView.Models {
    public class ConstraintModelSerializer {
        public static object CreateFromElementList(object arg1) { throw new NotImplementedException(); }
    }
}
