/*
 * Three owner states. MyOwnedItems and OthersItems are aliases that share the values of User (0)
 * and Other (1).
 */
namespace Meldanix.Common.Workflow {
    public enum OwnerStatus {
        User,
        Other,
        None,
        MyOwnedItems = User,
        OthersItems = Other
    }
}
