/*
 * Defines one workflow source kind, a plain value, stored as 0.
 */
namespace Meldanix.Common.Core.WorkView {
    public enum WorkflowSourceType {
        Value = 0,
    }
}
