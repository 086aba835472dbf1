/*
 * Supplies the database column names for property bag rows, with an upper-case name column
 * alongside the plain property name.
 */
namespace Meldanix.Workflow.PropertyBags {
    internal interface IPropertyBagDataObjectColumnNames {
        string PropertyName { get; }
        string PropertyNameUpperCase { get; }
        string ElementLocation { get; }
        string SequenceNumber { get; }
        string SessionID { get; }
        string Timestamp { get; }
    }
}
