/*
 * Decides whether two IndexDefinition instances match under an IndexDefinitionComparerOptions
 * value given at construction. Its IndexDefinitionOptions flags switch the name, unique and
 * clustered checks on or off. When its ColumnDefinitionOptions is non-zero, the indexed columns
 * are compared pair by pair through a ColumnDefinitionComparer. TableDefinitionComparer uses this
 * class to compare the indexes of two tables, and GetHashCode mixes in only the parts that Equals
 * checks.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Data.Tables.Comparers
{
    internal class IndexDefinitionComparer : IEqualityComparer<IndexDefinition>
    {
        private IndexDefinitionComparerOptions _options;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="indexDefinitionComparerOptions"> <see cref="IndexDefinitionComparerOptions"/> type for comparison</param>
        public IndexDefinitionComparer(IndexDefinitionComparerOptions indexDefinitionComparerOptions)
        {
            _options = indexDefinitionComparerOptions;
        }

        public bool Equals(IndexDefinition lhs, IndexDefinition rhs)
        {
            bool equal = true;

            // The same instance, including two nulls, counts as equal.
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }

            if (lhs == null && rhs == null)
            {
                return true;
            }
            else if(lhs == null || rhs == null)
            {
                // One null and one non-null definition never match.
                return false;
            }

            // The non-short-circuit & runs all four checks even after one fails. Each check
            // returns true for a part that its option leaves out.
            return equal
                & IndexNameEqual(lhs, rhs)
                & UniqueEqual(lhs, rhs)
                & ClusteredEqual(lhs, rhs)
                & ColumnOnIndexEqual(lhs, rhs);
        }

        #region Compare Methods

        /// <summary>
        /// compares index name between lhs and rhs.
        /// </summary>
        internal bool IndexNameEqual(IndexDefinition lhs, IndexDefinition rhs)
        {
            // A cleared IndexName flag makes this true outright. Otherwise names are compared
            // ignoring case, so "IX_A" and "ix_a" match.
            return ((_options.IndexDefinitionOptions & IndexDefinitionOption.IndexName) != IndexDefinitionOption.IndexName)
                || String.Equals(lhs.IndexName, rhs.IndexName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// compares unique attribute between lhs and rhs.
        /// </summary>
        internal bool UniqueEqual(IndexDefinition lhs, IndexDefinition rhs)
        {
            return ((_options.IndexDefinitionOptions & IndexDefinitionOption.IsIndexUnique) != IndexDefinitionOption.IsIndexUnique)
                || lhs.IsUnique == rhs.IsUnique;
        }

        /// <summary>
        /// compares clustered attribute between lhs and rhs.
        /// </summary>
        internal bool ClusteredEqual(IndexDefinition lhs, IndexDefinition rhs)
        {
            return ((_options.IndexDefinitionOptions & IndexDefinitionOption.IsIndexClustered) != IndexDefinitionOption.IsIndexClustered)
                || lhs.IsClustered == rhs.IsClustered;
        }

        /// <summary>
        /// compares columns on both index definitions.
        /// </summary>
        internal bool ColumnOnIndexEqual(IndexDefinition lhs, IndexDefinition rhs)
        {
            ColumnDefinition[] lhsColumns = lhs.Columns;
            ColumnDefinition[] rhsColumns = rhs.Columns;

            // With column options at 0 the columns are never looked at, so indexes on different
            // columns can still be equal.
            if (_options.ColumnDefinitionOptions != 0)
            {
                ColumnDefinitionComparer columndefinitionComparer = new ColumnDefinitionComparer(_options.ColumnDefinitionOptions);

                // Columns are matched by position, so the same columns in a different order
                // compare unequal. A length mismatch fails before any pair is compared.
                if (lhsColumns.Length != rhsColumns.Length)
                {
                    return false;
                }

                for (int i = 0; i < lhsColumns.Length; i++)
                {
                    if(columndefinitionComparer.Equals(lhsColumns[i], rhsColumns[i]) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion Compare Methods

        public int GetHashCode(IndexDefinition obj)
        {
            if (obj != null)
            {
                // Starts from a fixed seed and folds in each enabled part by multiplying by a
                // constant and XORing in its hash.
                int hashCode = unchecked((int)2166136261);

                if ((_options.IndexDefinitionOptions & IndexDefinitionOption.IndexName) == IndexDefinitionOption.IndexName)
                {
                    // The case-insensitive string hasher agrees with the case-insensitive name
                    // comparison in IndexNameEqual.
                    hashCode = (hashCode * 16777619) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(obj.IndexName);
                }

                if ((_options.IndexDefinitionOptions & IndexDefinitionOption.IsIndexClustered) == IndexDefinitionOption.IsIndexClustered)
                {
                    // The hash folds in clustered before unique, the reverse of Equals. The order
                    // changes only the hash value, not its agreement with Equals.
                    hashCode = (hashCode * 16777619) ^ obj.IsClustered.GetHashCode();
                }

                if ((_options.IndexDefinitionOptions & IndexDefinitionOption.IsIndexUnique) == IndexDefinitionOption.IsIndexUnique)
                {
                    hashCode = (hashCode * 16777619) ^ obj.IsUnique.GetHashCode();
                }

                // Columns are mixed into the hash only when column options are set, matching
                // Equals, which ignores them when column options are 0.
                ColumnDefinitionComparer columndefinitionComparer = new ColumnDefinitionComparer(_options.ColumnDefinitionOptions);

                // Columns are folded in array order, so the hash, like ColumnOnIndexEqual, depends
                // on column order.
                for (int i = 0; _options.ColumnDefinitionOptions != 0 && i < obj.Columns.Length; i++)
                {
                    hashCode = (hashCode * 16777619) ^ columndefinitionComparer.GetHashCode(obj.Columns[i]);
                }

                return hashCode;
            }

            // Null hashes to 0.
            return 0;
        }
    }
}
