using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class GenericProgressEvent {
        public GenericProgressEvent(object arg1, object arg2, object arg3, object arg4) { }
    }
}
