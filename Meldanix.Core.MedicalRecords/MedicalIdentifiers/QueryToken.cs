/*
 * Describes one filter condition on a data-object table: a column checked against that table's
 * definition, a value, an operator and a strict foreign-key flag. The constructor creates an
 * instance of T, kept as Table, and uses it to find the table name. It then rejects unknown
 * columns. Equality and hashing use the table type, column, operator and flag but not the value,
 * so two tokens differing only in value count as the same in a hash set.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Data;
using System;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.MedicalIdentifiers
{
    internal sealed class QueryToken<T> : IQueryToken where T : DataObject, new()
    {
        public DataObject Table { get; }
        public DatabaseColumn Column { get; }
        public object Value { get; }
        public Operator Operator { get; }

        public bool StrictForeignKey { get; }

        public QueryToken(
            string column,
            object value,
            Operator op,
            bool strictForeignKey = false)
        {
            Table = new T();
            TableDefinition definition = TableDefinitionManager.GetTableDefinition(Table.ColumnValues.FirstOrDefault().TableName);
            // The column name is matched case-insensitively against the definition. A missing
            // definition or column throws ArgumentException before any property is set.
            if (definition == null || !definition.Columns.Any(col => col.ColumnName.Equals(column.ToString(), StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException($"Column '{column}' doesn't exist on table '{typeof(T).FullName}'");
            }
            Column = DatabaseColumn.Create(column, definition);
            Value = value;
            Operator = op;
            StrictForeignKey = strictForeignKey;
        }

        public override int GetHashCode()
        {
            // Expands to 91*7^3 + h(T)*7^3 + h(Column)*7^2 + h(Operator)*7 + h(flag); if every
            // part hashed to 1 the result would be 31613. Value is left out to match Equals.
            return
                (((((unchecked((13 * 7) + typeof(T).GetHashCode())) * 7) + Column.GetHashCode()) * 7) + Operator.GetHashCode()) * 7 + StrictForeignKey.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            IQueryToken queryToken = obj as IQueryToken;
            if (queryToken is null)
            {
                return false;
            }

            return Equals(queryToken);

        }

        /// <summary>
        /// Returns 0 exactly when the same fields as Equals match and -1 otherwise, never a
        /// positive number.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return -1;
            }

            IQueryToken queryToken = obj as IQueryToken;
            if (queryToken.Table.GetType() != typeof(T))
            {
                return -1;
            }

            if (!queryToken.Column.Equals(Column))
            {
                return -1;
            }

            if (queryToken.Operator != Operator || queryToken.StrictForeignKey != StrictForeignKey)
            {
                return -1;
            }

            return 0;
        }

        public bool Equals(IQueryToken rhs)
        {
            if (rhs == null)
            {
                return false;
            }

            if (rhs.Table.GetType() != typeof(T))
            {
                return false;
            }

            if (!rhs.Column.Equals(Column))
            {
                return false;
            }

            if (rhs.Operator != Operator || rhs.StrictForeignKey != StrictForeignKey)
            {
                return false;
            }

            return true;
        }
    }
}
