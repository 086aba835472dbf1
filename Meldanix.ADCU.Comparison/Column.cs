using Meldanix.Data;
using System;

namespace Meldanix.ADCU.Comparison {

    /// <summary>
    /// Column definition.
    /// </summary>
    public abstract class Column {

        /// <summary>
        /// Internal, so only comparer factories create columns. The definition is required.
        /// </summary>
        internal Column(ColumnDefinition columnDefinition) {
            Guard.VerifyArgumentNotNull(columnDefinition, nameof(columnDefinition));
            ColumnDefinition = columnDefinition;
        }

        /// <summary>
        /// private protected, so only derived types in this assembly read the definition, for
        /// example to render data types.
        /// </summary>
        private protected ColumnDefinition ColumnDefinition { get; }

        /// <summary>
        /// The name of the column.
        /// </summary>
        public string Name {
            get { return ColumnDefinition.ColumnName; }
        }

        /// <summary>
        /// This flag will contain true if the index is sorted in descending order.
        /// </summary>
        public bool IsDescendingIndex {
            // Only Descending counts. Any other sort direction reads as ascending.
            get { return ColumnDefinition.IndexSortDirection == OrderType.Descending; }
        }

        /// <summary>
        /// Get the data type for this column, prepared for an sql expression.
        /// </summary>
        /// <returns>The data type as an sql expression.</returns>
        public abstract string GetDataType();

    }

}
