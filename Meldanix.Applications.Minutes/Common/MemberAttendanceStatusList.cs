using System.Collections.Generic;

namespace Meldanix.Applications.Minutes.Common {
    /// <summary>Attendance changes of meeting members, as the minutes client sends them.</summary>
    public class MemberAttendanceStatusList : List<MemberAttendanceStatus> {
    }
}
