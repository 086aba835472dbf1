using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ReferencedItemNotDecisioned {
        public ReferencedItemNotDecisioned(Delegate arg1) { }
        public ReferencedItemNotDecisioned(object arg1, object arg2, object arg3, object arg4, object arg5) { }
    }
}
