using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions {
    public interface IOperatorService {
        string GetOperatorSign(LogicalOperator op);
    }
}
