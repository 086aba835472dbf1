/*
 * Works out the SQL Server parameter type and length for a value compared against a where, join or
 * having column, a database column or a SQL function. Each GetSqlDatabaseParameter call creates a
 * fresh private visitor, lets the input accept it, and returns the SqlServerParameterInfo the
 * visitor last recorded. Interface-typed inputs such as expressions and generic functions are sent
 * back through Accept, so the call reaches the overload for their concrete type. There the data
 * type is mapped by the DataTypeConverter.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Expressions;
using Meldanix.Data.Query.Functions;
using System.Data;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// Immutable pair of SqlDbType and length; the length is 0 for types whose size is not taken
    /// from the column.
    /// </summary>
    internal class SqlServerParameterInfo
    {
        internal SqlServerParameterInfo(SqlDbType dbType, long length)
        {
            DbType = dbType;
            Length = length;
        }

        internal SqlDbType DbType { get; }

        internal long Length { get; }
    }

    internal class SqlServerParameterVisitorAdapter
    {
        /// <summary>
        /// Implements several visitor interfaces so one object can follow a where, join or having
        /// column down to the concrete column or function it wraps. Each terminal overload
        /// overwrites SqlDatabaseParameter.
        /// </summary>
        private class SqlServerParameterVisitor : IWhereColumnVisitor, IJoinColumnVisitor, IDatabaseColumnVisitor,
            IWhereSqlExpressionVisitor, IJoinSqlExpressionVisitor, IHavingColumnVisitor, ISqlFunctionVisitor
        {
            private DataTypeConverter _dataTypeConverter;

            internal SqlServerParameterVisitor(DataTypeConverter dataTypeConverter)
            {
                _dataTypeConverter = dataTypeConverter;
            }

            internal SqlServerParameterInfo SqlDatabaseParameter { get; private set; }

            /// <summary>
            /// Character columns carry their declared length, so CharLength 10 gives the converted
            /// type with length 10. VarcharColumn does the same with VarcharLength, and every other
            /// column type records length 0.
            /// </summary>
            public void Visit(CharColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), column.CharLength);
            }

            public void Visit(IntegerColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }

            public void Visit(VarcharColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), column.VarcharLength);
            }

            public void Visit(DecimalColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }

            public void Visit(DateTimeColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }

            public void Visit(DateTimeOffsetColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }

            public void Visit(CurrencyColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }

            public void Visit(FloatColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }
            
            public void Visit(DateColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }

            public void Visit(NumericColumn column)
            {
                SqlDatabaseParameter =
                    new SqlServerParameterInfo(_dataTypeConverter.Convert(column.DataType), 0);
            }

            public void Visit(IWhereSqlExpression expression)
            {
                // Accept calls back into the overload matching the expression's concrete type.
                expression.Accept(this);
            }

            public void Visit(IDatabaseColumn column)
            {
                column.Accept(this);
            }

            /// <summary>
            /// A cast takes both its type and its length from the function's target type, not from
            /// the column being cast.
            /// </summary>
            public void Visit(CastFunction function)
            {
                SqlDatabaseParameter = new SqlServerParameterInfo(
                    _dataTypeConverter.Convert(function.DataType),
                    function.ColumnLength);
            }

            public void Visit(ISqlFunction function)
            {
                function.Accept(this);
            }

            public void Visit(CountFunction function)
            {
                // A count yields BigInt with length 0, whatever column it counts.
                SqlDatabaseParameter = new SqlServerParameterInfo(SqlDbType.BigInt, 0);
            }

            /// <summary>
            /// Min, Max and Sum take the description of their backing column, so MAX over a
            /// VarcharColumn of length 50 gives that column's converted type and length 50.
            /// </summary>
            public void Visit(MinFunction function)
            {
                Visit(function.BackingColumn);
            }

            public void Visit(MaxFunction function)
            {
                Visit(function.BackingColumn);
            }

            public void Visit(SumFunction function)
            {
                Visit(function.BackingColumn);
            }

            public void Visit(IJoinSqlExpression expression)
            {
                expression.Accept(this);
            }
        };

        private readonly DataTypeConverter _converter;

        internal SqlServerParameterVisitorAdapter(DataTypeConverter converter)
        {
            _converter = converter;
        }

        /// <summary>
        /// The four overloads differ only in the input interface. Each builds its own visitor, so a
        /// result never carries over from one call into the next.
        /// </summary>
        internal SqlServerParameterInfo GetSqlDatabaseParameter(IWhereColumn column)
        {
            SqlServerParameterVisitor visitor = new SqlServerParameterVisitor(_converter);
            column.Accept(visitor);
            return visitor.SqlDatabaseParameter;
        }

        internal SqlServerParameterInfo GetSqlDatabaseParameter(IJoinColumn column)
        {
            SqlServerParameterVisitor visitor = new SqlServerParameterVisitor(_converter);
            column.Accept(visitor);
            return visitor.SqlDatabaseParameter;
        }

        internal SqlServerParameterInfo GetSqlDatabaseParameter(IDatabaseColumn column)
        {
            SqlServerParameterVisitor visitor = new SqlServerParameterVisitor(_converter);
            column.Accept(visitor);
            return visitor.SqlDatabaseParameter;
        }

        internal SqlServerParameterInfo GetSqlDatabaseParameter(IHavingColumn column)
        {
            SqlServerParameterVisitor visitor = new SqlServerParameterVisitor(_converter);
            column.Accept(visitor);
            return visitor.SqlDatabaseParameter;
        }
    }
}
