/*
 * Guard-style checks on a column name and a data type code, each returning a value of the same
 * type.
 */
using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Services.Data {
    public interface IRDColumnService {
        string GuardVerifyName(string name);
        ReportDataTypeCode GuardVerifyTypeCode(ReportDataTypeCode dataTypeCode);
    }
}
