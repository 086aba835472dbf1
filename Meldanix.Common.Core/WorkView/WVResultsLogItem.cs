using System;

namespace Meldanix.Common.Core.WorkView {
    public class WVResultsLogItem {
        public WVResultsLogItem(object arg1) { }
        public WVResultsLogItem(object arg1, object arg2) { }
        public WVResultsLogItem(object arg1, object arg2, bool arg3) { }
        public object Children { get; set; }
        public string Text { get; set; }
    }
}
