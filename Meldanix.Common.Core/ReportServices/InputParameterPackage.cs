using System;

namespace Meldanix.Common.Core.ReportServices {
    public class InputParameterPackage {
        public bool SaveParameters { get; set; }
        public bool EraseOldParams { get; set; }
        public int Count { get; set; }
        public bool Contains(int arg1) { throw new NotImplementedException(); }
        public void AddRange(object arg1) { throw new NotImplementedException(); }
    }
}
