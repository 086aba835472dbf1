/*
 * Writes the SET clause of a SQL Server UPDATE into a shared QueryNodeBuilder. AppendSetClause
 * writes "SET " and hands each update item to this visitor through Accept, with a comma between
 * items. Each Visit overload writes one assignment: the column visitor writes the column text, and
 * the parameter adapter gives the column's DbType and length for the parameter.
 * SqlServerUpdateQueryBuilder builds that column visitor on the same builder, so the order of
 * calls inside each overload sets the order of the SQL text.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using System.Collections.Generic;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// Implements both visitor interfaces so that an update item and the condition inside it are
    /// both dispatched back to this one instance.
    /// </summary>
    internal class SQLServerUpdateItemVisitor : IUpdateItemVisitor, IUpdateConditionVisitor
    {
        private readonly QueryNodeBuilder _builder;
        private readonly SqlServerConditionDatabaseColumnVisitor _updateColumnVisitor;
        private readonly SqlServerParameterVisitorAdapter _parameterVisitorAdapter;

        internal SQLServerUpdateItemVisitor(QueryNodeBuilder builder,
            SqlServerConditionDatabaseColumnVisitor updateColumnVisitor,
            SqlServerParameterVisitorAdapter parameterAdapter)
        {
            _builder = builder;
            _updateColumnVisitor = updateColumnVisitor;
            _parameterVisitorAdapter = parameterAdapter;
        }

        /// <summary>
        /// The condition's Accept calls back the Visit overload for its concrete type, so a caller
        /// holding only the interface still reaches the right assignment form.
        /// </summary>
        public void Visit(IUpdateCondition condition)
        {
            condition.Accept(this);
        }

        public void Visit(SetColumnEqualsCondition condition)
        {
            // The left column must be visited before " = " is appended, because both write to the
            // same builder.
            condition.Column.Accept(_updateColumnVisitor);
            // The parameter's type and length come from the column, not from a value, so the
            // placeholder matches the column's declared SQL type.
            SqlServerParameterInfo dbParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            // No value is passed here, unlike the Value variant below, so the parameter is added
            // with only its type and length.
            _builder.Append(" = ")
                .AddParameter(dbParameter.DbType, dbParameter.Length);
        }

        public void Visit(SetColumnEqualsValueCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);
            SqlServerParameterInfo dbParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" = ")
                .AddParameter(dbParameter.DbType, dbParameter.Length, condition.Value);
        }

        public void Visit(SetColumnEqualsColumnCondition condition)
        {
            // Both sides are column text, so no parameter is added and the result reads as left =
            // right.
            condition.LeftColumn.Accept(_updateColumnVisitor);
            _builder.Append(" = ");
            condition.RightColumn.Accept(_updateColumnVisitor);
        }

        public void Visit(ColumnEqualsThisColumnPlusCondition condition)
        {
            // The column is written twice to form an in-place update, giving column = column +
            // parameter.
            condition.Column.Accept(_updateColumnVisitor);
            _builder.Append(" = ");
            condition.Column.Accept(_updateColumnVisitor);
            SqlServerParameterInfo dbParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" + ").AddParameter(dbParameter.DbType, dbParameter.Length);
        }

        public void Visit(ColumnEqualsThisColumnMinusCondition condition)
        {
            // Same shape as the plus form but with subtraction, and also without a value argument.
            condition.Column.Accept(_updateColumnVisitor);
            _builder.Append(" = ");
            condition.Column.Accept(_updateColumnVisitor);
            SqlServerParameterInfo dbParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" - ").AddParameter(dbParameter.DbType, dbParameter.Length);
        }

        public void Visit(ColumnEqualsThisColumnPlusValueCondition condition)
        {
            // Like the plus form above, except that condition.Value is passed to AddParameter.
            condition.Column.Accept(_updateColumnVisitor);
            _builder.Append(" = ");
            condition.Column.Accept(_updateColumnVisitor);
            SqlServerParameterInfo dbParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" + ").AddParameter(dbParameter.DbType, dbParameter.Length, condition.Value);
        }

        public void Visit(ColumnEqualsThisColumnMinusValueCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);
            _builder.Append(" = ");
            condition.Column.Accept(_updateColumnVisitor);
            SqlServerParameterInfo dbParameter = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" - ").AddParameter(dbParameter.DbType, dbParameter.Length, condition.Value);
        }

        public void Visit(ColumnClearFlagCondition condition)
        {
            // Clears bits: the parameter is bitwise negated and ANDed with the column, so column 7
            // with value 4 becomes 7 & ~4 = 3.
            condition.Column.Accept(_updateColumnVisitor);
            _builder.Append(" = ");
            condition.Column.Accept(_updateColumnVisitor);
            SqlServerParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" &~ ").AddParameter(parameterInfo.DbType, parameterInfo.Length, condition.Value);
        }

        public void Visit(ColumnMaskValueCondition condition)
        {
            // XOR flips the bits that are set in the value, so column 6 with value 3 becomes 6 ^ 3
            // = 5.
            condition.Column.Accept(_updateColumnVisitor);
            _builder.Append(" = ");
            condition.Column.Accept(_updateColumnVisitor);
            SqlServerParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" ^ ").AddParameter(parameterInfo.DbType, parameterInfo.Length, condition.Value);
        }

        public void Visit(ColumnSetFlagValueCondition condition)
        {
            // OR sets the value's bits and leaves the others unchanged, so column 1 with value 4
            // becomes 1 | 4 = 5.
            condition.Column.Accept(_updateColumnVisitor);
            _builder.Append(" = ");
            condition.Column.Accept(_updateColumnVisitor);
            SqlServerParameterInfo parameterInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);
            _builder.Append(" | ").AddParameter(parameterInfo.DbType, parameterInfo.Length, condition.Value);
        }

        /// <summary>
        /// Items are written in enumeration order. With items A and B the output is "SET A, B ",
        /// and with no items it is "SET " followed by one more space.
        /// </summary>
        internal void AppendSetClause(IEnumerable<IUpdateItem> updateItems)
        {
            // This flag is false until one item has been written; after that, ", " goes before
            // each further item.
            bool first = false;
            _builder.Append("SET ");
            foreach (IUpdateItem item in updateItems)
            {
                if (first)
                {
                    _builder.Append(", ");
                }
                else
                {
                    first = true;
                }
                item.Accept(this);
            }
            // The trailing space separates the last assignment from the FROM text that
            // SqlServerUpdateQueryBuilder appends right after this call.
            _builder.Append(' ');
        }
    }
}
