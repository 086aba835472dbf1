using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ItemSpecificEvent {
        public ItemSpecificEvent(object arg1, object arg2, object arg3, object arg4) { }
        public ItemSpecificEvent(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6) { }
    }
}
