using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    /// <summary>The agenda outline of a meeting that the minutes are taken on.</summary>
    public class MeetingOutline {
        public long ID { get; set; }
        public OutlineType Type { get; set; }
    }
}
