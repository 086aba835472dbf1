using Meldanix.Data;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The class represents a rmfilterconstraint object.
    ///
    /// For more specific information on this object use the Schema Editor
    /// provided with the Application Control Panel (WVCC)
    ///
    /// Contact your Data Designer for any additional support.
    /// </summary>
    public interface IFilterConstraint : IFilterConstraintProperties, ITruthTableConstraint, ICoreObjectIndexedById,
        IDataObjectContainer<FenteLor.rmfilterconstraint>
    {
        /// <summary>
        /// Data source that owns the constraint; DataSetAvailable is judged against it.
        /// </summary>
        string DataSourceName { get; }

        /// <summary>
        /// Defines the scope of the constraint.  If the scope is set to Data, then the constraint will be applied when data is
        /// retrieved from the database.  If the scope is Processing, the constraint will only be applied to the data that has been
        /// retrieved.  If the application needs to process a full data set and retrieve some sort of aggregate, it should use a
        /// constraint of scope data to reduce the amount of data that is passed back by the data server.
        /// </summary>
        ConstraintScope ConstraintScope { get; set; }
        /// <summary>
        /// Counts of open and close parentheses; they must balance across a truth-table query.
        /// AddLeftParenthesis and AddRightParenthesis change these counts.
        /// </summary>
        long LeftParenCount { get; set; }
        long RightParenCount { get; set; }

        /// <summary>
        /// Returns True if filter constraint is a user entry.
        /// </summary>
        bool IsUserEntryConstraint { get; }

        /// <summary>
        /// Returns the last attribute in the constraints dotted address.
        /// </summary>
        IAttribute LastAttribute { get; }

        /// <summary>
        /// Get the named version of the data address (if any)
        /// </summary>
        string GetNamedDataAddress(ISession session);

        /// <summary>
        /// True when the constraint searches a filter-backed data set. DataSetId then names that
        /// data set.
        /// </summary>
        bool IsFilterDataSetSearchConstraint { get; }
        long DataSetId { get; }

        /// <summary>
        /// When this Filter Constraint is bound to a data set, that data set may
        /// be none on the current data source and thus unuseable.
        /// </summary>
        bool DataSetAvailable { get; }

        /// <summary>
        /// When this Filter Constraint bound to data set, the attribute operator is forced to Exact Match operator.
        /// </summary>
        Operator MeldanixDataOperator { get; }

        /// <summary>
        /// Connector to use for the constraint.
        /// </summary>
        Connector MeldanixDataConnector { get; }

        /// <summary>
        /// Indicates whether the filter constraint has any reference left to hardcode.
        ///     For Filter, if the attribute name reference has been changed, update the data address to the new attribute name.
        /// If any part of the data address or any reference dependency doesn't exist, the filter won't be resolved and the
        /// object that the filter wraps cannot be used.
        /// </summary>
        bool IsResolved { get; set; }

        /// <summary>
        /// Adds a left parenthesis so it gets processed as part of a truth-table constraint (no effect on a non-truth table constraint).
        /// </summary>
        void AddLeftParenthesis();

        /// <summary>
        /// Adds a right parenthesis so it gets processed as part of a truth-table constraint (no effect on a non-truth table constraint).
        /// </summary>
        void AddRightParenthesis();

        /// <summary>
        /// Redeclared from both base interfaces, where the same signature appears twice, so that
        /// calls through IFilterConstraint are not ambiguous.
        /// </summary>
        FenteLor.rmfilterconstraint GetDataObjectCopy();

        /// <summary>
        /// Create a copy of this filter constraint (does not copy the filter constraint dependencies)
        /// </summary>
        IFilterConstraint Copy();
    }
}
