/*
 * Names the two parts of a request parameter: Name is 0, Value is 1.
 */
namespace Meldanix.Common.Core.ReportCapture {
    public enum RequestParam {
        Name = 0,
        Value = 1,
    }
}
