using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class NameAndCountProgressInfo {
        public NameAndCountProgressInfo(object arg1, object arg2, object arg3) { }
    }
}
