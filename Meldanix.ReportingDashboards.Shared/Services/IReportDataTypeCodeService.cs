/*
 * Converts between ReportDataTypeCode and InputDataType in both directions, and between
 * ReportDataTypeCode and CLR Type in both directions. It also maps keyword data types, where
 * currencyForLargeNumeric defaults to false.
 */
using System;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Keywords;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IReportDataTypeCodeService {
        InputDataType GetInputDataTypeCode(ReportDataTypeCode type);
        ReportDataTypeCode GetReportDataTypeCode(CoreAbsKeywordDataType type, bool currencyForLargeNumeric = false);
        ReportDataTypeCode GetReportDataTypeCode(InputDataType type);
        ReportDataTypeCode GetReportDataTypeCode(Type type);
        Type GetType(ReportDataTypeCode type);
    }
}
