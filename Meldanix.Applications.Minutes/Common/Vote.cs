using System;

namespace Meldanix.Applications.Minutes.Common {
    public class Vote {
        public int ID { get; set; }
        public long MemberID { get; set; }
        public long TypeID { get; set; }
        public void SetId(object arg1) { throw new NotImplementedException(); }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public bool IsDeleted { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
    }
}
