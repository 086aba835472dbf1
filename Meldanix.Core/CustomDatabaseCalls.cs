using System.Collections.Generic;
using System.Text;
using System.Data;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Database;
using Meldanix.Data.DatabaseTableFactory;
using FenteLor;
using Meldanix.Types;
using Meldanix.ServiceModel;
using Meldanix.Common;


namespace Meldanix.Core
{
    /// <summary>
    /// This class provides methods that allow direct database
    /// access eliminating much of the generic abstraction of OnBase
    /// for the purpose of performance
    /// </summary>
    public static class CustomDatabaseCalls
    {
        /// <summary>
        /// Exposes the protected DataAccessBase members so the static methods below can build raw
        /// SQL.
        /// </summary>
        private class DataAccess : DataAccessBase
        {
            internal DataAccess(string dataSourceName) : base(dataSourceName) { }

            internal DataAccess(TransactionScope scope) : base(scope) { }

            /// <summary>
            /// The data operation created by this data access.
            /// </summary>
            public DataOperation NewDataOperation()
            {
                return base.NewDataOperation();
            }

            /// <summary>
            /// The data operation created by this data access.
            /// </summary>
            public DataOperation NewDataOperation(int n)
            {
                return base.NewDataOperation(n);
            }

            /// <summary>
            /// The Database implementation provided by the DAL
            /// </summary>
            public OnBaseDatabase Database
            {
                get { return base.Database; }
            }

            /// <summary>
            /// The DataSourceName being used by data operations
            /// </summary>
            public string DataSourceName
            {
                get { return base.DataSourceName; }
            }
        }


        /// <summary>
        /// This method deletes rows from rmobjectinstance based on the where query
        /// For each class in allClasses
        /// 
        /// Note this method assumes it is being done as part of a larger transaction.
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="query"></param>
        /// <param name="allClasses"></param>
        public static void DeleteFromRmObjectInstance(TransactionScope scope, TempTableQuery query, Dictionary<long, bool> allClasses)
        {
            DataAccess access = new DataAccess(scope);
            // Two accesses: deletes run on the caller's scope, while op uses a separate
            // datasource-level connection.
            DataAccess baseAccess = new DataAccess(scope.DataSourceName);

            StringBuilder stmtBuilder = new StringBuilder();
            DataOperation baseOp = access.NewDataOperation(10);
            DataOperation op = baseAccess.NewDataOperation();

            ParameterInfo[] paramInfos = new[] { new ParameterInfo(DataType.Int, 0), new ParameterInfo(DataType.Int, 0) };

            foreach (KeyValuePair<long, bool> pair in allClasses)
            {
                stmtBuilder.Clear();
                // The flag chooses the table naming, with or without an underscore between
                // rmobjectinstance and the class id.
                if (!pair.Value)
                {
                    stmtBuilder.AppendFormat("DELETE FROM dranerel.rmobjectinstance{0} WHERE OBJECTID IN ({1})",
                        pair.Key.ToString(), query.Properties.CreateSQLQuery(access.Database.Properties));
                }
                else
                {
                    stmtBuilder.AppendFormat("DELETE FROM dranerel.rmobjectinstance_{0} WHERE OBJECTID IN ({1})",
                        pair.Key.ToString(), query.Properties.CreateSQLQuery(access.Database.Properties));
                }
                // The temp-table subquery is bound by LowerLimit and UpperLimit as its two integer
                // parameters; the scope is not committed here.
                baseOp.ExecuteNonQuery(new CompiledOperation(stmtBuilder.ToString(), paramInfos), query.LowerLimit, query.UpperLimit);
            }
        }
        /// <summary>
        /// This method updates the ft objectid column of hscatalogdocs
        /// based on the passed in data table
        /// </summary>
        /// <param name="dataSourceName">DataSource Name</param>
        /// <param name="table">DataTable containing the case information</param>
        /// <returns></returns>
        public static long UpdateFtObjectIDForFullText(string dataSourceName, DataTable table)
        {
            long updatedRows = 0;
            // The DataTable is loaded into a temp table that exists only inside this using block,
            // so the UPDATE must run here.
            using (TempTableQuery query = TableFactory.CreateTempTableQuery(new DatabaseContext(dataSourceName), table))
            {
                DataAccess access = new DataAccess(dataSourceName);
                var db = Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties(dataSourceName);

                StringBuilder stmtBuilder = new StringBuilder();
                TableDefinition tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition(query, false);

                stmtBuilder.Append("UPDATE dranerel.hscatalogdocs SET ftobjectid = ");
                // Columns are used by position: 1 itemnum, 2 docrevnum, 3 filetypenum, 4 the new
                // value; reordering the DataTable changes which value is written.
                stmtBuilder.AppendFormat("(SELECT dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[4].ColumnName); //ftObjectID
                stmtBuilder.AppendFormat("FROM dranerel.{0} ", tableDef.TableName); //table
                stmtBuilder.AppendFormat("WHERE dranerel.hscatalogdocs.itemnum = dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[1].ColumnName); //itemnum
                stmtBuilder.AppendFormat("AND dranerel.hscatalogdocs.docrevnum = dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[2].ColumnName); //docrevnum
                stmtBuilder.AppendFormat("AND dranerel.hscatalogdocs.filetypenum = dranerel.{0}.{1}) ", tableDef.TableName, tableDef.Columns[3].ColumnName); //filetypenum
                // EXISTS limits the update to matched rows; without it, unmatched catalog rows
                // would get NULL from the subquery.
                stmtBuilder.Append("WHERE EXISTS ");
                stmtBuilder.Append("(SELECT NULL ");
                stmtBuilder.AppendFormat("FROM dranerel.{0} ", tableDef.TableName); //table
                stmtBuilder.AppendFormat("WHERE dranerel.hscatalogdocs.itemnum = dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[1].ColumnName); //itemnum
                stmtBuilder.AppendFormat("AND dranerel.hscatalogdocs.docrevnum = dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[2].ColumnName); //docrevnum
                stmtBuilder.AppendFormat("AND dranerel.hscatalogdocs.filetypenum = dranerel.{0}.{1}) ", tableDef.TableName, tableDef.Columns[3].ColumnName); //filetypenum

                // Returns the database's count of changed rows; duplicate keys in the table make
                // the scalar subquery return several rows and fail.
                updatedRows = access.NewDataOperation().ExecuteNonQuery(stmtBuilder.ToString());
            }
            return updatedRows;
        }

        /// <summary>
        /// This method updates the ft objectid column of hscatalogdocs to 0
        /// and status to the given status based on the passed in data table
        /// </summary>
        /// <param name="dataSourceName">DataSource Name</param>
        /// <param name="table">DataTable containing the case information</param>
        /// <param name="status">The status to set</param>
        /// <returns></returns>
        public static long UpdateReIndexHsCatalogDocs(string dataSourceName, DataTable table, long status)
        {
            long updatedRows = 0;
            using (TempTableQuery query = TableFactory.CreateTempTableQuery(new DatabaseContext(dataSourceName), table))
            {
                DataAccess access = new DataAccess(dataSourceName);
                var db = Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties(dataSourceName);

                StringBuilder stmtBuilder = new StringBuilder();
                TableDefinition tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition(query, false);

                // Status is formatted straight into the SQL as a number; ftobjectid is reset to 0,
                // and hscatalognum takes column 4 of the table.
                stmtBuilder.AppendFormat("UPDATE dranerel.hscatalogdocs SET ftobjectid = 0, status = {0}, hscatalognum = ", status);
                stmtBuilder.AppendFormat("(SELECT dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[4].ColumnName);
                stmtBuilder.AppendFormat("FROM dranerel.{0} ", tableDef.TableName); //table
                stmtBuilder.AppendFormat("WHERE dranerel.hscatalogdocs.itemnum = dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[1].ColumnName); //itemnum
                stmtBuilder.AppendFormat("AND dranerel.hscatalogdocs.docrevnum = dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[2].ColumnName); //docrevnum
                stmtBuilder.AppendFormat("AND dranerel.hscatalogdocs.filetypenum = dranerel.{0}.{1}) ", tableDef.TableName, tableDef.Columns[3].ColumnName); //filetypenum
                stmtBuilder.Append("WHERE EXISTS ");
                stmtBuilder.Append("(SELECT NULL ");
                stmtBuilder.AppendFormat("FROM dranerel.{0} ", tableDef.TableName); //table
                stmtBuilder.AppendFormat("WHERE dranerel.hscatalogdocs.itemnum = dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[1].ColumnName); //itemnum
                stmtBuilder.AppendFormat("AND dranerel.hscatalogdocs.docrevnum = dranerel.{0}.{1} ", tableDef.TableName, tableDef.Columns[2].ColumnName); //docrevnum
                stmtBuilder.AppendFormat("AND dranerel.hscatalogdocs.filetypenum = dranerel.{0}.{1}) ", tableDef.TableName, tableDef.Columns[3].ColumnName); //filetypenum

                updatedRows = access.NewDataOperation().ExecuteNonQuery(stmtBuilder.ToString());
            }
            return updatedRows;
        }
    }
}
