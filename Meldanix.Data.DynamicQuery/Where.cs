using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// A fluent API for building a <see cref="WhereClauseBuilder"/> dynamically.
    /// </summary>
    public sealed class Where
    {
        /// <summary>
        /// Wraps a finished fluent chain so callers can append parameters or scopes after the chain
        /// ends.
        /// </summary>
        internal Where(DynamicWhereAPI dynamicWhereAPI)
        {
            this.DynamicWhereAPI = dynamicWhereAPI;
        }

        internal enum InClauseListType
        {
            ValueList,
            ConstantValueList,
            SubQuery,
        }

        internal DynamicWhereAPI DynamicWhereAPI { get; }

        /// <summary>
        /// This where clause as the one-element list that the data access methods taking a list of
        /// where clauses expect.
        /// </summary>
        public IEnumerable<Where> AsEnumerable()
        {
            yield return this;
        }

        /// <summary>
        /// A where Parameters method.
        /// </summary>
        /// <param name="parameters">An array of parameters that will be consumed and used to build this without user specifying how they
        /// should be used.</param>
        public void AddParameters(params object[] parameters)
        {
            // Null throws here. An empty array passes this check but then fails in
            // SetDynamicParameters when it reads the first element.
            Guard.VerifyArgumentNotNull(parameters, nameof(parameters));

            this.DynamicWhereAPI.SetDynamicParameters(parameters);
        }

        /// <summary>
        /// Property reads are made only for their counter side effect.
        /// </summary>
        public void AddBeginScope() => _ = this.DynamicWhereAPI.BeginScope;

        public void AddEndScope() => _ = this.DynamicWhereAPI.EndScope;

        public bool CaseInsensitive
        {
            get => this.DynamicWhereAPI.CaseInsensitive;
            set => this.DynamicWhereAPI.CaseInsensitive = value;
        }

        #region Static Build Methods

        /// <summary>
        /// Specify column for the start of the where clause.
        /// <para/>
        /// Example: Column(RowDataTable.Id).Equals.Value(123)
        /// </summary>
        /// <param name="column">A database column</param>
        /// <returns></returns>
        public static IDynamicWhereOperator Column(DatabaseColumn column) => new DynamicWhereAPI(column);

        /// <summary>
        /// Specify database column with a table alias for the start of the
        /// where clause.
        /// <para/>
        /// Example: Column("T1", RowDataTable.Id).Equals.Value(123)
        /// </summary>
        /// <param name="tableAlias">Table alias</param>
        /// <param name="name">A database column</param>
        /// <returns></returns>
        public static IDynamicWhereOperator Column(string tableAlias, DatabaseColumn name) =>
            new DynamicWhereAPI(DatabaseColumn.Create(tableAlias, name));

        /// <summary>
        /// Begin a scope at the start of the where clause.
        /// </summary>
        public static IDynamicWhereBeginScope BeginScope
        {
            // Each call creates a new item, so every use of Where.BeginScope starts a separate
            // condition.
            get
            {
                DynamicWhereAPI dynamicWhereAPI = new DynamicWhereAPI();
                return dynamicWhereAPI.BeginScope;
            }
        }

        /// <summary>
        /// This sets the Maximum row count of the first Where API
        /// <para/>
        /// Example: Where.MAXROWCOUNT(5).Column(RowDataTable.Id).Equals.Value(1)
        /// .AND.Column(RowDataTable.Id).NotEquals.Value(2)
        /// Results in the query being compiled such that the row count uses the following template
        /// <code>
        /// SELECT TOP 5 ...
        /// </code>
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public static IEndWhere MAXROWCOUNT(int count)
        {
            // Creates an item that carries only the limit; DynamicQueryWhere attaches its
            // connector and scopes to the next item.
            DynamicWhereAPI dynamicWhereAPI = new DynamicWhereAPI();
            return dynamicWhereAPI.MAXROWCOUNT(count);
        }

        public static IDynamicPostWhereValue Exists(ISubQuery query)
        {
            DynamicWhereAPI dynamicWhereAPI = new DynamicWhereAPI();
            return dynamicWhereAPI.Exists(query);
        }

        public static IDynamicPostWhereValue NotExists(ISubQuery query)
        {
            DynamicWhereAPI dynamicWhereAPI = new DynamicWhereAPI();
            return dynamicWhereAPI.NotExists(query);
        }

        #endregion
    }
}
