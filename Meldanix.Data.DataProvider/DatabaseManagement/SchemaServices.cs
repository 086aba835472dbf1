using System.Collections.Generic;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Database;

namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    /// <summary>
    /// Vendor-specific schema operations. Every method runs against the live database.
    /// </summary>
    public abstract class SchemaServices
    {
        /// <summary>
        /// Questions whether a view exists within a schema.
        /// </summary>
        /// <param name="schema">Schema or user of the database.</param>
        /// <param name="viewName">Name of the view to check.</param>
        public abstract bool DoesViewExist(string schema, string viewName);

        /// <summary>
        /// Questions whether an index exists on a table within the database.
        /// </summary>
        /// <param name="indexDefinition">Index data definition object.</param>
        public abstract bool DoesIndexExist(IndexDefinition indexDefinition);

        /// <summary>
        /// Creates an index with given index definition.
        /// </summary>
        /// <param name="indexDefinition">Index data definition object.</param>
        public abstract void CreateIndex(IndexDefinition indexDefinition);

        /// <summary>
        /// Creates an index where the object should be created in a tablespace.
        /// </summary>
        /// <param name="indexDefinition">The index to be created.</param>
        public abstract void CreateIndexInTablespace(IndexDefinition indexDefinition);

        /// <summary>
        /// Drops an index from the database.
        /// </summary>
        /// <param name="indexDefinition">The index to drop.</param>
        public abstract void DropIndex(IndexDefinition indexDefinition);

        /// <summary>
        /// Questions the database as to whether a table exists.
        /// </summary>
        /// <param name="tableDefinition">Full table and column information of what the table in the remote
        /// database should look like.</param>
        public abstract bool DoesTableExist(TableDefinition tableDefinition);

        /// <summary>
        /// Questions whether the tablespace exists on the database.
        /// </summary>
        /// <param name="tablespaceName">The name of the tablespace to check for in the database.</param>
        public abstract bool DoesTablespaceExist(string tablespaceName);

        /// <summary>
        /// Constructs a table in the database given the table attributes.
        /// </summary>
        /// <param name="tableDefinition">Table and column information.</param>
        public abstract void CreateTable(TableDefinition tableDefinition);

        /// <summary>
        /// Creates a table in the given database where the table should be placed in a tablespace.
        /// </summary>
        /// <param name="tableDefinition">Table and column information.</param>
        public abstract void CreateTableInTablespace(TableDefinition tableDefinition);

        /// <summary>
        /// Removes the table from the remote database.
        /// </summary>
        /// <param name="tableDefinition">Table to be dropped.</param>
        public abstract void DropTable(TableDefinition tableDefinition);

        /// <summary>
        /// Adds the column to an existing table in the database.
        /// </summary>
        /// <param name="tableDefinition">Table that will be added to.</param>
        /// <param name="columnDefinitions">Column specification that will be added to the table.</param>
        public abstract void AddTableColumns(TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columnDefinitions);

        /// <summary>
        /// Indiscriminantly removes the column and data contained within from an existing table in the database.
        /// </summary>
        /// <param name="tableDefinition">Table that will be dropped from.</param>
        /// <param name="columnDefinitions">Column that will be removed from the table.</param>
        public abstract void DropTableColumns(TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columnDefinitions);

        /// <summary>
        /// Queries the database to find a list of tables begining with a specific prefix.
        /// </summary>
        /// <param name="schemaName">The schema that the tables belong too.</param>
        /// <param name="searchString">The prefix that the tables all share.</param>
        public abstract IEnumerable<string> GetTablesStartingWith(string schemaName, string searchString);

        /// <summary>
        /// Queries the database to find a list of columns that belong to a certain table.
        /// </summary>
        /// <param name="schema">The schema that the table belongs too.</param>
        /// <param name="tableName">The table that the desired column names belong to.</param>
        public abstract IEnumerable<string> GetColumnNamesFromTable(string schema, string tableName);

        /// <summary>
        /// Queries the database to find all tables in a given schema.
        /// </summary>
        /// <param name="schema">The schema that the desired tables belong to.</param>
        public abstract IEnumerable<TableDefinition> GetAllTableDefinitionsFromSchema(string schema);

        /// <summary>
        /// Grants rights within the database to a certain user.
        /// </summary>
        /// <param name="tableDefinition">The table to grant privlege to.</param>
        /// <param name="databaseRole">The user to grant the privleges to.</param>
        public abstract void GrantRightsToTable(TableDefinition tableDefinition, DatabaseRole databaseRole);

        /// <summary>
        /// Adds primary key constraint to the given table
        /// </summary>
        /// <param name="tableDef">The table to add the constraint to.</param>
        /// <param name="columns">The column or columns to add to the constraint.</param>
        public abstract void AddColumnPrimaryConstraint(TableDefinition tableDef, IEnumerable<ColumnDefinition> columns);

        /// <summary>
        /// Creates a backup table with data copied from an existing table in the database.
        /// </summary>
        /// <param name="mainTableDef">The main table to create the backup from.</param>
        /// <param name="backupTableDef">The backup table definition.</param>
        public abstract void CreateAndPopulateBackupTableInTablespace(TableDefinition mainTableDef, TableDefinition backupTableDef);

        /// <summary>
        /// Creates a backup table with data copied from an existing table in the database.
        /// </summary>
        /// <param name="mainTableDef">The main table to create the backup from.  Must exist in the master database.</param>
        /// <param name="backupTableDef">The backup table definition.  Must not exist in the master database.</param>
        public abstract void CreateAndPopulateBackupTable(TableDefinition mainTableDef, TableDefinition backupTableDef);

        /// <summary>
        /// Return a stored procedure from the database with the provided name.
        /// </summary>
        /// <param name="name">Name of the desired stored procedure in the database</param>
        public abstract StoredProcedure GetStoredProcedure(string name);
        /// <summary>
        /// Deletes all data in a table.
        /// </summary>
        /// <param name="mainTable">The Table to be truncated.</param>
        public abstract void TruncateTable(TableDefinition mainTable);

        /// <summary>
        /// Deletes all data in the table and inserts all data from another table.
        /// </summary>
        /// <param name="mainTable">The Table to be truncated and rolled back onto.</param>
        /// <param name="backupTable">The table with the data to roll back on.</param>
        public abstract void RollbackTable(TableDefinition mainTable, string backupTable);

    }
}
