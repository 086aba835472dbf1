namespace Meldanix.Data.Legacy
{
    using System;

    /// <summary>The Base Logic for a Join. This Class is used for
    /// Creating a Join of Multiple Tables (more than 2). If only
    /// 2 Tables are to be Joined use the JoinClause Class</summary>
    public abstract class JoinClauseBase
    {
        private Join _join;
        private JoinWhereClause _whereClause;
        private JoinOrderClause _orderClause;
        /// <summary>
        /// Holds UseDistinct until a join exists; after that the join's own flag is the source of
        /// truth.
        /// </summary>
        private bool _useDistinct;

        /// <summary>Gets or sets whether or not to add a DISTINCT statement to the query. The
        /// UseDistinct property must be called before JoinOn(...) to take effect.</summary>
        /// <value>If true, a 'SELECT DISTINCT' will be executed.</value>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public bool UseDistinct
        {
            get
            {
                // Before JoinOn this reads false even if true was set, because the pending value
                // lives only in _useDistinct.
                if (this._join == null)
                {
                    return false;
                }

                return this._join.UseDistinct;
            }

            set
            {
                if (this._join == null)
                {
                    this._useDistinct = value;
                }
                else
                {
                    this._join.UseDistinct = value;
                }
            }
        }

        internal Join Join
        {
            get { return this._join; }

            set
            {
                // The pending DISTINCT setting is copied only for the first join assigned; a later
                // replacement keeps its own flag.
                if (this._join == null)
                {
                    value.UseDistinct = this._useDistinct;
                }

                this._join = value;
            }
        }

        internal JoinWhereClause JoinWhereClause
        {
            get { return this._whereClause; }
        }

        internal JoinOrderClause JoinOrderClause
        {
            get { return this._orderClause; }
        }

        /// <summary>
        /// Created on first write, so JoinWhereClause stays null while no WHERE condition has been
        /// added.
        /// </summary>
        private JoinWhereClause joinWhereClause
        {
            get
            {
                if (this._whereClause == null)
                {
                    this._whereClause = new JoinWhereClause();
                }

                return this._whereClause;
            }
        }

        private JoinOrderClause joinOrderClause
        {
            get
            {
                if (this._orderClause == null)
                {
                    this._orderClause = new JoinOrderClause();
                }

                return this._orderClause;
            }
        }

        /// <summary>Gets the JoinTable given the Table Type.</summary>
        /// <param name="type">The Type of the Table.</param>
        /// <returns>The JoinTable created for the given Table Type.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="type"/> is <see langword="null" />.</exception>
        protected virtual JoinTable getTable(Type type)
        {
            Guard.VerifyArgumentNotNull(type);

            // The table comes from a shared cache by CLR type, so every clause that uses that type
            // gets the same JoinTable and the same column instances.
            JoinTable table = JoinTableCache.GetJoinTable(type);
            if (table == null)
            {
                throw new ApplicationException("JoinTable type not found: " + type.FullName);
            }

            return table;
        }

        /// <summary>Adds all columns from the given table with the given type to the
        /// projection columns for this query.</summary>
        /// <param name="type">The Type of the Table.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddSelectColumns(Type type)
        {
            if (this._join == null)
            {
                throw new InvalidOperationException("The join is null, has JoinOn been called?");
            }

            // Every column of the table is added; each must belong to a table already in the join
            // or AddSelectColumn throws.
            this._join.AddSelectColumns(this.getTable(type).Columns);
        }

        /// <summary>Adds the given columns from the given table with the given type to the
        /// projection columns for this query.</summary>
        /// <param name="type">The type of the table.</param>
        /// <param name="columns">The columns to add.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddSelectColumns(Type type, params string[] columns)
        {
            Guard.VerifyArgumentNotNull(columns);
            if (this._join == null)
            {
                throw new InvalidOperationException("The join is null, has JoinOn been called?");
            }

            JoinTable table = this.getTable(type);
            foreach (string columnName in columns)
            {
                this._join.AddSelectColumn(table[columnName]);
            }
        }

        /// <summary>Adds a WHERE condition.</summary>
        /// <param name="type">The type of the table.</param>
        /// <param name="column">The column.</param>
        /// <param name="columnValue">The value of the column.</param>
        /// <exception cref="ApplicationException">JoinOn has not be called.</exception>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Where(Type type, string column, object columnValue)
        {
            this.Where(type, column, columnValue, Operator.Equal, Connector.And);
        }

        /// <summary>Adds a WHERE condition.</summary>
        /// <param name="type">The type of the table.</param>
        /// <param name="column">The column.</param>
        /// <param name="columnValue">The value of the column.</param>
        /// <param name="op">The comparative operator for the condition.</param>
        /// <exception cref="ApplicationException">JoinOn has not be called.</exception>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Where(Type type, string column, object columnValue, Operator op)
        {
            this.Where(type, column, columnValue, op, Connector.And);
        }

        /// <summary>Adds a WHERE condition.</summary>
        /// <param name="type">The type of the table.</param>
        /// <param name="column">The column.</param>
        /// <param name="columnValue">The value of the column.</param>
        /// <param name="connector">The logical connector for the condition.</param>
        /// <exception cref="ApplicationException">JoinOn has not be called.</exception>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Where(Type type, string column, object columnValue, Connector connector)
        {
            this.Where(type, column, columnValue, Operator.Equal, connector);
        }

        /// <summary>Adds a WHERE condition.</summary>
        /// <param name="type">The type of the table.</param>
        /// <param name="column">The column.</param>
        /// <param name="columnValue">The value of the column.</param>
        /// <param name="op">The comparative operator for the condition.</param>
        /// <param name="connector">The logical connector for the condition.</param>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Where(Type type, string column, object columnValue, Operator op, Connector connector)
        {
            // The join must exist first; WHERE columns are only checked against the join's tables
            // later, in ValidateJoin.
            this.verifyJoin();
            JoinWhereItem item = new JoinWhereItem();
            item.Column = this.getTable(type)[column];
            item.ColumnValue = columnValue;
            item.Connector = connector;
            item.Op = op;
            this.joinWhereClause.Items.Add(item);
        }

        /// <summary>Adds an ORDER condition to the query.</summary>
        /// <param name="type">The Type of the table.</param>
        /// <param name="column">The column name.</param>
        /// <param name="orderType">The order for the column in the result set.</param>
        /// <exception cref="ApplicationException">JoinOn has not be called.</exception>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void OrderBy(Type type, string column, OrderType orderType)
        {
            this.verifyJoin();
            // JoinOrderItem is a struct, so the filled-in copy added below is what is stored.
            JoinOrderItem item = default(JoinOrderItem);
            item.Column = this.getTable(type)[column];
            item.Order = orderType;
            this.joinOrderClause.Items.Add(item);
        }

        /// <summary>Adds an ORDER condition to the query.</summary>
        /// <param name="type">The Type of the table.</param>
        /// <param name="column">The column name.</param>
        /// <exception cref="ApplicationException">JoinOn has not be called.</exception>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void OrderBy(Type type, string column)
        {
            this.OrderBy(type, column, OrderType.Ascending);
        }

        private void verifyJoin()
        {
            if (this._join == null)
            {
                throw new ApplicationException("JoinOn has not be called");
            }
        }
    }
}
