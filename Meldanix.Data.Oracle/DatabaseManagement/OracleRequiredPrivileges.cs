using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    /// <summary>
    /// Determines the privileges necessary to perform PermissionsChecker functions.
    /// Override this class to change default privileges.
    /// </summary>
    internal class OracleRequiredPrivileges
    {
        /// <summary>
        /// Evaluated at most once, on first use, with one database query, and the result is then
        /// reused for this object's lifetime.
        /// </summary>
        private readonly Lazy<bool> _hasGrantAnyPrivilege;
        private readonly Lazy<bool> _hasDBAPrivilege;
        private readonly OracleSchemaServices _oracleSchemaServices;
        private readonly OraclePrivilegeFactory _oraclePrivilegeFactory;
        /// <summary>
        /// Key is the privilege to check and value is the flag passed to Check and GetFullSQLText,
        /// false for the fixed phase checks. TryAdd keeps the first value, so adding a duplicate
        /// privilege does not reset the flag.
        /// </summary>
        private readonly ConcurrentDictionary<OraclePrivilege, bool> _privileges = new ConcurrentDictionary<OraclePrivilege, bool>();
        private readonly ConcurrentDictionary<OracleSystemRole, bool> _systemRoles = new ConcurrentDictionary<OracleSystemRole, bool>();

        internal bool HasGrantAnyPrivileges => _hasGrantAnyPrivilege.Value;

        protected OracleRequiredPrivileges()
        {
        }

        /// <summary>
        /// Construct the necessary required privileges.
        /// </summary>
        /// <param name="oraclePrivilegeFactory">The Oracle database privilege factory with which to construct the privileges</param>
        /// <param name="oracleSchemaServices">The Oracle schema services needed to check database permissions</param>
        internal OracleRequiredPrivileges(OraclePrivilegeFactory oraclePrivilegeFactory, OracleSchemaServices oracleSchemaServices)
        {
            // The lazies below read _oraclePrivilegeFactory only when they are first evaluated,
            // which happens after the constructor has assigned it, so the assignment order does
            // not cause a null dereference.
            _oracleSchemaServices = oracleSchemaServices;

            _hasGrantAnyPrivilege = new Lazy<bool>(() => _oraclePrivilegeFactory.GrantAnyPrivilege().Check(oracleSchemaServices, false));
            _hasDBAPrivilege = new Lazy<bool>(() => _oraclePrivilegeFactory.DBARole().Check(oracleSchemaServices, false));
            _oraclePrivilegeFactory = oraclePrivilegeFactory;
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddCheckTableSpacePrivileges phase.
        /// </summary>
        internal virtual void AddCheckTableSpacePrivileges()
        {
            addToDictionary(_oraclePrivilegeFactory.SelectCatalogRole());
            addToDictionary(_oraclePrivilegeFactory.UnlimitedTablespace());
            addToDictionary(_oraclePrivilegeFactory.CreateSession());
            addToDictionary(_oraclePrivilegeFactory.CreateTablespace());
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddCheckInsertData phase.
        /// </summary>
        internal virtual void AddCheckInsertData()
        {
            addToDictionary(_oraclePrivilegeFactory.SelectCatalogRole());
            addToDictionary(_oraclePrivilegeFactory.CreateSession());
            addToDictionary(_oraclePrivilegeFactory.SelectAnyTable());
            addToDictionary(_oraclePrivilegeFactory.InsertAnyTable());
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddCheckCRUD phase.
        /// </summary>
        internal virtual void AddCheckCRUD()
        {
            addToDictionary(_oraclePrivilegeFactory.SelectCatalogRole());
            addToDictionary(_oraclePrivilegeFactory.CreateSession());
            addToDictionary(_oraclePrivilegeFactory.SelectAnyTable());
            addToDictionary(_oraclePrivilegeFactory.InsertAnyTable());
            addToDictionary(_oraclePrivilegeFactory.UpdateAnyTable());
            addToDictionary(_oraclePrivilegeFactory.DeleteAnyTable());
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddCheckCreateTables phase.
        /// </summary>
        internal virtual void AddCheckCreateTables()
        {
            addToDictionary(_oraclePrivilegeFactory.SelectCatalogRole());
            addToDictionary(_oraclePrivilegeFactory.CreateSession());
            addToDictionary(_oraclePrivilegeFactory.SelectAnyTable());
            addToDictionary(_oraclePrivilegeFactory.CreateAnyTable());
            addToDictionary(_oraclePrivilegeFactory.CreateAnyIndex());
            addToDictionary(_oraclePrivilegeFactory.GrantAnyObjectPrivilege());
            addToDictionary(_oraclePrivilegeFactory.SelectAnySequence());
            addToDictionary(_oraclePrivilegeFactory.CreateAnySequence());
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddCheckAlterTable phase.
        /// </summary>
        internal virtual void AddCheckAlterTable()
        {
            addToDictionary(_oraclePrivilegeFactory.SelectCatalogRole());
            addToDictionary(_oraclePrivilegeFactory.CreateSession());
            addToDictionary(_oraclePrivilegeFactory.AlterAnyTable());
            addToDictionary(_oraclePrivilegeFactory.SelectAnySequence());
            addToDictionary(_oraclePrivilegeFactory.CreateAnySequence());            
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddCheckAddIndex phase.
        /// </summary>
        internal virtual void AddCheckAddIndex()
        {
            addToDictionary(_oraclePrivilegeFactory.SelectCatalogRole());
            addToDictionary(_oraclePrivilegeFactory.CreateSession());
            addToDictionary(_oraclePrivilegeFactory.CreateAnyIndex());
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddCheckDropIndex phase.
        /// </summary>
        internal virtual void AddCheckDropIndex()
        {
            addToDictionary(_oraclePrivilegeFactory.SelectCatalogRole());
            addToDictionary(_oraclePrivilegeFactory.CreateSession());
            addToDictionary(_oraclePrivilegeFactory.DropAnyIndex());
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddCheckUserAndLoginCreationPrivileges phase.
        /// </summary>
        internal virtual void AddCheckUserAndLoginCreationPrivileges()
        {
            addToDictionary(_oraclePrivilegeFactory.SelectCatalogRole());
            addToDictionary(_oraclePrivilegeFactory.CreateSession());
            addToDictionary(_oraclePrivilegeFactory.CreateUser());
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddCheckUserAndRoleManagementPrivileges phase.
        /// </summary>
        /// <param name="users">The Users for which to check privileges</param>
        /// <param name="roles">The Roles for which to check privileges</param>
        internal virtual void AddCheckUserAndRoleManagementPrivileges(IEnumerable<DatabaseUser> users, IEnumerable<DatabaseRole> roles)
        {
            // Both collections are enumerated in AddGrantPrivilegesChecks, so nulls are rejected
            // before any entry is added.
            Guard.VerifyArgumentNotNull(users, nameof(users));
            Guard.VerifyArgumentNotNull(roles, nameof(roles));

            addToDictionary(_oraclePrivilegeFactory.SelectCatalogRole());
            addToDictionary(_oraclePrivilegeFactory.CreateSession());
            addToDictionary(_oraclePrivilegeFactory.CreateRole());
            addToDictionary(_oraclePrivilegeFactory.GrantAnyRole());
            // Runs after the fixed checks so that grants requested for users and roles overwrite
            // any flag already stored for the same privilege.
            AddGrantPrivilegesChecks(users, roles);
        }

        private void addToDictionary(OraclePrivilege privilege)
        {
            // Keeps an existing entry and its flag unchanged.
            _privileges.TryAdd(privilege, false);
        }

        private void addToDictionary(OracleSystemRole role)
        {
            _systemRoles.TryAdd(role, false);
        }

        /// <summary>
        /// Sets the permissions to be checked during the permissions checker's AddGrantPrivileges phase.
        /// </summary>
        internal void AddGrantPrivilegesChecks(IEnumerable<DatabaseUser> users, IEnumerable<DatabaseRole> roles)
        {
            foreach (var role in roles)
            {
                foreach (var privilege in role.Privileges)
                {
                    addOrUpdateOraclePrivilege(privilege);
                }
            }
            foreach (var user in users)
            {
                foreach (var privilege in user.Privileges)
                {
                    addOrUpdateOraclePrivilege(privilege);
                }
                foreach (var role in user.SystemRoles)
                {
                    // Throws part way through, so entries added for earlier users and roles stay
                    // in the dictionaries.
                    if (!(role is OracleSystemRole))
                    {
                        throw new ArgumentException($"A non-Oracle system role \"{role.Name }\" was added to the User \"{user.Name}\"");
                    }
                    // Keyed by name only, so two requests for the same role collapse into one
                    // entry.
                    var key = new OracleSystemRole(role.Name);
                    // The stored flag is true only when the account lacks GRANT ANY PRIVILEGE.
                    // Evaluating HasGrantAnyPrivileges the first time queries the database.
                    _systemRoles.AddOrUpdate(key, !HasGrantAnyPrivileges, (k, v) => !HasGrantAnyPrivileges);
                }
            }
        }

        private void addOrUpdateOraclePrivilege(Privilege privilege)
        {
            if (privilege is OraclePrivilege oraclePrivilege)
            {
                // Rebuilt from SqlText alone so the key matches entries made by the factory with
                // the default admin option.
                var key = new OraclePrivilege(oraclePrivilege.SqlText);
                _privileges.AddOrUpdate(key, !HasGrantAnyPrivileges, (k, v) => !HasGrantAnyPrivileges);
            }
            else
            {
                throw new ArgumentException($"A non-Oracle privilege \"{privilege.SqlText}\" was added to the User/Role");
            }
        }

        /// <summary>
        /// Returns one text per missing role or privilege; an empty sequence means nothing is
        /// missing.
        /// </summary>
        internal virtual IEnumerable<string> Check()
        {
            var unRunOperations = new List<string>();
            //Skip all checks if the user has the DBA privilege
            if (_privileges.Any() || _systemRoles.Any())
            {
                // The DBA role is queried only if there is something to check; with no entries the
                // loops below add nothing anyway.
                if (_hasDBAPrivilege.Value)//enumerate over booleans first since they are cheaper than DB calls.
                {
                    return Enumerable.Empty<string>();
                }
            }
            
            foreach (var role in _systemRoles)
            {
                if (!role.Key.Check(_oracleSchemaServices, role.Value))
                {
                    // Roles report the full grant statement, while privileges below report their
                    // debug text.
                    unRunOperations.Add(role.Key.GetFullSQLText(role.Value));
                }
            }
            foreach (var privilege in _privileges)
            {
                if (!privilege.Key.Check(_oracleSchemaServices, privilege.Value))
                {
                    unRunOperations.Add(privilege.Key.GetDebugText());
                }
            }
            return unRunOperations;
        }
    }
}
