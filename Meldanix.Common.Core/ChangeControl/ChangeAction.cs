/*
 * Two change actions with explicit values: Create is 0, Update is 1.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum ChangeAction {
        Create = 0,
        Update = 1,
    }
}
