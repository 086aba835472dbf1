using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Common.Core.Minutes.Data {
    /// <summary>
    /// The privileges a user holds on one meeting type, the union of what the user's groups grant.
    /// </summary>
    public class UserMeetingPermission {
        public long MeetingTypeID { get; set; }
        public MeetingTypePrivileges Privileges { get; set; }
    }
}
