using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ProcessReport {
        public object Errors { get; set; }
        public object Warnings { get; set; }
        public object Information { get; set; }
        public object Modifications { get; set; }
    }
}
