/*
 * SqlServerDatabase collects a logical database model and then acts on it in two passes. The Add
 * and alter methods store objects or queue command objects, and only enforce null and duplicate
 * rules. CheckRequiredPrivileges turns the collected state into checks on the shared
 * SqlServerRequiredPrivileges and runs them. Create builds users, schema, roles, filegroups,
 * tables, queued table changes, default data and table indexes, with most steps asking the schema
 * services whether an object exists before creating it. The filegroup strategy and the tablespace
 * cache decide where tables and indexes are placed, and the two option methods only change how
 * these later passes behave.
 */
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    /// <summary>
    /// SQL Server implementation of the logical model. Add methods only queue work.
    /// CheckRequiredPrivileges and Create then act on the queue, and GenerateScript emits index
    /// changes as SQL text.
    /// </summary>
    internal class SqlServerDatabase : DatabaseModel
    {
        private SqlServerSchemaServices _schemaServices;
        private LoggingContext _loggingContext;
        private ExecutionContext _executionContext;
        /// <summary>
        /// Kept for the object's lifetime, so every check added by CheckRequiredPrivileges
        /// accumulates here and is included by each later Check call.
        /// </summary>
        private readonly SqlServerRequiredPrivileges _requiredPrivileges;
        /// <summary>
        /// Set by SkipUserCreation and read only once, when UserCreationStrategy is first built.
        /// </summary>
        private bool _skipUserCreation;
        /// <summary>
        /// Holds at most one schema; when null, the privilege checks use their unscoped forms and
        /// TryCreateSchemas does nothing.
        /// </summary>
        private Schema _schema;
        /// <summary>
        /// When true, Create skips users, schema, roles and grants, and CheckRequiredPrivileges
        /// skips the user and role checks.
        /// </summary>
        private bool _onlyAssignObjectPrivileges;
        private TablespaceCache _tablespaceCache;
        private IFileGroupStrategy _fileGroupStrategy;
        private IUserCreationStrategy _userCreationStrategy;
        private UserCreationStrategyFactory _userCreationStrategyFactory;
        /// <summary>
        /// Each AddDefaultData call appends one entry, and insertData processes the entries in the
        /// order they were added.
        /// </summary>
        private List<DefaultData> _defaultData = new List<DefaultData>();
        /// <summary>
        /// These queues hold changes to tables that already exist; nothing in them runs until
        /// ExecuteTableCommands, and GenerateScript writes out only the two index queues.
        /// </summary>
        private List<AddColumnCommand> _addColumnCommands = new List<AddColumnCommand>();
        private List<AddIndexCommand> _addIndexCommands = new List<AddIndexCommand>();
        private List<DropIndexCommand> _dropIndexCommands = new List<DropIndexCommand>();
        private List<IncreaseColumnLengthCommand> _increaseColumnLengthCommands = new List<IncreaseColumnLengthCommand>();
        private List<DatabaseUser> _users = new List<DatabaseUser>();
        /// <summary>
        /// Keyed by TableName with the default ordinal comparer, so names differing only in case
        /// count as different tables.
        /// </summary>
        private Dictionary<string, TableDefinition> _tables = new Dictionary<string, TableDefinition>();
        private List<DatabaseRole> _roles = new List<DatabaseRole>();

        /// <summary>
        /// Every argument is null-checked; the user creation strategy is not built here, only its
        /// factory is stored, so the skip flag can still change it.
        /// </summary>
        internal SqlServerDatabase(SqlServerSchemaServices schemaServices, LoggingContext loggingContext, ExecutionContext executionContext, SqlServerRequiredPrivileges requiredPrivileges,
            TablespaceCache tablespaceCache, IFileGroupStrategy fileGroupStrategy, UserCreationStrategyFactory userCreationStrategyFactory)
        {
            Guard.VerifyArgumentNotNull(schemaServices, "schemaServices");
            Guard.VerifyArgumentNotNull(loggingContext, "loggingContext");
            Guard.VerifyArgumentNotNull(executionContext, "executionContext");
            Guard.VerifyArgumentNotNull(requiredPrivileges, nameof(requiredPrivileges));
            Guard.VerifyArgumentNotNull(fileGroupStrategy, nameof(fileGroupStrategy));
            Guard.VerifyArgumentNotNull(tablespaceCache, nameof(tablespaceCache));
            Guard.VerifyArgumentNotNull(userCreationStrategyFactory, nameof(userCreationStrategyFactory));
            _schemaServices = schemaServices;
            _loggingContext = loggingContext;
            _executionContext = executionContext;
            _requiredPrivileges = requiredPrivileges;
            _fileGroupStrategy = fileGroupStrategy;
            _tablespaceCache = tablespaceCache;
            _userCreationStrategyFactory = userCreationStrategyFactory;
        }

        /// <summary>
        /// Each call wraps its objects in a new DefaultData&lt;T&gt;, so two calls for the same
        /// type give two entries that are inserted separately.
        /// </summary>
        public override void AddDefaultData<T>(IEnumerable<T> dataObjects)
        {
            Guard.VerifyArgumentNotNull(dataObjects, "dataObjects");
            DefaultData<T> defaultData = new DefaultData<T>();
            defaultData.Add(dataObjects);
            _defaultData.Add(defaultData);
        }

        public override void AddRole(DatabaseRole role)
        {
            Guard.VerifyArgumentNotNull(role, "role");
            // Role and user names are compared case-insensitively. Table names use the
            // dictionary's default ordinal comparison.
            if (_roles.Any(x => x.Name.Equals(role.Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException("A role with the name " + role.Name + " was already added.");
            }
            _roles.Add(role);
        }

        /// <summary>
        /// A second call throws even when it passes the same schema object, so the first schema
        /// stays in place.
        /// </summary>
        public override void AddSchema(Schema schema)
        {
            Guard.VerifyArgumentNotNull(schema, "schema");
            if (_schema != null)
            {
                throw new InvalidOperationException("A database may only contain one schema.");
            }
            else
            {
                _schema = schema;
            }
        }

        /// <summary>
        /// A duplicate name throws before anything is stored, so the first definition added under
        /// that name is the one that is kept.
        /// </summary>
        public override void AddTable(TableDefinition table)
        {
            Guard.VerifyArgumentNotNull(table, "table");
            if (_tables.ContainsKey(table.TableName))
            {
                throw new InvalidOperationException("A table with the name " + table.TableName + " was already added.");
            }
            _tables.Add(table.TableName, table);
        }

        /// <summary>
        /// Filegroups are held by the strategy rather than this class; the same strategy later adds
        /// their privilege checks and creates them in TryCreateTablespaces.
        /// </summary>
        public override void AddTableSpace(Tablespace tablespace)
        {
            _fileGroupStrategy.AddFileGroup(tablespace);
        }

        public override void AddUser(DatabaseUser user)
        {
            Guard.VerifyArgumentNotNull(user, "user");
            if (_users.Any(x => x.Name.Equals(user.Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException("A user with the name " + user.Name + " was already added.");
            }
            _users.Add(user);
        }

        /// <summary>
        /// Builds the full list of privilege checks from what was queued, then runs them and
        /// returns the result. Each call adds the checks again, so it is meant to run after the
        /// model is complete.
        /// </summary>
        public override IEnumerable<string> CheckRequiredPrivileges()
        {
            // The checks follow the categories of queued work; each category adds one check no
            // matter how many items it holds.
            CheckCreateTables();
            _fileGroupStrategy.AddPrivilegeChecks(_requiredPrivileges);
            // User and role management rights are not needed when only object privileges are
            // assigned.
            if (!_onlyAssignObjectPrivileges)
            {
                if (_roles.Any() || _users.Any())
                {
                    _requiredPrivileges.AddCheckUserAndRoleManagementPrivileges();
                }
            }
            // Reading UserCreationStrategy here builds it, which fixes the skip setting for every
            // later use, including TryCreateDatabaseUsers.
            if (!_onlyAssignObjectPrivileges && _users.Any())
            {
                UserCreationStrategy.AddPrivilegeChecks(_requiredPrivileges);
            }
            CheckInsertData();
            CheckTableCommandPrivileges();
            CheckCRUD();
            // The returned sequence comes from the required-privileges object and covers every
            // check it has accumulated, not only those added by this call.
            return _requiredPrivileges.Check();
        }

        /// <summary>
        /// Created lazily so that SkipUserCreation still takes effect if it is called before the
        /// first use. After the first access the flag is no longer read.
        /// </summary>
        internal IUserCreationStrategy UserCreationStrategy
        {
            get
            {
                if (_userCreationStrategy == null)
                {
                    // The factory receives the skip flag as it stands at this moment;
                    // SkipUserCreation called later has no effect on the cached strategy.
                    _userCreationStrategy = _userCreationStrategyFactory.Create(_skipUserCreation);
                } 
                return _userCreationStrategy;
            }
        }

        /// <summary>
        /// With a schema, the checks are scoped to it; without one, the unscoped overloads are
        /// used.
        /// </summary>
        internal void CheckTableCommandPrivileges()
        {
            if (_schema != null)
            {
                // Added columns and widened columns share a single alter-table check, so with one
                // of each only one check is added.
                if (_addColumnCommands.Any() || _increaseColumnLengthCommands.Any())
                {
                    _requiredPrivileges.AddCheckAlterTable(_schema);
                }
                if (_addIndexCommands.Any())
                {
                    _requiredPrivileges.AddCheckAddIndex(_schema);
                }
                if (_dropIndexCommands.Any())
                {
                    _requiredPrivileges.AddCheckDropIndex(_schema);
                }
            }
            else
            {
                if (_addColumnCommands.Any() || _increaseColumnLengthCommands.Any())
                {
                    _requiredPrivileges.AddCheckAlterTable();
                }
                if (_addIndexCommands.Any())
                {
                    _requiredPrivileges.AddCheckAddIndex();
                }
                if (_dropIndexCommands.Any())
                {
                    _requiredPrivileges.AddCheckDropIndex();
                }
            }
        }

        internal void CheckCreateTables()
        {
            // For example, a schema with three queued tables adds one schema-scoped check; with no
            // tables no check is added, whether or not a schema is set.
            if (_schema != null && _tables.Any())
            {
                _requiredPrivileges.AddCheckCreateTables(_schema);
            }
            else if (_tables.Any())
            {
                _requiredPrivileges.AddCheckCreateTables();
            }
        }

        internal void CheckInsertData()
        {
            // Same pattern as table creation: no queued default data means no insert check at all.
            if (_schema != null && _defaultData.Any())
            {
                _requiredPrivileges.AddCheckInsertData(_schema);
            }
            else if (_defaultData.Any())
            {
                _requiredPrivileges.AddCheckInsertData();
            }
        }

        internal void CheckCRUD()
        {
            // CRUD rights are always checked, even when nothing else was queued.
            if (_schema != null)
            {
                _requiredPrivileges.AddCheckCRUD(_schema);
            }
            else
            {
                _requiredPrivileges.AddCheckCRUD();
            }
        }

        /// <summary>
        /// Only a flag; it must be set before CheckRequiredPrivileges and Create to change what
        /// they do.
        /// </summary>
        public override void OnlyAssignObjectPrivileges()
        {
            _onlyAssignObjectPrivileges = true;
        }

        /// <summary>
        /// Only a flag; it must be set before UserCreationStrategy is first read, which happens in
        /// CheckRequiredPrivileges when users exist or in Create.
        /// </summary>
        public override void SkipUserCreation()
        {
            _skipUserCreation = true;
        }

        /// <summary>
        /// Only the queued index drops and adds are written, each followed by a semicolon and a
        /// line break; with both queues empty the result is an empty string.
        /// </summary>
        public override string GenerateScript()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Drops are written before adds, matching the order in ExecuteTableCommands, so an
            // index can be dropped and recreated under the same name.
            foreach (DropIndexCommand command in _dropIndexCommands)
            {
                stringBuilder.AppendLine(command.GenerateScript(_schemaServices) + ";");
            }
            foreach (AddIndexCommand command in _addIndexCommands)
            {
                stringBuilder.AppendLine(command.GenerateScript(_schemaServices, _tablespaceCache) + ";");
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Nothing is checked against the database here; the table and column lookups, the shrink
        /// rejection and the no-op for equal lengths all happen when the command runs in
        /// ExecuteTableCommands.
        /// </summary>
        public override void IncreaseColumnLength(TableDefinition tableDefinition, ColumnDefinition columnDefinition)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");
            Guard.VerifyArgumentNotNull(columnDefinition, "columnDefinition");
            _increaseColumnLengthCommands.Add(new IncreaseColumnLengthCommand(tableDefinition, columnDefinition));
        }

        /// <summary>
        /// Drops queued here run before any queued column change or index add, whatever order the
        /// calls were made in.
        /// </summary>
        public override void DropIndex(TableDefinition tableDefinition, IndexDefinition index)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");
            Guard.VerifyArgumentNotNull(index, nameof(index));
            _dropIndexCommands.Add(new DropIndexCommand(tableDefinition, index));
        }

        public override void AddIndex(TableDefinition tableDefinition, IndexDefinition index)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");
            Guard.VerifyArgumentNotNull(index, nameof(index));
            _addIndexCommands.Add(new AddIndexCommand(tableDefinition, index));
        }

        /// <summary>
        /// One command holds the whole set of columns for the table, so a single call becomes a
        /// single queued command.
        /// </summary>
        public override void AddColumns(TableDefinition tableDefinition, IEnumerable<ColumnDefinition> columns)
        {
            Guard.VerifyArgumentNotNull(tableDefinition, "tableDefinition");
            Guard.VerifyArgumentNotNull(columns, "columns");
            _addColumnCommands.Add(new AddColumnCommand(tableDefinition, columns));
        }

        /// <summary>
        /// The order matters. Users come before schemas, which may be owned by them. Roles must
        /// exist before they are granted privileges or given members. Filegroups must exist before
        /// tables and indexes are placed in them. Tables must exist before default data is inserted
        /// into them. Indexes come last, after the data load.
        /// </summary>
        public override void Create()
        {
            // With OnlyAssignObjectPrivileges set, none of the user, schema or role steps run, and
            // TryCreateTables still grants rights only to roles in the list.
            if (!_onlyAssignObjectPrivileges)
            {
                TryCreateDatabaseUsers();
                TryCreateSchemas();
                TryCreateRoles();
                GrantPrivilegesToRoles();
                TryAddUsersToRoles();
            }
            TryCreateTablespaces();
            TryCreateTables();
            ExecuteTableCommands();
            InsertDefaultData();
            TryCreateIndexes();
        }

        /// <summary>
        /// Covers indexes declared on tables given to AddTable, which is separate from the AddIndex
        /// queue for existing tables, and skips any index the database already reports.
        /// </summary>
        internal void TryCreateIndexes()
        {
            if (_tables.Any())
            {
                _loggingContext.LogInformation("Creating indexes");
                foreach (var table in _tables.Values)
                {
                    foreach (var index in table.Indexes)
                    {
                        // Looked up before the existence check. An index goes into its filegroup
                        // only if the cache knows it, otherwise into the default location.
                        bool indexInTablespace = _tablespaceCache.DoesTablespaceExist(index.DbSpace.ToString());
                        if (!_schemaServices.DoesIndexExist(index))
                        {
                            if (indexInTablespace)
                            {
                                _schemaServices.CreateIndexInTablespace(index);
                            }
                            else
                            {
                                _schemaServices.CreateIndex(index);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs even when no default data was queued; without an outer transaction, an empty
        /// transaction is then begun and committed.
        /// </summary>
        internal void InsertDefaultData()
        {
            // Joins an open transaction if there is one. Otherwise all default data is inserted in
            // a single transaction, so a failure rolls back every table.
            if (_executionContext.HasOpenTransaction)
                insertData();
            else
                using (DatabaseTransaction transaction = _executionContext.BeginTransaction())
                {
                    insertData();
                    transaction.Commit();
                }
        }

        /// <summary>
        /// Entries are inserted in queue order, and the first failure stops the loop, so later
        /// entries are not attempted.
        /// </summary>
        private void insertData()
        {
            if (_defaultData.Any())
            {
                _loggingContext.LogInformation("Inserting data");
                foreach (var defaultData in _defaultData)
                {
                    // A false result is turned into an exception, which also prevents the commit.
                    if (!defaultData.InsertDefaultData(_executionContext))
                    {
                        // The message uses the entry's Name, the only detail of the failure shown
                        // here.
                        throw new InvalidOperationException("Inserting default data failed for the '" + defaultData.Name + "' table.");
                    }
                }
            }
        }

        /// <summary>
        /// No transaction is opened here, so when a command throws, the commands that already ran
        /// stay applied and the remaining ones do not run.
        /// </summary>
        internal void ExecuteTableCommands()
        {
            // Indexes are dropped before columns change, so a column widened below is not held by
            // an old index.
            if (_dropIndexCommands.Any())
            {
                _loggingContext.LogInformation("Dropping indexes on existing tables");
                foreach (DropIndexCommand command in _dropIndexCommands)
                {
                    command.Execute(_schemaServices);
                }
            }
            
            if (_addColumnCommands.Any())
            {
                _loggingContext.LogInformation("Adding columns to existing tables");
                foreach (AddColumnCommand command in _addColumnCommands)
                {
                    command.Execute(_schemaServices);
                }
            }
            // Each command reads the live table when it runs, so a column added by the loop above
            // can be widened here in the same run.
            if (_increaseColumnLengthCommands.Any())
            {
                _loggingContext.LogInformation("Altering length of columns on existing tables");
                foreach (IncreaseColumnLengthCommand command in _increaseColumnLengthCommands)
                {
                    command.Execute(_schemaServices);
                }
            }
            // Added after the column changes, so a new index can include columns added or widened
            // above.
            if (_addIndexCommands.Any())
            {
                _loggingContext.LogInformation("Creating indexes on existing tables");
                foreach (AddIndexCommand command in _addIndexCommands)
                {
                    command.Execute(_schemaServices, _tablespaceCache);
                }
            }
        }

        /// <summary>
        /// Only missing tables are created; an existing table keeps its current definition and is
        /// not compared with the model.
        /// </summary>
        internal void TryCreateTables()
        {
            if (_tables.Any())
            {
                _loggingContext.LogInformation("Creating tables");
                foreach (var table in _tables.Values)
                {
                    // Computed for every table, including ones that already exist and are skipped
                    // below.
                    bool tableInTablespace = _tablespaceCache.DoesTablespaceExist(table.DbSpace.ToString());
                    if (!_schemaServices.DoesTableExist(table))
                    {
                        if (tableInTablespace)
                        {
                            _schemaServices.CreateTableInTablespace(table);
                        }
                        else
                        {
                            _schemaServices.CreateTable(table);
                        }

                        // Rights are granted only on tables created in this run. Tables that
                        // already existed keep their current grants.
                        foreach (var role in _roles)
                        {
                            // Rights go only to roles passed to AddRole, since those are the only
                            // ones in this list.
                            _schemaServices.GrantRightsToTable(table, role);
                        }
                    }
                }
            }
        }

        internal void TryCreateTablespaces()
        {
            _fileGroupStrategy.TryCreateFileGroups();
        }

        /// <summary>
        /// Roles come from each user's own DatabaseRoles and are not matched against roles passed
        /// to AddRole; a membership is added only when the database does not already report it.
        /// </summary>
        internal void TryAddUsersToRoles()
        {
            foreach (var user in _users)
            {
                foreach (var role in user.DatabaseRoles)
                {
                    if (!_schemaServices.IsRoleMember(role.Name, user.Name))
                    {
                        _schemaServices.AddUserToRole(role.Name, user.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Grants are issued on every run without checking whether they already exist.
        /// </summary>
        internal void GrantPrivilegesToRoles()
        {
            foreach (var role in _roles)
            {
                if (role.Privileges.Any())
                {
                    _loggingContext.LogInformation("Granting privileges to database role '" + role.Name + "'");
                    foreach (var privilege in role.Privileges)
                    {
                        // Only SQL Server privileges carry the SQL text that is granted.
                        var sqlServerPrivilege = privilege as SqlServerPrivilege;
                        if (sqlServerPrivilege == null)
                        {
                            // Thrown while looping, so privileges granted earlier in the loop,
                            // including those of earlier roles, stay in place.
                            throw new ArgumentException("Privilege added to user must be of type " + typeof(SqlServerPrivilege).Name);
                        }
                        _schemaServices.GrantPrivilege(role.Name, sqlServerPrivilege.SqlText);
                    }
                }
            }
        }

        /// <summary>
        /// Every role passed to AddRole is created when missing, even one with no privileges.
        /// </summary>
        internal void TryCreateRoles()
        {
            foreach (var role in _roles)
            {
                if (!_schemaServices.DoesRoleExist(role.Name))
                {
                    _schemaServices.CreateRole(role.Name);
                }
            }
        }

        internal void TryCreateSchemas()
        {
            // Nothing happens when no schema was added or when a schema with that name already
            // exists.
            if (_schema != null && !_schemaServices.DoesSchemaExist(_schema.Name))
            {
                _loggingContext.LogInformation("Creating schema '" + _schema.Name + "'");
                // Requires the schema to have an owner. Owner is dereferenced without a null
                // check.
                _schemaServices.CreateSchema(_schema.Name, _schema.Owner.Name);
            }
        }

        internal void TryCreateDatabaseUsers()
        {
            // Logins are created before users, and each call receives the full user list; the
            // strategy decides what it does with it, depending on the skip setting it was built
            // with.
            UserCreationStrategy.CreateLogins(_users);
            UserCreationStrategy.CreateUsers(_users);
        }
    }
}
