using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Data.Database;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Holds comparison items, parenthesis markers and nested clauses in the order added, and
    /// renders them as a SQL WHERE clause for the current provider.
    /// </summary>
    [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
    public class WhereClause : System.Collections.IEnumerable
    {
        /// <summary>
        /// Items in the order added. A NestedWhereClause entry stands for a whole bracketed
        /// sub-clause.
        /// </summary>
        private List<WhereItem> _list;

        // Lets a clause be written as a collection initializer: { { column, value }, ... }.
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _list.GetEnumerator();

        internal IEnumerable<WhereItem> WhereItems
        {
            // ToArray returns a copy, so callers can enumerate while items are still being added.
            // Nested clauses come back as their wrapper items and are not flattened; GetItems
            // flattens them.
            get { return _list.ToArray(); }
        }

        /// <summary>
        /// This is the top-level entry point. The clause is written without surrounding brackets
        /// and with a leading WHERE.
        /// </summary>
        internal void AppendClause(QueryGenerationContext co, TableDefinition tableDef)
        {
            appendClause(co, tableDef, false, false);
        }

        private void appendClause(
            QueryGenerationContext co,
            TableDefinition tableDef,
            bool isNested,
            bool isParameter)
        {
            // WHERE is written only at the top level and only when IsEmpty is false. A clause
            // holding nothing but empty nested clauses writes no text at all.
            if (!IsEmpty && isNested == false)
                co.Builder.Append(" WHERE");

            bool handled;
            // isFirst stays true until something is actually written, so skipped items and empty
            // nested clauses never cause a leading connector.
            bool isFirst = true;
            for (int i = 0; i < _list.Count; i++)
            {
                NestedWhereClause nested = _list[i] as NestedWhereClause;					
                if (nested == null)
                {
                    WhereItem item = _list[i];
                    WhereItem nextItem = null;
                    WhereItem prevItem = null;
                    if (i + 1 < _list.Count)
                        nextItem = _list[i + 1];

                    if (i - 1 >= 0)
                        prevItem = _list[i - 1];

                    // An opening parenthesis directly followed by a closing one is dropped as a
                    // pair. Example: [A, Open, Close, B] renders A, then B's connector, then B,
                    // with no brackets.
                    if ((nextItem == null || (item.ConstraintScope != ConstraintScope.OpenParenthesis) || (nextItem.ConstraintScope != ConstraintScope.CloseWhereParenthesis)) &&
                        (prevItem == null || (item.ConstraintScope != ConstraintScope.CloseWhereParenthesis) || (prevItem.ConstraintScope != ConstraintScope.OpenParenthesis)))
                    {
                        // No connector is written before the first written item, directly after an
                        // opening parenthesis, or before a closing parenthesis. Every other item
                        // writes its own connector first.
                        if (isFirst)
                        {
                            isFirst = false;
                            handled = false;
                        }
                        else if (_list[i - 1].ConstraintScope == ConstraintScope.OpenParenthesis)
                        {
                            handled = false;
                        }
                        else if (_list[i].ConstraintScope == ConstraintScope.CloseWhereParenthesis)
                        {
                            handled = false;
                        }
                        else
                        {
                            handled = true;
                        }

                        if (handled)
                        {
                            if (item.Connector == Connector.None)
                            {
                                co.Builder.Append(DBUtils.GetConnectorString(item.Connector));
                            }
                            else
                            {
                                co.Builder.Append(" ").Append(DBUtils.GetConnectorString(item.Connector));
                            }
                        }

                        // Parenthesis markers emit only their bracket and skip the comparison. The
                        // connector of an opening marker joins the whole group to what precedes
                        // it.
                        if (item.ConstraintScope != ConstraintScope.None)
                        {
                            switch (item.ConstraintScope)
                            {
                                case ConstraintScope.OpenParenthesis:
                                    co.Builder.Append(" (");
                                    continue;
                                case ConstraintScope.CloseWhereParenthesis:
                                    co.Builder.Append(") ");
                                    continue;
                            }
                        }

                        // Per-item rendering is virtual, so a subclass can change how a single
                        // comparison is written.
                        appendClause(co, tableDef, item);
                    }
                }
                else if (nested != null && !nested.WhereClause.IsEmpty)
                {
                    // A nested clause that is empty at every depth is skipped together with its
                    // connector. Otherwise its connector is written only when something precedes
                    // it, and its items go inside brackets.
                    if (!isFirst)
                    {
                        co.Builder.Append(" ").Append(DBUtils.GetConnectorString(nested.Connector)).Append(" (");
                    }
                    else
                    {
                        co.Builder.Append(" (");
                        isFirst = false;
                    }

                    // isNested suppresses a second WHERE. The inner clause tracks its own isFirst,
                    // so its first item gets no connector after the bracket.
                    nested.WhereClause.appendClause(co, tableDef, true, isParameter);
                    co.Builder.Append(") ");
                }
            }
        }

        /// <summary>
        /// Writes one comparison: the column expression, the operator, then either an inline SQL
        /// literal or a bound ? placeholder. Bit tests with a non-zero mask, and Exists with inline
        /// SELECT text, write the whole predicate and return early.
        /// </summary>
        internal virtual void appendClause(QueryGenerationContext co, TableDefinition tableDef, WhereItem item)
        {
            // Set when the column expression has already been written, or, for Any, deliberately
            // left out.
            bool handledTrim = false;

            switch (item.Op)
            {
                case Operator.Like:
                case Operator.NotLike:
                {
                    // The Like clause will test the null column as an empty string rather than null.
                    // Since we are checking for like %<something>% we know that a null column will never pass a like
                    // comparison since it will always have one of those characters in it.
                    // We can simply create a query that evaluates like null = 1, which will allow us to use indexes
                    // THis is because of the special handling in the initial case statements for handling RTRIM
                    // Limitation: This is a hidden limitation, where we do not evaluate null item.ColumnValues where Is
                    // Constant is true. In those cases, one must leverage IS NULL to handle this case

                    if (item.ColumnValue == null)
                    {
                        // A null LIKE value writes a trim-column query item in place of the plain
                        // column name.
                        co.Builder.Append(" ");
                        co.CompactStringAndAddQueryItem(new QueryTrimColumnItem(item.ColumnName));
                        co.Builder.Append(" ");
                        handledTrim = true;
                        break;
                    }
                    else
                    {
                        // RTRIM is applied only when the provider properties call for it with this
                        // value. Otherwise the plain column name is written below.
                        if (DBUtils.IsRightTrimNeeded(co.Database.Properties, item.ColumnValue.ToString()))
                        {
                            co.Builder.Append(" RTRIM(").Append(item.ColumnName).Append(") ");
                            handledTrim = true;
                        }
                        break;
                    }
                }
                // Any writes no column name, only the operator and the value.
                case Operator.Any:
                {
                    handledTrim = true;
                    break;
                }
            }

            // Add the column name
            if (!handledTrim)
            {
                if (item.Op == Operator.BitOn || item.Op == Operator.BitOff)
                {
                    // Oracle bit tests use BITAND and are written here in full, because the column
                    // has to appear inside the function call.
                    if (co.Database.Properties.DatabaseProvider == DatabaseProvider.ORACLE)
                    {
                        string sqlMask;
                        // The mask is always inlined as a literal. A non-constant mask throws,
                        // since bit tests have no placeholder path.
                        if (item.IsConstant)
                        {
                            sqlMask = DBUtils.GetSQLValue(co.Database.Properties, item.ColumnValue);
                        }
                        else
                        {   
                            throw new ArgumentException("Bit columns must use constant values");
                        }

                        // The literal must parse as an Int32, otherwise Convert throws. A zero
                        // mask becomes a plain comparison: BitOn gives col = 0 and BitOff gives
                        // col <> 0. This changes Op on the stored item, so rendering the same
                        // clause again sees Equals or NotEquals.
                        if (Convert.ToInt32(sqlMask) == 0)
                        {
                            if (item.Op == Operator.BitOn)
                            {
                                item.Op = Operator.Equals;
                            }
                            else if (item.Op == Operator.BitOff)
                            {
                                item.Op = Operator.NotEquals;
                            }
                            co.Builder.Append(" ").Append(item.ColumnName).Append(" ");
                        }
                        else
                        {
                            if (item.Op == Operator.BitOn)
                            {
                                // The extra col >= mask term excludes negative values. Example
                                // with mask 6: col 7 gives BITAND 6 and matches. Col -2 also gives
                                // BITAND 6, but fails -2 >= 6.
                                co.Builder.AppendFormat(" (BITAND({0}, {1}) = {1} AND {0} >= {1}) ", item.ColumnName, sqlMask);
                            }
                            else if (item.Op == Operator.BitOff)
                            {
                                co.Builder.AppendFormat(" (BITAND({0}, {1}) <> {1}) ", item.ColumnName, sqlMask);
                            }
                            // The value is already inlined, so the operator and value steps below
                            // are skipped.
                            return;
                        }
                    }
                    else
                    {
                        co.Builder.Append(" ").Append(item.ColumnName).Append(" ");
                    }
                }
                else
                {
                    co.Builder.Append(" ").Append(item.ColumnName).Append(" ");
                }
            }

            // Append the remainder of the comparison
            if (item.IsNull)
            {
                switch (item.Op)
                {
                    case Operator.Equals:
                        co.Builder.Append(" IS NULL");
                        break;
                    case Operator.NotEquals:
                        co.Builder.Append(" IS NOT NULL");
                        break;
                    default:
                        throw new InvalidOperationException("Null clause was not Equals or NotEquals: " + item.Op);
                }
            }
            else
            {
                // Check that we aren't doing a BitOn and BitOff, where we have to special case based on if it's Oracle
                if (item.Op == Operator.BitOn || item.Op == Operator.BitOff)
                {
                    // Other providers put the & operator after the column name already written.
                    // Example with mask 4 on Flags: Flags & 4 = 4 AND Flags >= 4, or Flags & 4 <>
                    // 4 for BitOff. A zero mask writes = or <> here and falls through to append
                    // the literal, giving Flags = 0, and leaves Op unchanged.
                    if (co.Database.Properties.DatabaseProvider != DatabaseProvider.ORACLE)
                    {
                        string sqlMask;
                        if (item.IsConstant)
                        {
                            sqlMask = DBUtils.GetSQLValue(co.Database.Properties, item.ColumnValue);
                        }
                        else
                        {   
                            throw new ArgumentException("Bit columns must use constant values");
                        }

                        if (Convert.ToInt32(sqlMask) == 0)
                        {
                            if (item.Op == Operator.BitOn)
                            {
                                co.Builder.Append(DBUtils.GetOperatorString(Operator.Equals));
                            }
                            else if (item.Op == Operator.BitOff)
                            {
                                co.Builder.Append(DBUtils.GetOperatorString(Operator.NotEquals));
                            }
                        }
                        else
                        {
                            if (item.Op == Operator.BitOn)
                            {
                                co.Builder.AppendFormat(" & {0} = {0} AND {1} >= {0} ", sqlMask, item.ColumnName);
                            }
                            else if (item.Op == Operator.BitOff)
                            {
                                co.Builder.AppendFormat(" & {0} <> {0} ", sqlMask);
                            }
                            return;
                        }
                    }
                    else
                    {
                        co.Builder.Append(DBUtils.GetOperatorString(item.Op));
                    }
                }
                else
                {
                    co.Builder.Append(DBUtils.GetOperatorString(item.Op));
                }

                string tmpSelect;
                // An Exists or NotExists value is written inline, minus its first character and
                // with no parameter, when it is a string longer than ten characters with "SELECT "
                // in its first ten.
                if (item.Op == Operator.Exists || item.Op == Operator.NotExists)
                {
                    if (item.ColumnValue is string)
                    {
                        tmpSelect = item.ColumnValue.ToString();
                        if (tmpSelect.Length > 10 && tmpSelect.Substring(0, 10).ToUpper(CultureInfo.InvariantCulture).Contains("SELECT "))
                        {
                            co.Builder.Append(" " + tmpSelect.Substring(1));
                            return;
                        }
                    }
                }

                // Constant values go into the SQL text as literals. LIKE values are formatted by
                // GetLikeClause and wrapped in single quotes.
                if (item.IsConstant)
                {
                    if (item.Op == Operator.Like || item.Op == Operator.NotLike)
                    {
                        co.Builder.Append(" ");
                        co.Builder.Append(DBUtils.GetLikeClause(co.Database.Properties, item.ColumnValue, DBUtils.LikeClauseOptions.WrapWithSingleQuotes));
                    }
                    else
                    {
                        co.Builder.Append(" ").Append(DBUtils.GetSQLValue(co.Database.Properties, item.ColumnValue));
                    }

                }
                else
                {
                    // Each placeholder is followed at once by its AddWhereValue call, so parameter
                    // order matches placeholder order in the text.
                    if (item.IsMultiValueIn)
                        co.Builder.Append("@multiVal");
                    else
                        co.Builder.Append(" ?");

                    // The column must be defined on tableDef, because the bound value's type and
                    // length come from that definition. Otherwise this throws.
                    ColumnDefinition colDef = tableDef.GetColumnDefinition(item.ColumnName);
                    if (colDef == null)
                    {
                        throw new InvalidOperationException(
                            $"Column '{item.ColumnName}' does not exist on TableDefinition '{tableDef.TableName}'");
                    }

                    co.AddWhereValue(item.Op, colDef.DataType, colDef.ColumnLength, item.ColumnValue);
                }
            }
        }

        /// <summary>
        /// Flattens nested clauses depth-first in the order added. Parenthesis markers are
        /// included; the NestedWhereClause wrappers are not.
        /// </summary>
        internal List<WhereItem> GetItems()
        {
            List<WhereItem> list = new List<WhereItem>();
            getItems(list);
            return list;
        }

        private void getItems(List<WhereItem> list)
        {
            foreach (WhereItem item in _list)
            {
                NestedWhereClause nested = item as NestedWhereClause;
                if (nested != null)
                {
                    nested.WhereClause.getItems(list);
                }
                else
                {
                    list.Add(item);
                }
            }
        }

        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public WhereClause()
        {
            _list = new List<WhereItem>(5);
        }

        /// <summary>
        /// Creates a <see cref="WhereClause"/> with the given column name and column value.  The
        /// Operator defaults to <see cref="Operator.Equals"/> and the Connector defaults to
        /// <see cref="Connector.And"/>.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="columnValue">The value of the column.</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public WhereClause(string columnName, object columnValue) : this()
        {
            Add(columnName, columnValue);
        }

        /// <summary>
        /// Creates a <see cref="WhereClause"/> holding the given equality comparisons, joined with
        /// <see cref="Connector.And"/> in the order given.
        /// </summary>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public WhereClause(params Equals[] comparisons) : this()
        {
            foreach (Equals comparison in comparisons)
            {
                Add(comparison.ColumnName, comparison.ColumnValue);
            }
        }

        /// <summary>
        /// Add a NULL comparison to the current DataItem where statement
        /// </summary>
        /// <param name="columnName">The name of the column</param>
        /// <param name="connector">connector</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public void AddNull(string columnName, Connector connector) => AddNull(columnName, connector, Operator.Equals);

        /// <summary>
        /// Add a NULL comparison to the current DataItem where statement
        /// </summary>
        /// <param name="columnName">The name of the column</param>
        /// <param name="connector">connector</param>
        /// <param name="op">Operator</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public void AddNull(string columnName, Connector connector, Operator op)
        {
            // Rendering also throws for any other operator on a null item.
            if (op != Operator.Equals && op != Operator.NotEquals) {
                throw new ArgumentException("Null can only be Equal or NotEqual.");
            }
            WhereItem item = new WhereItem();
            item.ColumnName = columnName;
            item.Connector = connector;
            item.Op = op;
            item.IsNull = true;
            _list.Add(item);
        }

        /// <summary>
        /// Adds a comparison to the current WhereClause.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="columnValue">The value of the column.</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public void Add(string columnName, object columnValue)
        {
            Add(columnName, columnValue, Operator.Equals, Connector.And);
        }

        /// <summary>
        /// Adds a comparison to the current WhereClause.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="columnValue">The value of the column.</param>
        /// <param name="op">The operator.</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public void Add(string columnName, object columnValue, Operator op)
        {
            Add(columnName, columnValue, op, Connector.And);
        }

        /// <summary>
        /// Adds a comparison to the current WhereClause.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="columnValue">The value of the column.</param>
        /// <param name="connector">The connector.</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public void Add(string columnName, object columnValue, Connector connector)
        {
            Add(columnName, columnValue, Operator.Equals, connector);
        }

        /// <summary>
        /// Adds a comparison to the current WhereClause.
        /// </summary>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="columnValue">The value of the column.</param>
        /// <param name="op">The operator.</param>
        /// <param name="connector">The connector.</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public void Add(string columnName, object columnValue, Operator op, Connector connector)
        {
            Add(null, columnName, columnValue, op, connector, false, false);
        }

        /// <summary>
        /// Adds a parenthesis marker. It has no column and renders only as a bracket, plus its
        /// connector.
        /// </summary>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        internal void Add(ConstraintScope constraint, Connector connector)
        {
            WhereItem item = new WhereItem();
            item.ConstraintScope = constraint;
            item.Connector = connector;
            _list.Add(item);
        }

        /// <summary>
        /// Adds a comparison to the current WhereClause.
        /// </summary>
        /// <param name="tableDef">TableDefinition</param>
        /// <param name="columnName">The name of the column.</param>
        /// <param name="columnValue">The value of the column.</param>
        /// <param name="op">The operator.</param>
        /// <param name="connector">The connector.</param>
        /// <param name="hasMultiValueIn">Determines if this is an in clause with multiple values.</param>
        /// <param name="isConstantValue">Determines if the value does not use a ? placeholder and does not cache the where clause.</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        internal void Add(TableDefinition tableDef, string columnName, object columnValue, Operator op, Connector connector, bool hasMultiValueIn, bool isConstantValue)
        {
            // Exists, All, Some and the bit operators are refused here, and the method throws
            // before anything is added.
            if (op == Operator.Exists || op == Operator.NotExists
                || op == Operator.All || op == Operator.Some
                || op == Operator.BitOn || op == Operator.BitOff)
            {
                throw new InvalidOperationException("Operator is not supported with legacy API");
            }

            WhereItem item = new WhereItem();
            item.ColumnName = columnName;
            item.ColumnValue = columnValue;
            item.Connector = connector;
            item.IsMultiValueIn = hasMultiValueIn;
            item.IsConstant = isConstantValue;
            // A subquery is detected by the runtime type of the value.
            item.IsSubQuery = columnValue is ISubQuery;
            item.ParentTable = tableDef;
            item.Op = op;
            _list.Add(item);
        }

        /// <summary>
        /// Adds another WhereClause to this WhereClause, to become a nested WhereClause.
        /// <example>
        /// <![CDATA[
        /// WHERE FIELD7='A' AND field9=888 AND (FIELD10='B' OR FIELD11='C')
        /// ]]>
        /// </example>
        /// </summary>
        /// <param name="whereClause">The <see cref="WhereClause"/> to be nested.</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public void Add(WhereClause whereClause)
        {
            Add(whereClause, Connector.And);
        }

        /// <summary>
        /// Adds another WhereClause to this WhereClause, to become a nested WhereClause.
        /// <example>
        /// <![CDATA[
        /// WHERE FIELD7='A' AND field9=888 OR (FIELD10='B' OR FIELD11='C')
        /// ]]>
        /// </example>
        /// </summary>
        /// <param name="whereClause">The <see cref="WhereClause"/> to be nested.</param>
        /// <param name="connector">The connector.</param>
        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public void Add(WhereClause whereClause, Connector connector)
        {
            // The connector joins the whole bracketed group to whatever precedes it.
            NestedWhereClause clause = new NestedWhereClause();
            clause.WhereClause = whereClause;
            clause.Connector = connector;
            _list.Add(clause);
        }

        [Obsolete("This class has been deprecated. Refer to StaticQuery or DynamicQuery in Meldanix.Data")]
        public bool IsEmpty
        {
            // A parenthesis marker counts as content, because it is not a nested clause.
            get
            {
                //Call a recursive function to determine if the where clause is empty.
                //The complexity is that a nested clause may or may not be empty, so the check
                //needs to determine if all the nested clauses and the main clause are empty.
                bool resultValue = true;
                // The loop stops at the first item that is not an empty nested clause.
                for (int loop = 0; resultValue && loop < _list.Count; loop++)
                {
                    NestedWhereClause nested = _list[loop] as NestedWhereClause;
                    if (nested == null)
                    {
                        resultValue = false;
                    }
                    else
                    {
                        resultValue = nested.WhereClause.IsEmpty;
                    }
                }
                return resultValue;
            }
        }
    }
}
