using System.Linq;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// A member's seat in one meeting (ammeetingxmember). The stored values are kept in the
    /// backing element under the link table's column names, so the row is saved by them; the
    /// member's names, title and role name are only carried for display.
    /// </summary>
    public class LinkMeetingToMember : AmModelBase {
        public override string TableName {
            get { return "ammeetingxmember"; }
        }

        public long MeetingId {
            get { return BackingElement.GetRequestProperty("ammeetingnum", 0L); }
            set { BackingElement.SetProperty("ammeetingnum", value); }
        }
        public long MemberId {
            get { return BackingElement.GetRequestProperty("ammembernum", 0L); }
            set { BackingElement.SetProperty("ammembernum", value); }
        }
        public long RoleId {
            get { return BackingElement.GetRequestProperty("amrolenum", 0L); }
            set { BackingElement.SetProperty("amrolenum", value); }
        }
        public long RoleFlags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
        public long SequenceNumber {
            get { return BackingElement.GetRequestProperty("seqnum", 0L); }
            set { BackingElement.SetProperty("seqnum", value); }
        }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string RoleName { get; set; }
        /// <summary>The member's attendance at the meeting (the link's status column).</summary>
        public AttendanceStatus Attendance {
            get { return (AttendanceStatus)BackingElement.GetRequestProperty("status", 0L); }
            set { BackingElement.SetProperty("status", (long)value); }
        }
        /// <summary>True when the member's role in the meeting carries voting rights.</summary>
        public bool HasVotingRights {
            get { return (RoleFlags & (long)OrgRoleFlags.HasVotingRights) != 0; }
        }
        /// <summary>First, middle and last name, separated by single spaces; empty parts are left out.</summary>
        public string FullName {
            get { return string.Join(" ", new[] { FirstName, MiddleName, LastName }.Where(n => !string.IsNullOrWhiteSpace(n))); }
        }
    }
}
