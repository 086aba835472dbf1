using System;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    public class Minute : IItemEvent {
        /// <summary>A minute loaded from its stored row.</summary>
        public Minute(long id) {
            ID = id;
        }

        public long ID { get; set; }
        public string Text { get; set; }
        public MinuteType Type { get; set; }
        /// <summary>True once the minute has an event time: it has taken place in the meeting.</summary>
        public bool IsActivated() {
            return EventTime != DateTime.MinValue;
        }
        public DateTime EventTime { get; set; }
        public EventOrder EventOrder { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>Gives the object the ID of its stored row; it is no longer new.</summary>
        public void SetId(long id) {
            ID = id;
            IsNew = false;
        }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }
        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }
        public long ParentID { get; set; }
    }
}
