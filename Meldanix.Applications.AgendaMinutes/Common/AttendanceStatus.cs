/*
 * Attendance states numbered 0 to 4; Present is 0, the default.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum AttendanceStatus {
        Present = 0,
        Absent = 1,
        Excused = 2,
        Remote = 3,
        NoResponse = 4,
    }
}
