/*
 * Models a SQL join as a tree: each Join pairs a left and a right side, and each side is either a
 * JoinTable or an earlier Join, so chains of joins nest into one parenthesized FROM expression.
 * Construction registers every table reachable through the tree in the join's AliasMap. That map
 * is what validation of select, WHERE and ORDER columns goes through, and what every alias lookup
 * uses. Query generation walks the same tree: AppendJoin writes the FROM text recursively, and
 * AppendSelectColumns writes the projection while collecting GROUP BY entries. AppendGroupByClause
 * emits those entries only after that step, and only when a function column was added. Select
 * columns, tables and conditions are gathered by pre-order recursion: this join first, then its
 * left and right predecessors.
 */
namespace Meldanix.Data.Legacy
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;

    /// <summary>The base Join Class Contains the
    /// basic functionality for handling
    /// different Types of Joins</summary>
    [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
    public class Join
    {
        /// <summary>
        /// Each side holds either a table or a previous join. The public constructors set exactly
        /// one of _leftTable and _leftPrevJoin, and exactly one of _rightTable and _rightPrevJoin.
        /// The internal single-table constructor sets only _leftTable.
        /// </summary>
        private JoinTable _leftTable;
        private JoinTable _rightTable;
        private Join _leftPrevJoin;
        private Join _rightPrevJoin;
        /// <summary>
        /// Filled by AppendSelectColumns with one alias.column entry per plain select column.
        /// AppendGroupByClause only writes it out, so the select list must be appended first.
        /// </summary>
        private GroupByClause _groupClause;
        /// <summary>
        /// Set through AddSelectColumn(column, true) with OR, so it never goes back to false. It is
        /// the only switch that lets the GROUP BY clause be written.
        /// </summary>
        private bool _hasFuncCols;
        private bool _distinct;
        /// <summary>
        /// Holds the tables registered by addTable. ValidateColumn accepts a column only if its
        /// table is here, and AppendJoin hands this map to the context when the context has none.
        /// </summary>
        private AliasMap _aliasMap;
        /// <summary>
        /// When set through the SelectColumns setter, this list replaces the columns collected from
        /// the join tree.
        /// </summary>
        private List<JoinColumn> _unionSelectColumns;

        /// <summary>holds the conditions for the joining of 2 tables.</summary>
        protected JoinCondition _joinCondition;

        /// <summary>holds the columns that are to be selected</summary>
        protected List<JoinColumn> _selectColumns;

        // join type (left, inner)
        protected JoinType _type;

        /// <summary>Contains all the JoinTables involved in the join.</summary>
        protected List<JoinTable> _tables;

        /// <summary>The base constructor</summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        protected Join()
        {
            _joinCondition = new JoinCondition();
            _selectColumns = new List<JoinColumn>();
            _tables = new List<JoinTable>();
            _aliasMap = new AliasMap();
            _groupClause = new GroupByClause();
        }

        /// <summary>Initializes a new instance of the Join class as an inner join.</summary>
        /// <param name="left">The left JoinTable in the join.</param>
        /// <param name="right">The right JoinTable in the join.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public Join(JoinTable left, JoinTable right)
            : this(left, right, JoinType.Inner)
        {
        }

        /// <summary>Initializes a new instance of the Join class as an inner join.</summary>
        /// <param name="leftPreviousJoin">The previous Join for the left side.</param>
        /// <param name="right">The right JoinTable in the join for this Join.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public Join(Join leftPreviousJoin, JoinTable right)
            : this(leftPreviousJoin, right, JoinType.Inner)
        {
        }

        /// <summary>Initializes a new instance of the Join class.</summary>
        /// <param name="left">The left JoinTable in the join.</param>
        /// <param name="right">The right JoinTable in the join.</param>
        /// <param name="type">The JoinType of the join.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public Join(JoinTable left, JoinTable right, JoinType type)
            : this()
        {
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left), "Left JoinTable is null");
            }

            if (right == null)
            {
                throw new ArgumentNullException(nameof(right), "Right JoinTable is null");
            }

            initialize(left, null, right, null, type);
        }

        /// <summary>Initializes a new instance of the Join class.</summary>
        /// <param name="leftPreviousJoin">The previous Join for the left side.</param>
        /// <param name="right">The right JoinTable in the join for this Join.</param>
        /// <param name="type">The JoinType for this Join.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public Join(Join leftPreviousJoin, JoinTable right, JoinType type)
            : this()
        {
            if (leftPreviousJoin == null)
            {
                throw new ArgumentNullException(nameof(leftPreviousJoin), "Left Previous Join is null");
            }

            if (right == null)
            {
                throw new ArgumentNullException(nameof(right), "Right JoinTable is null");
            }

            // Passing the previous join pulls every table it registered into this join's alias
            // map, so columns of earlier tables stay valid here.
            initialize(null, leftPreviousJoin, right, null, type);
        }

        /// <summary>Initializes a new instance of the Join class.</summary>
        /// <param name="left">The left JoinTable in the join.</param>
        /// <param name="rightPreviousJoin">The previous Join for the right side.</param>
        /// <param name="type">The JoinType for this Join.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public Join(JoinTable left, Join rightPreviousJoin, JoinType type)
            : this()
        {
            if (left == null)
            {
                throw new ArgumentNullException(nameof(left), "Left JoinTable is null");
            }

            if (rightPreviousJoin == null)
            {
                throw new ArgumentNullException(nameof(rightPreviousJoin), "Right Previous Join is null");
            }

            initialize(left, null, null, rightPreviousJoin, type);
        }

        /// <summary>Initializes a new instance of the Join class.</summary>
        /// <param name="leftPreviousJoin">The previous Join for the left side.</param>
        /// <param name="rightPreviousJoin">The previous Join for the right side.</param>
        /// <param name="type">The JoinType for this Join.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public Join(Join leftPreviousJoin, Join rightPreviousJoin, JoinType type)
            : this()
        {
            if (leftPreviousJoin == null)
            {
                throw new ArgumentNullException(nameof(leftPreviousJoin), "Left Previous Join is null");
            }

            if (rightPreviousJoin == null)
            {
                throw new ArgumentNullException(nameof(rightPreviousJoin), "Right Previous Join is null");
            }

            initialize(null, leftPreviousJoin, null, rightPreviousJoin, type);
        }

        /// <summary>Initializes a new instance of the Join class for a single table query.</summary>
        /// <param name="left">The join table to use for creating a single table query.</param>
        internal Join(JoinTable left)
            : this()
        {
            // A null table is skipped by addTable. The right side stays empty, which leaves a join
            // over one table.
            initialize(left, null, null, null, JoinType.Inner);
        }

        private void initialize(
            JoinTable leftTable,
            Join leftJoin,
            JoinTable rightTable,
            Join rightJoin,
            JoinType type)
        {
            this._leftTable = leftTable;
            this._leftPrevJoin = leftJoin;
            this._rightTable = rightTable;
            this._rightPrevJoin = rightJoin;
            this._type = type;
            // addTable ignores nulls, so only the sides given as tables are registered here.
            this.addTable(leftTable);
            this.addTable(rightTable);
            // A previous join's _tables already holds the tables of its own predecessors, so
            // copying that list registers the whole subtree without recursing. Example: if J1
            // joins A and B, and J2 joins J1 with C, J2's list gets C, then A and B.
            if (leftJoin != null)
            {
                this.addTables(leftJoin._tables);
            }

            if (rightJoin != null)
            {
                this.addTables(rightJoin._tables);
            }
        }

        /// <summary>Gets or sets a value indicating whether or not to use DISTINCT in the query.</summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public bool UseDistinct
        {
            get { return this._distinct; }
            set { this._distinct = value; }
        }

        /// <summary>Gets the condition of this Join.</summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinCondition Condition
        {
            get { return this._joinCondition; }
        }

        /// <summary>Gets all of the JoinTables for this Join.</summary>
        internal List<JoinTable> JoinTables
        {
            get
            {
                // Builds a new list on each read, in the order left table, right table, then the
                // tables of the left and right previous joins.
                List<JoinTable> tables = new List<JoinTable>();
                this.getTables(tables);
                return tables;
            }
        }

        /// <summary>Gets all of the JoinConditions for this Join.</summary>
        internal List<JoinCondition> JoinConditions
        {
            get
            {
                // Builds a new list on each read, with this join's condition first and then those
                // of the left and right subtrees.
                List<JoinCondition> conditions = new List<JoinCondition>();
                this.getJoinConditions(conditions);
                return conditions;
            }
        }

        /// <summary>Gets the JoinColumns to use for the select columns of the Join.</summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinColumn[] SelectColumns
        {
            get
            {
                // A union column list, once set, takes precedence; otherwise the columns are
                // collected from this join and all previous joins. Either way the caller gets a
                // new array.
                if (this._unionSelectColumns == null)
                {
                    List<JoinColumn> columns = new List<JoinColumn>();
                    this.getSelectColumns(columns);
                    return columns.ToArray();
                }

                return this._unionSelectColumns.ToArray();
            }

            // Copies the given array into a new list, so later changes to the caller's array do
            // not reach this join. A null value throws ArgumentNullException from the List
            // constructor.
            internal set { this._unionSelectColumns = new List<JoinColumn>(value); }
        }

        private JoinType Type
        {
            get { return this._type; }
        }

        internal AliasMap AliasMap
        {
            get { return this._aliasMap; }
        }

        /// <summary>Adds a projection (SELECT) column to the query.</summary>
        /// <param name="column">The column to add.</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is <see langword="null" />.</exception>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddSelectColumn(JoinColumn column)
        {
            // Passes the column's current alias, so the alias the column already carries is kept.
            Guard.VerifyArgumentNotNull(column);
            this.AddSelectColumn(column, column.Alias);
        }

        /// <summary>Adds a projection (SELECT) column to the query.</summary>
        /// <param name="column">The column to add.</param>
        /// <param name="isFunctionColumn">Whether the column is a function column.</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is <see langword="null" />.</exception>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddSelectColumn(JoinColumn column, bool isFunctionColumn)
        {
            Guard.VerifyArgumentNotNull(column);
            this.AddSelectColumn(column, column.Alias);
            // OR keeps the flag true once any function column has been added.
            this._hasFuncCols |= isFunctionColumn;
        }

        /// <summary>Adds a projection (SELECT) column to the query.</summary>
        /// <param name="column">The column to add.</param>
        /// <param name="alias">The alias for the column (may be null).</param>
        /// <exception cref="ArgumentNullException"><paramref name="column"/> is <see langword="null" />.</exception>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddSelectColumn(JoinColumn column, string alias)
        {
            Guard.VerifyArgumentNotNull(column);
            // The column's table must be in the alias map, which holds every table of this join
            // and of its previous joins.
            if (!this.ValidateColumn(column))
            {
                throw new ApplicationException(string.Format(
                    "The projection column '{0}' added to the query does not reference a table",
                    column.ColumnName));
            }

            // The alias is written onto the column object itself, so any other holder of the same
            // JoinColumn instance sees it. A null alias replaces whatever alias the column had.
            column.Alias = alias;
            this._selectColumns.Add(column);
        }

        /// <summary>Adds multiple projection columns at once.</summary>
        /// <param name="columns">The columns to add.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddSelectColumns(JoinColumn[] columns)
        {
            Guard.VerifyArgumentNotNull(columns);
            // Columns are added one at a time, so if a later column fails validation the earlier
            // ones stay added.
            foreach (JoinColumn column in columns)
            {
                this.AddSelectColumn(column);
            }
        }

        private bool ValidateColumn(JoinColumn column)
        {
            Guard.VerifyArgumentNotNull(column);
            // Only the column's table is checked; the column name itself is not matched against
            // the table.
            return this._aliasMap.ContainsTable(column.Table);
        }

        /// <summary>
        /// firstColumn says whether the next written column is the first, and so needs no comma;
        /// callers that already wrote columns pass false. Each plain column is also recorded for
        /// GROUP BY.
        /// </summary>
        internal void AppendSelectColumns(QueryGenerationContext co, bool firstColumn)
        {
            Guard.VerifyArgumentNotNull(co);

            foreach (JoinColumn column in this.SelectColumns)
            {
                if (firstColumn)
                {
                    firstColumn = false;
                }
                else
                {
                    co.Builder.Append(",");
                }

                // IsNull is tested before IsFunctionColumn, so a null column is written as a NULL
                // literal with its quoted alias even if it is also marked as a function column.
                if (column.IsNull)
                {
                    co.Builder.Append(" NULL");
                    if (!string.IsNullOrEmpty(column.Alias))
                    {
                        co.Builder.Append(" \"").Append(column.Alias).Append("\"");
                    }
                }
                else if (!column.IsFunctionColumn)
                {
                    // The GROUP BY entry is built from the same table alias and column name that
                    // are passed on to DBUtils. Example: alias o and column Id give o.Id.
                    string grp = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}.{1}",
                        this._aliasMap.GetAlias(column.Table),
                        column.ColumnName);
                    this._groupClause.Add(grp);
                    co.Builder.Append(" ");
                    DBUtils.AppendColumnToQueryStringBuilder(
                        co.Database,
                        co.Builder,
                        column.ColumnName,
                        column.ColumnLength,
                        column.Alias,
                        this._aliasMap.GetAlias(column.Table));
                }
                else
                {
                    // Function columns cannot be written here. Reaching one throws, after any
                    // earlier columns have already been appended to the builder.
                    throw new NotImplementedException("AppendSelectColumns does not support SQLFunction");
                }
            }
        }

        internal void AppendGroupByClause(QueryGenerationContext co)
        {
            // GROUP BY is written only when AppendSelectColumns has recorded plain columns and a
            // function column was added through AddSelectColumn(column, true).
            if (!this._groupClause.IsEmpty && this._hasFuncCols)
            {
                this._groupClause.AppendClause(co);
            }
        }

        /// <summary>
        /// Writes this join as a parenthesized FROM fragment, recursing into previous joins in
        /// place of a table. Example for two tables with one column-to-column condition: (T1 a
        /// INNER JOIN T2 b ON a.X op b.Y) , where op is the text from DBUtils.GetOperatorString.
        /// </summary>
        internal virtual void AppendJoin(QueryGenerationContext co)
        {
            // Every join in the tree must have at least one condition item; nested joins hit the
            // same check during recursion.
            if (this.Condition.IsEmpty)
            {
                throw new ConstraintException("The JOIN condition cannot be empty");
            }

            // Only the outermost call sets the map, so nested joins resolve aliases through the
            // same map, which already contains every table of the tree.
            if (co.AliasMap == null)
            {
                co.AliasMap = this._aliasMap;
            }

            co.Builder.Append("(");
            if (this._leftTable != null)
            {
                co.Builder.Append(this._leftTable.TableName).Append(" ").Append(
                    co.AliasMap.GetAlias(this._leftTable)).Append(" ");

            }
            else
            {
                // When the left side is a previous join, its whole parenthesized fragment is
                // written here instead of a table name.
                this._leftPrevJoin.AppendJoin(co);
            }

            // Any JoinType other than Inner and LeftOuter is written as RIGHT OUTER JOIN.
            if (this.Type == JoinType.Inner)
            {
                co.Builder.Append("INNER JOIN ");
            }
            else if (this.Type == JoinType.LeftOuter)
            {
                co.Builder.Append("LEFT OUTER JOIN ");
            }
            else
            {
                co.Builder.Append("RIGHT OUTER JOIN ");
            }

            if (this._rightTable != null)
            {
                co.Builder.Append(this._rightTable.TableName).Append(" ").Append(
                    co.AliasMap.GetAlias(this._rightTable)).Append(" ");
            }
            else
            {
                this._rightPrevJoin.AppendJoin(co);
            }

            co.Builder.Append("ON ");
            JoinConditionItem[] items = this.Condition.Items;
            // first becomes false once an item has produced condition text. A connector is written
            // before an item only when first is false and the connector is And or Or.
            bool first = true;
            for (int i = 0; i < items.Length; ++i)
            {
                JoinConditionItem joinConditionItem = items[i];
                // Raw SQL items are appended verbatim, with no connector or spacing before them,
                // but they still make the next item get its connector.
                if (joinConditionItem.sqlConstraint != null)
                {
                    co.Builder.Append(joinConditionItem.sqlConstraint);
                    first = false; // Since op condition is ignored.
                }
                else
                {
                    if (!first)
                    {
                        if (joinConditionItem.connector == Connector.And || joinConditionItem.connector == Connector.Or)
                        {
                            co.Builder.Append(" ").Append(DBUtils.GetConnectorString(
                                                              joinConditionItem.connector)).Append(" ");
                        }
                    }

                    // Scope items write a bare parenthesis and leave first unchanged. Their own
                    // connector has already been written above if an earlier item produced text.
                    if (joinConditionItem.scopeConstraint != ConstraintScope.None)
                    {
                        switch (joinConditionItem.scopeConstraint)
                        {
                            case ConstraintScope.On:
                                co.Builder.Append("(");

                                break;
                            case ConstraintScope.Off:
                                co.Builder.Append(")");

                                break;
                        }
                    }
                    else
                    {
                        first = false;
                        // Starts and Contains value conditions may trim the left column, so that
                        // trailing spaces do not defeat the LIKE match.
                        if (joinConditionItem.isValueCondition &&
                           (joinConditionItem.op == Operator.Starts || joinConditionItem.op == Operator.Contains))
                        {
                            // A null or empty value hands the column to the context as a trim item
                            // instead of writing it directly.
                            if (joinConditionItem.columnValue == null || string.IsNullOrEmpty(joinConditionItem.columnValue.ToString()))
                            {
                                co.CompactStringAndAddQueryItem(new QueryTrimJoinColumnItem(
                                    joinConditionItem.leftColumn));
                            }
                            else if (DBUtils.IsRightTrimNeeded(co.Database.Properties, joinConditionItem.columnValue.ToString()))
                            {
                                // Right-trim the string if needed.
                                // LIKE is not trimming the right space.
                                co.Builder.Append(" RTRIM(").Append(
                                                      co.AliasMap.GetAlias(joinConditionItem.leftColumn.Table)).Append(
                                                      ".").Append(joinConditionItem.leftColumn.ColumnName).Append(
                                                      ")");
                            }
                            else
                            {
                                co.Builder.Append(co.AliasMap.GetAlias(joinConditionItem.leftColumn.Table)).Append(
                                    ".").Append(joinConditionItem.leftColumn.ColumnName);
                            }

                            co.Builder.Append(" ");
                            co.Builder.Append(
                                DBUtils.GetOperatorString(joinConditionItem.op));
                            co.Builder.Append(" ");
                        }
                        else
                        {
                            // Column-to-column conditions, and value conditions with other
                            // operators, write alias.column followed by the operator text from
                            // DBUtils.
                            co.Builder.Append(co.AliasMap.GetAlias(joinConditionItem.leftColumn.Table));
                            co.Builder.Append(".").Append(joinConditionItem.leftColumn.ColumnName);
                            co.Builder.Append(" ");
                            co.Builder.Append(DBUtils.GetOperatorString(joinConditionItem.op));
                            co.Builder.Append(" ");
                        }

                        // When appending a column value for IS NULL or IS NOT NULL,
                        // need to be careful for empty string.
                        if (joinConditionItem.isValueCondition)
                        {
                            // A null value becomes a ? placeholder and is registered with the
                            // context together with the column's type and length.
                            if (joinConditionItem.columnValue == null)
                            {
                                co.Builder.Append("?");
                                co.AddWhereValue(
                                    joinConditionItem.op,
                                    joinConditionItem.leftColumn.DataType,
                                    joinConditionItem.leftColumn.ColumnLength,
                                    joinConditionItem.columnValue);
                            }
                            else if (joinConditionItem.op == Operator.Starts ||
                                joinConditionItem.op == Operator.Contains)
                            {
                                // Non-null Starts and Contains values, including an empty string,
                                // are turned into a single-quoted LIKE pattern by DBUtils.
                                co.Builder.Append(
                                    DBUtils.GetLikeClause(
                                        co.Database.Properties,
                                        joinConditionItem.columnValue,
                                        DBUtils.LikeClauseOptions.WrapWithSingleQuotes));
                            }
                            else
                            {
                                // Other values are converted to a literal and written into the SQL
                                // text itself, not passed as a parameter.
                                string strValue = DBUtils.ConvertToColumnValue(
                                    co.Database.Properties,
                                    joinConditionItem.leftColumn.DataType,
                                    joinConditionItem.columnValue);
                                co.Builder.Append(strValue);
                            }
                        }
                        else
                        {
                            // Right side of a column-to-column condition, qualified by the alias
                            // of its own table.
                            co.Builder.Append(co.AliasMap.GetAlias(joinConditionItem.rightColumn.Table)).Append(".").Append(joinConditionItem.rightColumn.ColumnName);
                        }
                    }
                }
            }

            // The trailing space lets a following keyword or fragment be appended directly.
            co.Builder.Append(") ");
        }

        /// <summary>
        /// The base join writes no WHERE text.
        /// </summary>
        internal virtual void AppendWhereClause(QueryGenerationContext co)
        {
        }

        /// <summary>
        /// Checks WHERE before ORDER. The first column whose table is not in this join's alias map
        /// throws ApplicationException, and null clauses are skipped.
        /// </summary>
        internal void ValidateJoin(JoinWhereClause whereClause, JoinOrderClause orderClause)
        {
            this.validateWhereClause(whereClause);
            this.validateOrderClause(orderClause);
        }

        /// <summary>Adds a table to the list.</summary>
        /// <param name="table">The table to add.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        protected void addTable(JoinTable table)
        {
            if (table == null)
            {
                return;
            }

            // A table is registered only when VerifyTableAndAlias returns true. Otherwise it is
            // skipped silently and appears in neither the alias map nor _tables.
            if (this._aliasMap.VerifyTableAndAlias(table))
            {
                this._aliasMap.AddTable(table);
                this._tables.Add(table);
            }
        }

        private void addTables(List<JoinTable> tables)
        {
            // Null and empty lists are ignored.
            if (tables != null && tables.Count > 0)
            {
                foreach (JoinTable tbl in tables)
                {
                    this.addTable(tbl);
                }
            }
        }

        private void validateWhereClause(JoinWhereClause whereClause)
        {
            if (whereClause != null)
            {
                List<JoinWhereItem> whereItems = whereClause.Items;
                for (int i = 0; i < whereItems.Count; ++i)
                {
                    // Nested clauses are validated recursively; the nested item itself has no
                    // column to check.
                    NestedJoinWhereClause nestedJoinWhereClause = whereItems[i] as NestedJoinWhereClause;
                    if (nestedJoinWhereClause != null)
                    {
                        this.validateWhereClause(nestedJoinWhereClause.WhereClause);
                        continue;
                    }

                    JoinWhereItem whereItem = whereItems[i];
                    if (!this.ValidateColumn(whereItem.Column))
                    {
                        throw new ApplicationException(string.Format(
                            "The {0}.{1} column in the WHERE clause does not belong to any table in the join.",
                            whereItem.Column.Table.TableName,
                            whereItem.Column.ColumnName));
                    }
                }
            }
        }

        private void validateOrderClause(JoinOrderClause orderClause)
        {
            if (orderClause != null)
            {
                List<JoinOrderItem> orderItems = orderClause.Items;
                for (int i = 0; i < orderItems.Count; ++i)
                {
                    JoinOrderItem orderItem = orderItems[i];
                    if (!this.ValidateColumn(orderItem.Column))
                    {
                        throw new ApplicationException(string.Format(
                            "The {0}.{1} column in the ORDER clause does not belong to any table in the join.",
                            orderItem.Column.Table.TableName,
                            orderItem.Column.ColumnName));
                    }
                }
            }
        }

        /// <summary>
        /// Pre-order: this join's own columns first, then the left subtree, then the right.
        /// Example: an outer join with [A], whose left previous join has [B] and whose own left
        /// previous join has [C], yields A, B, C.
        /// </summary>
        private void getSelectColumns(List<JoinColumn> columns)
        {
            columns.AddRange(this._selectColumns);
            if (this._leftPrevJoin != null)
            {
                this._leftPrevJoin.getSelectColumns(columns);
            }

            if (this._rightPrevJoin != null)
            {
                this._rightPrevJoin.getSelectColumns(columns);
            }
        }

        /// <summary>
        /// Returns null as soon as any select column's table has no table definition. An empty
        /// select list gives an empty list.
        /// </summary>
        internal IList<DatabaseColumn> SpecifiedColumns
        {
            // Gets a collection of database columns for a select.
            get
            {
                List<JoinColumn> joinColumns = new List<JoinColumn>();
                List<DatabaseColumn> dbColumns = new List<DatabaseColumn>();
                this.getSelectColumns(joinColumns);

                foreach (JoinColumn joinColumn in joinColumns)
                {
                    // Drops everything up to the first dot. schema.Orders gives Orders; a name
                    // without a dot gives IndexOf -1, start 0, and so the whole name.
                    string tableName = joinColumn.Table.TableName.Substring(joinColumn.Table.TableName.IndexOf(".") + 1);

                    // Return null unless all columns use table definitions.
                    if (!TableDefinitionManager.DoesTableDefinitionExist(tableName))
                    {
                        return null;
                    }

                    // The column is wrapped in three steps: it is bound to the table definition,
                    // then qualified with the join's table alias, then given the select alias when
                    // one is set.
                    TableDefinition tblDef = TableDefinitionManager.GetTableDefinition(tableName, false);
                    DatabaseColumn dbColumn = DatabaseColumn.Create(joinColumn.ColumnName, tblDef);
                    dbColumn = DatabaseColumn.Create(this._aliasMap.GetAlias(joinColumn.Table), dbColumn);
                    if (!string.IsNullOrEmpty(joinColumn.Alias))
                    {
                        dbColumn = DatabaseColumn.Create(dbColumn, joinColumn.Alias);
                    }

                    dbColumns.Add(dbColumn);
                }

                return dbColumns;
            }
        }

        private void getTables(List<JoinTable> tables)
        {
            // Tables are collected from the join sides, not from _tables, so the result follows
            // the tree shape: this join's sides first, then each subtree.
            if (this._leftTable != null)
            {
                tables.Add(this._leftTable);
            }

            if (this._rightTable != null)
            {
                tables.Add(this._rightTable);
            }

            if (this._leftPrevJoin != null)
            {
                this._leftPrevJoin.getTables(tables);
            }

            if (this._rightPrevJoin != null)
            {
                this._rightPrevJoin.getTables(tables);
            }
        }

        private void getJoinConditions(List<JoinCondition> conditions)
        {
            // This join's condition comes before those of the left and right subtrees.
            if (this.Condition != null)
            {
                conditions.Add(this.Condition);
            }

            if (this._leftPrevJoin != null)
            {
                this._leftPrevJoin.getJoinConditions(conditions);
            }

            if (this._rightPrevJoin != null)
            {
                this._rightPrevJoin.getJoinConditions(conditions);
            }
        }

        /// <summary>See Object.GetHashCode()</summary>
        /// <returns>A suitable hash code.</returns>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public override int GetHashCode()
        {
            // A missing table contributes the hash of an empty string, and a missing previous join
            // contributes 0. Nested joins are hashed recursively.
            string stringHash = this._leftTable != null ? this._leftTable.TableName : string.Empty;
            string stringHash2 = this._rightTable != null ? this._rightTable.TableName : string.Empty;
            int prevJoinHash = this._leftPrevJoin != null ? this._leftPrevJoin.GetHashCode() : 0;
            int nextJoinHash = this._rightPrevJoin != null ? this._rightPrevJoin.GetHashCode() : 0;

            // All four terms get the same multiplier before XOR, so a join with its left and right
            // tables swapped hashes the same.
            return (((stringHash.GetHashCode() * 29) ^ (stringHash2.GetHashCode() * 29) ^ (prevJoinHash * 29) ^ (nextJoinHash * 29)) * 29);
        }
    }
}
