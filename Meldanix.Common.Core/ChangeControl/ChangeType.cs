namespace Meldanix.Common.Core.ChangeControl {
    public enum ChangeType {
        Unknown = 0,
        Create = 1,
        Edit = 2,
    }
}
