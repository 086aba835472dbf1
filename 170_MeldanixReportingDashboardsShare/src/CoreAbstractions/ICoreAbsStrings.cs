using System;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions {
    public interface ICoreAbsStrings {
        object GetString(object arg1);
        object GetString(string arg1, object arg2);
        object GetString(string arg1, object arg2, object arg3);
        object GetString(string arg1, object arg2, object arg3, object arg4);
    }
}
