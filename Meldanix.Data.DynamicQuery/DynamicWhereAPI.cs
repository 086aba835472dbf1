/*
 * Implements every stage of the dynamic where fluent chain on a single object. Each property or
 * method records an operator, value, column, subquery or scope on a FluentWhereItemBuilder or a
 * counter, then returns this under the next stage's interface. DynamicQueryWhere later calls
 * MergeTo, which writes the connector, opening parentheses, the finished item and closing
 * parentheses to a shared WhereClauseBuilder. Row-limit pieces carry only MaxRowCount and hand
 * their parentheses to the following piece through UpdateParentheses. Where.AddParameters feeds
 * values through SetDynamicParameters when the chain leaves them unspecified.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.DynamicQuery;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// An internal fluent class which handles building a DynamicWhereClause. This class handles all legal
    /// transitions from one type to another.  <see cref="IDynamicWhereOperator"/> still must be used by the
    /// customer to progress between the database column and the value.
    /// </summary>
    internal class DynamicWhereAPI : IEndWhere, IDynamicWhereOperator, IDynamicNullWhereValue, IDynamicWhereValue, IDynamicWhereConstantValue,
        IDynamicColumnReference, IDynamicWhereBeginScopedConstraint, IDynamicWhereEndScopedConstraint,
        IDynamicWhereBeginScope, IDynamicWhereColumn<IDynamicWhereOperator>, IExists, IDynamicPostWhereValue, IDynamicWhereInClauseValue
    {
        /// <summary>
        /// Null until a column, a subquery check or parameters create it, and reset to null once
        /// merged.
        /// </summary>
        private FluentWhereItemBuilder _fluentWhereItemBuilder;
        /// <summary>
        /// Counts of scopes opened before and closed after this item; MergeTo emits them as
        /// repeated begin and end scopes.
        /// </summary>
        private int _rightParenthesesCount;
        private int _leftParenthesesCount;

        /// <summary>
        /// Used for pieces that start with a scope, a row limit or an EXISTS check, where no column
        /// is known yet.
        /// </summary>
        internal DynamicWhereAPI()
        {
        }

        internal DynamicWhereAPI(DatabaseColumn databaseColumn)
        {
            this._fluentWhereItemBuilder = new FluentWhereItemBuilder(databaseColumn);
        }

        /// <summary>
        /// A value above 0 marks this as a row-limit piece, which DynamicQueryWhere does not merge.
        /// </summary>
        internal int MaxRowCount { get; set; }

        /// <summary>
        /// Read only in MergeTo, so it can still be changed at any time before the clause is built.
        /// </summary>
        internal bool CaseInsensitive { get; set; }

        /// <summary>
        /// Set from the last subquery added rather than accumulated.
        /// </summary>
        internal bool SuppressParameterization { get; private set; }

        /// <summary>
        /// Wraps this object in the public Where handle.
        /// </summary>
        public Where End => new Where(this);

        /// <summary>
        /// Each operator property records its operator on the item builder and narrows the returned
        /// interface, which decides the allowed next step; for example, In returns
        /// IDynamicWhereInClauseValue and Is returns IDynamicNullWhereValue. All of them assume an
        /// item builder already exists, normally one created by Column.
        /// </summary>
        public IDynamicWhereValue NotEquals
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.NotEqual);
                return this;
            }
        }

        public IDynamicWhereValue GreaterThan
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.GreaterThan);
                return this;
            }
        }

        public IDynamicWhereValue GreaterThanEquals
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.GreaterThanEqual);
                return this;
            }
        }

        public IDynamicWhereValue LessThan
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.LessThan);
                return this;
            }
        }

        public IDynamicWhereValue LessThanEquals
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.LessThanEqual);
                return this;
            }
        }

        public IDynamicWhereValue Like
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.Like);
                return this;
            }
        }

        public IDynamicWhereValue NotLike
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.NotLike);
                return this;
            }
        }

        public IDynamicNullWhereValue Is
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.Is);
                return this;
            }
        }

        public IDynamicNullWhereValue IsNot
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.IsNot);
                return this;
            }
        }

        public IDynamicWhereInClauseValue In
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.In);
                return this;
            }
        }

        public IDynamicWhereInClauseValue NotIn
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.NotIn);
                return this;
            }
        }

        public IDynamicWhereConstantValue HasFlagSet
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.HasFlagSet);
                return this;
            }
        }

        public IDynamicWhereConstantValue FlagNotSet
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.FlagNotSet);
                return this;
            }
        }

        /// <summary>
        /// Values, Null and Value record nothing and only move the chain to the post-value stage,
        /// so Is.Null relies on the Is operator alone.
        /// </summary>
        public IDynamicPostWhereValue Values => this;

        public IDynamicPostWhereValue Null => this;

        /// <summary>
        /// Unlike Null, this marks the item as null-or-empty on the item builder.
        /// </summary>
        public IDynamicPostWhereValue NullOrEmpty
        {
            get
            {
                this._fluentWhereItemBuilder.SetIsNullOrEmpty();
                return this;
            }
        }

        public IDynamicPostWhereValue Value => this;

        /// <summary>
        /// Each access adds one opening parenthesis, so reading it twice opens two scopes.
        /// </summary>
        public IDynamicWhereBeginScope BeginScope
        {
            get
            {
                this._leftParenthesesCount++;
                return this;
            }
        }

        /// <summary>
        /// Each access adds one closing parenthesis; DynamicQueryWhere reads it to close the last
        /// piece.
        /// </summary>
        public IDynamicPostWhereValue EndScope
        {
            get
            {
                this._rightParenthesesCount++;
                return this;
            }
        }

        #region IDynamicWhereOperator Implementation

        /// <summary>
        /// Implemented explicitly so this Equals property does not clash with object.Equals.
        /// </summary>
        IDynamicWhereValue IDynamicWhereOperator.Equals
        {
            get
            {
                this._fluentWhereItemBuilder.AddOperator(Operator.Equal);
                return this;
            }
        }

        /// <summary>
        /// Replaces any existing item builder, discarding whatever was recorded for an earlier
        /// column.
        /// </summary>
        public IDynamicWhereOperator Column(DatabaseColumn name)
        {
            this._fluentWhereItemBuilder = new FluentWhereItemBuilder(name);

            return this;
        }

        /// <summary>
        /// Combines the alias and column with DatabaseColumn.Create before creating the new item
        /// builder.
        /// </summary>
        public IDynamicWhereOperator Column(string tableAlias, DatabaseColumn name)
        {
            this._fluentWhereItemBuilder = new FluentWhereItemBuilder(DatabaseColumn.Create(tableAlias, name));

            return this;
        }

        public IDynamicPostWhereValue ConstantValue(object constval)
        {
            this._fluentWhereItemBuilder.SetValue(constval);
            return this;
        }

        public IDynamicPostWhereValue ConstantValues(params object[] values)
        {
            // Rejects a null or empty array before building the list.
            if (values is null || !values.Any())
            {
                throw new ArgumentException("IN clause must have one or more parameters.");
            }
            this._fluentWhereItemBuilder.SetValues(InClauseList.TryCreateInClauseList(values));
            return this;
        }

        #endregion

        #region IDynamicWhereEndConstraint Implementation

        /// <summary>
        /// Only stores the count and adds nothing to the item builder, so this piece contributes no
        /// condition.
        /// </summary>
        public IEndWhere MAXROWCOUNT(int rowCount)
        {
            this.MaxRowCount = rowCount;
            return this;
        }

        /// <summary>
        /// EXISTS has no left column, so an item builder is created first when none exists, and the
        /// subquery is then attached to it.
        /// </summary>
        public IDynamicPostWhereValue Exists(ISubQuery query)
        {
            this.initializeWhereItemBuilder();
            this.addSubQuery(query, Operator.Exists);

            return this;
        }

        /// <summary>
        /// Records the operator, then the subquery's builder, and copies the subquery's suppression
        /// requirement into this piece, overwriting any earlier value.
        /// </summary>
        private void addSubQuery(ISubQuery query, Operator op)
        {
            this._fluentWhereItemBuilder.AddOperator(op);
            this._fluentWhereItemBuilder.AddSubQuery(query.Properties.SubQueryBuilder);
            this.SuppressParameterization = query.Properties.IsParameterSuppressionRequired;
        }

        #endregion

        #region IDynamicWhereOperation Implementation

        /// <summary>
        /// No item builder is created here, so a column must already have started this item.
        /// </summary>
        public IDynamicPostWhereValue InQuery(ISubQuery query)
        {
            this.addSubQuery(query, Operator.In);

            return this;
        }

        #endregion

        #region IExists Implementation

        public IDynamicPostWhereValue NotExists(ISubQuery query)
        {
            this.initializeWhereItemBuilder();
            this.addSubQuery(query, Operator.NotExists);

            return this;
        }

        #endregion

        #region IDynamicWhereColumn Implementation

        /// <summary>
        /// As with InQuery, a column must already have started this item.
        /// </summary>
        public IDynamicPostWhereValue NotInQuery(ISubQuery query)
        {
            this.addSubQuery(query, Operator.NotIn);

            return this;
        }

        #endregion

        #region IDynamicColumnReference Implementation

        /// <summary>
        /// Specify a column that the value should be compared against
        /// </summary>
        /// <param name="column">the database column</param>
        /// <returns></returns>
        IDynamicPostWhereValue IDynamicColumnReference.Column(DatabaseColumn column)
        {
            this._fluentWhereItemBuilder.SetRightColumn(column);
            return this;
        }

        /// <summary>
        /// Specify a column that the value should be compared against
        /// </summary>
        /// <param name="tableAlias">the alias of a database table</param>
        /// <param name="column">the database column </param>
        /// <returns></returns>
        IDynamicPostWhereValue IDynamicColumnReference.Column(string tableAlias, DatabaseColumn column)
        {
            this._fluentWhereItemBuilder.SetRightColumn(
                DatabaseColumn.Create(tableAlias, column));

            return this;
        }

        #endregion

        /// <summary>
        /// Emits in a fixed order: connector, opening parentheses, the condition, closing
        /// parentheses.
        /// </summary>
        internal void MergeTo(WhereClauseBuilder whereClauseBuilder, Connector connector)
        {
            switch (connector)
            {
                case Connector.And:
                    whereClauseBuilder.AddAndConnector();
                    break;
                case Connector.Or:
                    whereClauseBuilder.AddOrConnector();
                    break;
                case Connector.None:
                    break;
            }

            for (int i = 0; i < this._leftParenthesesCount; i++)
            {
                whereClauseBuilder.AddBeginScope();
            }

            if (this._fluentWhereItemBuilder != null)
            {
                // Case insensitivity is applied only at merge time, so the latest CaseInsensitive
                // value wins.
                if (this.CaseInsensitive)
                {
                    this._fluentWhereItemBuilder.SetIsCaseInsensitive();
                }

                this._fluentWhereItemBuilder.BuildWithConditionArgument(whereClauseBuilder);
                // Clearing the builder means a second merge would emit only the connector and
                // parentheses.
                this._fluentWhereItemBuilder = null;
            }

            for (int i = 0; i < this._rightParenthesesCount; i++)
            {
                whereClauseBuilder.AddEndScope();
            }
        }

        /// <summary>
        /// Adds this piece's counts to the other piece without clearing its own, so a row-limit
        /// piece's scopes carry over to the piece that follows it.
        /// </summary>
        internal void UpdateParentheses(DynamicWhereAPI otherWhereAPI)
        {
            // Append parenthesis counters
            otherWhereAPI._rightParenthesesCount += _rightParenthesesCount;
            otherWhereAPI._leftParenthesesCount += _leftParenthesesCount;
        }

        /// <summary>
        /// Chooses how to store the values by their shape. A single non-list value goes to
        /// SetValue, and an array whose first element is an InClauseList goes through
        /// TryCreateInClauseList as an IN list. Anything else is passed to SetValue one element at
        /// a time, so {1, 2} gives SetValue(1) then SetValue(2). An empty array throws
        /// IndexOutOfRangeException at parameters[0].
        /// </summary>
        internal void SetDynamicParameters(object[] parameters)
        {
            this.initializeWhereItemBuilder();

            if (parameters.Length == 1 &&
                !(parameters[0] is InClauseList))
            {
                this._fluentWhereItemBuilder.SetValue(parameters[0]);
            }
            else if (parameters[0] is InClauseList)
            {
                this._fluentWhereItemBuilder.SetValues(InClauseList.TryCreateInClauseList(parameters));
            }
            else
            {
                foreach (var param in parameters)
                {
                    this._fluentWhereItemBuilder.SetValue(param);
                }
            }
        }

        /// <summary>
        /// Keeps any existing item builder, so an already set column and operator survive.
        /// </summary>
        private void initializeWhereItemBuilder()
        {
            if (this._fluentWhereItemBuilder == null)
            {
                this._fluentWhereItemBuilder = new FluentWhereItemBuilder();
            }
        }
    }
}
