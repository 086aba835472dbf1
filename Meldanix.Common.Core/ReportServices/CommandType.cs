using System;

namespace Meldanix.Common.Core.ReportServices {
    public class CommandType {
        public object GetCustomAttributes(object arg1, bool arg2) { throw new NotImplementedException(); }
    }
}
