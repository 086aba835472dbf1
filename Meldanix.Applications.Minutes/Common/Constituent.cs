using System;

namespace Meldanix.Applications.Minutes.Common {
    public class Constituent {
        public Constituent() {
            IsNew = true;
        }

        /// <summary>A constituent loaded from its stored row.</summary>
        public Constituent(long id) {
            ID = id;
        }

        public bool IsNew { get; set; }
        public long ID { get; set; }
        public PersonName Name { get; set; }
        public string Title { get; set; }
        public StreetAddress Address { get; set; }
        public string EmailAddress { get; set; }
        public string Ward { get; set; }
        public DateTime DateCreated { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
    }
}
