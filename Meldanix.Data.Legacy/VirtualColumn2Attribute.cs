using System;

using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// This attribute allows the developer to define columnNames, and
    /// support for them in querying functions for a specific data object
    /// at runtime.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]

    internal sealed class VirtualColumn2Attribute : Attribute
    {
        /// <summary>
        /// This constructor makes a column name to a type for the
        /// purpose of providing compatibility with the Distinct Query.
        /// this constructor does not allow for ColumnLength or DataType
        /// definitions.
        /// </summary>
        /// <param name="type">the type of data object on which the query will be run from</param>
        /// <param name="columnName">the virtual column name of the data object to be queried on</param>
        public VirtualColumn2Attribute( System.Type type, string columnName )
        {
            // Stores the type and name only; no length or data type is recorded.
            DataObjectType = type;
            ColumnName = columnName;
        }

        /// <summary>
        /// returns the column name for this particular virtual column definition.
        /// </summary>
        internal string ColumnName { get; private set; }

        /// <summary>
        /// returns the type of DataObject this attribute will apply to when
        /// placed on the class definition.
        /// </summary>
        internal System.Type DataObjectType { get; private set; }
    }
}
