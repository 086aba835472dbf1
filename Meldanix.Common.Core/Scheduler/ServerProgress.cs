using System;

namespace Meldanix.Common.Core.Scheduler {
    public class ServerProgress<T> {
        public ServerProgress(object arg1) { }
    }
}
