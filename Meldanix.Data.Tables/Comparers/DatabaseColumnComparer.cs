using System;
using System.Collections.Generic;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.Tables.Comparers
{
    /// <summary>
    /// Class provides comparison methods for identifying database columns, regardless
    /// of the data type.
    /// </summary>
    internal class DatabaseColumnComparer : IEqualityComparer<DatabaseColumn>
    {
        /// <summary>
        /// Compares columns to see if they are equal.
        /// </summary>
        /// <param name="x">DatabaseColumn to compare</param>
        /// <param name="y">DatabaseColumn to compare</param>
        /// <returns>True if columns are equal, else false</returns>
        public bool Equals(DatabaseColumn x, DatabaseColumn y)
        {
            // Two nulls, or the same instance, are equal. Exactly one null gives false.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // A column with no table is treated as belonging to TableDefinition.Empty, so two
            // table-less columns that share a name can still be equal.
            var xTableDef = x.TableDefinition ?? TableDefinition.Empty;
            var yTableDef = y.TableDefinition ?? TableDefinition.Empty;

            // Ordinal comparison, so names that differ in case are not equal.
            var columnsAreEqual = String.Equals(x.Name, y.Name, StringComparison.Ordinal)
               && string.Equals(xTableDef.TableName, yTableDef.TableName, StringComparison.Ordinal);

            if (!columnsAreEqual)
            {
                return false;
            }

            SQLFunction xFunction = x as Meldanix.Data.Query.Functions.SQLFunction;

            if (xFunction == null)
            {
                // A plain column never equals an SQLFunction, even when the name and table match.
                return !(y is SQLFunction);
            }
            else
            {
                // When x is a function, equality is decided by SQLFunction.Equals, with y as null
                // when y is not a function.
                return xFunction.Equals(y as SQLFunction);
            }
        }

        /// <summary>
        /// Calculates the hashcode for the DatabaseColumn
        /// </summary>
        /// <param name="obj">obj to create a hashcode for</param>
        /// <returns>The hashcode for the object</returns>
        public int GetHashCode(DatabaseColumn obj)
        {
            if (obj == null)
            {
                return 0;
            }

            var objTableDef = obj.TableDefinition ?? TableDefinition.Empty;
            unchecked
            {
                // -2128831035 is the FNV offset basis as a signed int. Name and table are mixed in
                // the same order as in Equals, so equal columns produce equal hashes.
                var hashCode = ((-2128831035 * 16777619) ^
                                obj.Name.GetHashCode()) * 16777619 ^ objTableDef.TableName.GetHashCode();

                var function = obj as Meldanix.Data.Query.Functions.SQLFunction;

                // Plain columns mix in 0, while functions mix in their own hash code. This matches
                // the function check in Equals.
                return (hashCode * 16777619) ^ (function != null ? function.GetHashCode() : 0);
            }
        }
    }
}
