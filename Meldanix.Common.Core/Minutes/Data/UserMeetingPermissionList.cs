using System.Collections.Generic;

namespace Meldanix.Common.Core.Minutes.Data {
    /// <summary>
    /// A user's rights on meeting types, one entry a meeting type.
    /// </summary>
    public class UserMeetingPermissionList : List<UserMeetingPermission> {
    }
}
