/*
 * Builds raw SQL for batch jobs over dranerel tables. One query splits a table's primary keys into
 * chunk boundaries and another reads the table's largest key. Derived classes expose both through
 * their own GetIDRanges and GetMaximumIDForTable. The SQL text differs between Oracle and the
 * other provider, and the provider is read from Database.Properties on each call.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.Data.AssigningAuthorityInitializer
{
    internal abstract class AssigningAuthorityInitializerDataAccess : DataAccessBase
    {
        public AssigningAuthorityInitializerDataAccess(string dataSourceName) : base(dataSourceName)
        { }

        /// <summary>
        /// Same boundary query with no extra filter.
        /// </summary>
        protected IList<long> getIDRanges(string tableName, string primaryColumnName, long minID, long chunkSize)
        {
            return getIDRanges(tableName, primaryColumnName, minID, chunkSize, null);
        }

        /// <summary>
        /// Numbers the rows whose key is above minID in ascending key order, then returns minID
        /// followed by the key of every chunkSize-th row. For example, minID 0 and chunkSize 1000
        /// over keys 1 to 2500 gives [0, 1000, 2000]. The keys above the last boundary, here 2001
        /// to 2500, are not closed by any entry in the list.
        /// </summary>
        protected IList<long> getIDRanges(string tableName, string primaryColumnName, long minID, long chunkSize, IEnumerable<WhereItem> whereClause)
        {
            StringBuilder sqlBuilder = new StringBuilder();

            if (this.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
            {
                sqlBuilder.Append("SELECT " + primaryColumnName + " FROM ");
                // Oracle: the innermost query picks and orders the keys, the middle one attaches
                // rownum, and the outer one keeps every chunkSize-th row.
                sqlBuilder.Append("(SELECT " + primaryColumnName + ", rownum rn FROM ");
                sqlBuilder.Append("(SELECT dranerel." + tableName + "." + primaryColumnName + " ");
                sqlBuilder.Append("FROM dranerel." + tableName + " WHERE dranerel." + tableName + "." + primaryColumnName + " > ? ");
            }
            else
            {
                sqlBuilder.Append("SELECT " + primaryColumnName + " FROM ");
                sqlBuilder.Append("(SELECT ROW_NUMBER() OVER(ORDER BY dranerel." + tableName + "." + primaryColumnName + ") AS RowNR, dranerel." + tableName + "." + primaryColumnName + " ");
                sqlBuilder.Append("FROM dranerel." + tableName + " WHERE dranerel." + tableName + "." + primaryColumnName + " > ? ");
            }

            // Extra conditions are appended after the "> ?" test and before the closing
            // parenthesis, grouped in their own parentheses, so they filter the rows being
            // numbered, not the boundaries.
            if (whereClause != null)
            {
                // addWhereItem writes each item's own connector in front of it, so the first item
                // opens the group with a neutral seed: 1=1 for AND or 1=0 for OR. An OR item
                // becomes 'AND (1=0 OR col ...)' and an AND item becomes 'AND (1=1 AND col ...)'.
                bool first = true;
                foreach (WhereItem where in whereClause)
                {
                    if (first)
                    {
                        sqlBuilder.Append(where.Connector == Connector.OR ? "AND (1=0 " : "AND (1=1 ");
                        first = false;
                    }
                    addWhereItem(sqlBuilder, tableName, where);
                }
                // An empty sequence leaves first set, so no group and no closing parenthesis are
                // written.
                if (!first)
                    sqlBuilder.Append(") ");
            }

            if (this.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
            {
                // On Oracle, rownum is assigned before ORDER BY runs in the same SELECT, so the
                // rows are ordered in an inner query and numbered one level up.
                sqlBuilder.Append("ORDER BY " + primaryColumnName + ")) ");
                // Keeps rows whose position is a multiple of chunkSize, so positions chunkSize,
                // 2×chunkSize and so on become boundaries.
                sqlBuilder.Append("WHERE MOD(rn, ?) = 0");
            }
            else
            {
                // Outside Oracle the derived table needs an alias, and the table name is reused
                // for it.
                sqlBuilder.Append(") AS " + tableName + " ");
                sqlBuilder.Append("WHERE RowNR % ? = 0");
            }

            // Only two placeholders exist: the '> ?' key test and the modulus, in that order.
            // Filter values are written into the text as literals instead.
            IList<ParameterInfo> paramList = new List<ParameterInfo>();
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, minID));
            paramList.Add(new ParameterInfo(DataType.PrimaryKey, 0, chunkSize));

            IList<long> ranges = new List<long>();
            // minID is always the first entry, even when the query returns no rows.
            ranges.Add(minID);

            DataOperation dOp = NewDataOperation();
            CompiledOperation stmt = new CompiledOperation(sqlBuilder, paramList);
            using (IDataReader reader = dOp.ExecuteReader(stmt, new object[] { minID, chunkSize }))
            {
                while (reader.Read())
                {
                    ranges.Add(Convert.ToInt64(reader.GetValue(0)));
                }
            }
            return ranges;
        }

        /// <summary>
        /// Runs SELECT MAX of the given column on the given table through the caller's
        /// DataOperation and returns the result as a long.
        /// </summary>
        protected long getMaximumIDForTable(DataObject primaryTable, DatabaseColumn primaryColumn, DataOperation dOp)
        {
            DynamicQuery query = new DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.Columns(primaryColumn.SQLMaxOf()).From(primaryTable).End);

            var dataObject = query.Compile().Execute(dOp) as AggregateDataObject;
            decimal? resultValue = Convert.ToDecimal(dataObject.GetSqlMax(primaryColumn));

            return resultValue.HasValue ? Convert.ToInt64(resultValue) : 0;
        }

        #region Utility Methods

        /// <summary>
        /// Writes one condition as connector, qualified column, operator and, unless IsNull is set,
        /// the value as a SQL literal from DBUtils.GetSQLValue. With IsNull, Equals and NotEquals
        /// become IS NULL and IS NOT NULL. Connectors other than AND and OR, and operators not
        /// listed, throw.
        /// </summary>
        private void addWhereItem(StringBuilder queryString, string tableName, WhereItem where)
        {
            switch (where.Connector)
            {
                case Connector.AND:
                    queryString.Append("AND ");
                    break;
                case Connector.OR:
                    queryString.Append("OR ");
                    break;
                default:
                    throw new Exception("Database connector not supported in where clause.");
            }

            queryString.Append("dranerel." + tableName + "." + where.ColumnName + " ");
            switch (where.Op)
            {
                case Operator.Equals:
                    if (where.IsNull)
                        queryString.Append("IS NULL ");
                    else
                        queryString.Append("=");
                    break;
                case Operator.NotEquals:
                    if (where.IsNull)
                        queryString.Append("IS NOT NULL ");
                    else
                        queryString.Append("!=");
                    break;
                case Operator.LessThan:
                    queryString.Append("<");
                    break;
                case Operator.GreaterThan:
                    queryString.Append(">");
                    break;
                case Operator.LessThanOrEquals:
                    queryString.Append("<=");
                    break;
                case Operator.GreaterThanOrEquals:
                    queryString.Append(">=");
                    break;
                case Operator.Like:
                    queryString.Append("LIKE");
                    break;
                default:
                    throw new Exception("Database operator not supported in where clause.");
            }

            if (!where.IsNull)
                queryString.Append(" " + DBUtils.GetSQLValue(this.Database.Properties, where.ColumnValue) + " ");
        }
        #endregion
    }
}
