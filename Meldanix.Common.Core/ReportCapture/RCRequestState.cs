/*
 * Request states; the only member, Processing, is 0 and so also the default.
 */
namespace Meldanix.Common.Core.ReportCapture {
    public enum RCRequestState {
        Processing = 0,
    }
}
