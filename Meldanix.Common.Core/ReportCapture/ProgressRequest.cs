using System;

namespace Meldanix.Common.Core.ReportCapture {
    public class ProgressRequest {
    }
}
