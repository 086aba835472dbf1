/*
 * Collects a planned Oracle schema through the Add methods and the AddIndex, DropIndex, AddColumns
 * and IncreaseColumnLength calls, and rejects duplicates as they arrive. The schema covers users,
 * roles, tablespaces, tables, default rows and table-altering commands. CheckRequiredPrivileges
 * turns what was collected into checks queued on the OracleRequiredPrivileges object and returns
 * that object's result. Create then does the work through OracleSchemaServices in a fixed order,
 * skipping user and role steps when only object privileges are assigned. One lazily built
 * TablespaceCache is shared, so the table and index steps see tablespaces created earlier in
 * Create. GenerateScript only renders the queued index drops and additions as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    /// <summary>
    /// Represents the databases used in core products.
    /// </summary>
    internal class OracleDatabase : DatabaseModel
    {
        /// <summary>
        /// OracleDatabase's constructor.
        /// </summary>
        /// <param name="schemaServices">A <see cref="SchemaServices"/> for database calls.</param>
        /// <param name="loggingContext">The <see cref="LoggingContext"/> used to log information to and from the database
        /// management framework.</param>
        /// <param name="executionContext">The <see cref="ExecutionContext"/> used to make database queries and executions.</param>
        /// <param name="requiredPrivileges">A <see cref="RequiredPrivileges"/> for database calls.</param>
        internal OracleDatabase( OracleSchemaServices schemaServices,
            LoggingContext loggingContext,
            ExecutionContext executionContext,
            OracleRequiredPrivileges requiredPrivileges )
        {
            // All four dependencies are required, and each is checked before any field is set, so
            // a failed check leaves no partly built object.
            Guard.VerifyArgumentNotNull( schemaServices, nameof( schemaServices ) );
            Guard.VerifyArgumentNotNull( loggingContext, nameof( loggingContext ) );
            Guard.VerifyArgumentNotNull( executionContext, nameof( executionContext ) );
            Guard.VerifyArgumentNotNull( requiredPrivileges, nameof( requiredPrivileges ) );

            _schemaServices = schemaServices;
            _loggingContext = loggingContext;
            _executionContext = executionContext;
            _requiredPrivileges = requiredPrivileges;
        }

        /// <summary>
        /// Built on first access and then reused, so TryCreateTablespaces, TryCreateTables,
        /// TryCreateIndexes and ExecuteTableCommands share one view of which tablespaces exist,
        /// including any this instance created.
        /// </summary>
        internal TablespaceCache TablespaceCache
        {
            get
            {
                if( _tablespaceCache == null )
                {
                    _tablespaceCache = new TablespaceCache( _schemaServices );
                }
                return _tablespaceCache;
            }
        }

        public override void AddDefaultData<T>( IEnumerable<T> dataObjects )
        {
            Guard.VerifyArgumentNotNull( dataObjects, nameof( dataObjects ) );

            // Each call becomes its own DefaultData entry, and InsertDefaultData inserts entries
            // in call order. Nothing checks for duplicates, so passing the same rows twice queues
            // them twice.
            var defaultData = new DefaultData<T>();
            defaultData.Add( dataObjects );
            _defaultData.Add( defaultData );
        }

        public override void AddRole( DatabaseRole role )
        {
            Guard.VerifyArgumentNotNull( role, nameof( role ) );

            // Names compare ignoring case, so adding "Reader" after "READER" throws and the first
            // role stays in place.
            bool addedPreviously = _roles.Any( x => x.Name.Equals( role.Name, StringComparison.OrdinalIgnoreCase ) );
            if( addedPreviously )
            {
                throw new InvalidOperationException( "A role with the name " + role.Name + " was already added." );
            }

            _roles.Add( role );
        }

        public override void AddSchema( Schema schema )
        {
            // don't care!
        }

        public override void AddTable( TableDefinition table )
        {
            Guard.VerifyArgumentNotNull( table, nameof( table ) );

            // Unlike roles and users, table names are matched by the dictionary's default
            // comparer, which is case-sensitive, so "Orders" and "ORDERS" are both accepted.
            bool addedPreviously = _tables.Keys.Contains( table.TableName );
            if( addedPreviously )
            {
                throw new InvalidOperationException( "A table with the name " + table.TableName + " was already added." );
            }
            _tables.Add( table.TableName, table );
        }

        public override void AddTableSpace( Tablespace tablespace )
        {
            Guard.VerifyArgumentNotNull( tablespace, nameof( tablespace ) );

            // A tablespace counts as a duplicate if its logical name matches exactly, or if both
            // Path and FileName match, so two names pointing at one data file are rejected as
            // well.
            bool addedPreviously = _tablespaces.Any( t => t.LogicalName == tablespace.LogicalName ||
                ( t.Path == tablespace.Path && t.FileName == tablespace.FileName ) );
            if( addedPreviously )
            {
                throw new InvalidOperationException( "A tablespace with the name " + tablespace.LogicalName +
                    " at location " + tablespace.Path + tablespace.FileName + " was already added." );
            }
            _tablespaces.Add( tablespace );
        }

        public override void AddUser( DatabaseUser user )
        {
            Guard.VerifyArgumentNotNull( user, nameof( user ) );

            // Uses the same case-insensitive rule as AddRole: adding "admin" after "Admin" throws.
            bool addedPreviously = _users.Any( x => x.Name.Equals( user.Name, StringComparison.OrdinalIgnoreCase ) );
            if( addedPreviously )
            {
                throw new InvalidOperationException( "A user with the name " + user.Name + " was already added." );
            }

            _users.Add( user );
        }

        public override IEnumerable<string> CheckRequiredPrivileges()
        {
            // Each step only queues checks on _requiredPrivileges when the collected state needs
            // them, and nothing is checked against the database until Check runs at the end. Every
            // Add and command call should therefore come before this method.
            CheckCreateTables();

            if( _tablespaces.Any() )
            {
                _requiredPrivileges.AddCheckTableSpacePrivileges();
            }

            // When only object privileges are assigned, Create skips user and role work, so no
            // user or role management check is queued.
            if( !_onlyAssignObjectPrivileges )
            {
                if( _roles.Any() || _users.Any() )
                {
                    _requiredPrivileges.AddCheckUserAndRoleManagementPrivileges( _users, _roles );
                }
            }

            CheckUserAndLoginCreationPrivileges();
            CheckInsertData();
            CheckTableCommandPrivileges();
            // CRUD privileges are queued in every case, even for an empty model.
            CheckCRUD();

            return _requiredPrivileges.Check();
        }

        internal void CheckUserAndLoginCreationPrivileges()
        {
            // Matches TryCreateDatabaseUsers, which creates users only when neither flag is set.
            // With no users queued, nothing is added.
            if( !_skipUserCreation && !_onlyAssignObjectPrivileges && _users.Any() )
            {
                _requiredPrivileges.AddCheckUserAndLoginCreationPrivileges();
            }
        }

        internal void CheckCreateTables()
        {
            if( _tables.Any() )
            {
                _requiredPrivileges.AddCheckCreateTables();
            }
        }

        internal void CheckInsertData()
        {
            if( _defaultData.Any() )
            {
                _requiredPrivileges.AddCheckInsertData();
            }
        }

        internal void CheckCRUD()
        {
            _requiredPrivileges.AddCheckCRUD();
        }

        internal void CheckTableCommandPrivileges()
        {
            // Either kind of column command queues the same single alter-table check.
            if( _addColumnCommands.Any() || _increaseColumnLengthCommands.Any() )
            {
                _requiredPrivileges.AddCheckAlterTable();
            }

            if( _addIndexCommands.Any() )
            {
                _requiredPrivileges.AddCheckAddIndex();
            }

            if( _dropIndexCommands.Any() )
            {
                _requiredPrivileges.AddCheckDropIndex();
            }
        }

        /// <summary>
        /// When called, <see cref="Create"/> will not create users or roles, nor grant
        /// them privileges or role memberships.
        /// </summary>
        public override void OnlyAssignObjectPrivileges()
        {
            // Create and CheckRequiredPrivileges both read this flag. Tablespaces, tables, default
            // data and indexes are still processed when it is set.
            _onlyAssignObjectPrivileges = true;
        }

        /// <summary>
        /// Used to tell the database manager to not try to
        /// create any user.
        /// </summary>
        public override void SkipUserCreation()
        {
            // With this set, TryCreateDatabaseUsers throws for any queued user missing from the
            // database instead of creating it. CheckUserAndLoginCreationPrivileges also queues no
            // creation check.
            _skipUserCreation = true;
        }

        public override string GenerateScript()
        {
            // Only queued index drops and additions are scripted, drops first, one statement per
            // line ending in a semicolon. Tables, users and column commands do not appear.
            var sb = new StringBuilder();

            foreach( var index in _dropIndexCommands )
            {
                sb.AppendLine( index.GenerateScript( _schemaServices ) + ";" );
            }

            // A fresh cache is built here instead of using the TablespaceCache property, so script
            // generation neither reads nor fills the cache that Create uses.
            var tablespaceCache = new TablespaceCache( _schemaServices );
            foreach( var index in _addIndexCommands )
            {
                sb.AppendLine( index.GenerateScript( _schemaServices, tablespaceCache ) + ";" );
            }

            return sb.ToString();
        }

        public override void IncreaseColumnLength( TableDefinition tableDefinition, ColumnDefinition columnDefinition )
        {
            Guard.VerifyArgumentNotNull( tableDefinition, nameof( tableDefinition ) );
            Guard.VerifyArgumentNotNull( columnDefinition, nameof( columnDefinition ) );

            // Commands are only queued here and in the three methods below. ExecuteTableCommands
            // runs them later during Create.
            _increaseColumnLengthCommands.Add( new IncreaseColumnLengthCommand( tableDefinition, columnDefinition ) );
        }

        public override void DropIndex( TableDefinition tableDefinition, IndexDefinition index )
        {
            Guard.VerifyArgumentNotNull( tableDefinition, nameof( tableDefinition ) );
            Guard.VerifyArgumentNotNull( index, nameof( index ) );

            _dropIndexCommands.Add( new DropIndexCommand( tableDefinition, index ) );
        }

        public override void AddIndex( TableDefinition tableDefinition, IndexDefinition index )
        {
            Guard.VerifyArgumentNotNull( tableDefinition, nameof( tableDefinition ) );
            Guard.VerifyArgumentNotNull( index, nameof( index ) );

            _addIndexCommands.Add( new AddIndexCommand( tableDefinition, index ) );
        }

        public override void AddColumns( TableDefinition tableDefinition,
            IEnumerable<ColumnDefinition> columns )
        {
            Guard.VerifyArgumentNotNull( tableDefinition, nameof( tableDefinition ) );
            Guard.VerifyArgumentNotNull( columns, nameof( columns ) );

            _addColumnCommands.Add( new AddColumnCommand( tableDefinition, columns ) );
        }

        public override void Create()
        {
            // The security steps run first so that the roles exist by the time TryCreateTables
            // grants table rights to them later in this method.
            if( !_onlyAssignObjectPrivileges )
            {
                TryCreateDatabaseUsers();
                TryCreateRoles();
                GrantPrivilegesToRoles();
                TryAddUsersToRoles();
                TryAddUsersToSystemRoles();
            }

            // Tablespaces come before tables because tables are placed using the tablespace cache.
            // Tables come before commands, data and indexes, and TryCreateIndexes runs last, so
            // table indexes are built after the default rows are inserted.
            TryCreateTablespaces();
            TryCreateTables(); // order here matters to indexes
            ExecuteTableCommands();
            InsertDefaultData();
            TryCreateIndexes();
        }

        internal void TryAddUsersToSystemRoles()
        {
            foreach( var user in _users )
            {
                foreach( var systemRole in user.SystemRoles )
                {
                    // Any system role that is not an OracleSystemRole throws, after memberships
                    // earlier in this loop have already been added.
                    var oracleRole = systemRole as OracleSystemRole;
                    if( oracleRole == null )
                    {
                        throw new ArgumentException( "Privilege added to user must be of type " + typeof( OracleSystemRole ).Name );
                    }

                    // Membership is checked first, so repeated runs do not add a user to a role
                    // they already belong to.
                    if( !_schemaServices.IsRoleMember( oracleRole.Name, user.Name ) )
                    {
                        _schemaServices.AddUserToRole( oracleRole.Name, user.Name );
                    }
                }
            }
        }

        internal void TryCreateIndexes()
        {
            // Only indexes declared on tables passed to AddTable are handled here. Indexes queued
            // with AddIndex run in ExecuteTableCommands instead.
            if( _tables.Any() )
            {
                _loggingContext.LogInformation( "Creating indexes" );

                foreach( var table in _tables.Values )
                {
                    foreach( var index in table.Indexes )
                    {
                        // The tablespace is looked up by the text of the index's DbSpace, and the
                        // result decides between CreateIndexInTablespace and CreateIndex.
                        var tablespaceExists = TablespaceCache.DoesTablespaceExist( index.DbSpace.ToString() );

                        // Existing indexes are left untouched, so this step can run again on a
                        // database that already has them.
                        if( !_schemaServices.DoesIndexExist( index ) )
                        {
                            // most indexes do not create a tablespace setting on the index, use the default tablespace
                            if( tablespaceExists )
                            {
                                _schemaServices.CreateIndexInTablespace( index );
                            }
                            else
                            {
                                _schemaServices.CreateIndex( index );
                            }
                        }
                    }
                }
            }
        }

        internal void InsertDefaultData()
        {
            // With a transaction already open, the rows are inserted inside it and committing is
            // left to the caller.
            if( _executionContext.HasOpenTransaction )
            {
                insertData();
            }
            else
            {
                // Need to handle overall data insertion so previous on the default task
                // bugs do not leave the database in a bad state.
                using( var transaction = _executionContext.BeginTransaction() )
                {
                    insertData();
                    // Reached only when every DefaultData entry was inserted. An exception from
                    // insertData skips the commit, and the using block disposes the transaction
                    // uncommitted.
                    transaction.Commit();
                }
            }
        }

        private void insertData()
        {
            if( _defaultData.Any() )
            {
                _loggingContext.LogInformation( "Inserting data" );

                foreach( var data in _defaultData )
                {
                    // A false result stops the loop with an exception naming the failing entry, so
                    // later entries are not attempted.
                    if( !data.InsertDefaultData( _executionContext ) )
                    {
                        throw new InvalidOperationException( "Inserting default data failed for the '" +
                            data.Name + "' table." );
                    }
                }
            }
        }

        internal void ExecuteTableCommands()
        {
            // Drops run first and index additions last, so an index can be dropped and added again
            // in one run. New indexes are also created after columns have been added or widened.
            if( _dropIndexCommands.Any() )
            {
                _loggingContext.LogInformation( "Dropping indexes on existing tables" );
                foreach( var command in _dropIndexCommands )
                {
                    command.Execute( _schemaServices );
                }
            }

            if( _addColumnCommands.Any() )
            {
                _loggingContext.LogInformation( "Adding columns to existing tables" );
                foreach( var command in _addColumnCommands )
                {
                    command.Execute( _schemaServices );
                }
            }

            if( _increaseColumnLengthCommands.Any() )
            {
                _loggingContext.LogInformation( "Altering length of columns on existing tables" );
                foreach( var command in _increaseColumnLengthCommands )
                {
                    command.Execute( _schemaServices );
                }
            }

            if( _addIndexCommands.Any() )
            {
                _loggingContext.LogInformation( "Creating indexes on existing tables" );
                foreach( var command in _addIndexCommands )
                {
                    // Uses the shared property cache, so tablespaces created by
                    // TryCreateTablespaces earlier in Create are recognised.
                    command.Execute( _schemaServices, TablespaceCache );
                }
            }
        }

        internal void TryCreateTables()
        {
            if( _tables.Any() )
            {
                _loggingContext.LogInformation( "Creating tables" );

                foreach( var table in _tables.Values )
                {
                    // For example, a table whose DbSpace names a tablespace known to the cache
                    // goes through CreateTableInTablespace, and any other table goes through
                    // CreateTable.
                    var tablespaceExists = TablespaceCache.DoesTablespaceExist( table.DbSpace.ToString() );

                    if( !_schemaServices.DoesTableExist( table ) )
                    {
                        // most tables do not create a tablespace setting on the table, use the default tablespace
                        if( tablespaceExists )
                        {
                            _schemaServices.CreateTableInTablespace( table );
                        }
                        else
                        {
                            _schemaServices.CreateTable( table );
                        }

                        // Grant Create objects
                        foreach( var role in _roles )
                        {
                            // Rights go to every queued role, but only for tables created in this
                            // run, so tables that already existed receive no grants here. This
                            // also runs after OnlyAssignObjectPrivileges, in which case this
                            // instance did not create the roles.
                            _schemaServices.GrantRightsToTable( table, role );
                        }
                    }
                }
            }
        }

        internal void TryCreateTablespaces()
        {
            foreach( var tablespace in _tablespaces )
            {
                string defaultPath = null;

                // A blank Path asks the database for its default tablespace location. If that call
                // returns null, the ?? below passes the blank Path on instead.
                if( string.IsNullOrWhiteSpace( tablespace.Path ) )
                {
                    defaultPath = _schemaServices.GetDefaultTablespacePath();
                }

                if( !TablespaceCache.DoesTablespaceExist( tablespace.LogicalName ) )
                {
                    _loggingContext.LogInformation( "Creating tablespace '" + tablespace.LogicalName + "'" );

                    _schemaServices.CreateTablespace( tablespace.LogicalName, tablespace, defaultPath ?? tablespace.Path );
                    // Recorded in the shared cache so the table and index steps later in Create
                    // treat this tablespace as existing.
                    TablespaceCache.SetTablespaceExists( tablespace.LogicalName );
                }
            }
        }

        internal void TryAddUsersToRoles()
        {
            foreach( var user in _users )
            {
                foreach( var role in user.DatabaseRoles )
                {
                    // Checked first so an existing membership is not added again.
                    if( !_schemaServices.IsRoleMember( role.Name, user.Name ) )
                    {
                        _schemaServices.AddUserToRole( role.Name, user.Name );
                    }
                }
            }
        }

        internal void GrantPrivilegesToRoles()
        {
            foreach( var role in _roles )
            {
                // Roles without privileges are skipped, which also keeps them out of the log.
                if( role.Privileges.Any() )
                {
                    _loggingContext.LogInformation( "Granting privileges to database role '" + role.Name + "'" );

                    foreach( var grant in role.Privileges )
                    {
                        // Every privilege must be an OraclePrivilege. The first one of another
                        // kind throws after earlier grants for this role have already been
                        // applied.
                        var privilege = grant as OraclePrivilege;
                        if( privilege == null )
                        {
                            throw new ArgumentException( "Privilege added to user must be of type " + typeof( OraclePrivilege ).Name );
                        }

                        _schemaServices.GrantPrivilege( role.Name, privilege );
                    }
                }
            }
        }

        internal void TryCreateRoles()
        {
            foreach( var role in _roles )
            {
                // Existing roles are kept as they are, and only missing ones are created.
                if( !_schemaServices.DoesRoleExist( role.Name ) )
                {
                    _schemaServices.CreateRole( role.Name );
                }
            }
        }

        internal void TryCreateDatabaseUsers()
        {
            foreach( var user in _users )
            {
                // For an existing user the password is neither checked nor changed, and only a
                // warning is logged.
                if( !_schemaServices.DoesUserExist( user.Name ) )
                {
                    if( _skipUserCreation )
                    {
                        throw new InvalidOperationException( "Database user '" + user.Name +
                            "' does not exist and user creation bypass is set to true." );
                    }

                    checkIfPasswordSet( user ); // don't fail if the user already exists

                    _loggingContext.LogInformation( "Creating database user" );

                    _schemaServices.CreateDatabaseUser( user.Name, user.Password );
                }
                else
                {
                    _loggingContext.LogWarning( "Database user '" + user.Name +
                        "' already existed in the connected database. The password for '" +
                        user.Name + "' may differ from what was set." );
                }

                // Grants are issued for every user, whether created now or already present, so a
                // rerun issues them again.
                foreach( var grant in user.Privileges )
                {
                    var privilege = grant as OraclePrivilege;
                    if( privilege == null )
                    {
                        throw new ArgumentException( "Privilege added to user must be of type " + typeof( OraclePrivilege ).Name );
                    }

                    _schemaServices.GrantPrivilege( user.Name, privilege );
                }
            }
        }

        private static void checkIfPasswordSet( DatabaseUser user )
        {
            // Null, empty and whitespace-only passwords all fail here, before any create call is
            // made.
            if( string.IsNullOrWhiteSpace( user.Password ) )
            {
                throw new InvalidOperationException( "Database user '" + user.Name +
                    "' password is not set." );
            }
        }

        private OracleSchemaServices _schemaServices;
        private LoggingContext _loggingContext;
        private ExecutionContext _executionContext;
        private TablespaceCache _tablespaceCache;
        private bool _skipUserCreation;
        private bool _onlyAssignObjectPrivileges;
        private List<Tablespace> _tablespaces = new List<Tablespace>();
        /// <summary>
        /// Holds DefaultData&lt;T&gt; objects of differing T under their common DefaultData type.
        /// </summary>
        private List<DefaultData> _defaultData = new List<DefaultData>();
        private List<AddColumnCommand> _addColumnCommands = new List<AddColumnCommand>();
        private List<AddIndexCommand> _addIndexCommands = new List<AddIndexCommand>();
        private List<DropIndexCommand> _dropIndexCommands = new List<DropIndexCommand>();
        private List<IncreaseColumnLengthCommand> _increaseColumnLengthCommands = new List<IncreaseColumnLengthCommand>();
        private List<DatabaseUser> _users = new List<DatabaseUser>();
        /// <summary>
        /// Keyed by TableName, which AddTable uses for its duplicate check.
        /// </summary>
        private Dictionary<string, TableDefinition> _tables = new Dictionary<string, TableDefinition>();
        private List<DatabaseRole> _roles = new List<DatabaseRole>();
        private OracleRequiredPrivileges _requiredPrivileges;
    }
}
