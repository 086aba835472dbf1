using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ImportDecisions {
        public void TryGetResolution(object arg1, out object arg2) { throw new NotImplementedException(); }
    }
}
