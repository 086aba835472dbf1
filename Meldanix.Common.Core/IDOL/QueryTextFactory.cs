using System;

namespace Meldanix.Common.Core.IDOL {
    public class QueryTextFactory {
        public static object ParseRawQueryText(object arg1) { throw new NotImplementedException(); }
    }
}
