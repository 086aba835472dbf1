using System;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Common.Core {
    public interface IRDDataRowProvider {
    }
}
