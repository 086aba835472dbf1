/*
 * Updates global select lists from the "data" list of rptselectlist rows. PreExecute runs the base
 * checks, requires ConfigurationSet or UpdateDashboard, and validates every row before Execute
 * touches any. Each list must exist, its name must not clash with another stored list, and no two
 * rows in the batch may share a name. Execute reloads each list, writes a row only when its name,
 * XML or flags differ from the stored values, and audits only those writes.
 */
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using System;
using System.Collections.Generic;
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

namespace Meldanix.Core.ReportServices.Configuration.Commands.GlobalSelectList
{
    [CommandHandler(CommandType.UpdateGlobalSelectList)]
    class UpdateGlobalSelectListCommand : CommandHandler
    {
        /// <summary>
        /// Initialized at declaration and filled in request order by the constructor.
        /// </summary>
        private readonly List<rptselectlist> _selectLists = new List<rptselectlist>();

        // cmdData should contain array of rptselectlist objects.
        public UpdateGlobalSelectListCommand(Element cmdData)
            :base(cmdData)
        {
            RequireLockScope = false;

            ElementList selectLists = (ElementList)cmdData["data"];

            foreach (Element selectList in selectLists)
            {
                _selectLists.Add(selectList.ToDataObject<rptselectlist>());
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // The base checks run before the privilege and name checks below.
            base.PreExecute(args);

            // Validate all rptselectlists meet validation rules before doing anything.
            ProductPrivilegeFlags productPrivileges = Module.GetProductPrivilege(args.Session);
            
            //Check that this user has the CONFIGURATION_SET privilege
            if (!productPrivileges.IsFlagSet(ProductPrivilegeFlags.ConfigurationSet) && !productPrivileges.IsFlagSet(ProductPrivilegeFlags.UpdateDashboard))
            {
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_NO_PRIV_TO_UPDATE_GLOBAL_SELECT_LIST"));
            }

            // Both services are resolved once and reused for every row.
            var globalSelectListProvider = ReportingDashboardsProvider.GetRequiredService<IGlobalSelectListProvider>();
            var globalSelectListDataAccess = ReportingDashboardsProvider.GetRequiredService<IGlobalSelectListDataAccess>();

            var selectListNames = new HashSet<string>();
            foreach (rptselectlist selectList in _selectLists)
            {
                // Read once and used for both conflict checks and for the batch name set.
                var name = selectList.selectlistname;

                // Validate target: Exists
                if (globalSelectListProvider.GetGlobalSelectListByID(args.DataSourceName, selectList.selectlistnum) == null)
                {
                    throw new ItemNotFoundError(Strings.GetString("STR_RS_GLOBAL_SELECT_LIST_NOT_FOUND_FOR_UPDATE", selectList.selectlistnum));
                }
                // Validate target: Name change would not result in name conflict
                if (globalSelectListDataAccess.IsGlobalSelectListNameInUse(args.DataSourceName, name, selectList.selectlistnum))
                {
                    throw new ItemNameInUseError(Strings.GetString("STR_RS_GLOBAL_SELECT_LIST_NAME_ALREADY_EXISTS_IN_SYSTEM", name));
                }

                // Validate duplicates: There are no other items with the same name
                if (selectListNames.Contains(name))
                {
                    // Two rows both named "Regions" fail here on the second, even when neither
                    // name is in use in storage.
                    throw new ItemNameInUseError(Strings.GetString("STR_RS_GLOBAL_SELECT_LIST_NAME_ALREADY_EXISTS_IN_SYSTEM", name));
                }
                selectListNames.Add(name);
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
           
            // Resolved again here, separately from the instance used in PreExecute.
            var globalSelectListProvider = ReportingDashboardsProvider.GetRequiredService<IGlobalSelectListProvider>();

            foreach (var selectList in _selectLists)
            {
                // Reloaded at write time; a list that no longer exists is skipped without error.
                var currentVersion = globalSelectListProvider.GetGlobalSelectListByID(args.DataSourceName, selectList.selectlistnum);

                if (currentVersion != null)
                {
                    // A row that resends the stored name, XML and flags unchanged causes no write
                    // and no audit entry; changing only the flags triggers both.
                    if (currentVersion.Name != selectList.selectlistname
                        || currentVersion.Xml != selectList.selectlistxml
                        || currentVersion.Flags != selectList.flags)
                    {
                        // The submitted row is passed to Update as received.
                        args.DataAccess.Update(selectList);
                        // Only log to Audit if a change has been made.
                        var globalSelectListUpdatedArgs = new GlobalSelectListUpdatedArgs(selectList.selectlistnum, selectList.selectlistname);
                        GlobalSelectListLogAuditEntry.Log(args.Session, globalSelectListUpdatedArgs, args.Context);
                        
                    }
                }
            }
        }
    }
}
