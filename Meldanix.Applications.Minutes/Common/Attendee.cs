using System;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Applications.Minutes.Common {
    /// <summary>A member attending the meeting, in the role and order of the meeting.</summary>
    public class Attendee {
        public Attendee(bool isNew) {
            IsNew = isNew;
        }

        public Member Member { get; set; }
        public long RoleID { get; set; }
        public long Sequence { get; set; }
        public AttendanceStatus Status { get; set; }
        public bool IsNew { get; set; }
        public bool IsAltered { get; set; }

        /// <summary>Marks the object as saved: not altered since.</summary>
        public void Clean() {
            IsAltered = false;
        }

        /// <summary>
        /// The attendance status a stored status number stands for; a number that names none is
        /// no response.
        /// </summary>
        public static AttendanceStatus GetAttendanceStatusFromNumber(long number) {
            if (Enum.IsDefined(typeof(AttendanceStatus), (int)number)) {
                return (AttendanceStatus)number;
            }
            return AttendanceStatus.NoResponse;
        }
    }
}
