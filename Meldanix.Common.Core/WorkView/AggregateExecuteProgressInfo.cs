using System;

namespace Meldanix.Common.Core.WorkView {
    public class AggregateExecuteProgressInfo {
        public object CurrentItem { get; set; }
        public object Total { get; set; }
    }
}
