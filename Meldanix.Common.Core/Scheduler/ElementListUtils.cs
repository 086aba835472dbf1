using System;

namespace Meldanix.Common.Core.Scheduler {
    public class ElementListUtils {
        public static object ConvertInt64ListToElementList(object arg1) { throw new NotImplementedException(); }
    }
}
