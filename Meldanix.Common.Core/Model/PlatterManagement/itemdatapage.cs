namespace Meldanix.Common.Core.Model.PlatterManagement {
    public enum itemdatapage {
        Columns = 0,
        diskgroupnum = 1,
        logicalplatternum = 2,
    }
}
