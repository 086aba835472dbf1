using System;

namespace Meldanix.Applications.Minutes.Common {
    /// <summary>
    /// The place of an item event (roll call, minute, motion, vote) among the events of its item.
    /// </summary>
    public class EventOrder {
        public EventOrder() {
            IsNew = true;
        }

        /// <summary>An event order loaded from its stored row.</summary>
        public EventOrder(long id) {
            ID = id;
        }

        public long ID { get; set; }
        public long Sequence { get; set; }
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
