/*
 * Shared base for approval query elements that each add one aliased table to a generated query and
 * expose some of its columns as display items. Each column is registered once through
 * AddDisplayColumn, which gives it the next zero-based index. The select and group-by callbacks
 * look columns up by that index, and sort lookups go from the display attribute to the index.
 * Subclasses register their columns in the constructor, override the FROM and WHERE callbacks, and
 * copy columns into clones through SetDisplayColumns.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Data;

namespace Meldanix.Workflow.Core.WAM.QueryElements
{
    internal abstract class WFApprovalQueryElementBase : CustomQueryElementBase, IEquatable<WFApprovalQueryElementBase>
    {
        private string _tableAlias;
        private string _tableName;
        private bool _joinToPrimary;

        public WFApprovalQueryElementBase(string tableAlias, string tableName, bool joinToPrimary)
        {
            Shared.Guard.DoNotVerify(tableAlias);
            Shared.Guard.DoNotVerify(tableName);

            _tableAlias = tableAlias;
            _tableName = tableName;
            _joinToPrimary = joinToPrimary;
        }

        public override string Alias
        {
            get
            {
                return _tableAlias;
            }
        }

        public override string TableName
        {
            get
            {
                return _tableName;
            }
        }

        public override bool JoinToPrimary
        {
            get
            {
                return _joinToPrimary;
            }
        }

        /// <summary>
        /// Equals the number of registered display columns, so the indexes that produce output run
        /// from 0 to this count minus one.
        /// </summary>
        public override long SelectColumnCount
        {
            get
            {
                return _dispItemAttrib2ColumnIndex.Count;
            }
        }

        /// <summary>
        /// Holds one registered column: the display attribute it answers to, the owning table
        /// alias, the column name and an optional alias. It renders the column for the select and
        /// group-by lists.
        /// </summary>
        private class DisplayColumnInfo
        {
            private DisplayItemAttribute _dispItemAttribute;
            private string _tableAlias;
            private string _columnName;
            private string _columnAlias;

            public DisplayColumnInfo(DisplayItemAttribute dispItemAttribute, string tableAlias, string columnName, string columnAlias)
            {
                Shared.Guard.DoNotVerify(tableAlias);
                Shared.Guard.DoNotVerify(columnName);
                Shared.Guard.DoNotVerify(columnAlias);

                _dispItemAttribute = dispItemAttribute;
                _tableAlias = tableAlias;
                _columnName = columnName;
                _columnAlias = columnAlias;
            }

            public DisplayItemAttribute Attribute
            {
                get
                {
                    return _dispItemAttribute;
                }
            }

            public string ColumName
            {
                get
                {
                    return _columnName;
                }
            }

            public string ColumnAlias
            {
                get
                {
                    return _columnAlias;
                }
            }

            public string SelectListText
            {
                get
                {
                    // With a blank alias the result is just "table.column"; otherwise, for
                    // example, alias "wia", column "status" and alias "st" give "wia.status AS
                    // st".
                    if (string.IsNullOrWhiteSpace(_columnAlias))
                    {
                        return _tableAlias + "." + _columnName;
                    }

                    return _tableAlias + "." + _columnName + " AS " + _columnAlias;
                }
            }

            public string GroupByText
            {
                get
                {
                    // The alias is left out here, so grouping always uses the qualified column
                    // itself.
                    return _tableAlias + "." + _columnName;
                }
            }

            public override string ToString()
            {
                if (string.IsNullOrWhiteSpace(_columnAlias))
                {
                    return _dispItemAttribute + " - " + _columnName;
                }

                return _dispItemAttribute + " - " + _columnName + " - " + _columnAlias;
            }
        }

        /// <summary>
        /// Two maps kept in step: attribute to column index for sort lookups, and index to column
        /// details for select and group-by output.
        /// </summary>
        private Dictionary<DisplayItemAttribute, long> _dispItemAttrib2ColumnIndex = new Dictionary<DisplayItemAttribute, long>();
        private Dictionary<long, DisplayColumnInfo> _columnIndex2ColumnInfo = new Dictionary<long, DisplayColumnInfo>();

        public void AddDisplayColumn(DisplayItemAttribute dispItemAttribute, string columnName, string columnAlias)
        {
            Shared.Guard.DoNotVerify(columnName);
            Shared.Guard.DoNotVerify(columnAlias);

            // The column takes the element's Alias at the moment it is added, so its select text
            // stays fixed to that alias.
            var colInfo = new DisplayColumnInfo(dispItemAttribute, Alias, columnName, columnAlias);
            // The next index is the current count, so columns get 0, 1, 2 and so on in the order
            // they are added.
            var index = _dispItemAttrib2ColumnIndex.Count;

            // Dictionary.Add throws if the attribute is already registered, and because this add
            // runs first, the second map is left unchanged in that case.
            _dispItemAttrib2ColumnIndex.Add(dispItemAttribute, index);
            _columnIndex2ColumnInfo.Add(index, colInfo);
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            Shared.Guard.DoNotVerify(queryState);
            Shared.Guard.DoNotVerify(desc);
            Shared.Guard.DoNotVerify(index);

            DisplayColumnInfo dispColInfo;

            // An index with no registered column appends nothing to the builder and returns false.
            if (_columnIndex2ColumnInfo.TryGetValue(index, out dispColInfo))
            {
                queryState.Builder.Append(dispColInfo.SelectListText);
                return true;
            }

            return false;
        }

        public override bool GetGroupByClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            Shared.Guard.DoNotVerify(queryState);
            Shared.Guard.DoNotVerify(desc);
            Shared.Guard.DoNotVerify(index);

            DisplayColumnInfo dispColInfo;

            // Uses the same index lookup as the select callback, but writes the column without its
            // alias.
            if (_columnIndex2ColumnInfo.TryGetValue(index, out dispColInfo))
            {
                queryState.Builder.Append(dispColInfo.GroupByText);
                return true;
            }

            return false;
        }

        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            Shared.Guard.DoNotVerify(item);

            long index;

            // For example, with four columns registered, the attribute at index 2 gives sort
            // column 3, and an attribute not registered on this element gives 0.
            if (_dispItemAttrib2ColumnIndex.TryGetValue(item.TokenValue, out index))
            {
                // Note: sort index is one based if not present return 0
                return index + 1;
            }

            return 0;
        }

        protected void SetDisplayColumns(WFApprovalQueryElementBase other)
        {
            Shared.Guard.DoNotVerify(other);

            // Both maps are cleared before being refilled from the other element, so the columns a
            // subclass constructor added are replaced by the source's set, with the same indexes
            // as in the source.
            _dispItemAttrib2ColumnIndex.Clear();
            _dispItemAttrib2ColumnIndex.AddRange(other._dispItemAttrib2ColumnIndex);

            _columnIndex2ColumnInfo.Clear();
            _columnIndex2ColumnInfo.AddRange(other._columnIndex2ColumnInfo);
        }

        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Shared.Guard.DoNotVerify(queryState);
            Shared.Guard.DoNotVerify(desc);

            // By default an element writes nothing to the FROM or WHERE clause and returns false;
            // subclasses that join or filter a table override these.
            return false;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Shared.Guard.DoNotVerify(queryState);
            Shared.Guard.DoNotVerify(desc);

            return false;
        }

        #region Helpers

        protected string BuildColumnText(string tableAlias, string columnName)
        {
            Shared.Guard.DoNotVerify(tableAlias);
            Shared.Guard.DoNotVerify(columnName);

            // Gives "alias.column", for example "wia" and "procnum" give "wia.procnum", with no
            // quoting added.
            return tableAlias + "." + columnName;
        }

        protected string BuildColumnEqualsOperatorText(string leftTableAlias, string leftColumnName, string rightTableAlias, string rightColumnName)
        {
            Shared.Guard.DoNotVerify(leftTableAlias);
            Shared.Guard.DoNotVerify(leftColumnName);
            Shared.Guard.DoNotVerify(rightTableAlias);
            Shared.Guard.DoNotVerify(rightColumnName);

            var leftText = BuildColumnText(leftTableAlias, leftColumnName);
            var rightText = BuildColumnText(rightTableAlias, rightColumnName);

            // Joins two qualified columns into an equality such as "a.x = b.y", which subclasses
            // use to build join conditions.
            return leftText + " = " + rightText;
        }

        #endregion

        #region Equals/GetHashCode

        /// <summary>
        /// Display columns are not compared here, and GetHashCode leaves them out as well.
        /// </summary>
        public bool Equals(WFApprovalQueryElementBase other)
        {
            Shared.Guard.DoNotVerify(other);

            // Ordinal comparison means aliases or table names that differ only in case count as
            // different elements.
            if (string.Equals(_tableAlias, other._tableAlias, StringComparison.Ordinal) &&
                string.Equals(_tableName, other._tableName, StringComparison.Ordinal) &&
                _joinToPrimary == other._joinToPrimary)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Uses the same three values as Equals, so equal elements give the same hash.
            return (((_tableAlias ?? string.Empty).GetHashCode() * 29) ^ _tableName.GetHashCode()) * 29 ^ _joinToPrimary.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Shared.Guard.DoNotVerify(obj);

            return Equals<WFApprovalQueryElementBase>(obj, this);
        }

        #endregion
    }
}
