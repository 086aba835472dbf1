using System;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Common.Core {
    public class CoreAbsOnBaseEmptyTime {
        public static object FromEpochTime(object arg1) { throw new NotImplementedException(); }
    }
}
