using System;
using System.Threading.Tasks;

namespace Meldanix.Common.Core.FullText {
    public class QueuedTaskScheduler {
        public QueuedTaskScheduler(object arg1) { }
        public TaskScheduler ActivateNewQueue() { throw new NotImplementedException(); }
        public void Dispose() { throw new NotImplementedException(); }
    }
}
