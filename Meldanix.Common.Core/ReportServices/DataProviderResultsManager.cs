using System;

namespace Meldanix.Common.Core.ReportServices {
    public class DataProviderResultsManager {
        public static object ExecuteResultParams() { throw new NotImplementedException(); }
        public static object LogDataProviderAccess(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object GetResult(object arg1) { throw new NotImplementedException(); }
        public static object CopyResultToFile(object arg1, object arg2, object arg3) { throw new NotImplementedException(); }
        public static object CopyResultToStream(object arg1, object arg2) { throw new NotImplementedException(); }
    }
}
