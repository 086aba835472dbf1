namespace Meldanix.Data.Legacy
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A single item can be a value condition, a column-to-column condition, raw SQL or a scope
    /// parenthesis. AppendJoin checks sqlConstraint first, then scopeConstraint, so other fields
    /// set on such items are ignored.
    /// </summary>
    internal struct JoinConditionItem
    {
        private object _columnValue;
        public JoinColumn leftColumn;
        public JoinColumn rightColumn;
        public Operator op;
        public Connector connector;
        public ConstraintScope scopeConstraint;
        public bool isValueCondition;
        internal string sqlConstraint;
        public object columnValue
        {
            get { return this._columnValue; }

            set { this._columnValue = value; }
        }
    }

    /// <summary>The JoinCondition class is used to indicate the columns and conditions to
    /// use when creating a JoinClause. This object exposes two methods. Item[int] is
    /// used to add Table1.ColumnA = Table2.ColunmB and Item[int,int] is used for
    /// Table1.ColumnA = constant.</summary>
    [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
    public class JoinCondition
    {
        private List<JoinConditionItem> _items;

        internal JoinCondition()
        {
            // Items keep the order they were added, and that order sets the order of terms and
            // parentheses in the ON text.
            this._items = new List<JoinConditionItem>(3);
        }

        internal JoinConditionItem[] Items
        {
            // A copy is returned, and since the items are structs, changing the array does not
            // change the stored condition.
            get { return this._items.ToArray(); }
        }

        internal bool IsEmpty
        {
            get { return this._items.Count == 0; }
        }

        /// <summary>Appends a JoinCondition to the condition list.</summary>
        /// <param name="column">The join column.</param>
        /// <param name="colValue">The value to which column belongs.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn column, object colValue)
        {
            this.Add(column, colValue, Operator.Equal);
        }

        /// <summary>Appends a JoinCondition to the condition list.</summary>
        /// <param name="column">The join column.</param>
        /// <param name="colValue">The value to which column belongs.</param>
        /// <param name="op">The comparative operator for the condition.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn column, object colValue, Operator op)
        {
            this.Add(column, colValue, op, Connector.And);
        }

        /// <summary>Appends a JoinCondition to the condition list.</summary>
        /// <param name="column">The join column.</param>
        /// <param name="colValue">The value to which column belongs.</param>
        /// <param name="op">The comparative operator for the condition.</param>
        /// <param name="con">The logical connector for the condition.</param>
        /// <exception cref="InvalidOperationException"><paramref name="op"/> is not one of the supported operators.</exception>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn column, object colValue, Operator op, Connector con)
        {
            // These operators are not supported with the legacy join api
            // because they do not map to a fairly generic (between most DBs)
            // sql statement. Ideally, getting rid of this class should be
            // more trivial than trying to support other operators with it.
            if (op == Operator.Ends || op == Operator.In || op == Operator.NotIn || op == Operator.Between || op == Operator.NotBetween || op == Operator.Like)
            {
                throw new InvalidOperationException("Operator is not supported with legacy API");
            }

            JoinConditionItem item = default(JoinConditionItem);
            item.leftColumn = column;
            item.columnValue = colValue;
            item.op = op;
            item.connector = con;
            item.isValueCondition = true;
            this._items.Add(item);
        }

        /// <summary>Appends a JoinCondition to the condition list.</summary>
        /// <param name="leftCol">The first join column</param>
        /// <param name="rightCol">The join column on the right.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn leftCol, JoinColumn rightCol)
        {
            this.Add(leftCol, rightCol, Operator.Equal);
        }

        /// <summary>Appends a JoinCondition to the condition list.</summary>
        /// <param name="leftCol">The first join column</param>
        /// <param name="rightCol">The join column on the right.</param>
        /// <param name="op">The comparative operator for the condition.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn leftCol, JoinColumn rightCol, Operator op)
        {
            this.Add(leftCol, rightCol, op, Connector.And);
        }

        /// <summary>Appends a JoinCondition to the condition list.</summary>
        /// <param name="leftCol">The first join column</param>
        /// <param name="rightCol">The join column on the right.</param>
        /// <param name="op">The comparative operator for the condition.</param>
        /// <param name="con">The logical connector for the condition.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn leftCol, JoinColumn rightCol, Operator op, Connector con)
        {
            // Column-to-column conditions skip the operator check done for value conditions, so
            // any operator is stored as given.
            JoinConditionItem item = default(JoinConditionItem);
            item.leftColumn = leftCol;
            item.rightColumn = rightCol;
            item.op = op;
            item.connector = con;
            item.isValueCondition = false;
            this._items.Add(item);
        }

        internal void Add(string sql)
        {
            JoinConditionItem item = default(JoinConditionItem);
            // Raw SQL is stored as given, and AppendJoin writes no connector before it.
            item.sqlConstraint = sql;
            this._items.Add(item);
        }

        /// <summary>
        /// ConstraintScope.On or Off opens or closes a parenthesis in the ON text; the connector is
        /// written before the next real term, not before the parenthesis.
        /// </summary>
        internal void Add(ConstraintScope scope, Connector connector)
        {
            JoinConditionItem item = default(JoinConditionItem);
            item.scopeConstraint = scope;
            item.connector = connector;
            this._items.Add(item);
        }

        internal bool HasMultiTableJoin
        {
            get
            {
                // Create the collection of unique table names in the join condition.
                var joinTableNames = new HashSet<string>();

                foreach (JoinConditionItem ji in this._items)
                {
                    // Only non-empty table names are counted, and names are compared as exact,
                    // case-sensitive strings.
                    if (ji.leftColumn != null && !string.IsNullOrEmpty(ji.leftColumn.Table.TableName))
                    {
                        joinTableNames.Add(ji.leftColumn.Table.TableName);
                    }

                    if (ji.rightColumn != null && !string.IsNullOrEmpty(ji.rightColumn.Table.TableName))
                    {
                        joinTableNames.Add(ji.rightColumn.Table.TableName);
                    }
                }

                // True only when more than two different tables appear; a plain two-table join
                // gives false.
                return joinTableNames.Count > 2;
            }
        }
    }
}
