/*
 * Holds index metadata read from Oracle in two forms: function-based index entries that carry a
 * column expression and a sort direction, and ordinary indexes assembled one column at a time.
 * IndexInformation starts with the column given to its constructor and gains more through
 * AddColumn. ToIndexDefinition then copies the columns, in ascending position order, into an
 * IndexDefinition with the same name and uniqueness. Constructors reject null or empty names and
 * expressions before any state is set.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal sealed class FunctionBasedIndexInformation
    {
        internal string Table { get; }
        internal string Column { get; }
        internal string IndexName { get; }
        internal OrderType Direction { get; }
        internal bool IsUnique { get; }
        internal int ColumnPosition { get; }
        
        /// <summary>
        /// The table, expression and index name must be non-empty, while columnPosition is stored
        /// without checks. A true isDescending becomes OrderType.Descending, and false becomes
        /// Ascending.
        /// </summary>
        internal FunctionBasedIndexInformation(string table, string columnExpression, string indexName, bool isDescending, bool isUnique, int columnPosition)
        {
            Guard.StringIsNotNullOrEmpty(table, nameof(table));
            Guard.StringIsNotNullOrEmpty(columnExpression, nameof(columnExpression));
            Guard.StringIsNotNullOrEmpty(indexName, nameof(indexName));

            this.Table = table;
            this.Column = columnExpression;
            this.IndexName = indexName;
            this.Direction = isDescending ? OrderType.Descending : OrderType.Ascending;
            this.IsUnique = isUnique;
            this.ColumnPosition = columnPosition;
        }
    }

    internal sealed class IndexInformation
    {
        internal string Name { get; }
        internal bool IsUnique { get; }
        internal DbSpace DbSpace { get; }
        internal SortedDictionary<int, ColumnDefinition> Columns { get; }

        /// <summary>
        /// The first column is added through AddColumn, so position 0 gets the same remapping as
        /// every later column.
        /// </summary>
        internal IndexInformation(string name, bool isUnique, int columnPosition, ColumnDefinition column)
        {
            Guard.StringIsNotNullOrEmpty(name, nameof(name));
            Guard.VerifyArgumentNotNull(column, nameof(column));

            this.Name = name;
            this.IsUnique = isUnique;
            this.Columns = new SortedDictionary<int, ColumnDefinition>();
            AddColumn(columnPosition, column);
        }

        /// <summary>
        /// The SortedDictionary enumerates in ascending key order, so the array lists columns by
        /// position, with any remapped position-0 columns at the end.
        /// </summary>
        internal IndexDefinition ToIndexDefinition()
        {
            var cols = new ColumnDefinition[this.Columns.Count];
            this.Columns.Values.CopyTo(cols, 0);
            return new IndexDefinition(this.Name, cols, this.DbSpace)
            {
                IsUnique = this.IsUnique
            };
        }

        internal void AddColumn(int columnPosition, ColumnDefinition columnDefinition)
        {
            // Remapping uses the current count, so the first zero column added after one real
            // column becomes int.MaxValue - 1, and a second becomes int.MaxValue - 2. This makes a
            // later zero column sort ahead of an earlier one. A repeated non-zero position makes
            // Add throw ArgumentException.
            if (columnPosition == 0)
            {
                //column position 0 can indicate a descending column
                //assign some large integer so that it doesn't collide with real column numbers
                columnPosition = int.MaxValue - this.Columns.Count;
            }
            Columns.Add(columnPosition, columnDefinition);
        }
    }
}
