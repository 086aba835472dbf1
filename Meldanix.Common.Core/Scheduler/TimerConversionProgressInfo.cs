using System;

namespace Meldanix.Common.Core.Scheduler {
    public class TimerConversionProgressInfo {
        public TimerConversionProgressInfo(object arg1) { }
        public TimerConversionProgressInfo(object arg1, object arg2, object arg3) { }
    }
}
