/*
 * Updates existing external database configurations. The constructor parses each "databases"
 * element once and keeps both the ExternalDatabaseConfiguration wrapper and the raw
 * externaldbconfig: validation and saving use the wrapper, while the audit comparison needs the
 * raw column values. PreExecute requires ConfigurationSet or CreateDashboard, then checks that
 * each entry exists and that its name clashes neither with another stored configuration nor with
 * an earlier entry in the batch. Execute reloads each configuration, updates it and logs one audit
 * entry per column whose stored value differs from the submitted one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.Data;

namespace Meldanix.Core.ReportServices.Configuration.Commands.ExternalDatabases
{
    [CommandHandler(CommandType.UpdateExternalDatabaseConfiguration)]
    class UpdateExternalDatabaseCommand : CommandHandler
    {
        /// <summary>
        /// Item1 is the wrapper that is validated and passed to Update; Item2 is the parsed row
        /// whose ColumnValues drive the audit comparison.
        /// </summary>
        private readonly List<Tuple<ExternalDatabaseConfiguration, externaldbconfig>> _externalDatabases;

        // cmdData should contain array of externaldbconfig objects.
        public UpdateExternalDatabaseCommand(Element cmdData)
            : base(cmdData)
        {
            RequireLockScope = false;

            ElementList databases = (ElementList)cmdData["databases"];
            _externalDatabases = new List<Tuple<ExternalDatabaseConfiguration, externaldbconfig>>();

            foreach (Element database in databases)
            {
                externaldbconfig rptDatabase = database.ToDataObject<FenteLor.externaldbconfig>();
                _externalDatabases.Add(new Tuple<ExternalDatabaseConfiguration, externaldbconfig>(new ExternalDatabaseConfiguration(rptDatabase), rptDatabase));
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // Validate all external databases meet validation rules before doing anything.
            //Check that this user has the CONFIGURATION_SET privilege
            ProductPrivilegeFlags productPrivileges = Module.GetProductPrivilege(args.Session);
            if (!productPrivileges.IsFlagSet(ProductPrivilegeFlags.ConfigurationSet) && !productPrivileges.IsFlagSet(ProductPrivilegeFlags.CreateDashboard))
            {
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_NO_PRIV_TO_UPDATE_EXTERNAL_DATABASE"));
            }

            // Names seen so far in this batch; renaming two entries both to "Prod" fails on the
            // second.
            var databaseNames = new HashSet<string>();
            foreach (ExternalDatabaseConfiguration database in _externalDatabases.Select(tup => tup.Item1))
            {
                // Validate target: Exists
                if (ExternalDatabaseConfiguration.GetConfigurationByID(args.DataSourceName, database.ID) == null)
                {
                    throw new ItemNotFoundError(Strings.GetString("STR_RS_EXTERNAL_DATABASE_NOT_FOUND_FOR_UPDATE", database.ID));
                }
                // Validate target: Name change would not result in name conflict
                if (args.DataAccess.IsExternalDatabaseNameInUse(database.Name, database.ID))
                {
                    throw new ItemNameInUseError(Strings.GetString("STR_RS_DUPLICATE_EXTERNAL_DATABASE_ALREADY_EXISTS_IN_SYSTEM", database.Name));
                }

                // Validate duplicates: There are no other items with the same name
                if (databaseNames.Contains(database.Name))
                {
                    throw new ItemNameInUseError(Strings.GetString("STR_RS_DUPLICATE_EXTERNAL_DATABASE_ALREADY_EXISTS_IN_SYSTEM", database.Name));
                }

                databaseNames.Add(database.Name);
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            foreach (Tuple<ExternalDatabaseConfiguration, externaldbconfig> externalDatabase in _externalDatabases)
            {
                ExternalDatabaseConfiguration database = externalDatabase.Item1;
                externaldbconfig rptDatabase = externalDatabase.Item2;
                // Loaded before Update, so it holds the values as stored before this change; an
                // entry that no longer exists is skipped.
                var currentVersion = ExternalDatabaseConfiguration.GetConfigurationByID(args.DataSourceName, database.ID);
                if (currentVersion != null)
                {
                    ExternalDatabaseConfiguration.Update(args.DataSourceName, database);
                    // The pre-update version is round-tripped through ToElement and ToDataObject
                    // to get the same column form as the submitted row.
                    externaldbconfig newExternaldbconfigData = currentVersion.ToElement().ToDataObject<FenteLor.externaldbconfig>();
                    // Submitted columns keyed by column name, so each stored column can be looked
                    // up directly.
                    Dictionary<string, ColumnValue> currentDataMap = rptDatabase.ColumnValues.ToDictionary(cv => cv.ColumnName);
                    
                    // The 'properties' update mapping does not support updating each individual property within this property bag, so need to manually check and log each
                    foreach (ColumnValue cv in newExternaldbconfigData.ColumnValues)
                    {
                        // object.Equals compares the boxed values, so a stored name "A" against a
                        // submitted "B" logs one entry naming that column, and equal values log
                        // nothing.
                        if (!object.Equals(cv.Value, currentDataMap[cv.ColumnName].Value))
                        {
                            ExternalDatabaseUpdatedArgs externalDatabaseArgs = new ExternalDatabaseUpdatedArgs(database.ID, database.Name, cv.ColumnName);
                            ExternalDatabaseLogEntry.Log(args.Session, externalDatabaseArgs, args.Context);
                        }
                    }
                }
            }
        }
    }
}
