/*
 * Decides whether two TableDefinition instances match under a TableDefinitionComparerOptions value
 * given at construction. Its TableDefinitionOption flags switch the table name, db space and
 * schema checks on or off. When its ColumnDefinitionOptions is non-zero, columns are compared
 * pairwise by position through ColumnDefinitionComparer. When either flag set in its
 * IndexDefinitionComparerOptions is non-zero, indexes are compared pairwise through
 * IndexDefinitionComparer. GetHashCode folds in the same enabled parts that Equals checks.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Data.Tables.Comparers
{
    internal class TableDefinitionComparer : IEqualityComparer<TableDefinition>
    {
        private TableDefinitionComparerOptions _options;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tableDefinitionOption"><see cref="TableDefinitionComparerOptions"/> type for comparison</param>
        internal TableDefinitionComparer(TableDefinitionComparerOptions tableDefinitionOption)
        {
            _options = tableDefinitionOption;
        }

        public bool Equals(TableDefinition lhs, TableDefinition rhs)
        {
            bool equal = true;

            // The same instance, including two nulls, is equal before any option is read.
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }

            if (lhs == null && rhs == null)
            {
                return true;
            }
            else if (lhs == null || rhs == null)
            {
                // One null and one non-null definition never match.
                return false;
            }

            // Because & does not short-circuit, all five checks run even after one fails. Each
            // disabled check returns true and so leaves the result alone.
            return equal
                & TableNameEqual(lhs, rhs)
                & TableSpaceEqual(lhs, rhs)
                & TableSchemaEqual(lhs, rhs)
                & CompareIndexes(lhs, rhs)
                & CompareColumns(lhs, rhs);
        }
        #region Compare And Getter Methods

        internal bool TableNameEqual(TableDefinition lhs, TableDefinition rhs)
        {
            // Table names must match exactly, including case.
            return ((_options.TableDefinitionOption & TableDefinitionOption.TableName) != TableDefinitionOption.TableName)
                || String.Equals(lhs.TableName, rhs.TableName, StringComparison.Ordinal);
        }

        internal bool TableSpaceEqual(TableDefinition lhs, TableDefinition rhs)
        {
            // DbSpace takes part only when its flag is set, and is then compared with ==.
            return ((_options.TableDefinitionOption & TableDefinitionOption.DbSpace) != TableDefinitionOption.DbSpace)
                || lhs.DbSpace == rhs.DbSpace;
        }

        internal bool TableSchemaEqual(TableDefinition lhs, TableDefinition rhs)
        {
            // Schema names ignore case, so "dbo" and "DBO" match, unlike table names.
            return ((_options.TableDefinitionOption & TableDefinitionOption.SchemaName) != TableDefinitionOption.SchemaName)
                || String.Equals(lhs.SchemaName, rhs.SchemaName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// comparing the columns defined on two table definitions with <see cref="ColumnDefinitionComparer"/> column definitions comparer
        /// </summary>
        /// <param name="lhs"> Table definition</param>
        /// <param name="rhs">Old Table definition</param>
        internal bool CompareColumns(TableDefinition lhs, TableDefinition rhs)
        {
            ColumnDefinition[] lhsColumns = lhs.Columns;
            ColumnDefinition[] rhsColumns = rhs.Columns;

            // A zero ColumnDefinitionOptions skips columns entirely, so tables with different
            // column lists can still be equal.
            if (_options.ColumnDefinitionOptions != 0)
            {
                ColumnDefinitionComparer columndefinitionComparer = new ColumnDefinitionComparer(_options.ColumnDefinitionOptions);

                // Columns pair up by position, so [a, b] against [b, a] fails even though both
                // hold the same columns.
                if (lhsColumns.Length != rhsColumns.Length)
                {
                    return false;
                }

                for (int i = 0; i < lhsColumns.Length; i++)
                {
                    if (columndefinitionComparer.Equals(lhsColumns[i], rhsColumns[i]) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Comparing table Indexes with <see cref="IndexDefinitionComparer"/> index definitions comparer.
        /// </summary>
        /// <param name="lhs">Table definition</param>
        /// <param name="rhs">Old table definition</param>
        internal bool CompareIndexes(TableDefinition lhs, TableDefinition rhs)
        {
            IndexDefinition[] lhsIndexes = lhs.Indexes;
            IndexDefinition[] rhsIndexes = rhs.Indexes;

            // Indexes are checked when either the index-level flags or the column flags in
            // IndexDefinitionComparerOptions are set; they are skipped only when both are None.
            if ((_options.IndexDefinitionComparerOptions.IndexDefinitionOptions != IndexDefinitionOption.None)
                || (_options.IndexDefinitionComparerOptions.ColumnDefinitionOptions != ColumnDefinitionOption.None))
            {
                IndexDefinitionComparer indexDefinitionComparer = new IndexDefinitionComparer(_options.IndexDefinitionComparerOptions);

                // Index arrays are also matched by position, so the same indexes in another order
                // compare unequal.
                if (lhsIndexes.Length != rhsIndexes.Length)
                {
                    return false;
                }

                for (int i = 0; i < lhsIndexes.Length; i++)
                {
                    if (indexDefinitionComparer.Equals(lhsIndexes[i], rhsIndexes[i]) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion Compare And Getter Methods

        public int GetHashCode(TableDefinition obj)
        {
            if (obj != null)
            {
                // Starts from a fixed seed. Each enabled part multiplies the running value by a
                // constant and XORs in its own hash.
                int hashCode = unchecked((int)2166136261);
                if ((_options.TableDefinitionOption & TableDefinitionOption.TableName) == TableDefinitionOption.TableName)
                {
                    // Uses the default string hash, which agrees with the ordinal, case-sensitive
                    // name comparison.
                    hashCode = (hashCode * 16777619) ^ obj.TableName.GetHashCode();
                }
                if ((_options.TableDefinitionOption & TableDefinitionOption.SchemaName) == TableDefinitionOption.SchemaName)
                {
                    // Hashed case-insensitively to agree with the case-insensitive schema
                    // comparison.
                    hashCode = (hashCode * 16777619) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(obj.SchemaName);
                }
                if ((_options.TableDefinitionOption & TableDefinitionOption.DbSpace) == TableDefinitionOption.DbSpace)
                {
                    hashCode = (hashCode * 16777619) ^ obj.DbSpace.GetHashCode();
                }

                // Columns and indexes are hashed only when their comparisons are turned on by the
                // options.
                if (_options.ColumnDefinitionOptions != 0)
                {
                    ColumnDefinitionComparer columndefinitionComparer = new ColumnDefinitionComparer(_options.ColumnDefinitionOptions);

                    for (int i = 0; i < obj.Columns.Length; i++)
                    {
                        // Column hashes are folded in array order, matching the positional
                        // comparison in CompareColumns.
                        hashCode = (hashCode * 16777619) ^ columndefinitionComparer.GetHashCode(obj.Columns[i]);
                    }
                }

                // Same condition as in CompareIndexes, so indexes affect the hash only when Equals
                // compares them.
                if ((_options.IndexDefinitionComparerOptions.IndexDefinitionOptions != IndexDefinitionOption.None)
                    || (_options.IndexDefinitionComparerOptions.ColumnDefinitionOptions != ColumnDefinitionOption.None))
                {
                    IndexDefinitionComparer indexDefinitionComparer = new IndexDefinitionComparer(_options.IndexDefinitionComparerOptions);
                    for (int i = 0; i < obj.Indexes.Length; i++)
                    {
                        hashCode = (hashCode * 16777619) ^ indexDefinitionComparer.GetHashCode(obj.Indexes[i]);
                    }
                }

                return hashCode;
            }

            // Null hashes to 0.
            return 0;
        }
    }
}
