/*
 * Runs WorkView dynamic queries and their counts, and reads column schema, against the main data
 * source or an external ODBC source. Most paths obtain a sustained connection from the base class,
 * create a DataOperation and pass it to the IQuery or to a CompiledOperation. The count helpers
 * start from the SQL text the query renders through GetSQL and then wrap or rewrite it. External
 * ODBC reads and counts open their own DbConnection from the external data manager service. The
 * cursor variant instead sets shared fields so that the overridden Database property, and so
 * NewDataOperation, targets a registered external database until a finally block clears the flag.
 */
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.FilterQuery.DynamicQuery;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
	public class DynamicQueryDataAccess : Meldanix.Data.Legacy.DataAccessBase, IDynamicQueryDataAccess
	{
        #region private members
        /// <summary>
        /// True only while ExecuteCursorOdbcExternalQuery runs. Together with a non-null _wvClass
        /// it makes the Database property return the external ODBC database.
        /// </summary>
        private bool _isOdbcExternalCursor;
        private IClass _wvClass;
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Cached external database for _wvClass. It is created on first use by the Database
        /// property and cleared when a cursor query arrives for a different class.
        /// </summary>
        private Meldanix.Data.Database.OnBaseDatabase _externalOdbcDatabase;
        #endregion

        public DynamicQueryDataAccess(IDataObjectHelper dataObjectHelper, string dataSourceName)
            : base(dataSourceName)
        {
            this._dataObjectHelper = dataObjectHelper;
        }

        /// <summary>
        /// Runs the provider-specific schema query and reads fields 1 to 3 of each row (column
        /// name, data type, length) into ColumnDefinitions. Field 0, the table name, is ignored.
        /// </summary>
        public ColumnDefinition[] GetColumnDefinitionFromSchemaInformationTable(string tableName)
        {
            List<ColumnDefinition> colDefList = new List<ColumnDefinition>();
            using (ObtainSustainedConnection())
            {
                DataOperation operation = NewDataOperation();
                DatabaseProvider type = this.Database.Properties.DatabaseProvider;
                CompiledOperation compiledQuery = new CompiledOperation(this.buildSchemaInformationQuery(type, tableName), new ParameterInfo[0]);
                if (compiledQuery != null)
                {
                    using (IDataReader dataReader = operation.ExecuteReader(compiledQuery))
                    {
                        while (dataReader.Read())
                        {
                            string columnName = Convert.ToString(dataReader.GetValue(1));
                            string dataType = Convert.ToString(dataReader.GetValue(2));
                            long columnLength = 0;
                            // A NULL length converts to an empty string, so such columns keep a
                            // length of 0.
                            if (!string.IsNullOrEmpty(Convert.ToString(dataReader.GetValue(3))))
                            {
                                columnLength = Convert.ToInt64(dataReader.GetValue(3));
                            }
                            colDefList.Add(new ColumnDefinition(columnName, DynamicQueryUtility.GetMeldanixDataType(dataType), columnLength));
                        }
                    }
                }
            }
            return colDefList.ToArray();
        }
        public IEnumerable<AggregateDataObject> ExecuteDynamicQuery(IQuery query)
        {
            
            using (ObtainSustainedConnection())
            {
                DataOperation op = NewDataOperation();
                return query.ExecuteList(op);
               
            }
        }

        public string GetSQL(IQuery query)
        {
            var database = GetDatabase();
            // The query must implement IDebugString, or the cast throws. The SQL is rendered for
            // the current Database's properties, so it follows the external dialect while the
            // cursor flag is set.
            return ((IDebugString)query).GetDebugString(database.Properties);
        }

        internal DataOperation NewDataOperation()
        {
            return base.NewDataOperation();
        }

        public AggregateDataObject ExecuteDynamicQueryForCount(IQuery query)
        {
            using (ObtainSustainedConnection())
            {
                DataOperation op = NewDataOperation();
                return query.Execute(op);

            }
        }

        public long ExecuteForCount_WrapQueryInSubQuery(IQuery query, string countAlias)
        {
            string countSql = this.GetSQL(query);

            // For example, with countAlias "Total" and inner SQL "SELECT a FROM t", this yields
            // "SELECT COUNT(*) as Total FROM (SELECT a FROM t) t1".
            string countSqlForQuery = "SELECT COUNT(*) as " + countAlias + " FROM (" + countSql + ") t1";
            using (ObtainSustainedConnection())
            {
                CompiledOperation compiledQuery = new CompiledOperation(countSqlForQuery, Enumerable.Empty<ParameterInfo>());
                return Convert.ToInt64(this.NewDataOperation().ExecuteScalar(compiledQuery));
            }
        }

        public long ExecuteForCount_WithoutObjectID(IQuery query, string countAlias, string countAliasInDynamicQuery, bool isParameterSuppressionRequired)
        {
            string countSql = this.GetSQL(query);
            // Keeps everything after the first occurrence of countAliasInDynamicQuery plus one
            // more character. For "SELECT COUNT(*) AS cnt FROM tbl" with alias "cnt", IndexOf
            // gives 19, plus 3 is 22, and Substring(23) is "FROM tbl". The result is "SELECT
            // COUNT(*) as Total FROM tbl".
            int indexValue = countSql.IndexOf(countAliasInDynamicQuery) + countAliasInDynamicQuery.Length;
            string countSqlFrom = countSql.Substring(indexValue +1);
            
            string countSqlForQuery = "SELECT COUNT(*) as " + countAlias + " " + countSqlFrom;
            using (ObtainSustainedConnection())
            {
                CompiledOperation compiledQuery = new CompiledOperation(countSqlForQuery, Enumerable.Empty<ParameterInfo>());
                // Passes the caller's choice through, so the rewritten count SQL can skip
                // parameterization.
                compiledQuery.SuppressParameterization = isParameterSuppressionRequired;
                return Convert.ToInt64(this.NewDataOperation().ExecuteScalar(compiledQuery));
            }
        }

        public IEnumerable<AggregateDataObject> ExecuteCursorDynamicQuery(IQuery query)
        {
            // Unlike ExecuteDynamicQuery, this does not obtain a sustained connection before
            // creating the operation.
            return query.ExecuteList(this.NewDataOperation());
        }

        public void AppendColumnToQueryStringBuilder(StringBuilder builder, Meldanix.Data.ColumnDefinition columnDef)
        {
            // Delegates to the shared QueryDataAccess helper, supplying this instance's data
            // source name and null for the last argument.
            QueryDataAccess.AppendColumnToQueryStringBuilder(this.DataSourceName, builder, columnDef.ColumnName, columnDef.ColumnLength, columnDef.Alias, null);
        }

        /// <summary>
        /// Reads rows through a fresh ODBC connection and copies each column, looked up by its
        /// alias, into a GenericDataObject. A maxResults of zero or less means no row limit.
        /// </summary>
        public Meldanix.Data.Legacy.GenericDataObjectList ExecuteOdbcExternalQuery(IClass wvClass, TableDefinition tableDef, string whereClause, string orderClause, long maxResults, DatabaseProvider externalDatabaseType, bool ObjectIDIsDisplayColumn, Meldanix.ISession session)
        {
            GenericDataObjectList returnList = new GenericDataObjectList(tableDef);
            using (DbConnection cn = this._dataObjectHelper.ServiceAccess.ExternalDataManagerService.CreateOdbcConnectionForExternalDataSource(wvClass))
            {
                cn.Open();

                using (IDataReader dataReader = DatabaseProfileHelper.ExecuteReader(cn, DynamicQueryUtility.GenerateSqlForQuery(_dataObjectHelper, wvClass, tableDef, whereClause, orderClause, this, externalDatabaseType)))
                {
                    var queryResultCount = 0;
                    while (dataReader.Read())
                    {
                        GenericDataObject gdo = new GenericDataObject(tableDef);

                        foreach (ColumnDefinition colDef in tableDef.Columns)
                        {
                            int colNum = dataReader.GetOrdinal(colDef.Alias);
                            object val = null;
                            if (!dataReader.IsDBNull(colNum))
                            {
                                val = dataReader.GetValue(colNum);
                            }

                            if (colDef.DataType == DataType.ObjectID)
                            {
                                // ObjectID values that arrive as decimal or double become long
                                // only if their string form parses. Decimal 42 gives "42" and then
                                // 42L, while double 1.5 gives "1.5", which fails to parse and
                                // stays a double.
                                if (!(val is long))
                                {
                                    if (val is decimal || val is double)
                                    {
                                        long newVal = 0;
                                        if (long.TryParse(val.ToString(), out newVal))
                                        {
                                            val = newVal;
                                        }
                                    }
                                }
                            }

                            gdo[colDef.Alias] = val;
                        }
                        returnList.Add(gdo);
                        // The count only advances when a limit is set. With maxResults 2, the
                        // second added row makes the count 2 and the loop stops.
                        if (maxResults > 0)
                        {
                            queryResultCount++;
                            if (queryResultCount >= maxResults)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            if (ObjectIDIsDisplayColumn)
            {
                // Composite-key IDs are fixed up only when the object ID is shown as a column and
                // the class has a composite key. This runs after the ODBC connection has been
                // disposed.
                if (wvClass.HasCompositeKey)
                {
                    this._dataObjectHelper.ServiceAccess.CompositeKeyService.FixGDOListForCompositeKeyIDs(session, wvClass, returnList);
                }
            }
            return returnList;
        }

        protected internal override Meldanix.Data.Database.OnBaseDatabase Database
        {
            get
            {
                // Both conditions must hold: the cursor flag set and a class known. Otherwise the
                // base data source's database is used.
                if (this._isOdbcExternalCursor && this._wvClass != null)
                {
                    if (this._externalOdbcDatabase == null)
                    {
                        this._externalOdbcDatabase = this._dataObjectHelper.ServiceAccess.ExternalDataManagerService.RegisterExternalODBCConnection(this._wvClass);
                    }
                    return this._externalOdbcDatabase;
                }
                return base.Database;
            }
        }

        /// <summary>
        /// Public access to the possibly redirected Database, used by GetSQL to pick the SQL
        /// dialect.
        /// </summary>
        public Meldanix.Data.Database.OnBaseDatabase GetDatabase()
        {
            return Database;
        }

        /// <summary>
        /// Counts rows on the external source with its own connection and a plain text command. The
        /// table name is escaped when needed, and a non-empty whereClause is appended as given, as
        /// in "Select count(*) from T  where x = 1".
        /// </summary>
        public long ExecuteOdbcExternalQueryForCount(IClass wvClass, TableDefinition tableDef, string whereClause)
        {
            long recordCount = 0;

            using (DbConnection cn = this._dataObjectHelper.ServiceAccess.ExternalDataManagerService.CreateOdbcConnectionForExternalDataSource(wvClass))
            {
                cn.Open();

                using (DbCommand cmd = cn.CreateCommand())
                {
                    StringBuilder sb = new StringBuilder(45);

                    sb.AppendFormat("Select count(*) from {0} ", WorkViewUtilities.EscapeDBNamePartsIfNecessary(tableDef.TableName));
                    
                    if (!string.IsNullOrEmpty(whereClause))
                    {
                        sb.Append(" where ").Append(whereClause);
                    }
                    
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = sb.ToString();
                    recordCount = Convert.ToInt64(cmd.ExecuteScalar());
                }
            }
            return recordCount;
        }

        public GenericDataObjectList ExecuteCursorOdbcExternalQuery(IClass wvClass, TableDefinition tableDef, string whereClause, string orderClause, DatabaseProvider externalDatabaseType, Meldanix.ISession session = null)
        {
            // Drops the cached external database only when the class changes. Repeated calls for
            // the same class reuse the registration.
            if (this._wvClass != wvClass)
            {
                this._externalOdbcDatabase = null;
            }
            this._isOdbcExternalCursor = true;
            this._wvClass = wvClass;
            try
            {
                string sqlToExecute = DynamicQueryUtility.GenerateSqlForQuery(_dataObjectHelper, wvClass, tableDef, whereClause, orderClause, this, externalDatabaseType);
                // NewDataOperation runs while the flag is set, so the operation uses the external
                // database that Database registers for wvClass.
                return this.NewDataOperation().SelectGenericList(new CompiledOperation(sqlToExecute, new ParameterInfo[0]), 0);
            }
            finally
            {
                // Clearing the flag in finally returns later calls to the base database even if
                // generation or execution throws. _wvClass and the cache are kept for reuse.
                this._isOdbcExternalCursor = false;
            }
        }

        #region private methods
        /// <summary>
        /// Builds a query whose second, third and fourth columns match the reads in
        /// GetColumnDefinitionFromSchemaInformationTable. For Oracle the table name is upper-cased
        /// before it is compared with ALL_TAB_COLS.
        /// </summary>
        private string buildSchemaInformationQuery(DatabaseProvider type, string tableName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT TABLE_NAME, COLUMN_NAME, DATA_TYPE, ");
            if (type == DatabaseProvider.SqlServer)
            {
                sb.Append("CHARACTER_MAXIMUM_LENGTH ");
                sb.Append("FROM INFORMATION_SCHEMA.COLUMNS ");
                sb.AppendFormat("WHERE  TABLE_NAME = '{0}' ", escapeSqlLiteral(tableName));
            }
            else if (type == Meldanix.Data.DatabaseProvider.Oracle)
            {
                sb.Append("DATA_LENGTH ");
                sb.Append("FROM ALL_TAB_COLS ");
                sb.AppendFormat("WHERE  TABLE_NAME ='{0}' ", escapeSqlLiteral(tableName.ToUpper()));
            }
            return sb.ToString();
        }

        private static string escapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value stays inside the quoted literal, so "a'b"
            // becomes "a''b". A null input returns null.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }

}
