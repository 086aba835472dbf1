using System;

namespace Meldanix.Applications.Minutes.Common {
    public class EventOrder {
        public object Sequence { get; set; }
        public void SetId(object arg1) { throw new NotImplementedException(); }
        public void Clean() { throw new NotImplementedException(); }
        public long ID { get; set; }
    }
}
