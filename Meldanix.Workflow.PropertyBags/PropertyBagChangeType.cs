/*
 * Names the three kinds of change that a property bag change record can hold.
 */
namespace Meldanix.Workflow.PropertyBags {
    public enum PropertyBagChangeType {
        Add = 0,
        Update = 1,
        Remove = 2,
    }
}
