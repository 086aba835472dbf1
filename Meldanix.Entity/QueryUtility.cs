/*
 * Merges the select list and joins of a Query's display SQL into another SQL statement that has
 * FROM and WHERE clauses. MergeQueryIntoWFSQL splits both statements at keyword positions and
 * splices the pieces together; stripAliasLiterals first removes column aliases from the borrowed
 * select list.
 */
using System;
using System.Text;

namespace Meldanix.Entity
{
    /// <summary>
    /// Query Utility Methods
    /// </summary>
    public class QueryUtility
    {
        /// <summary>
        /// Merges the query property into a WorkflowSQL clause.
        /// </summary>
        /// <param name="sourceSQL">The source SQL.</param>
        /// <param name="query">The query.</param>
        /// <param name="baseTableAlias">The base table alias.</param>
        /// <returns></returns>
        public static string MergeQueryIntoWFSQL(string sourceSQL, Query query, string baseTableAlias)
        {
            string queryFrom = query.GetSQLForDisplay(false);
            // Columns of the query's base table, written with the alias inst, are renamed to the
            // caller's alias so they resolve in the merged statement.
            queryFrom = queryFrom.Replace("inst.", baseTableAlias + ".");
            string columns = "";
            string from = "";
            int index = queryFrom.IndexOf(" ");
            int fromIndex = queryFrom.IndexOf("FROM ", StringComparison.InvariantCultureIgnoreCase);
            // Takes the text between the first space (after SELECT) and FROM: the select list,
            // including its trailing space.
            columns = queryFrom.Substring(index + 1, fromIndex - index - 1);
            columns = stripAliasLiterals(columns);
            
            int endFromIndex = queryFrom.IndexOf(" inst", fromIndex, StringComparison.InvariantCultureIgnoreCase);
            // Everything after the base table alias " inst" (5 characters) is the query's join
            // text, e.g. " JOIN u ON ...".
            from = queryFrom.Substring(endFromIndex + 5);

            StringBuilder sb = new StringBuilder(sourceSQL.Length+queryFrom.Length);
            int selectIndex = sourceSQL.IndexOf("FROM ", StringComparison.InvariantCultureIgnoreCase);
            int whereIndex = sourceSQL.IndexOf("WHERE ", selectIndex, StringComparison.InvariantCultureIgnoreCase);
            int orderByIndex = sourceSQL.IndexOf("ORDER BY ", whereIndex, StringComparison.InvariantCultureIgnoreCase);
            // The one-character offsets keep the space before FROM and WHERE in the following
            // pieces. For "SELECT a FROM t WHERE x=1": "SELECT a", " FROM t", " WHERE x=1".
            string selectSQL = sourceSQL.Substring(0, selectIndex-1);
            string fromSQL = sourceSQL.Substring(selectIndex-1, whereIndex - selectIndex);
            string whereSQL = null;
            string orderBySQL = "";
            if (orderByIndex == -1)
            {
                whereSQL = sourceSQL.Substring(whereIndex - 1);
            }
            else
            {
                whereSQL = sourceSQL.Substring(whereIndex - 1, orderByIndex - whereIndex + 1);
                orderBySQL = sourceSQL.Substring(orderByIndex);
            }
            // Joins go after the source FROM clause and before WHERE, so the merged statement
            // keeps the source conditions and ordering.
            sb.Append(selectSQL);
            sb.Append(",");
            sb.Append(columns);
            sb.Append(fromSQL);
            sb.Append(from);
            sb.Append(whereSQL);
            sb.Append(orderBySQL);
            return sb.ToString();
        }

        /// <summary>
        /// Remove SQL for aliases.
        /// </summary>
        /// <param name="sql">The SQL.</param>
        /// <returns></returns>
        static string stripAliasLiterals(string sql)
        {
            int index;
            // Removes each alias starting with 't up to the next comma, or to the closing quote
            // when no comma follows.
            for (index = sql.IndexOf("'t"); index >= 0; index = sql.IndexOf("'t"))
            {
                int endIndex = sql.IndexOf(",", index + 1);
                if (endIndex == -1)
                {
                    endIndex = sql.IndexOf("'", index + 1);
                }
                sql = sql.Remove(index, endIndex - index + 1);
            }
            // Removes each space-led double-quoted alias, e.g. `w.b "Name", w.c` becomes `w.b,
            // w.c`.
            for (index = sql.IndexOf(" \""); index >= 0; index = sql.IndexOf(" \""))
            {
                int endIndex = sql.IndexOf("\"", index + 2);
                sql = sql.Remove(index, endIndex - index + 1);
            }
            return sql;
        }
    }
}
