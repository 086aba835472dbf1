namespace Meldanix.Common.Core.ChangeControl {
    public enum ChangeType {
        Unknown = 0,
        Create = 1,
        Edit = 2,
        Add = 3,
        Delete = 4,
        Insert = 5,
        Modify = 6,
        // The names the configuration repository's change tracking records under (017): aliases
        // of the change each one means.
        New = Create,
        Added = Add,
        AddNew = Add,
        Modified = Modify,
        MODIFIED = Modify,
        Modification = Modify,
        Updated = Modify,
        Update = Modify,
        Deleted = Delete,
        Remove = Delete,
    }
}
