/*
 * Renders the comparison conditions of a HAVING clause as SQL Server text. Each Visit overload
 * first asks the parameter adapter for the database type and length of the condition's column. It
 * then has the having-column visitor write the column expression, appends the comparison operator,
 * and adds a typed parameter to the same query node builder. Overloads whose condition carries a
 * Value bind that value to the parameter; the matching overloads without Value bind null.
 * Conditions arrive here one per call, through the Accept dispatch in SqlServerHavingItemVisitor.
 */
using System.Data;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerHavingConditionVisitor : IHavingConditionVisitor
    {
        /// <summary>
        /// Shared output target. SqlServerHavingItemVisitor.Create builds the column visitor's
        /// function visitor on this same builder, so column text, operator and parameter end up in
        /// one sequence.
        /// </summary>
        private readonly QueryNodeBuilder _queryNodeBuilder;
        /// <summary>
        /// Writes the column part of every condition. It runs before the operator is appended,
        /// because the builder receives text in call order.
        /// </summary>
        private readonly SqlServerHavingColumnVisitor _sqlServerHavingColumnVisitor;
        /// <summary>
        /// Maps the compared column to the database type and length used to declare each parameter.
        /// </summary>
        private readonly SqlServerParameterVisitorAdapter _parameterVisitorAdapter;

        internal SqlServerHavingConditionVisitor(QueryNodeBuilder queryNodeBuilder,
            SqlServerHavingColumnVisitor sqlServerHavingColumnVisitor,
            SqlServerParameterVisitorAdapter parameterVisitorAdapter)
        {
            _queryNodeBuilder = queryNodeBuilder;
            _sqlServerHavingColumnVisitor = sqlServerHavingColumnVisitor;
            _parameterVisitorAdapter = parameterVisitorAdapter;
        }

        public void Visit(HavingColumnEqualsValueCondition condition)
        {
            // The type lookup comes before the column is written. In Create, the adapter is built
            // with only a DataTypeConverter, so this step supplies type data rather than query
            // text.
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            // The operator is padded with a space on each side so it does not fuse with the column
            // text before it or the parameter after it.
            _queryNodeBuilder.Append(" = ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        /// <summary>
        /// Same three steps as the Value form, but the parameter is added with a null value and
        /// nothing is read from the condition besides its column.
        /// </summary>
        public void Visit(HavingColumnEqualsCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" = ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        public void Visit(HavingColumnNotEqualsValueCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" <> ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        /// <summary>
        /// The null-value counterpart of the not-equal form above.
        /// </summary>
        public void Visit(HavingColumnNotEqualsCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" <> ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        /// <summary>
        /// The ordered comparisons from here on (&gt;, &gt;=, &lt;, &lt;=) repeat the same lookup,
        /// write and append steps. Each pair differs only in the operator text and in whether
        /// condition.Value or null is bound.
        /// </summary>
        public void Visit(HavingColumnGreaterThanValueCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" > ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        public void Visit(HavingColumnGreaterThanCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" > ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        public void Visit(HavingColumnGreaterThanEqualsValueCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" >= ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        public void Visit(HavingColumnGreaterThanEqualsCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" >= ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        public void Visit(HavingColumnLessThanCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" < ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }

        public void Visit(HavingColumnLessThanValueCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" < ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        public void Visit(HavingColumnLessThanEqualsValueCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" <= ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, condition.Value);
        }

        public void Visit(HavingColumnLessThanEqualsCondition condition)
        {
            var dbTypeTuple = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            condition.Column.Accept(_sqlServerHavingColumnVisitor);
            _queryNodeBuilder.Append(" <= ")
                .AddParameter(dbTypeTuple.DbType, dbTypeTuple.Length, null);
        }
    }
}
