using System;

namespace Meldanix.Common.Core.GIS {
    public class GISConfigGroupObjectList {
        public void Add(object arg1) { throw new NotImplementedException(); }
        public void Add(object arg1, object arg2) { throw new NotImplementedException(); }
        public bool ContainsKey(object arg1) { throw new NotImplementedException(); }
    }
}
