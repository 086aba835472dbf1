/*
 * Carries the content a progress dialog shows, together with a Report method.
 */
using System;

namespace Meldanix.Common.Core.TaskDialog {
    public class ProgressDialogProgressInfo {
        public object Content { get; set; }
        public void Report(object arg1) { throw new NotImplementedException(); }
    }
}
