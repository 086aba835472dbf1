using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.WorkView {
    public class WVResultsLog {
        /// <summary>The top lines of the log.</summary>
        public List<WVResultsLogItem> Items { get; } = new List<WVResultsLogItem>();
        public static object FromElement(object arg1) { throw new NotImplementedException(); }
    }
}
