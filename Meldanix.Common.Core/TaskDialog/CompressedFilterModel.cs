using System;

namespace Meldanix.Common.Core.TaskDialog {
    public class CompressedFilterModel {
        public bool TryGetValue(string arg1, out object arg2) { throw new NotImplementedException(); }
        public int Count { get; set; }
        public object flags { get; set; }
        public static object CreateFromElement(object arg1) { throw new NotImplementedException(); }
    }
}
