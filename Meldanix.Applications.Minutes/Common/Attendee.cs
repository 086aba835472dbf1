using System;

namespace Meldanix.Applications.Minutes.Common {
    public class Attendee {
        public object Member { get; set; }
        public long RoleID { get; set; }
        public object Sequence { get; set; }
    }
}
