using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ItemSpecificInvalidPath {
        public ItemSpecificInvalidPath(object arg1, object arg2, object arg3, object arg4, object arg5) { }
        public static object ErrorSubType { get; set; }
    }
}
