using System;

namespace Meldanix.Applications.Minutes.Common {
    public class MemberAttendanceStatusList {
    }
}
