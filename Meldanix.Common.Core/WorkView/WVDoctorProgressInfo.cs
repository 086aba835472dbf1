using System;

namespace Meldanix.Common.Core.WorkView {
    public class WVDoctorProgressInfo {
        /// <summary>The text of the step being run.</summary>
        public string CurrentAction { get; set; }
        /// <summary>The progress as the running test gives it (a percentage).</summary>
        public int ProgressBarFraction { get; set; }
    }
}
