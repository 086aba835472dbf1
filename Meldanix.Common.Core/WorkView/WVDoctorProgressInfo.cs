using System;

namespace Meldanix.Common.Core.WorkView {
    public class WVDoctorProgressInfo {
        public object CurrentAction { get; set; }
        public object ProgressBarFraction { get; set; }
    }
}
