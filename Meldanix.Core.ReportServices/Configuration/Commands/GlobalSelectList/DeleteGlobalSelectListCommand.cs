/*
 * Deletes global select lists by ID. The constructor reads an "ID" from each element of the "data"
 * list, and PreExecute requires the Admin or CanCreateEditDashboards privilege. Execute deletes
 * each list that still exists and logs an audit entry that names it.
 */
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Public.Generic;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using DeleteArgs = Meldanix.Core.ReportServices.Audit.GlobalSelectListDeletedArgs;
using Localization = Meldanix.Localization.Strings;


namespace Meldanix.Core.ReportServices.Configuration.Commands.GlobalSelectList
{
    [CommandHandler(CommandType.DeleteGlobalSelectList)]
    class DeleteGlobalSelectListCommand: CommandHandler
    {
        /// <summary>
        /// IDs in request order; a repeated ID is kept, and the second pass over it finds nothing
        /// and is skipped.
        /// </summary>
        private readonly List<long> _listIDs = new List<long>();

        public DeleteGlobalSelectListCommand(Element cmdData)
            : base(cmdData)
        {
            RequireLockScope = false;
            ServiceObjectList<Element> serverUserElements = (ElementList)cmdData["data"];
            foreach (var serverUserElement in serverUserElements)
            {
                // Convert.ToInt64 throws for a value that is not numeric, so a bad ID fails while
                // the command is being built.
                _listIDs.Add(Convert.ToInt64(serverUserElement["ID"]));
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);
            ProductPrivilegeFlags privFlags = Module.GetProductPrivilege(args.Session);
            bool hasAdminRights = privFlags.IsFlagSet(ProductPrivilegeFlags.Admin);
            bool canCreateDeleteSelectlist = privFlags.IsFlagSet(ProductPrivilegeFlags.CanCreateEditDashboards);
            // Only a session lacking both flags is refused; no per-list ownership is checked here.
            if (!hasAdminRights && !canCreateDeleteSelectlist)
            {
                throw new InsufficientPrivilegeError(Localization.Strings.GetString("STR_RS_NO_PRIV_TO_DELETE_GLOBAL_SELECT_LIST"));
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            IGlobalSelectListProvider selectListProvider = ReportingDashboardsProvider.GetRequiredService<IGlobalSelectListProvider>();
            IGlobalSelectListDataAccess globalSelectListDA = ReportingDashboardsProvider.GetRequiredService<IGlobalSelectListDataAccess>();

            foreach (long listId in _listIDs)
            {
                // The list is fetched before deletion so its name is still available for the audit
                // entry.
                var listAudit = selectListProvider.GetGlobalSelectListByID(args.DataSourceName, listId);

                // An ID with no matching list is skipped: nothing is deleted or audited and no
                // error is raised.
                if (listAudit != null)
                {
                    globalSelectListDA.DeleteGlobalSelectListByID(args.DataSourceName, listId);

                    var deleteArgs = new DeleteArgs(listId, listAudit.Name);
                    GlobalSelectListLogAuditEntry.Log(args.Session, deleteArgs, args.Context);
                }
            }
        }
    }
}
