using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The place of an agenda item in a meeting's outline (ammeetxagendaitem): the meeting, the section
    /// it stands under and its sequence there. The values are kept in the backing element under the table's
    /// column names.</summary>
    public class LinkMeetingToAgendaItem : AmModelBase {
        public override string TableName {
            get { return "ammeetxagendaitem"; }
        }

        public long AgendaItemId {
            get { return BackingElement.GetRequestProperty("agendaitemnum", 0L); }
            set { BackingElement.SetProperty("agendaitemnum", value); }
        }
        public long AgendaSectionId {
            get { return BackingElement.GetRequestProperty("agendasectionnum", 0L); }
            set { BackingElement.SetProperty("agendasectionnum", value); }
        }
        public long MeetingId {
            get { return BackingElement.GetRequestProperty("ammeetingnum", 0L); }
            set { BackingElement.SetProperty("ammeetingnum", value); }
        }
        public long SequenceNumber {
            get { return BackingElement.GetRequestProperty("seqnum", 0L); }
            set { BackingElement.SetProperty("seqnum", value); }
        }
    }
}
