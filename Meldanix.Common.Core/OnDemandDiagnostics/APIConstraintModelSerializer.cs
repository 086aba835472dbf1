using System;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public class APIConstraintModelSerializer {
        public static object FromXML(object arg1) { throw new NotImplementedException(); }
    }
}
