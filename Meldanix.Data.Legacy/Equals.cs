using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// One equality comparison, column = value, handed to a <see cref="WhereClause"/> when it is
    /// made; the clause joins its comparisons with AND.
    /// </summary>
    [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
    public sealed class Equals
    {
        internal string ColumnName { get; private set; }
        internal object ColumnValue { get; private set; }

        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public Equals(string columnName, object columnValue)
        {
            ColumnName = columnName;
            ColumnValue = columnValue;
        }
    }
}
