using System;

namespace Meldanix.Applications.Minutes.Common {
    public class Minute {
        public int ID { get; set; }
        public string Text { get; set; }
        public object Type { get; set; }
        public object IsActivated() { throw new NotImplementedException(); }
        public DateTime EventTime { get; set; }
        public long EventOrder { get; set; }
        public bool IsDeleted { get; set; }
        public void SetId(object arg1) { throw new NotImplementedException(); }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        public object Clean() { throw new NotImplementedException(); }
        public long ParentID { get; set; }
    }
}
