using Meldanix.ReportingDashboards.Shared.Core.Services;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public static class InputDataTypeExtensions {
        /// <summary>The report data type code of an input's column (see <see cref="ReportDataTypeCodeService.GetReportDataTypeCode(InputDataType)"/>).</summary>
        public static ReportDataTypeCode NativeDataTypeCode(this InputDataType type) {
            return new ReportDataTypeCodeService().GetReportDataTypeCode(type);
        }
    }
}
