using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.IDOL {
    public class ServerResults : List<ServerResult> {
        public List<ServerResultGroup> GetAsList() { throw new NotImplementedException(); }
        public void Dispose() { throw new NotImplementedException(); }
        public object DisplayItems { get; set; }
        public object MoveNext(object arg1) { throw new NotImplementedException(); }
        public void RemoveRange(int arg1, object arg2) { throw new NotImplementedException(); }
        public string HitText { get; set; }
        public bool HitOverflow { get; set; }
    }
}
