/*
 * Gives the value that stands for all values of a data type, and maps a ReportServices type name
 * to InputDataType.
 */
using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IInputDataTypeService {
        object GetValueThatMeansAllValues(InputDataType dataType);
        InputDataType ConvertReportServicesDataType(string rsDataType);
    }
}
