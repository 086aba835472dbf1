namespace Meldanix.Common.Core.ChangeControl {
    public enum ChangeType {
        Unknown = 0,
        Create = 1,
        Edit = 2,
        Add = 3,
        Delete = 4,
        Insert = 5,
        Modify = 6,
    }
}
