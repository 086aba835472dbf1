using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public class UserDataAccess {
        public UserDataAccess(object arg1) { }
        public object GetUserDashboardPermissions(object arg1) { throw new NotImplementedException(); }
        public object GetAllUsersDashboardPermissions() { throw new NotImplementedException(); }
        public object GetSystemActionsForUserID(object arg1) { throw new NotImplementedException(); }
        public void Save(object arg1) { throw new NotImplementedException(); }
    }
}
