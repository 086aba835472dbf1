using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IReportDataTypeCodeService {
        InputDataType GetInputDataTypeCode(ReportDataTypeCode type);
    }
}
