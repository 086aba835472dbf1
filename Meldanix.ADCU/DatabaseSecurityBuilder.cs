using System;
using System.Collections.Generic;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.Database;
using Meldanix.Data.Oracle.DatabaseManagement;
using Meldanix.Data.SqlServer.DatabaseManagement;

namespace Meldanix.ADCU
{
    /// <summary>
    /// Used to add database users, roles, and schemas to a CreationConfiguration instance.
    /// </summary>
    public class DatabaseSecurityBuilder
    {
        private List<DatabaseRole> _databaseRoles;
        private Action<ObjectPrivilegeFactory> _objectPrivilege;
        /// <summary>
        /// Guards against registering privileges twice when Build is called more than once on the
        /// same builder.
        /// </summary>
        private bool _privilegesLoaded;
        private Action<SqlServerPrivilegeFactory> _privilegeFactorySqlServer;
        private Action<OraclePrivilegeFactory> _privilegeFactoryOracle;

        internal DatabaseSecurityBuilder()
        {
            DatabaseUsers = new List<DatabaseUser>();
            _databaseRoles = new List<DatabaseRole>();
            Schemas = new List<Schema>();
        }

        internal List<DatabaseUser> DatabaseUsers { get; }

        internal List<Schema> Schemas { get; }

        internal bool ByPassUserCreation { get; set; }

        /// <summary>
        /// Adds a database user to the database.
        /// </summary>
        /// <param name="user">User to add to the database.</param>
        public DatabaseSecurityBuilder AddUser(DatabaseUser user)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            DatabaseUsers.Add(user);
            return this;
        }

        /// <summary>
        /// Adds a database role to the database.
        /// </summary>
        /// <param name="role">The role to add to the database.</param>
        public DatabaseSecurityBuilder AddRole(DatabaseRole role)
        {
            Guard.VerifyArgumentNotNull(role, nameof(role));
            _databaseRoles.Add(role);
            return this;
        }

        /// <summary>
        /// Adds a database schema to the database.
        /// </summary>
        /// <param name="schema">The database schema to add to the database.</param>
        public DatabaseSecurityBuilder AddSchema(Schema schema)
        {
            Guard.VerifyArgumentNotNull(schema, nameof(schema));
            Schemas.Add(schema);
            return this;
        }

        /// <summary>
        /// Sets the database privilege at the database level for the SQL server provider
        /// </summary>
        /// <param name="action">Sets the privilege of the SQL Server Privilege</param>
        public DatabaseSecurityBuilder SetSqlServerProviderPrivileges(Action<SqlServerPrivilegeFactory> action)
        {
            Guard.VerifyArgumentNotNull(action, nameof(action));
            _privilegeFactorySqlServer = action;
            return this;
        }

        /// <summary>
        /// Sets the privileges for the database instance.
        /// </summary>
        /// <param name="action">Sets the privilege of the Oracle Server Privilege</param>
        public DatabaseSecurityBuilder SetOracleProviderPrivileges(Action<OraclePrivilegeFactory> action)
        {
            Guard.VerifyArgumentNotNull(action, nameof(action));
            _privilegeFactoryOracle = action;
            return this;
        }

        /// <summary>
        /// Sets the privilege of the database object.
        /// </summary>
        /// <param name="action">Sets the privilege of the Database Object.</param>
        public DatabaseSecurityBuilder SetObjectPrivileges(Action<ObjectPrivilegeFactory> action)
        {
            Guard.VerifyArgumentNotNull(action, nameof(action));
            _objectPrivilege = action;
            return this;
        }

        internal void Build(DatabaseBuilder builder)
        {
            Guard.VerifyArgumentNotNull(builder, nameof(builder));
            // Must come before users are added so the builder knows to skip creating them.
            if (ByPassUserCreation)
            {
                builder.SkipUserCreation();
            }
            // Users, roles and schemas are added again on every Build call; only privileges are
            // guarded against repeats.
            addToBuilder(DatabaseUsers, builder.AddUser);
            addToBuilder(_databaseRoles, (builder.AddRole));
            addToBuilder(Schemas, (builder.AddSchema));

            loadPrivileges(builder);
        }

        private void loadPrivileges(DatabaseBuilder builder)
        {
            if (!_privilegesLoaded)
            {
                // The delegate is deferred: provider factories are filled only when the model
                // invokes it. A null model adds nothing, and a missing provider action is skipped.
                builder.SetProviderSpecificPrivileges(
                        delegate (DatabaseModel databaseModel)
                        {
                            if (databaseModel != null)
                            {
                                databaseModel.SetOraclePrivileges(
                                    delegate (OraclePrivilegeFactory oracleFactory)
                                    {
                                        setPrivilegeIfNotNull(oracleFactory, _privilegeFactoryOracle);
                                    });
                                databaseModel.SetSqlServerPrivileges(
                                    delegate (SqlServerPrivilegeFactory sqlServerFactory)
                                    {
                                        setPrivilegeIfNotNull(sqlServerFactory, _privilegeFactorySqlServer);
                                    });
                            }
                        }
                    );

                // Here the arguments are swapped: the stored action is the "privilege" and the
                // builder method is the action, so nothing happens if SetObjectPrivileges was
                // never called.
                setPrivilegeIfNotNull(_objectPrivilege, builder.SetObjectPrivileges);
                _privilegesLoaded = true;
            }
        }

        private void setPrivilegeIfNotNull<T>(T privilege, Action<T> action)
        {
            if (privilege != null && action != null)
            {
                action.Invoke(privilege);
            }
        }

        private void addToBuilder<T>(IEnumerable<T> list, Action<T> action)
        {
            foreach (var item in list)
            {
                action.Invoke(item);
            }
        }
    }
}
