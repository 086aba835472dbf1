/*
 * Batch states; its single member, Processing, is 0 and so the type's default.
 */
namespace Meldanix.Common.Core.ReportCapture {
    public enum RCBatchState {
        Processing = 0,
    }
}
