/*
 * Returns the sign text for a LogicalOperator.
 */
using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IOperatorService {
        string GetOperatorSign(LogicalOperator op);
    }
}
