using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class LinkMeetingToAgendaItem {
        public long AgendaItemId { get; set; }
        public long AgendaSectionId { get; set; }
        public long MeetingId { get; set; }
        public object SequenceNumber { get; set; }
        public long MeetingID { get; set; }
        public long SectionID { get; set; }
        public long ItemID { get; set; }
    }
}
