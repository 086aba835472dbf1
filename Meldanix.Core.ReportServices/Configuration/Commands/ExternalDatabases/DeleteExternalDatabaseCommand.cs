/*
 * Deletes external database configurations by ID. The constructor reads "ID" from each element of
 * "data", and PreExecute requires ConfigurationSet or CreateDashboard. Execute deletes each
 * configuration that still exists and writes an audit entry with its ID and name.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;

namespace Meldanix.Core.ReportServices.Configuration.Commands.ExternalDatabases
{
    [CommandHandler(CommandType.DeleteExternalDatabaseConfiguration)]
    class DeleteExternalDatabaseCommand : CommandHandler
    {
        /// <summary>
        /// IDs in request order; duplicates are kept as sent.
        /// </summary>
        private readonly List<long> _databaseIds;

        public DeleteExternalDatabaseCommand(Element cmdData)
            :base(cmdData)
        {
            RequireLockScope = false;

            ElementList databases = (ElementList)cmdData["data"];

            _databaseIds = new List<long>();
            foreach (Element database in databases)
            {
                // Convert.ToInt64 throws on a missing or non-numeric "ID", failing the command at
                // construction.
                _databaseIds.Add(Convert.ToInt64(database["ID"]));
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            //Check that this user has the CONFIGURATION_SET privilege
            ProductPrivilegeFlags productPrivileges = Module.GetProductPrivilege(args.Session);
            if (!productPrivileges.IsFlagSet(ProductPrivilegeFlags.ConfigurationSet) && !productPrivileges.IsFlagSet(ProductPrivilegeFlags.CreateDashboard))
            {
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_NO_PRIV_TO_DELETE_EXTERNAL_DATABASE"));
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            foreach (var databaseId in _databaseIds)
            {
                // Loaded before deleting so its name is still available for the audit entry; an ID
                // with no configuration is skipped without error or audit entry.
                var externalDatabase = ExternalDatabaseConfiguration.GetConfigurationByID(args.DataSourceName, databaseId);
                if (externalDatabase != null)
                {
                    ExternalDatabaseConfiguration.Delete(args.DataSourceName, databaseId);
                    var externalDatabaseArgs = new ExternalDatabaseDeletedArgs(databaseId, externalDatabase.Name);
                    ExternalDatabaseLogEntry.Log(args.Session, externalDatabaseArgs, args.Context);
                }
            }

        }
    }
}
