namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// The configuration property names of the approval reports (their query engines read and
    /// write the configuration property bag under these names).
    /// </summary>
    public static class ApprovalReportConfigPropNames {
        public const string SelectProcessAtRunTime = "SelectProcessAtRunTime";
        public const string ApprovalProcesses = "ApprovalProcesses";
    }
}
