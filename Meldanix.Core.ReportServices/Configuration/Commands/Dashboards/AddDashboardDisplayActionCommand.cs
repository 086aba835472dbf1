/*
 * Adds display actions, each with its data maps, to one dashboard in a single command. The
 * constructor reads the target ID, a flag asking for the updated configuration back, and the list
 * of action and data-map pairs. PreExecute rejects the whole batch if any action names another
 * item or an undefined event type, and it does so before anything is written. Execute inserts each
 * action and then its maps, audits each action through the subclass, and touches the item's
 * modification date once at the end.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    /// <summary>
    /// Shared base class. The subclass fixes which lock type the item uses and how each added
    /// action is audited.
    /// </summary>
    internal abstract class AddItemDisplayActionCommand : CommandHandler
    {
        protected readonly long _itemID;
        /// <summary>
        /// Each entry pairs one action with the data maps that belong to it, kept in the order they
        /// arrived in the command's data list.
        /// </summary>
        protected readonly List<Tuple<dashboardaction, List<dashboardactiondatamap>>> _dataItems;
        protected readonly bool _requestUpdatedConfig;
        protected abstract ConfigLockType ConfigLockType { get; }
        protected abstract void Log(ExecuteCommandArgs args, dashboardaction dact);

        protected AddItemDisplayActionCommand(Element cmdData) : base(cmdData)
        {
            RequireLockScope = false;
            _itemID = Convert.ToInt64(cmdData["ID"]);
            _requestUpdatedConfig = Convert.ToBoolean(cmdData["requestUpdatedConfig"]);
            _dataItems = new List<Tuple<dashboardaction, List<dashboardactiondatamap>>>();

            // Each data element must carry a dashboardaction element and a dashboardactiondatamap
            // list. An empty data list yields no items, and Execute then only updates the
            // modification date.
            foreach(Element data in (ElementList)cmdData["data"])
            {
                var dbAction = ((Element)data["dashboardaction"]).ToDataObject<dashboardaction>();

                var dbActionDataMaps = new List<dashboardactiondatamap>();
                foreach(Element data1 in (ElementList)data["dashboardactiondatamap"])
                {
                    dbActionDataMaps.Add(data1.ToDataObject<dashboardactiondatamap>());
                }

                _dataItems.Add(Tuple.Create(dbAction, dbActionDataMaps));
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);

            // Both checks walk every pair before Execute runs, so a single bad pair stops the
            // batch with nothing inserted.
            CheckIDsMatch();
            CheckActionTypes();
        }

        private void CheckIDsMatch()
        {
            foreach(var pair in _dataItems)
            {
                if(pair.Item1.dashboardnum != _itemID)
                {
                    throw new MeldanixException(Strings.GetString("STR_RS_ERROR_ITEM_ID_DOES_NOT_MATCH"), "INCONSISTENT_DATA");
                }
            }
        }

        private void CheckActionTypes()
        {
            foreach(var pair in _dataItems)
            {
                var actionData = pair.Item1;
                // Enum.IsDefined accepts only values named in DashboardEventTypes. An actiontype
                // number that matches no member throws BAD_ACTION_TYPE.
                if(!Enum.IsDefined(typeof(DashboardEventTypes), actionData.actiontype))
                {
                    throw new MeldanixException(Strings.GetString("STR_RS_ERROR_BAD_ACTION_TYPE", actionData.actiontype), "BAD_ACTION_TYPE");
                }
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            foreach(var pair in _dataItems)
            {
                dashboardaction dbAction = pair.Item1;
                // The action must be inserted before its maps, because each map copies
                // dashboardactnum from the action just written.
                args.DataAccess.Insert(dbAction);

                foreach(dashboardactiondatamap dbActionDataMap in pair.Item2)
                {
                    dbActionDataMap.dashboardactnum = dbAction.dashboardactnum;
                    args.DataAccess.Insert(dbActionDataMap);
                }

                // One audit entry is written per action, after all of its maps are in.
                Log(args, dbAction);
            }

            // This runs once after all pairs, not once per action.
            args.DataAccess.UpdateItemModificationDate_Old(ConfigLockType, _itemID);

            // Without the flag the command sets no response at all.
            if(_requestUpdatedConfig)
            {
                args.Result.SetResponse(this, ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, _itemID, ConfigLockType, "dashboardaction"));
            }
        }
    }

    [Meldanix.Core.ReportServices.Configuration.CommandHandler(CommandType.AddDashboardDisplayAction)]
    internal class AddDashboardDisplayActionCommand : AddItemDisplayActionCommand
    {
        public AddDashboardDisplayActionCommand(Element cmdData) : base(cmdData) { }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);

            // The access check is skipped when the ID is 0. Any other ID requires BasicAccess.
            if(_itemID != 0 && !Dashboard.CheckUserAccessLevel(args.Session, _itemID, ItemAccessLevel.BasicAccess))
            {
                throw new InsufficientPrivilegeError(ConfigLockType.Dashboard, _itemID);
            }

            var dash = Dashboard.FromIDInsecure(args.DataSourceName, _itemID);
            // A dashboard that cannot be found passes this check. One that is found but is neither
            // normal nor public is rejected.
            if(dash != null && !dash.IsNormal && !dash.IsPublic)
            {
                throw new MeldanixException(Strings.GetString("STR_RS_DASHBOARD_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE");
            }
        }

        protected override ConfigLockType ConfigLockType
        {
            get { return ConfigLockType.Dashboard; }
        }

        protected override void Log(ExecuteCommandArgs args, dashboardaction dact)
        {
            // The audit entry records the dashboard, the new action number and its caption.
            DashboardLogAuditEntry.Log(args.Session, new DashboardDisplayActionAddedArgs(dact.dashboardnum, dact.dashboardactnum, dact.caption), context: args.Context);
        }
    }
}
