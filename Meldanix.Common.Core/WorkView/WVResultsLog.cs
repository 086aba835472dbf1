using System;

namespace Meldanix.Common.Core.WorkView {
    public class WVResultsLog {
        public object Items { get; set; }
        public static object FromElement(object arg1) { throw new NotImplementedException(); }
    }
}
