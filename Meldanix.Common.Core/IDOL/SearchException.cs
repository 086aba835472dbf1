using System;

namespace Meldanix.Common.Core.IDOL {
    public class SearchException {
        public string Message { get; set; }
        public object Type { get; set; }
        public object Source { get; set; }
        public object StackTrace { get; set; }
        public object TargetSite { get; set; }
    }
}
