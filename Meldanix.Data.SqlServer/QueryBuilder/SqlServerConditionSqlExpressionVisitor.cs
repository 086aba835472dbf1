/*
 * Writes a SQL Server CAST of a column into the where or join condition being built. Visit passes
 * a cast function's source column, target type, length, precision and scale to VisitCast.
 * VisitCast maps the type to a provider type and picks a size suffix. It then appends "CAST(",
 * lets the column visitor write the column, and appends the type and the closing parenthesis. All
 * output goes to the one shared builder, so these appends must stay in this order.
 */
namespace Meldanix.Data.SqlServer.QueryBuilder
{
    using System.Data;
    using Meldanix.Data.DataProvider.QueryBuilder;
    using Meldanix.Data.Query.Expressions;

    /// <summary>
    /// Writes SQL Server sql to the query builder for where/join
    /// conditions when Cast functions are used.
    /// </summary>
    internal class SqlServerConditionSqlExpressionVisitor : IWhereSqlExpressionVisitor, IJoinSqlExpressionVisitor
    {
        private readonly QueryNodeBuilder _builder;
        private readonly DataTypeConverter _converter;
        private readonly IDatabaseColumnVisitor _databaseColumnVisitor;

        /// <summary>
        /// Longest lengths that VARCHAR and NVARCHAR take; longer casts are written as (MAX).
        /// </summary>
        private const int MAX_VARCHAR_LENGTH = 8000;
        private const int MAX_NVARCHAR_LENGTH = 4000;

        internal SqlServerConditionSqlExpressionVisitor(QueryNodeBuilder builder, DataTypeConverter converter, IDatabaseColumnVisitor databaseColumnVisitor)
        {
            _builder = builder;
            _converter = converter;
            _databaseColumnVisitor = databaseColumnVisitor;
        }

        public void Visit(CastFunction function)
        {
            VisitCast(function.OriginalDatabaseColumn, function.DataType, function.ColumnLength, function.Precision,
                function.Scale);
        }

        internal void VisitCast(IDatabaseColumn column, DataType dataType, long length, int precision, int scale)
        {
            var sqlDbType = _converter.Convert(dataType);
            string dataTypeSuffix = string.Empty;
            // A VarChar of length 9000 is over the limit and becomes "(MAX)", while length 50
            // gives "(50)".
            if (sqlDbType == SqlDbType.VarChar)
            {
                dataTypeSuffix = length > MAX_VARCHAR_LENGTH ? "(MAX)" : $"({length})";
            }
            else if (sqlDbType == SqlDbType.NVarChar)
            {
                dataTypeSuffix = length > MAX_NVARCHAR_LENGTH ? "(MAX)" : $"({length})";
            }
            else if (sqlDbType == SqlDbType.Char || sqlDbType == SqlDbType.NChar)
            {
                // Char and NChar take the length as given, with no MAX cap.
                dataTypeSuffix = $"({length})";
            }
            else if (sqlDbType == SqlDbType.Decimal && precision > 0)
            {
                dataTypeSuffix = $"({precision}, {scale})";
            }
            _builder.Append("CAST(");
            column.Accept(_databaseColumnVisitor);
            // The type name is the enum name in upper case, so NVarChar with length 30 gives " AS
            // NVARCHAR(30))".
            _builder.Append(" AS " + sqlDbType.ToString().ToUpperInvariant() + dataTypeSuffix + ")");
        }
    }
}
