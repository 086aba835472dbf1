using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.Utils;

namespace Meldanix.Data.Database
{
    /// <summary>
    /// DatabaseBuilder provides methods to modify the schema of an existing database.
    /// Note: DatabaseBuilder only modifies schema, this can not changed any existing data in a table
    /// </summary>
    /// <example>
    /// This sample shows how to configure a DatabaseBase derived type DocumentManagementDatabase
    /// with a set of privileges.
    /// <code>
    ///		public Type ConnectionType =&gt; typeof(DocumentManagementDatabase);
    ///
    ///		public ConfigureDatabase(IConfigureDatabaseBuilder builder)
    ///		{
    ///			//Add users to the database
    ///			builder.AddUser(new DatabaseUser("OnBase"));
    ///			var dataReader = new DatabaseUser("OnBaseDataReader");
    ///			var dataWriter = new DatabaseUser("OnBaseDataWriter");
    ///			var configGroup = new DatabaseRole("OnBaseConfigGroup");
    ///			builder.AddUser(dataReader);
    ///			builder.AddUser(dataWriter);
    ///
    ///			//Set privileges
    ///			builder.SetObjectPrivileges(x => {
    ///				//grant execute permissions on all procedures to 'OnBase' user
    ///				x.GrantStoredProcedurePrivilege(grantTo: "OnBase");
    ///
    ///				//grant select access to 'OnBaseDataReader'
    ///				x.GrantSelectPrivilege(grantToUserOrRole: dataReader);
    ///
    ///				//grant select, insert, update and delete access to 'OnBaseDataWriter'
    ///				x.GrantTableModificationPrivilege(grantTo: dataWriter);
    ///
    ///				//grant select, insert, update and delete to all tables in the database to the role
    ///				x.GrantTableModificationPrivilege(tableNameWithColumns: "TableName", grantTo: configGroup);
    ///			});
    ///
    ///			//Set default behaviors for the database
    ///			builder.SkipUserCreation();
    ///			builder.OnlyAssignObjectPrivileges();
    ///
    ///			//Create tables/columns
    ///			builder.AddTable(new FileGroup());
    ///			builder.AddTable(new Folder());
    ///
    ///			//Create procedures
    ///			builder.AddStoredProcedure(new Store_CopyDocument());
    ///			builder.AddStoredProcedure(new Store_CreateDocument());
    ///		}
    /// </code>
    /// </example>
    public class DatabaseBuilder
    {
        /// <summary>
        /// Holds the model every builder call records into; Build and GenerateScript read it back,
        /// so call them only after every Add and Set call.
        /// </summary>
        internal DatabaseModel DatabaseModel { get; }

        internal DatabaseBuilder(DatabaseModel databaseModel)
        {
            // The internal constructor refuses a null model, so only the mocking constructor can
            // leave DatabaseModel unset.
            Guard.VerifyArgumentNotNull(databaseModel, "databaseModel");

            DatabaseModel = databaseModel;
        }

        /// <summary>
        /// For Mocking only
        /// </summary>
        protected DatabaseBuilder()
        {
        }

        /// <summary>
        /// Skips the creation of users on the database
        /// </summary>
        public virtual void SkipUserCreation()
        {
            // Records the choice on the model; no SQL is sent until Build or GenerateScript runs.
            DatabaseModel.SkipUserCreation();
        }

        /// <summary>
        ///	Use this to signify that you are only going to modify existing permissions on the database
        ///	That execute is part of the step, this method will NOT remove any existing permissions on objects
        /// </summary>
        public virtual void OnlyAssignObjectPrivileges()
        {
            DatabaseModel.OnlyAssignObjectPrivileges();
        }

        /// <summary>
        /// This will create the defined database structure.  It will drop everything that is not set.
        /// This will trust SkipUserCreation and OnlyAssignObjectPrivileges if set.
        /// </summary>
        public virtual void Build()
        {
            // Runs everything recorded so far, and anything not set is dropped. Calls made after
            // this are not part of this run.
            DatabaseModel.Create();
        }

        /// <summary>
        /// Generates SQL statements needed to create the database based on the DatabaseBuilder settings
        /// </summary>
        public virtual string GenerateScript()
        {
            return DatabaseModel.GenerateScript();
        }

        /// <summary>
        /// Create a database user
        /// </summary>
        public virtual void AddUser(DatabaseUser user)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));

            DatabaseModel.AddUser(user);
        }

        /// <summary>
        /// Create a database role
        /// </summary>
        public virtual void AddRole(DatabaseRole role)
        {
            Guard.VerifyArgumentNotNull(role, nameof(role));

            DatabaseModel.AddRole(role);
        }

        /// <summary>
        /// This adds the table from on the DataObjectType
        /// </summary>
        public virtual void AddTable(DataObject dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));

            // The second argument is false here, while the other methods call
            // dataObject.GetTableDefinition() directly.
            TableDefinition tableDefinition = TableDefinitionManager.GetTableDefinition(dataObject, false);

            // Both null and the shared Empty definition count as "no table", so a DataObject
            // without mapping fails here instead of producing an empty CREATE.
            if (tableDefinition == null || tableDefinition == TableDefinition.Empty)
            {
                string message = $"DataObject {dataObject.GetType()} does not contain a valid {nameof(TableDefinition)}";
                throw new InvalidOperationException(message);
            }

            DatabaseModel.AddTable(tableDefinition);
        }

        /// <summary>
        /// Adds the column definitions to the tableName specified.
        /// </summary>
        public virtual void AddColumnsToTable(DataObject dataObject, IEnumerable<DatabaseColumn> columns)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(columns, nameof(columns));

            TableDefinition tableDefinition = dataObject.GetTableDefinition();

            // Same null-or-Empty rule as AddTable; it must run before tableDefinition.TableName is
            // read on the next line.
            Guard.VerifyBoolInvalidOperation(tableDefinition == null || tableDefinition == TableDefinition.Empty,
                $"DataObject {dataObject.GetType()} does not contain a valid {nameof(TableDefinition)}");
            // An empty sequence is rejected rather than recorded as a no-op column change.
            Guard.VerifyBoolArgument(!columns.Any(), nameof(columns), "No columns were specified for the table " + tableDefinition.TableName);

            var columnDefinitions = new List<ColumnDefinition>();
            foreach (var column in columns)
            {
                var colErrorMessage = $"All {nameof(ColumnDefinition)}s must have a value";
                // One null entry fails the whole call before anything reaches the model, because
                // columns are collected first and added in one step.
                Guard.VerifyArgumentNotNull(column, nameof(columns), colErrorMessage);
                var columnDefinition = tableDefinition.GetColumnDefinition(column.Name);
                // Columns are looked up by name in the DataObject's own definition, so only
                // columns already mapped on the DataObject can be added.
                Guard.VerifyNotNullInvalidOperation(columnDefinition, $"Column {column.Name} does not exist in {nameof(TableDefinition)}");
                columnDefinitions.Add(columnDefinition);
            }

            // The model receives the definitions taken from the table mapping, not the
            // DatabaseColumn objects passed in.
            DatabaseModel.AddColumns(tableDefinition, columnDefinitions);
        }

        /// <summary>
        /// Increases the length oft the given DatabaseColumn to length
        /// </summary>
        public virtual void IncreaseColumnLength(DataObject dataObject, CharColumn column, int length)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(column, nameof(column));

            increaseColumnLength(dataObject, column, length);
        }

        /// <summary>
        /// Increases the length oft the given DatabaseColumn to length
        /// Can not be used on Text columns
        /// </summary>
        public virtual void IncreaseColumnLength(DataObject dataObject, VarcharColumn column, long length)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(column, nameof(column));
            // 64000 is the cut-off at or above which a varchar is treated as a Text column; either
            // side reaching it is refused, for example a 4000 column raised to 64000.
            if (column.Length >= 64000 || length >= 64000)
            {
                throw new ArgumentException("Text columns cannot be modified");
            }

            increaseColumnLength(dataObject, column, length);
        }

        /// <summary>
        /// Shared by both overloads; the int length of a CharColumn widens to long here.
        /// </summary>
        private void increaseColumnLength(DataObject dataObject, DatabaseColumn column, long length)
        {
            TableDefinition tableDefinition = dataObject.GetTableDefinition();
            Guard.VerifyBoolInvalidOperation(tableDefinition == null || tableDefinition == TableDefinition.Empty,
                $"DataObject {dataObject.GetType()} does not contain a valid {nameof(TableDefinition)}");
            // The column name match ignores case, but the new length is not compared with the
            // current one in this method.
            Guard.VerifyBoolInvalidOperation(
                !tableDefinition.Columns.Any(c => c.ColumnName.Equals(column.Name, StringComparison.OrdinalIgnoreCase)),
                $"Column {column.Name} does not exist in the table {tableDefinition.TableName}");

            // Only name, data type and the new length are passed on; other column settings are not
            // copied into this definition.
            var columnDefinition = new ColumnDefinition(column.Name, column.DataType, length);

            DatabaseModel.IncreaseColumnLength(tableDefinition, columnDefinition);
        }

        /// <summary>
        /// Adds the index to the table specified
        /// </summary>
        public virtual void AddIndexToTable(DataObject dataObject, IndexDefinition indexDefinition)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(indexDefinition, nameof(indexDefinition));
            TableDefinition tableDefinition = dataObject.GetTableDefinition();
            // Unlike AddTable, there is no null-or-Empty check on the table definition here, so
            // the model receives it as is.
            DatabaseModel.AddIndex(tableDefinition, indexDefinition);
        }

        /// <summary>
        /// Drops the index from the table specified
        /// </summary>
        public virtual void DropIndexFromTable(DataObject dataObject, IndexDefinition indexDefinition)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(indexDefinition, nameof(indexDefinition));
            TableDefinition tableDefinition = dataObject.GetTableDefinition();
            DatabaseModel.DropIndex(tableDefinition, indexDefinition);
        }

        /// <summary>
        /// Applies the same null-or-Empty table rule used by the other methods; it is not called
        /// from this class.
        /// </summary>
        internal virtual void IndexChecks(DataObject dataObject, TableDefinition table)
        {
            Guard.VerifyBoolInvalidOperation(table == null || table == TableDefinition.Empty, $"DataObject {dataObject.GetType()} does not contain a valid {nameof(TableDefinition)}");
        }

        /// <summary>
        /// This adds the table from on the DataObjectType
        /// </summary>
        public virtual void AddTableRange(IEnumerable<DataObject> dataObjects)
        {
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));
            // Tables are added one at a time, so an invalid DataObject throws after the earlier
            // ones have already been recorded.
            foreach (DataObject dataObject in dataObjects)
            {
                AddTable(dataObject);
            }
        }

        /// <summary>
        /// This will Create the Tablespace if it does not exist
        /// </summary>
        public virtual void AddTableSpace(Tablespace tablespace)
        {
            Guard.VerifyArgumentNotNull(tablespace, nameof(tablespace));
            DatabaseModel.AddTableSpace(tablespace);
        }

        /// <summary>
        /// This will Create the Tablespace if that does not exist
        /// </summary>
        public virtual void AddTableSpaceRange(IEnumerable<Tablespace> tablespaces)
        {
            Guard.VerifyArgumentNotNull(tablespaces, nameof(tablespaces));
            foreach (Tablespace tableSpace in tablespaces)
            {
                AddTableSpace(tableSpace);
            }
        }

        /// <summary>
        /// This will create the schema if it does not exist
        /// </summary>
        public virtual void AddSchema(Schema schema)
        {
            Guard.VerifyArgumentNotNull(schema, nameof(schema));
            DatabaseModel.AddSchema(schema);
        }

        /// <summary>
        /// This is used to set privileges on objects in the database
        /// </summary>
        public virtual void SetObjectPrivileges(Action<ObjectPrivilegeFactory> privileges)
        {
            Guard.VerifyArgumentNotNull(privileges, nameof(privileges));

            // A new factory is made for each call and nothing is kept by the builder after the
            // callback returns.
            privileges(new ObjectPrivilegeFactory());
        }

        /// <summary>
        /// This is used to set the configure provider specific privileges
        /// </summary>
        public virtual void SetProviderSpecificPrivileges(Action<DatabaseModel> action)
        {
            Guard.VerifyArgumentNotNull(action, nameof(action));

            // Gives the caller direct access to the provider model, so any change it makes is part
            // of the next Build.
            action(DatabaseModel);
        }

        /// <summary>
        /// Adds default data on to the table.  This assumes that the table has no data on it except for the default data supplied
        /// Before adding any DataObjects it is required to ensure that the table is empty
        /// </summary>
        public virtual void AddDefaultData<T>(IEnumerable<T> dataObjects) where T: DataObject, new()
        {
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));
            // An empty sequence is skipped, so no default-data step is recorded for it.
            if (dataObjects.Any())
            {
                DatabaseModel.AddDefaultData(dataObjects);
            }
        }

        /// <summary>
        /// Check whether the user has the required privileges and returns any that are missing
        /// </summary>
        /// <param name="missingPrivileges">The missing privileges that the user needs</param>
        /// <returns>Whether required privileges are missing</returns>
        public virtual bool CheckRequiredPrivileges(out IEnumerable<string> missingPrivileges)
        {
            // The return value is true when privileges are missing, not when the check passed.
            missingPrivileges = DatabaseModel.CheckRequiredPrivileges();

            return missingPrivileges.Any();
        }
    }
}
