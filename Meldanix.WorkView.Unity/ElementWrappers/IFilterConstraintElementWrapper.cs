using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Unity.ElementWrappers
{
	/// <summary>
	/// Provides a common interface that allows for reading a <see cref="IFilterConstraint">Filter Constraint</see> configured
	/// for a Filter Query in the Work View client.
	/// </summary>
	internal interface IFilterConstraintElementWrapper
    {
        /// <summary>
        /// The attribute name of the item.
        /// </summary>
        string NamedDottedAddress { get; }

        /// <summary>
        /// The value of the item as the user entered it. Typically used for display only.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// The operator of the constraint (=, &lt;, &gt;, etc.)
        /// </summary>
        wvOperator Operator { get; }

        /// <summary>
        /// The grouping of the constraint ("(", ")", etc.)
        /// </summary>
        wvGrouping Grouping { get; }

        /// <summary>
        /// The connection between constraints ("AND", "OR")
        /// </summary>
        wvConnector Connector { get; }
    }
}
