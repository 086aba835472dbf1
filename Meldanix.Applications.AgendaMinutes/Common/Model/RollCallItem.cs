/*
 * Maps an amrollcallitem row onto its backing element under its column names: the owning roll
 * call, the member, the role, the attendance type and a sequence number. IsDirty is held in the
 * same element. Each long column is read with 0L passed as its default.
 */
namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>One member's entry in a roll call (amrollcallitem): the member, the role and the attendance.
    /// The client marks changed entries with IsDirty.</summary>
    public class RollCallItem : AmModelBase {
        public override string TableName {
            get { return "amrollcallitem"; }
        }

        /// <summary>
        /// amrollcallnum ties the entry to its RollCall row, whose own entries come from its
        /// "rollcallitems" list.
        /// </summary>
        public long RollCallID {
            get { return BackingElement.GetRequestProperty("amrollcallnum", 0L); }
            set { BackingElement.SetProperty("amrollcallnum", value); }
        }
        public long MemberID {
            get { return BackingElement.GetRequestProperty("ammembernum", 0L); }
            set { BackingElement.SetProperty("ammembernum", value); }
        }
        public long RoleID {
            get { return BackingElement.GetRequestProperty("amrolenum", 0L); }
            set { BackingElement.SetProperty("amrolenum", value); }
        }
        public long AttendanceTypeID {
            get { return BackingElement.GetRequestProperty("amattendtypenum", 0L); }
            set { BackingElement.SetProperty("amattendtypenum", value); }
        }
        /// <summary>
        /// Uses the same seqnum column name as MeetingBodyMember.SequenceNumber.
        /// </summary>
        public long SequenceNumber {
            get { return BackingElement.GetRequestProperty("seqnum", 0L); }
            set { BackingElement.SetProperty("seqnum", value); }
        }
        public bool IsDirty {
            get { return BackingElement.GetRequestProperty("IsDirty", false); }
            set { BackingElement.SetProperty("IsDirty", value); }
        }
    }
}
