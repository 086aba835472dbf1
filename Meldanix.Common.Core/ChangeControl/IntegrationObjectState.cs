/*
 * Whether an integration or one of its templates was added, modified or deleted.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum IntegrationObjectState {
        Added = 0,
        Modified = 1,
        Deleted = 2,
    }
}
