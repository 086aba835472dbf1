/*
 * Holds one speaker's constituent, time used, time left, ID, parent ID and save-state flags;
 * setters never set IsAltered themselves.
 */
using System;

namespace Meldanix.Applications.Minutes.Common {
    public class Speaker {
        public Speaker(bool isNew) {
            IsNew = isNew;
        }

        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }

        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public Constituent Constituent { get; set; }
        public TimeSpan RemainingTime { get; set; }
        /// <summary>
        /// RemainingTime and ElapsedTime are set separately; nothing here keeps their sum fixed.
        /// </summary>
        public TimeSpan ElapsedTime { get; set; }
        public long ID { get; set; }
        public long ParentID { get; set; }
    }
}
