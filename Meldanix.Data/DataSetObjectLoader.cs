/*
 * Two loaders build in-memory ADO.NET results from a reader and a fixed column list. One builds a
 * DataSet with a DataTable per table name or alias, and the other builds one DataTable holding
 * every column. Each Load wraps the reader in a DataObjectLoader and builds the empty schema
 * before reading any row. It then hands each row read to DataTableLoader.LoadDataTable, and the
 * DataObjectLoader is disposed by the using block before Load returns.
 */
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Utils;
using System.Collections.Generic;
using System.Data;

namespace Meldanix.Data
{
    internal class DataSetObjectLoader : DataLoader<DataSet>
    {
        private readonly IEnumerable<DatabaseColumn> _columns;

        public DataSetObjectLoader(IEnumerable<DatabaseColumn> columns, Logger logger)
            : base(logger)
        {
            Guard.VerifyArgumentNotNull(columns, "columns");
            _columns = columns;
        }

        internal override DataSet Load(DatabaseReader reader)
        {
            DataSet loadedData = null;
            using (var objectLoader = new DataObjectLoader(reader, null, _columns, Logger))
            {
                loadedData = LoadDataSet(objectLoader);
            }
            return loadedData;
        }

        private DataSet LoadDataSet(DataObjectLoader loader)
        {
            DataSet dataSet = createDataSet();
            while (loader.Read())
            {
                // Every table in the set gets the loader while it sits on the same current row, so
                // one reader row feeds all tables.
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    DataTableLoader.LoadDataTable(loader, dataTable);
                }
            }
            return dataSet;
        }

        private DataSet createDataSet()
        {
            DataSet dataSet = new DataSet();
            foreach (var databaseColumn in _columns)
            {
                DataTable dataTable;
                // Picks the table name. With alias "o" and UseDefaultTableAlias false, the column
                // goes to table "o". If UseDefaultTableAlias is true or the alias is empty, it
                // goes to TableDefinition.TableName.
                if (!databaseColumn.UseDefaultTableAlias && !string.IsNullOrEmpty(databaseColumn.TableAlias))
                {
                    dataTable = new DataTable(databaseColumn.TableAlias);
                }
                else
                {
                    dataTable = new DataTable(databaseColumn.TableDefinition.TableName);
                }

                // Columns sharing a table name share one DataTable. For example, columns A and B
                // both under alias "o" yield one table "o" with two columns, not two tables.
                if (!dataSet.Tables.Contains(dataTable.TableName))
                {
                    dataSet.Tables.Add(dataTable);
                }
                else
                {
                    //This table is already added, use the pre-existing reference.
                    dataTable = dataSet.Tables[dataTable.TableName];
                }

                // Columns are added in _columns order, so each table's column order follows the
                // projection order.
                dataTable.Columns.Add(databaseColumn.CreateDataColumn());
            }
            return dataSet;
        }
    }

    internal class DataTableObjectLoader : DataLoader<DataTable>
    {
        private readonly IEnumerable<DatabaseColumn> _columns;

        internal DataTableObjectLoader(IEnumerable<DatabaseColumn> columns, Logger logger)
            : base(logger)
        {
            Guard.VerifyArgumentNotNull(columns, "columns");
            _columns = columns;
        }

        internal override DataTable Load(DatabaseReader reader)
        {
            DataTable loadedData = null;
            using (var objectLoader = new DataObjectLoader(reader, null, _columns, Logger))
            {
                loadedData = LoadDataTable(objectLoader);
            }
            return loadedData;
        }

        private DataTable LoadDataTable(DataObjectLoader loader)
        {
            DataTable dataTable = createDataTable();
            while (loader.Read())
            {
                DataTableLoader.LoadDataTable(loader, dataTable);
            }
            return dataTable;
        }

        private DataTable createDataTable()
        {
            // The table is unnamed, and all projected columns land in it in projection order,
            // whatever their source table or alias.
            DataTable dataTable = new DataTable();
            foreach (var column in _columns)
            {
                dataTable.Columns.Add(column.CreateDataColumn());
            }
            return dataTable;
        }
    }
}
