using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class LifecycleDocTypeRemoved {
        public LifecycleDocTypeRemoved(object arg1, object arg2, object arg3) { }
    }
}
