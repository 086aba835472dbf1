using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    /// <summary>A member's new attendance status in a meeting.</summary>
    public class MemberAttendanceStatus {
        public long MemberId { get; set; }
        public AttendanceStatus NewStatus { get; set; }
    }
}
