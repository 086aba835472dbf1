using System;

namespace Meldanix.Applications.Minutes.Common {
    public class IdLink {
        public IdLink() { }
        public IdLink(object arg1, object arg2) { }
        public long OriginalId { get; set; }
        public long NewId { get; set; }
    }
}
