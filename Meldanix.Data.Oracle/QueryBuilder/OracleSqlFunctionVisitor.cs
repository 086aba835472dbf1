/*
 * Writes aggregate function calls into a QueryNodeBuilder as Oracle SQL text: COUNT, with DISTINCT
 * when requested, MIN, MAX and SUM, each wrapping the function's column reference.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    internal class OracleSqlFunctionVisitor : ISqlFunctionVisitor
    {
        private QueryNodeBuilder _builder;

        public OracleSqlFunctionVisitor(QueryNodeBuilder builder) 
        {
            _builder = builder;
        }
        public void Visit(CountFunction function)
        {
            _builder.Append("COUNT(" + (function.IsDistinct?"DISTINCT ":string.Empty) + getFunctionSQL(function) + ")");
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
            _builder.Append("SUM(" + getFunctionSQL(function) + ")");
        }

        /// <summary>
        /// Qualifies the name with the table alias when one is set: alias t and name ID give t.ID,
        /// so a distinct count renders COUNT(DISTINCT t.ID); with a null or empty alias it is plain
        /// ID.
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
