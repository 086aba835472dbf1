using System;

namespace Meldanix.Common.Core.FullText {
    public class FullTextBlockedTypes {
        public static object Contains(object arg1) { throw new NotImplementedException(); }
    }
}
