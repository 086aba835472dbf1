/*
 * Creates external database configurations from the "databases" list. Each element is parsed into
 * an externaldbconfig and wrapped in an ExternalDatabaseConfiguration. PreExecute requires
 * ConfigurationSet or CreateDashboard and validates every entry before Execute saves any, so one
 * invalid entry blocks the whole batch. Execute marks each entry as a Dashboard configuration,
 * saves it and writes a creation audit entry.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using Meldanix.Localization;
using Meldanix;

namespace Meldanix.Core.ReportServices.Configuration.Commands.ExternalDatabases
{
    [CommandHandler(CommandType.CreateExternalDatabaseConfigurations)]
    class CreateExternalDatabaseCommand : CommandHandler
    {
        /// <summary>
        /// Wrapped configurations in request order, shared between validation and saving.
        /// </summary>
        private readonly List<ExternalDatabaseConfiguration> _externalDatabases;

        // cmdData should contain array of externaldbconfig objects.
        public CreateExternalDatabaseCommand(Element cmdData)
            : base(cmdData)
        {
            RequireLockScope = false;

            ElementList databases = (ElementList)cmdData["databases"];
            _externalDatabases = new List<ExternalDatabaseConfiguration>();

            foreach (Element database in databases)
            {
                _externalDatabases.Add(new ExternalDatabaseConfiguration(database.ToDataObject<FenteLor.externaldbconfig>()));
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // Validate all external databases meet validation rules before doing anything.
            //Check that this user has the CONFIGURATION_SET privilege
            ProductPrivilegeFlags productPrivileges = Module.GetProductPrivilege(args.Session);
            // Either privilege is enough; only a session holding neither is refused.
            if (!productPrivileges.IsFlagSet(ProductPrivilegeFlags.ConfigurationSet) && !productPrivileges.IsFlagSet(ProductPrivilegeFlags.CreateDashboard))
            {
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_NO_PRIV_TO_CREATE_EXTERNAL_DATABASE"));
            }

            // Names already seen earlier in this batch, used to catch duplicates within the
            // request.
            var databaseNames = new HashSet<string>();
            foreach (ExternalDatabaseConfiguration database in _externalDatabases)
            {
                // Each entry is checked in a fixed order (name, data source name, user name, then
                // name conflicts); the first failure throws and later entries are not examined.
                if (StringUtils.IsNullOrEmpty(database.Name))
                {
                    throw new MeldanixException(Strings.GetString("STR_RS_EXT_DATABASE_NAME_CANNOT_BE_EMPTY"), "EXT_DATABASE_EMPTY_NAME", 0);
                }
                if (StringUtils.IsNullOrEmpty(database.DataSourceName))
                {
                    throw new MeldanixException(Strings.GetString("STR_RS_EXT_DATABASE_ODBC_CANNOT_BE_EMPTY", database.Name), "EXT_DATABASE_EMPTY_ODBC", 0);
                }
                if (StringUtils.IsNullOrEmpty(database.UserName))
                {
                    throw new MeldanixException(Strings.GetString("STR_RS_EXT_DATABASE_USERNAME_CANNOT_BE_EMPTY", database.Name), "EXT_DATABASE_EMPTY_USERNAME", 0);
                }
                // The stored-name check passes the entry's own ID. The batch check below catches
                // two new entries both named "Sales", which nothing in storage can reveal because
                // neither is saved until Execute.
                if (args.DataAccess.IsExternalDatabaseNameInUse(database.Name, database.ID))
                {
                    throw new ItemNameInUseError(Strings.GetString("STR_RS_DUPLICATE_EXTERNAL_DATABASE_ALREADY_EXISTS_IN_SYSTEM", database.Name));
                }
                if (databaseNames.Contains(database.Name))
                {
                    throw new ItemNameInUseError(Strings.GetString("STR_RS_DUPLICATE_EXTERNAL_DATABASE_ALREADY_EXISTS_IN_SYSTEM", database.Name));
                }

                databaseNames.Add(database.Name);
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            foreach (ExternalDatabaseConfiguration externalDatabase in _externalDatabases)
            {
                // Set here, so whatever type the request carried is overwritten with Dashboard.
                externalDatabase.ConfigurationType = ExternalDatabaseConfigType.Dashboard;

                ExternalDatabaseConfiguration.Save(args.DataSourceName, externalDatabase);
                // Built after Save, so the audit entry carries the ID as it stands once the
                // configuration is saved.
                var externalDatabaseArgs = new ExternalDatabaseCreatedArgs(externalDatabase.ID, externalDatabase.Name);
                ExternalDatabaseLogEntry.Log(args.Session, externalDatabaseArgs, args.Context);
            }
        }
    }
}
