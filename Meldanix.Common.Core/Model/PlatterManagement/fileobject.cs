namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum fileobject {
        Columns = 0,
    }
}
