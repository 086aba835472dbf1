using System;

namespace Meldanix.Common.Core.ReportServices.AdminDashboards {
    public class AdminDashboardXml {
    }
}
