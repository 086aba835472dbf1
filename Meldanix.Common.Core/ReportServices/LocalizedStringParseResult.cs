namespace Meldanix.Common.Core.ReportServices {
    public enum LocalizedStringParseResult {
        Success = 0,
    }
}
