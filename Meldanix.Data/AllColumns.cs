/*
 * Represents the "*" column notation as a DatabaseColumn holding the concrete columns it expands
 * to, and lets callers enumerate them. The internal constructor fills a private list, either with
 * the columns as given or with each column recreated under a table alias. Enumeration, hashing and
 * equality all read that list. As a result, two instances are equal when they hold equal columns
 * in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    /// <summary>
    /// Represents the special column notation of "*".
    /// </summary>
    [Serializable]
    public sealed class AllColumns : DatabaseColumn, IEnumerable<DatabaseColumn>, IEquatable<AllColumns>
    {
        /// <summary>
        /// Excluded from serialization by the attribute, so the column list is not written out with
        /// the rest of the object.
        /// </summary>
        [NonSerialized]
        private List<DatabaseColumn> _allColumns;
        /// <summary>
        /// The columns must be non-null and contain at least one element; the two Guard checks
        /// enforce this before anything is copied.
        /// </summary>
        internal AllColumns(IEnumerable<DatabaseColumn> columns, string tableAlias)
        {
            Guard.VerifyArgumentNotNull(columns);
            Guard.VerifyArgumentNotFalse(columns.Any(), nameof(columns));

            // With no alias the columns are copied as-is. Otherwise each one is replaced by
            // DatabaseColumn.Create(tableAlias, column), so every entry carries the alias.
            if (string.IsNullOrEmpty(tableAlias))
            {
                _allColumns = new List<DatabaseColumn>(columns);
            }
            else
            {
                _allColumns = new List<DatabaseColumn>();
                foreach (DatabaseColumn column in columns)
                {
                    _allColumns.Add(DatabaseColumn.Create(tableAlias, column));
                }
            }
        }

        [ExcludeFromCodeCoverage]
        internal override void Load(IDataObjectLoader loader, int ordinal)
        {
            throw new NotImplementedException();
        }

        [ExcludeFromCodeCoverage]
        internal override void PopulateDataColumn(DataRow row, DataColumn column)
        {
            throw new NotImplementedException();
        }

        [ExcludeFromCodeCoverage]
        public override object GetValue()
        {
            throw new NotImplementedException();
        }

        [ExcludeFromCodeCoverage]
        public override void SetValue(object value)
        {
            throw new NotImplementedException();
        }

        public IEnumerator<DatabaseColumn> GetEnumerator()
        {
            return _allColumns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _allColumns.GetEnumerator();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AllColumns);
        }

        /// <summary>
        /// Combines each column's hash in list order, which keeps equal instances (same columns,
        /// same order) on the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            var helper = new HashCodeHelper();
            foreach (var column in _allColumns)
            {
                helper.Add(column);
            }
            return helper.ToHashCode();
        }

        public bool Equals(AllColumns other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares element by element with each column's Equals, so count and order both
            // matter: [A, B] does not equal [B, A].
            return _allColumns.SequenceEqual(other._allColumns);
        }

        /// <summary>
        /// A "*" spans many columns, so it reports DataType.Undefined, and the internal setter
        /// discards any assignment.
        /// </summary>
        public override DataType DataType
        {
            get { return DataType.Undefined; }
            internal set { }
        }
    }
}
