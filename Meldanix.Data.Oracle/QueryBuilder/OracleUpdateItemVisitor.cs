/*
 * Writes the assignments of an UPDATE statement's SET clause into a shared node builder.
 * AppendSetClause writes SET, then lets each update item call back into the matching Visit
 * overload, with a comma between items. Each overload writes the target column, an equals sign and
 * the new value. Columns are written through the condition column visitor, and values become bind
 * parameters whose type and length come from the target column. Flag and mask assignments are
 * built from plain arithmetic and Oracle's BITAND.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    using System.Collections.Generic;

    using Meldanix.Data.DataProvider.QueryBuilder;

    internal class OracleUpdateItemVisitor : IUpdateItemVisitor, IUpdateConditionVisitor
    {
        private readonly QueryNodeBuilder _builder;
        private readonly OracleConditionDatabaseColumnVisitor _updateColumnVisitor;
        private readonly OracleParameterVisitorAdapter _parameterVisitorAdapter;

        internal OracleUpdateItemVisitor(QueryNodeBuilder builder,
                                                 OracleConditionDatabaseColumnVisitor updateColumnVisitor,
                                                 OracleParameterVisitorAdapter parameterVisitorAdapter)
        {
            _builder = builder;
            _updateColumnVisitor = updateColumnVisitor;
            _parameterVisitorAdapter = parameterVisitorAdapter;
        }

        /// <summary>
        /// Generic entry point: Accept on the condition sends control back to the specific overload
        /// below.
        /// </summary>
        public void Visit(IUpdateCondition condition)
        {
            condition.Accept(this);
        }

        /// <summary>
        /// Adds a bind parameter with no value, while the Value variant below binds the value
        /// carried by the condition.
        /// </summary>
        public void Visit(SetColumnEqualsCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);

            OracleParameterInfo paramInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" = ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, null);
        }
        
        public void Visit(SetColumnEqualsValueCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);

            OracleParameterInfo paramInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" = ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, condition.Value);
        }

        /// <summary>
        /// Column-to-column copy, so no parameter is added and no type lookup is needed.
        /// </summary>
        public void Visit(SetColumnEqualsColumnCondition condition)
        {
            condition.LeftColumn.Accept(_updateColumnVisitor);
            _builder.Append(" = ");
            condition.RightColumn.Accept(_updateColumnVisitor);
        }

        /// <summary>
        /// Writes col = col + :p, with the parameter typed from the same column; the Minus variants
        /// differ only in the operator.
        /// </summary>
        public void Visit(ColumnEqualsThisColumnPlusCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);

            _builder.Append(" = ");

            condition.Column.Accept(_updateColumnVisitor);

            OracleParameterInfo paramInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" + ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, null);
        }
        
        public void Visit(ColumnEqualsThisColumnMinusCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);

            _builder.Append(" = ");

            condition.Column.Accept(_updateColumnVisitor);

            OracleParameterInfo paramInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" - ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, null);
        }

        public void Visit(ColumnEqualsThisColumnPlusValueCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);

            _builder.Append(" = ");

            condition.Column.Accept(_updateColumnVisitor);

            OracleParameterInfo paramInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" + ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, condition.Value);
        }

        public void Visit(ColumnEqualsThisColumnMinusValueCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);

            _builder.Append(" = ");

            condition.Column.Accept(_updateColumnVisitor);

            OracleParameterInfo paramInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" - ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, condition.Value);
        }

        /// <summary>
        /// Clears the bits of the value: (0 - v) - 1 is the two's-complement inverse of v, so
        /// BITAND keeps every other bit. Example: column 13 (1101) with v 4 gives BITAND(13, -5) =
        /// 9 (1001).
        /// </summary>
        public void Visit(ColumnClearFlagCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);

            _builder.Append(" = (BITAND(");

            condition.Column.Accept(_updateColumnVisitor);

            OracleParameterInfo paramInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(", (0 - ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, condition.Value)
                    .Append(") - 1))");
        }

        /// <summary>
        /// Writes col = (col + v) - BITAND(col, v) * 2, which equals col XOR v, so the bits of v
        /// are flipped. Example: column 12 (1100) with v 10 (1010) gives 22 - 8 * 2 = 6 (0110). The
        /// value is added as a parameter twice.
        /// </summary>
        public void Visit(ColumnMaskValueCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);

            _builder.Append(" = ((");

            condition.Column.Accept(_updateColumnVisitor);

            OracleParameterInfo paramInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" + ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, condition.Value)
                    .Append(')')
                    .Append(" - BITAND(");

            condition.Column.Accept(_updateColumnVisitor);

            _builder.Append(", ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, condition.Value)
                    .Append(") * 2)");
        }

        /// <summary>
        /// Writes col = (col + v) - BITAND(col, v), which equals col OR v, so the bits of v are set
        /// and bits already set are not added twice. Example: column 12 (1100) with v 10 (1010)
        /// gives 22 - 8 = 14 (1110).
        /// </summary>
        public void Visit(ColumnSetFlagValueCondition condition)
        {
            condition.Column.Accept(_updateColumnVisitor);

            _builder.Append(" = ((");

            condition.Column.Accept(_updateColumnVisitor);

            OracleParameterInfo paramInfo = _parameterVisitorAdapter.GetSqlDatabaseParameter(condition.Column);

            _builder.Append(" + ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, condition.Value)
                    .Append(')');

            _builder.Append(" - BITAND(");

            condition.Column.Accept(_updateColumnVisitor);

            _builder.Append(", ")
                    .AddParameter(paramInfo.DataType, paramInfo.Length, condition.Value)
                    .Append("))");
        }

        /// <summary>
        /// The flag named first becomes true once an item has been written, so a comma goes before
        /// every item after the first. Items a and b give SET a = ..., b = ..., and an empty
        /// sequence leaves just SET.
        /// </summary>
        internal void AppendSetClause(IEnumerable<IUpdateItem> updateItems)
        {
            var first = false;

            _builder.Append("SET ");

            foreach (IUpdateItem updateItem in updateItems)
            {
                if (first)
                {
                    _builder.Append(", ");
                }
                else
                {
                    first = true;
                }

                updateItem.Accept(this);
            }
        }
    }
}
