/*
 * Creates one or more global select lists from the "data" element list of a command. The
 * constructor turns each element into an rptselectlist. PreExecute checks privileges and validates
 * the whole batch, and Execute inserts each list and writes an audit entry for it. Every list is
 * validated in PreExecute before any insert, so one bad entry rejects the batch before any of its
 * lists is written.
 */
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Public.Generic;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using CreateArgs = Meldanix.Core.ReportServices.Audit.GlobalSelectListCreatedArgs;
using Localization = Meldanix.Localization.Strings;

namespace Meldanix.Core.ReportServices.Configuration.Commands.GlobalSelectList
{
    [CommandHandler(CommandType.CreateGlobalSelectList)]
    class CreateGlobalSelectListCommand : CommandHandler
    {
        /// <summary>
        /// Lists parsed in the constructor, in request order; PreExecute validates them and Execute
        /// inserts them in this same order.
        /// </summary>
        private readonly List<rptselectlist> _selectLists = new List<rptselectlist>();

        public CreateGlobalSelectListCommand(Element cmdData)
            : base(cmdData)
        {
            RequireLockScope = false;

            ServiceObjectList<Element> serverUserElements = (ElementList)cmdData["data"];
            foreach (Element serverUserElement in serverUserElements)
            {
                _selectLists.Add(serverUserElement.ToDataObject<rptselectlist>());
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);
            // Either the Admin flag or the CanCreateEditDashboards flag is enough; only a session
            // holding neither is refused.
            ProductPrivilegeFlags privFlags = Module.GetProductPrivilege(args.Session);
            bool hasAdminRights = privFlags.IsFlagSet(ProductPrivilegeFlags.Admin);
            bool canCreateDeleteSelectlist = privFlags.IsFlagSet(ProductPrivilegeFlags.CanCreateEditDashboards);
            if (!hasAdminRights && !canCreateDeleteSelectlist)
            {
                throw new InsufficientPrivilegeError(Localization.Strings.GetString("STR_RS_NO_PRIV_TO_CREATE_GLOBAL_SELECT_LIST"));
            }

            IGlobalSelectListDataAccess globalSelectListDA = ReportingDashboardsProvider.GetRequiredService<IGlobalSelectListDataAccess>();
            // Names already accepted in this batch, so duplicates within one request are caught as
            // well as clashes with stored lists.
            HashSet<string> names = new HashSet<string>();
            foreach (rptselectlist selectList in _selectLists)
            {
                string selectListName = selectList.selectlistname;
                // A null or empty name stops the whole batch before the XML or any stored name is
                // checked.
                if (StringUtils.IsNullOrEmpty(selectListName))
                {
                    throw new MeldanixException
                        (Localization.Strings.GetString("STR_RS_GLOBAL_SELECT_LIST_NAME_CANNOT_BE_EMPTY"),
                        "SELECT_LIST_EMPTY_NAME");
                }
                if (StringUtils.IsNullOrEmpty(selectList.selectlistxml))
                {
                    throw new MeldanixException
                        (Localization.Strings.GetString("STR_RS_GLOBAL_SELECT_LIST_XML_CANNOT_BE_EMPTY", selectListName),
                        "SELECT_LIST_EMPTY_XML");
                }

                // Checks the name against stored lists of the command's data source; a clash stops
                // the whole batch.
                if (globalSelectListDA.IsGlobalSelectListNameInUse(args.DataSourceName, selectListName, 0))
                {
                    throw new ItemNameInUseError(Localization.Strings.GetString("STR_RS_GLOBAL_SELECT_LIST_NAME_ALREADY_EXISTS_IN_SYSTEM", selectListName));
                }
                // Example: a batch named A, B, A passes for A and B, then the second A is found
                // here and an ItemNameInUseError is thrown.
                if (names.Contains(selectListName))
                {
                    throw new ItemNameInUseError(Localization.Strings.GetString("STR_RS_GLOBAL_SELECT_LIST_NAME_ALREADY_EXISTS_IN_SYSTEM", selectListName));
                }
                names.Add(selectListName);
            }
        }
        
        internal override void Execute(ExecuteCommandArgs args)
        {
            foreach (rptselectlist selectList in _selectLists)
            {
                // The key is reset to 0 before every insert, whatever the request carried.
                selectList.selectlistnum = 0;
                args.DataAccess.Insert(selectList);

                // The audit entry reads selectlistnum after Insert, so it records whatever value
                // Insert left in that field.
                var createArgs = new CreateArgs(selectList.selectlistnum, selectList.selectlistname);
                GlobalSelectListLogAuditEntry.Log(args.Session, createArgs, args.Context);
            }
        }
    }
}
