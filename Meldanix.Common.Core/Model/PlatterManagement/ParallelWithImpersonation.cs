using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class ParallelWithImpersonation {
        public static object ForEach(object arg1, Delegate arg2) { throw new NotImplementedException(); }
        public static object ForEach(object arg1, object arg2, Delegate arg3) { throw new NotImplementedException(); }
    }
}
