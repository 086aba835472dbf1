namespace Meldanix.Applications.Minutes.Common {
    /// <summary>A member of a meeting body, as the minutes show it.</summary>
    public class Member {
        public Member() {
            IsNew = true;
        }

        /// <summary>A member loaded from its stored row.</summary>
        public Member(long id) {
            ID = id;
        }

        public long ID { get; set; }
        public string Title { get; set; }
        public long UserID { get; set; }
        public PersonName Name { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }

        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }

        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
    }
}
