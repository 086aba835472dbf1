/*
 * Pairs the schema's expected column, exposed as ValidColumn, with the column the database
 * actually has, exposed as InvalidColumn. Both arguments must be non-null.
 */
using System;

namespace Meldanix.ADCU.Comparison {

    /// <summary>
    /// Definition of a column with differences from the comparison.
    /// </summary>
    public class ColumnDifferences {

        internal ColumnDifferences(Column expectedColumn, Column dbColumn) {
            Guard.VerifyArgumentNotNull(expectedColumn, nameof(expectedColumn));
            Guard.VerifyArgumentNotNull(dbColumn, nameof(dbColumn));

            ValidColumn = expectedColumn;
            InvalidColumn = dbColumn;
        }

        public Column ValidColumn { get; }

        public Column InvalidColumn { get; }

    }

}
