/*
 * Writes SQL Server aggregate calls for COUNT, MIN, MAX and SUM straight into the shared
 * QueryNodeBuilder. Each call is built from the function name, qualified by its table alias when
 * there is one; no alias or separator is added here.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    internal class SqlServerSqlFunctionVisitor : ISqlFunctionVisitor
    {
        private readonly QueryNodeBuilder _builder;
        private readonly DataTypeConverter _dataTypeConverter;

        public SqlServerSqlFunctionVisitor(QueryNodeBuilder builder, DataTypeConverter dataTypeConverter)
        {
            _builder = builder;
            _dataTypeConverter = dataTypeConverter;
        }

        /// <summary>
        /// Uses COUNT_BIG, and puts DISTINCT inside the parentheses when requested, for example
        /// COUNT_BIG(DISTINCT t.Id).
        /// </summary>
        public void Visit(CountFunction function)
        {
            _builder.Append("COUNT_BIG(" + (function.IsDistinct ? "DISTINCT " : string.Empty) + getFunctionSQL(function) + ")");
        }

        public void Visit(MinFunction function)
        {
            _builder.Append("MIN(" + getFunctionSQL(function) + ")");
        }

        public void Visit(MaxFunction function)
        {
            _builder.Append("MAX(" + getFunctionSQL(function) + ")");
        }

        public void Visit(SumFunction function)
        {
            string functionSQL = null;
            // When the converter reports that the function's data type needs a cast, the operand
            // is widened first: SUM(CAST(t.Qty AS BIGINT)).
            if (_dataTypeConverter.RequriesCast(function.DataType))
            {
                functionSQL = "CAST(" + getFunctionSQL(function) + " AS BIGINT)";
            }
            else
            {
                functionSQL = getFunctionSQL(function);
            }
            
            _builder.Append("SUM(" + functionSQL + ")");
        }

        /// <summary>
        /// Returns Alias.Name, or the bare name when the table alias is null or empty.
        /// </summary>
        private static string getFunctionSQL(SQLFunction function)
        {
            if (!string.IsNullOrEmpty(function.TableAlias))
            {
                return function.TableAlias + "." + function.Name;
            }
            return function.Name;
        }
    }
}
