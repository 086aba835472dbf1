using Meldanix.Data;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Encapsulates all of the properties that may be set for filter query constraint when creating via the IFilterQuery instance
    /// </summary>
    public interface IFilterQueryConstraintProps
    {
        /// <summary>
        /// Data for a single constraint. Truth-table processing uses Connector and Grouping.
        /// </summary>
        string DottedAddress { get; set; }
        wvOperator Operator { get; set; }
        /// <summary>
        /// Alwayse be 'string' type for Perpetuity
        /// </summary>
        string Value { get; set; }
        wvConnector Connector { get; set; }
        wvGrouping Grouping { get; set; }
        /// <summary>
        /// Marks a constraint that came from a user entry prompt rather than from the filter
        /// definition.
        /// </summary>
        bool IsUserEntryConstraint { get; set; }
        bool IsFilterDataSetSearchConstraint { get; set; }
        /// <summary>
        /// Defines the scope of the constraint.  If the scope is set to Data, then the constraint will be applied when data is
        /// retrieved from the database.  If the scope is Processing, the constraint will only be applied to the data that has been
        /// retrieved.  If the application needs to process a full data set and retrieve some sort of aggregate, it should use a
        /// constraint of scope data to reduce the amount of data that is passed back by the data server.
        /// </summary>
        ConstraintScope Scope { get; set; }
        /// <summary>
        /// Only when this is true is FullTextEntryConstraintType read.
        /// </summary>
        bool IsFullTextConstraint { get; set; }
        FullTextEntryConstraintType FullTextEntryConstraintType { get; set; }
    }
}
