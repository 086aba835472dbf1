/*
 * Which report capture table a row belongs to; Batch, 0, is the default.
 */
namespace Meldanix.Common.Core.ReportCapture {
    public enum ReportCaptureTableType {
        Batch = 0,
        Request = 1,
        Document = 2,
    }
}
