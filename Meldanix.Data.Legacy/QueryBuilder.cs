/*
 * Builds SQL text for select, insert, update and delete statements against the "dranerel." schema
 * by appending to a fresh QueryGenerationContext, then wraps the context's root query item and
 * alias map in a CompiledOperation. Public overloads forward to private generateSelectSql cores
 * with a default TopRowValue. Row limits come from two helpers: MSSQL gets "TOP (n)" right after
 * SELECT or DELETE, and Oracle gets a ROWNUM wrap or condition at the very end. Where and order
 * clauses append themselves to the same context, so the call order fixes the clause order, and
 * each "?" placeholder is paired with a ParameterInfo added to co.Values in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Meldanix.Data.Database;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Class used to help build queries from QueryItems
    /// </summary>
    internal static class QueryBuilder
    {
        #region insert sql  helper methods

        /// <summary>
        /// Forwards with a null aggregate column and a default TopRowValue, so the result carries
        /// no row limit unless that default reports IsInitialized.
        /// </summary>
        internal static CompiledOperation GenerateSelectSql(OnBaseDatabase database, TableDefinition tableDef, WhereClause whereClause, OrderClause orderClause, SelectType selType, bool distinct)
        {
            return generateSelectSql(database, tableDef, whereClause, orderClause, selType, null, distinct, default(TopRowValue));
        }

        /// <summary>
        /// Prepends a subquery wrapper with Insert(0) and then appends the ROWNUM filter, so it
        /// must run after the where and order clauses; with Value 10, "SELECT A FROM dranerel.T
        /// ORDER BY A" becomes "SELECT * FROM (SELECT A FROM dranerel.T ORDER BY A) WHERE ROWNUM
        /// &lt;= 10 ", which limits the already sorted rows.
        /// </summary>
        private static void generateTopRowsOracle(QueryGenerationContext co, TopRowValue trv, DatabaseProvider type)
        {
            // When IsInitialized is false the statement is left unchanged.
            if (trv.IsInitialized)
            {
                if (type == DatabaseProvider.ORACLE)
                {
                    co.Builder.Insert(0, "SELECT * FROM (");
                    co.Builder.AppendFormat(") WHERE ROWNUM <= {0} ", trv.Value.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Must be called right after SELECT, DISTINCT or DELETE and before the column list, so the
        /// text reads "SELECT DISTINCT TOP (5) ..."; the invariant culture keeps the digits
        /// independent of the current culture.
        /// </summary>
        private static void generateTopRowsMSSQL(QueryGenerationContext co, TopRowValue trv, DatabaseProvider type)
        {
            if (trv.IsInitialized)
            {
                if (type == DatabaseProvider.MSSQL)
                {
                    co.Builder.AppendFormat(" TOP ({0})", trv.Value.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// DELETE variant: instead of wrapping, it adds a ROWNUM condition to the statement's tail,
        /// choosing " AND" when a WHERE was already written and " WHERE" otherwise; with a where
        /// clause and Value 3 the tail becomes "... AND ROWNUM &lt;= 3 ".
        /// </summary>
        private static void generateTopRowsOracle(QueryGenerationContext co, TopRowValue trv, DatabaseProvider provider, bool hasWhereClause)
        {
            if (trv.IsInitialized)
            {
                if (trv.IsInitialized)
                {
                    if (provider == DatabaseProvider.ORACLE)
                    {
                        if (hasWhereClause)
                            co.Builder.Append(" AND");
                        else
                            co.Builder.Append(" WHERE");

                        co.Builder.AppendFormat(" ROWNUM <= {0} ", trv.Value.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// Selects the columns of selectTDef while the where clause is resolved against whereTDef,
        /// so the two definitions may differ. The table name always gets the "dranerel." prefix here,
        /// even if it already contains a dot.
        /// </summary>
        internal static CompiledOperation GenerateSelectSql(OnBaseDatabase database, TableDefinition selectTDef, TableDefinition whereTDef, WhereClause whereClause, OrderClause orderClause, bool distinct, TopRowValue topRowValue)
        {
            // Each call gets its own context, and the CompiledOperation reads the built text and
            // values back through co.RootQueryItem.
            QueryGenerationContext co = new QueryGenerationContext(database);
            co.Builder.Append("SELECT");

            if (distinct)
            {
                co.Builder.Append(" DISTINCT");
            }
            // Placed after DISTINCT so MSSQL output reads "SELECT DISTINCT TOP (n)".
            generateTopRowsMSSQL(co, topRowValue, database.Properties.DatabaseProvider);

            // Concat physical and virtual column definitions
            IEnumerable<ColumnDefinition> virtualColumnsList = new ColumnDefinition[0];

            // A null Columns array is treated as empty while building the column list.
            ColumnDefinition[] columnDefinitions = (selectTDef.Columns ?? new ColumnDefinition[] { })
                .Concat(virtualColumnsList)
                .ToArray();

            GroupByClause groupByClause = new GroupByClause();

            // Each column is preceded by a space and, after the first, by a comma, so columns A
            // and B give "SELECT A,  B" before DBUtils renders each name with its length and
            // alias.
            for (int n = 0; n < columnDefinitions.Length; n++)
            {
                ColumnDefinition columnDef = columnDefinitions[n];
                if (n != 0)
                {
                    co.Builder.Append(", ");
                }
                co.Builder.Append(" ");

                DBUtils.AppendColumnToQueryStringBuilder(co.Database, co.Builder, columnDef.ColumnName, columnDef.ColumnLength, columnDef.Alias, null);
            }

            co.Builder.Append(" FROM dranerel.").Append(selectTDef.TableName);

            if (whereClause != null && !whereClause.IsEmpty)
            {
                // This where text follows FROM and precedes ORDER BY; its columns are looked up in
                // whereTDef.
                whereClause.AppendClause(co, whereTDef);
            }

            if (!groupByClause.IsEmpty)
            {
                groupByClause.AppendClause(co);
            }

            if (orderClause != null && !orderClause.IsEmpty)
            {
                orderClause.AppendClause(co);
            }
            // The Oracle limit runs last so the wrap encloses the ORDER BY.
            generateTopRowsOracle(co, topRowValue, database.Properties.DatabaseProvider);

            // SelectColumns holds selectTDef's column names in the same order as the select list,
            // so result columns can be matched by position.
            return new CompiledOperation(co.RootQueryItem, co.AliasMap)
            {
                SelectColumns = selectTDef.Columns.Select(c => c.ColumnName).ToArray()
            };
        }

        internal static CompiledOperation GenerateSelectSql(OnBaseDatabase database, TableDefinition tableDef,
            WhereClause whereClause, OrderClause orderClause, SelectType selType, string columnName, bool distinct)
        {
            return generateSelectSql(database, tableDef, whereClause, orderClause, selType, columnName, distinct, default(TopRowValue));
        }

        /// <summary>
        /// Core for single-table selects: selType picks the select list, and columnName is read
        /// only by the aggregate cases. TOP is written only in the SelectColumns case, while the
        /// Oracle wrap at the end is applied whatever selType is.
        /// </summary>
        private static CompiledOperation generateSelectSql(OnBaseDatabase database, TableDefinition tableDef,
                WhereClause whereClause, OrderClause orderClause, SelectType selType,
                string columnName, bool distinct, TopRowValue topRowValue)
        {
            QueryGenerationContext co = new QueryGenerationContext(database);
            co.Builder.Append("SELECT");
            switch (selType)
            {
                case SelectType.SelectCount:
                    // COUNT(*) ignores both columnName and distinct.
                    co.Builder.Append(" COUNT(*)");
                    break;
                case SelectType.SelectMin:
                    // columnName is put into the text as given, not as a parameter, and is not
                    // checked against tableDef here.
                    co.Builder.Append(" MIN(" + columnName + ")");
                    break;
                case SelectType.SelectMax:
                    co.Builder.Append(" MAX(" + columnName + ")");
                    break;
                case SelectType.SelectSum:
                    co.Builder.Append(" SUM(" + columnName + ")");
                    break;
                case SelectType.SelectDistinctCount:
                    // This aggregate checks the column against tableDef first and throws
                    // ArgumentException naming column and table when it is missing; e.g. "Qty" on
                    // table "Orders" gives: Column "Qty" does not exist in table "Orders".
                    if (tableDef.GetColumnDefinition(columnName) != null)
                    {
                        co.Builder.Append(" COUNT(DISTINCT " + columnName + ")");
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Column \"{0}\" does not exist in table \"{1}\"", columnName, tableDef.TableName));
                    }
                    break;
                case SelectType.SelectColumns:
                    // distinct is read only when columns are selected.
                    if (distinct)
                    {
                        co.Builder.Append(" DISTINCT");
                    }
                    generateTopRowsMSSQL(co, topRowValue, database.Properties.DatabaseProvider);
                    for (int n = 0; n < tableDef.Columns.Length; n++)
                    {
                        ColumnDefinition columnDef = tableDef.Columns[n];
                        if (n != 0)
                        {
                            co.Builder.Append(", ");
                        }
                        co.Builder.Append(" ");

                        DBUtils.AppendColumnToQueryStringBuilder(co.Database, co.Builder, columnDef.ColumnName, columnDef.ColumnLength, columnDef.Alias, null);
                    }
                    break;
            }

            string prefix = string.Empty;

            // if tableDef.TableName includes the db name, "dranerel." cannot be appended
            if (!tableDef.TableName.Contains('.'))
            {
                prefix = "dranerel.";
            }

            // A table named "Orders" gives " FROM dranerel.Orders", while "otherdb.Orders" gives "
            // FROM otherdb.Orders".
            co.Builder.AppendFormat(" FROM {0}{1}", prefix, tableDef.TableName);

            if (whereClause != null && !whereClause.IsEmpty)
            {
                whereClause.AppendClause(co, tableDef);
            }

            if (orderClause != null && !orderClause.IsEmpty)
            {
                orderClause.AppendClause(co);
            }

            generateTopRowsOracle(co, topRowValue, database.Properties.DatabaseProvider);

            // SelectColumns is filled from tableDef.Columns for every selType, aggregates
            // included.
            return new CompiledOperation(co.RootQueryItem, co.AliasMap)
            {
                SelectColumns = tableDef.Columns.Select(c => c.ColumnName).ToArray()
            };
        }

        internal static CompiledOperation GenerateSelectSql(OnBaseDatabase database, Join join, JoinWhereClause whereClause, JoinOrderClause orderClause,
                    SelectType selType, JoinTable table, string columnName, bool distinct)
        {
            return generateSelectSql(database, join, whereClause, orderClause, selType, table, columnName, distinct, default(TopRowValue));
        }

        /// <summary>
        /// Passes null for both the join table and the column name, along with a default
        /// TopRowValue.
        /// </summary>
        internal static CompiledOperation GenerateSelectSql(OnBaseDatabase database, Join join, JoinWhereClause whereClause, JoinOrderClause orderClause,
                    SelectType selType, bool distinct)
        {
            return generateSelectSql(database, join, whereClause, orderClause, selType, null, null, distinct, default(TopRowValue));
        }

        private static CompiledOperation generateSelectSql(OnBaseDatabase database, Join join, JoinWhereClause whereClause, JoinOrderClause orderClause,
                    SelectType selType, JoinTable table, string columnName, bool distinct, TopRowValue topRowValue)
        {
            // A null join is rejected before anything else, since every later step reads its
            // tables, alias map or columns.
            if (join == null)
                throw new ArgumentNullException("join", "The Join parameter must exist and cannot be null.");

            // Validation against both clauses runs before the context is created or any text is
            // built.
            join.ValidateJoin(whereClause, orderClause);

            QueryGenerationContext co = new QueryGenerationContext(database);
            co.Builder.Append("SELECT");
            switch (selType)
            {
                case SelectType.SelectCount:
                    co.Builder.Append(" COUNT(*)");
                    break;
                case SelectType.SelectMin:
                    co.Builder.Append(" MIN(" + columnName + ")");
                    break;
                case SelectType.SelectMax:
                    co.Builder.Append(" MAX(" + columnName + ")");
                    break;
                case SelectType.SelectSum:
                    co.Builder.Append(" SUM(" + columnName + ")");
                    break;
                case SelectType.SelectDistinctCount:
                    // Needs a join table with the same TableName and the column on that table; the
                    // column is qualified by the join's alias, so alias "t1" and column "ID" give
                    // "COUNT(DISTINCT t1.ID)".
                    if (join.JoinTables.Exists(jt => jt.TableName == table.TableName) && table.Contains(columnName))
                    {
                        co.Builder.Append(" COUNT(DISTINCT " + join.AliasMap.GetAlias(table) + "." + columnName + ")");
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "JoinTable \"{0}\" does not exist in Join table list", table.TableName));
                    }
                    break;
                case SelectType.SelectColumns:
                    // Either the join's own UseDistinct or the caller's flag adds DISTINCT; with
                    // two bools, | gives the same result as ||.
                    if (join.UseDistinct | distinct)
                    {
                        co.Builder.Append(" DISTINCT");
                    }
                    generateTopRowsMSSQL(co, topRowValue, database.Properties.DatabaseProvider);
                    join.AppendSelectColumns(co, true);
                    break;
            }

            co.Builder.Append(" FROM ");
            // The join writes its own table list and join conditions after FROM.
            join.AppendJoin(co);

            if (whereClause != null && !whereClause.IsEmpty)
            {
                whereClause.AppendClause(co);
            }

            // The caller's where clause is written first and the join's own where text follows it,
            // both before ORDER BY.
            join.AppendWhereClause(co);

            if (orderClause != null && !orderClause.IsEmpty)
            {
                orderClause.AppendClause(co);
            }

            generateTopRowsOracle(co, topRowValue, database.Properties.DatabaseProvider);

            CompiledOperation cqs = new CompiledOperation(co.RootQueryItem, co.AliasMap)
            {
                SelectColumns = join.SelectColumns.Select(c => c.ColumnName).ToArray()
            };

            // SpecifiedColumns is copied only for a column select and stays unset for aggregates.
            if (selType == SelectType.SelectColumns)
            {
                cqs.SpecifiedColumns = join.SpecifiedColumns;
            }

            return cqs;
        }

        /// <summary>
        /// Produces "INSERT INTO dranerel.T(cols) VALUES (?, ...)". The column list follows
        /// tableDef.Columns, while the placeholders follow dataObject.ColumnValues. Both sets skip
        /// identity columns, so the two must name the same non-identity columns in the same order,
        /// or values land in the wrong columns.
        /// </summary>
        internal static CompiledOperation GenerateInsertSql<T>(T dataObject, TableDefinition tableDef, OnBaseDatabase database)
            where T : DataObject
        {
            QueryGenerationContext co = new QueryGenerationContext(database);

            // Start building text
            co.Builder.Append("INSERT INTO dranerel.").Append(tableDef.TableName).Append("(");

            ColumnDefinition[] columnDefs = tableDef.Columns;
            bool appendComma = false;

            // append column names
            foreach (ColumnDefinition colDef in columnDefs)
            {
                // Whether a column counts as identity is decided by DatabaseBehavior for this
                // table name; identity columns are left out of the column list.
                if (!database.DatabaseBehavior.IsIdentityColumn(tableDef.TableName, colDef))
                {
                    // If the column is maxnum, trip the property so it can set output parameters
                    if (colDef.MaxNumKey > 0)
                        dataObject.SetMaxnumKey(database.Properties.DataSourceName);

                    // The comma goes only between included names, so columns A, ID (identity) and
                    // B give "(A, B".
                    if (appendComma)
                    {
                        co.Builder.Append(", ");
                    }

                    co.Builder.Append(colDef.ColumnName);
                    appendComma = true;
                }
            }

            // append value-filler brackets
            co.Builder.Append(") VALUES (");

            IEnumerable<ColumnValue> colValues = dataObject.ColumnValues;
            appendComma = false;

            foreach (ColumnValue colValue in colValues)
            {
                // Each value's definition is looked up by name, and each non-identity value adds
                // exactly one "?" and one ParameterInfo in the same order.
                ColumnDefinition colDef = tableDef.GetColumnDefinition(colValue.ColumnName);

                // Don't allow the identity column to go through in the insert statement
                if (!database.DatabaseBehavior.IsIdentityColumn(tableDef.TableName, colDef))
                {
                    // Type and length for the parameter come from the table's column definition,
                    // not from the value itself.
                    co.Values.Add(new ParameterInfo(colDef.DataType, colDef.ColumnLength, colValue.Value, false, false));
                    if (appendComma)
                    {
                        co.Builder.Append(", ");
                    }

                    co.Builder.Append("?");
                    appendComma = true;
                }
            }

            co.Builder.Append(")");

            return new CompiledOperation(co.RootQueryItem, co.AliasMap);
        }

        /// <summary>
        /// Only dirtyColumnDefs are written; dirty columns Name and Age give "UPDATE dranerel.T SET
        /// Name = ?, Age = ?" with two parameters in that order.
        /// </summary>
        internal static CompiledOperation GenerateUpdateSql<T>(T dataObject, TableDefinition tableDef, ColumnDefinition[] dirtyColumnDefs, WhereClause whereClause, OnBaseDatabase database)
            where T : DataObject
        {
            QueryGenerationContext co = new QueryGenerationContext(database);

            // Start building text
            co.Builder.Append("UPDATE dranerel.").Append(tableDef.TableName).Append(" SET ");
            bool appendComma = false;

            for (int i = 0; i < dirtyColumnDefs.Length; i++)
            {
                ColumnDefinition colDef = dirtyColumnDefs[i];
                if (!database.DatabaseBehavior.IsIdentityColumn(tableDef.TableName, colDef))
                {
                    // Takes the first ColumnValue whose name matches with string.Equals, which is
                    // ordinal and case-sensitive; First throws InvalidOperationException when no
                    // value has that name.
                    object value = dataObject.ColumnValues.Where(c => c.ColumnName.Equals(colDef.ColumnName)).First().Value;
                    co.Values.Add(new ParameterInfo(colDef.DataType, colDef.ColumnLength, value, false, false));
                    if (appendComma)
                    {
                        co.Builder.Append(", ");
                    }

                    co.Builder.Append(colDef.ColumnName).Append(" = ?");
                    appendComma = true;
                }
            }

            // Without a where clause the statement has no WHERE and applies to every row of the
            // table.
            if (whereClause != null && !whereClause.IsEmpty)
            {
                whereClause.AppendClause(co, tableDef);
            }

            return new CompiledOperation(co.RootQueryItem, co.AliasMap);
        }

        internal static CompiledOperation GenerateDeleteSql(OnBaseDatabase database, TableDefinition tableDef, WhereClause whereClause, TopRowValue topRowValue)
        {

            QueryGenerationContext co = new QueryGenerationContext(database);

            // Start building text
            co.Builder.Append("DELETE ");
            // On MSSQL the TOP goes between DELETE and FROM, giving "DELETE  TOP (5)FROM
            // dranerel.T ".
            generateTopRowsMSSQL(co, topRowValue, database.Properties.DatabaseProvider);
            // The trailing space separates the table name from the where clause or Oracle's "
            // WHERE"/" AND" that may follow.
            co.Builder.Append("FROM dranerel.").Append(tableDef.TableName).Append(" ");

            if (whereClause != null && !whereClause.IsEmpty)
            {
                whereClause.AppendClause(co, tableDef);
            }
            // Oracle gets a ROWNUM condition rather than the SELECT wrap; the flag repeats the
            // test above so the keyword matches whether a WHERE was already written.
            generateTopRowsOracle(co, topRowValue, database.Properties.DatabaseProvider, (whereClause != null && !whereClause.IsEmpty));

            return new CompiledOperation(co.RootQueryItem, co.AliasMap);
        }

        #endregion insert sql  helper methods
    }
}
