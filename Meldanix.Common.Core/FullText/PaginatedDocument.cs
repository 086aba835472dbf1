using System;

namespace Meldanix.Common.Core.FullText {
    public class PaginatedDocument {
        public static object FromStream(object arg1) { throw new NotImplementedException(); }
    }
}
