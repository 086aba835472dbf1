using System;

namespace Meldanix.Common.Core.Scheduler {
    public class SchedulerCommonUtils {
        public static object LocalToUTCDateTime(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object UTCToLocalDateTime(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object CreateProgressAdapter { get; set; }
        public static object CreateDateTimeFromTime(object arg1, object arg2) { throw new NotImplementedException(); }
    }
}
