namespace Meldanix.Common.Core.ReportServices {
    public enum ApprovalReportConfigPropNames {
        SelectProcessAtRunTime = 0,
        ApprovalProcesses = 1,
    }
}
