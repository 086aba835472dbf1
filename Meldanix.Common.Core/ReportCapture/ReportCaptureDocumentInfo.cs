/*
 * Its constructor takes four untyped arguments, and the type declares no members.
 */
using System;

namespace Meldanix.Common.Core.ReportCapture {
    public class ReportCaptureDocumentInfo {
        public ReportCaptureDocumentInfo(object arg1, object arg2, object arg3, object arg4) { }
    }
}
