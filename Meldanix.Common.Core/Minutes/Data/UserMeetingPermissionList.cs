using System;

namespace Meldanix.Common.Core.Minutes.Data {
    public class UserMeetingPermissionList {
        public object Find(Delegate arg1) { throw new NotImplementedException(); }
        public void Add(object arg1) { throw new NotImplementedException(); }
    }
}
