/*
 * Defines one workflow item kind, value-list selection, stored as 0.
 */
namespace Meldanix.Common.Core.WorkView {
    public enum WorkflowItemType {
        SelectFromValueList = 0,
    }
}
