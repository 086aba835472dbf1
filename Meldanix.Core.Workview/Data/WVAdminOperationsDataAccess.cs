/*
 * Runs schema administration for SQL Server and Oracle: checking whether tables, columns, views
 * and indexes exist, dropping views and indexes, altering column types, listing catalog names and
 * granting rights. One data operation is created in the constructor and shared by almost every
 * method. Each method opens a sustained connection, reads the provider from the database
 * properties and builds SQL for that provider. Names that are formatted into SQL text first go
 * through an illegal-character check. The existence checks read at most one row, and the drop
 * methods use them so that DDL runs only after the object is found.
 */
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
namespace Meldanix.Core.Workview.Data
{
    /// <summary>
    /// Provides data access for Admin operations
    /// </summary>
    public class WVAdminOperationsDataAccess : DataAccessBase
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and reused by every method except
        /// CompositeKeyDataExists, which creates its own operation.
        /// </summary>
        DataOperation _dop;
        #endregion


        #region Constructors

        /// <summary>
        /// Constructor for WVAdminOperationsDataAccess
        /// </summary>
        /// <param name="datasource"> </param>
        public WVAdminOperationsDataAccess(string datasource) : base(datasource)
        {
            // Later calls all share this one operation, which is built through NewDataOperation.
            this._dop = this.NewDataOperation();
        }

        #endregion
        /// <summary>
        /// Passes the name to the utility that tests for illegal SQL characters, along with a
        /// localized message. It is called before a name is formatted into SQL text, because
        /// identifiers in DDL cannot be bound as parameters.
        /// </summary>
        private void ensureStringIsSQLSafe(string source)
        {
           
            WorkViewUtilities.TestAndReportIfIllegalSQLCharacters(source, Strings.GetString("STR_WV_INVALID_SQL_IN_TOKEN"));
           
        }
        #region Methods

        /// <summary>
        /// The Virtual constructor. Construct new Data Operation.
        /// </summary>
        /// <returns>A new DataOperatio object.</returns>
        public new DataOperation NewDataOperation()
        {
            // Hides the base method with new and returns what the base method produces.
            return base.NewDataOperation();
        }

        /// <summary>
        /// The data operation used by this instance.
        /// </summary>
        public DataOperation DataOperation
        {
            get { return this._dop; }
        }

        /// <summary>
        /// MEthod to delete the index if it exists  
        /// </summary>
        /// <param name="tableName"> </param>
        /// <param name="indexName"> </param>
        public void DeleteIndexIfExisted(string tableName, string indexName)
        {
            // Both names are formatted directly into the DROP statement, so both are checked
            // first.
            ensureStringIsSQLSafe(tableName);
            ensureStringIsSQLSafe(indexName);
            // The drop runs only when the existence query returns a row, so asking to drop a
            // missing index changes nothing.
            if (CheckIfIndexExists(tableName, indexName))
            {
                using (this.ObtainSustainedConnection())
                {
                    DatabaseProvider dbProvider = this.Database.Properties.DatabaseProvider;
                    CompiledOperation cop = null;
                    // SQL Server's DROP INDEX takes the form table.index; for example, tableName
                    // "t1" and indexName "ix1" give "DROP INDEX t1.ix1".
                    if (dbProvider == DatabaseProvider.SqlServer)
                    {
                        cop = new CompiledOperation(string.Format("DROP INDEX {0}.{1}", tableName, indexName),
                            new ParameterInfo[0]);

                    }
                    else if (dbProvider == DatabaseProvider.Oracle)
                    {
                        // On Oracle only the upper-cased index name is used; for example, "ix1"
                        // gives "DROP INDEX IX1".
                        cop = new CompiledOperation(string.Format("DROP INDEX {0}", indexName.ToUpperInvariant()),
                           new ParameterInfo[0]);
                    }
                    // For any other provider no statement is built, and the method returns without
                    // changes.
                    if (cop != null)
                    {
                        this._dop.ExecuteNonQuery(cop);
                    }
                }
            }
        }
        /// <summary>
        /// Method to check if the index exists
        /// </summary>
        /// <param name="tableName"> </param>
        /// <param name="indexName"> </param>
        /// <returns> </returns>
        public bool CheckIfIndexExists(string tableName, string indexName)
        {
            // Stays false for providers other than SQL Server and Oracle, so those providers never
            // report an index.
            bool indexExists = false;
            using (this.ObtainSustainedConnection())
            {
                DatabaseProvider dbProvider = this.Database.Properties.DatabaseProvider;
                CompiledOperation cop = null;
                if (dbProvider == DatabaseProvider.SqlServer)
                {
                    // On SQL Server only the index name is matched, against sys.sysindexes;
                    // tableName is not part of this query.
                    cop = new CompiledOperation("SELECT * FROM sys.sysindexes WHERE name =  ?",
                            new List<ParameterInfo>
                                {
                                  new ParameterInfo(DataType.String, 0, indexName),

                                });
                }
                else if (dbProvider == DatabaseProvider.Oracle)
                {
                    // Oracle's dictionary holds unquoted names in upper case, so both values are
                    // upper-cased before matching dba_indexes.
                    cop = new CompiledOperation("select * FROM dba_indexes where table_name = ? and index_name=? ",
                          new List<ParameterInfo>
                                {
                                  new ParameterInfo(DataType.String, 0, tableName.ToUpperInvariant()),
                                  new ParameterInfo(DataType.String, 0,indexName.ToUpperInvariant()),

                                });
                }
                if (cop != null)
                {
                    using (IDataReader dr = this._dop.ExecuteReader(cop))
                    {
                        // Only whether a first row exists matters, so the loop stops after that
                        // row.
                        while (dr.Read())
                        {
                            indexExists = true;
                            break;
                        }
                    }
                }


            }
            return indexExists;
        }
        /// <summary>
        /// Method to drop the view if it exists
        /// </summary>
        /// <param name="viewName"> </param>
        public void DropIfViewExists(string viewName)
        {
            // The name is formatted into the DROP VIEW text below, so it is checked here.
            ensureStringIsSQLSafe(viewName);
            // CheckIfViewExists checks the name again and opens its own connection scope before
            // this method opens another.
            if (this.CheckIfViewExists(viewName))
            {
                using (this.ObtainSustainedConnection())
                {
                    // The view is always dropped from the dranerel schema, whatever the provider.
                    string sql = string.Format("Drop View dranerel.{0}", viewName);
                    // Uses the string overload of ExecuteNonQuery, with no parameters bound.
                    this._dop.ExecuteNonQuery(sql);
                }
            }
        }

        /// <summary>
        /// Method to check if the view exists
        /// </summary>
        /// <param name="viewName"> </param>
        /// <returns> </returns>
        public bool CheckIfViewExists(string viewName)
        {
            // The name is checked here even though it is only bound as a parameter below.
            ensureStringIsSQLSafe(viewName);
            using (this.ObtainSustainedConnection())
            {
                bool viewExists = false;
                DatabaseProvider dbProvider = this.Database.Properties.DatabaseProvider;
                CompiledOperation cop = null;
                if (dbProvider == DatabaseProvider.SqlServer)
                {
                    // sys.views is matched on the exact name, while the Oracle branch upper-cases
                    // the name to match dba_views.
                    cop = new CompiledOperation("select * FROM sys.views where name = ?",
                              new ParameterInfo(DataType.String, 0, viewName));
                }
                else if (dbProvider == DatabaseProvider.Oracle)
                {
                    cop = new CompiledOperation("select * FROM dba_views where view_name = ?",
                               new ParameterInfo(DataType.String, 0, viewName.ToUpperInvariant()));
                }
                if (cop != null)
                {
                    using (IDataReader dr = this._dop.ExecuteReader(cop))
                    {
                        while (dr.Read())
                        {
                            viewExists = true;
                            break;
                        }
                    }
                }

                // False when no row matches or when the provider is neither SQL Server nor Oracle.
                return viewExists;
            }
        }

        /// <summary>
        /// method to check if the table exists
        /// </summary>
        /// <param name="tableName"> </param>
        /// <returns> </returns>
        public bool CheckIfTableExists(string tableName)
        {
            // An empty column name makes CheckIfTableColumnExists query the table catalog instead
            // of the column catalog.
            return CheckIfTableColumnExists(tableName, string.Empty);
        }

        /// <summary>
        /// Method to check if the table column exists
        /// </summary>
        /// <param name="tableName"> </param>
        /// <param name="columnName"> </param>
        /// <returns> </returns>
        public bool CheckIfTableColumnExists(string tableName, string columnName)
        {
            // Names are only bound as parameters in this method, so no character check is run.
            using (this.ObtainSustainedConnection())
            {
                bool tableColumnExists = false;
                DatabaseProvider dbProvider = this.Database.Properties.DatabaseProvider;
                CompiledOperation cop = null;
                ParameterInfo[] parameterInfos;
                if (dbProvider == DatabaseProvider.SqlServer)
                {
                    // A null or empty column name selects a lookup on the table name alone;
                    // otherwise both names are bound. For example, ("orders", "") queries
                    // INFORMATION_SCHEMA.TABLES, and ("orders", "amt") queries
                    // INFORMATION_SCHEMA.COLUMNS.
                    if (StringUtils.IsNullOrEmpty(columnName))
                    {
                        parameterInfos = new[]{new ParameterInfo(DataType.String, 0, tableName)};
                    }
                    else
                    {
                        parameterInfos = new[]{new ParameterInfo(DataType.String, 0, tableName),
                            new ParameterInfo(DataType.String, 0, columnName)};
                    }
                    if (StringUtils.IsNullOrEmpty(columnName))
                    {
                        cop = new CompiledOperation("select * FROM INFORMATION_SCHEMA.TABLES  where TABLE_NAME = ?",
                       parameterInfos);
                    }
                    else
                    {
                        cop = new CompiledOperation("select * FROM INFORMATION_SCHEMA.COLUMNS  where TABLE_NAME = ? and COLUMN_NAME=? ",
                       parameterInfos);
                    }
                }
                else if (dbProvider == DatabaseProvider.Oracle)
                {
                    // Oracle uses the same split, with both names upper-cased for dba_tables and
                    // DBA_TAB_COLUMNS.
                    if (StringUtils.IsNullOrEmpty(columnName))
                    {
                        parameterInfos = new[] { new ParameterInfo(DataType.String, 0, tableName.ToUpperInvariant()) };

                    }
                    else
                    {
                        parameterInfos = new[] { new ParameterInfo(DataType.String, 0, tableName.ToUpperInvariant()),
                            new ParameterInfo(DataType.String, 0, columnName.ToUpperInvariant())};
                    }

                    if (StringUtils.IsNullOrEmpty(columnName))
                    {

                        cop = new CompiledOperation("select * FROM dba_tables  where table_name = ?",
                        parameterInfos);
                    }
                    else
                    {
                        cop = new CompiledOperation("select * FROM DBA_TAB_COLUMNS   where table_name = ? and column_name=?",
                         parameterInfos);
                    }
                }
                if (cop != null)
                {
                    using (IDataReader dr = this._dop.ExecuteReader(cop))
                    {
                        while (dr.Read())
                        {
                            tableColumnExists = true;
                            break;
                        }
                    }
                }

                // True as soon as one matching catalog row is read; false for no match or an
                // unsupported provider.
                return tableColumnExists;
            }
        }

        /// <summary>
        /// Method to update the length of field in the database
        /// </summary>
        /// <param name="tableName"> </param>
        /// <param name="columnName"> </param>
        /// <param name="columnLength"> </param>
        /// <exception cref="Exception"> </exception>
        public void UpdateAlphnumericAttributeColumnLength(string tableName, string columnName,
                                                 long columnLength)
        {
            // Table and column names are formatted into the ALTER statement, so both are checked.
            ensureStringIsSQLSafe(tableName);
            ensureStringIsSQLSafe(columnName);
            using (this.ObtainSustainedConnection())
            {
                string dataType = string.Empty;

                DatabaseProvider dbProvider = this.Database.Properties.DatabaseProvider;
                string sql = string.Empty;
                // Databases that support Unicode get nchar; all others get char.
                if (this.Database.Properties.SupportsUnicode)
                {
                    dataType = "nchar";
                }
                else
                {
                    dataType = "char";
                }
                if (dbProvider == DatabaseProvider.SqlServer)
                {
                    // For example, tableName "t1", columnName "c1" and length 50 on a Unicode
                    // database give "ALTER TABLE dranerel.t1 ALTER COLUMN c1 nchar (50)".
                    sql = string.Format("ALTER TABLE dranerel.{0} ALTER COLUMN {1} {2} ({3})", tableName, columnName, dataType, columnLength.ToString());

                }
                else if (dbProvider == DatabaseProvider.Oracle)
                {
                    // Oracle uses MODIFY where SQL Server uses ALTER COLUMN, with the same type
                    // text.
                    sql = string.Format("ALTER TABLE dranerel.{0} MODIFY {1} {2} ({3})", tableName,
                    columnName,
                    dataType,
                    columnLength.ToString());
                }

                // For other providers sql stays empty and is still passed to ExecuteNonQuery.
                try
                {
                    this._dop.ExecuteNonQuery(sql);

                }
                catch (Exception ex)
                {
                    // Rethrows as a plain Exception whose message holds only the inner message
                    // text; the caught exception is not attached as the inner exception.
                    throw new Exception(string.Format("Error occured while updating length:{0}", ex.Message));
                }
            }

        }

        /// <summary>
        /// Method to update the precision of the decimal field in the database
        /// </summary>
        /// <param name="tableName"> </param>
        /// <param name="columnName"> </param>
        /// <param name="columnLength"> </param>
        /// <exception cref="Exception"> </exception>
        public void UpdateDecimalAttributeColumnPrecision(string tableName, string columnName,
                                              long columnLength)
        {
            // Both names are formatted into the ALTER statement, so both are checked.
            ensureStringIsSQLSafe(tableName);
            ensureStringIsSQLSafe(columnName);
            using (this.ObtainSustainedConnection())
            {
                string dataType = string.Empty;


                DatabaseProvider dbProvider = this.Database.Properties.DatabaseProvider;
                string sql = string.Empty;
                //We are fixing the datatype to decimal, as the next method does not exposes the scale 
                //of the decimal used. If any decimal required with different scale then change the format here.
                // Currently we will never have that requirement as we use only 2 decimal maximum.
                if (dbProvider == DatabaseProvider.SqlServer)
                {
                    // The format has no {2}, so dataType is ignored, columnLength fills the scale
                    // and the precision stays 20. For example, columnLength 2 gives
                    // "Decimal(20,2)".
                    sql = string.Format("ALTER TABLE dranerel.{0} ALTER COLUMN {1} Decimal(20,{3})", tableName, columnName,
                        dataType, columnLength.ToString());

                }
                else if (dbProvider == DatabaseProvider.Oracle)
                {
                    // Oracle gets the same Decimal(20, scale) text, using MODIFY.
                    sql = string.Format("ALTER TABLE dranerel.{0} MODIFY {1} Decimal(20,{3})", tableName,
                    columnName,
                    dataType,
                    columnLength.ToString());
                }

                try
                {
                    this._dop.ExecuteNonQuery(sql);

                }
                catch (Exception ex)
                {
                    // Wraps the failure the same way as the length update, keeping only the inner
                    // message text.
                    throw new Exception(string.Format("Error occured while updating decimal precision:{0}",
                        ex.Message));
                }
            }
        }

        /// <summary>
        /// Method to get the table name from the schema
        /// </summary>
        /// <param name="whereCondition"> </param>
        public List<string> GetTableNameFromSchema(string whereCondition)
        {
            List<string> tableNames = new List<string>();
            using (this.ObtainSustainedConnection())
            {
                DatabaseProvider dbProvider = this.Database.Properties.DatabaseProvider;

                StringBuilder sql = new StringBuilder();
                // whereCondition is appended verbatim after the FROM clause, so the caller
                // supplies the WHERE keyword and any leading space it needs.
                sql.Append("SELECT TABLE_NAME ");
                if (dbProvider == DatabaseProvider.SqlServer)
                {
                    sql.Append("FROM INFORMATION_SCHEMA.COLUMNS ");
                    sql.Append(whereCondition);
                }
                else if (dbProvider == DatabaseProvider.Oracle)
                {
                    sql.Append("FROM ALL_TAB_COLS ");
                    // On Oracle the whole condition, including any literals in it, is upper-cased
                    // to match the upper-case catalog.
                    sql.Append(whereCondition.ToUpperInvariant());
                }

                // No parameters are bound; the full text is built above.
                CompiledOperation cop = new CompiledOperation(sql.ToString(), (IEnumerable<ParameterInfo>)new ParameterInfo[0]);
                if (cop != null)
                {
                    using (IDataReader dr = _dop.ExecuteReader(cop))
                    {
                        // Each first-column value is upper-cased before it is added. Because both
                        // catalogs hold one row per column, a table name appears once for each
                        // matching column.
                        while (dr.Read())
                            tableNames.Add(Convert.ToString(dr.GetValue(0)).ToUpperInvariant());
                    }
                }
            }
            return tableNames;
        }

        /// <summary>
        /// method to get the columns of the table/view from the  schema
        /// </summary>
        /// <param name="tableName"> </param>
        /// <returns> </returns>
        public List<String> GetColumnNamesFromSchemaTableOrViews(string tableName)
        {
            // The name is checked here even though it is only bound as a parameter.
            ensureStringIsSQLSafe(tableName);
            List<String> columnNames = new List<String>();
            using (this.ObtainSustainedConnection())
            {
                DatabaseProvider dbProvider = this.Database.Properties.DatabaseProvider;
                StringBuilder sql = new StringBuilder();
                List<ParameterInfo> parameterInfos = new List<ParameterInfo>();
                if (dbProvider == DatabaseProvider.SqlServer)
                {
                    sql.Append("SELECT COLUMN_NAME ");
                    sql.Append("FROM INFORMATION_SCHEMA.COLUMNS ");
                    // Leaves out the six listed columns and returns every other column of the
                    // named table or view.
                    sql.Append("WHERE  COLUMN_NAME <> 'objectid' AND COLUMN_NAME <> 'activestatus' AND " +
                     " COLUMN_NAME <> 'objectinstanceid' AND " +
                     " COLUMN_NAME <> 'revisionid' AND COLUMN_NAME <> 'revisionby' AND COLUMN_NAME <> 'revisiondate' AND " +
                     "TABLE_NAME = ?");
                    parameterInfos.Add(new ParameterInfo(DataType.String, 0, tableName));
                }
                else if (dbProvider == DatabaseProvider.Oracle)
                {
                    sql.Append("SELECT COLUMN_NAME ");
                    sql.Append("FROM ALL_TAB_COLS ");
                    // The same six columns are excluded, written in upper case to match Oracle's
                    // catalog.
                    sql.Append("WHERE COLUMN_NAME <> 'OBJECTID' AND " +
                    " COLUMN_NAME <> 'ACTIVESTATUS' AND " +
                    " COLUMN_NAME <> 'OBJECTINSTANCEID' AND " +
                    " COLUMN_NAME <> 'REVISIONID' AND COLUMN_NAME <> 'REVISIONBY' AND COLUMN_NAME <> 'REVISIONDATE' AND " +
                    "TABLE_NAME = ?");
                    parameterInfos.Add(new ParameterInfo(DataType.String, 0, tableName.ToUpperInvariant()));
                }
                // The parameter list holds the single table name added by the matching provider
                // branch.
                CompiledOperation cop = new CompiledOperation(sql.ToString(), (IEnumerable<ParameterInfo>)parameterInfos);
                if (cop != null)
                {
                    using (IDataReader dr = _dop.ExecuteReader(cop))
                    {
                        // Returned names are upper case on both providers.
                        while (dr.Read())
                            columnNames.Add(Convert.ToString(dr.GetValue(0)).ToUpperInvariant());
                    }
                }
            }
            return columnNames;
        }

        /// <summary>
        /// Runs the given statement text unchanged on the shared operation, inside a sustained
        /// connection.
        /// </summary>
        public void ExecuteSqlAsAdmin(string sql)
        {
            using (this.ObtainSustainedConnection())
            {
                _dop.ExecuteNonQuery(sql);
            }
        }

        //Method to grant rights to the table
        public void GrantRights(string table)
        {
            // The table name is formatted into each GRANT statement, so it is checked first.
            ensureStringIsSQLSafe(table);
            // Issues three grants in order within one connection scope: clientgp and configgp get
            // select, insert, update and delete, and viewgp gets select only.
            using (this.ObtainSustainedConnection())
            {
                // Grant rights to the table
                this._dop.ExecuteNonQuery(string.Format(System.Globalization.CultureInfo.InvariantCulture, "grant select, insert, update, delete on dranerel.{0} to clientgp", table));
                this._dop.ExecuteNonQuery(string.Format(System.Globalization.CultureInfo.InvariantCulture, "grant select, insert, update, delete on dranerel.{0} to configgp", table));
                this._dop.ExecuteNonQuery(string.Format(System.Globalization.CultureInfo.InvariantCulture, "grant select on dranerel.{0} to viewgp", table));
            }
        }

        public bool CompositeKeyDataExists(long classID)
        {
            long count = 0;
            // The table name comes from the class ID; for example, classID 12 gives
            // "rmobjectinstance12_keys".
            string tableName = "rmobjectinstance" + classID + "_keys";
            using (this.ObtainSustainedConnection())
            {
                // If the table does not exist, the method returns false without counting rows.
                if (this.CheckIfTableExists(tableName))
                {
                    CompiledOperation cop = null;

                    cop = new CompiledOperation(string.Format("select count(objectid) from dranerel.{0}  ", tableName),
                        new ParameterInfo[0]);

                    if (cop != null)
                    {
                        // Reads through a freshly created data operation rather than the shared
                        // _dop.
                        using (IDataReader reader =
                            this.NewDataOperation().ExecuteReader(cop))
                        {
                            // A count query returns a single row; if its value is DBNull, count
                            // stays 0.
                            reader.Read();
                            if (reader.GetValue(0) != DBNull.Value)
                                count = Convert.ToInt64(reader.GetValue(0));
                        }
                    }

                }
            }
            // True only when the keys table exists and holds at least one objectid.
            return count > 0;
        }
        #endregion

    }
}
