using System;

namespace Meldanix.ReportingDashboards.Shared.Data {
    public interface IRDColumnCollection {
        IRDColumn Find(string columnName);
        bool Contains(string columnName);
        object GetPropertyDescriptors();
        object Cast();
    }
}
