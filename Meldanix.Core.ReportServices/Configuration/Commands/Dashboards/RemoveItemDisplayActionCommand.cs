/*
 * Provides the shared removal of display actions from a dashboard or report. The constructor
 * parses the target ID, a flag that asks for the updated configuration, and a list of
 * dashboardaction rows. PreExecute rejects the command if any row's dashboardnum differs from the
 * target ID. Execute deletes each row with its data map and audits it, then updates the item's
 * modification date once and, if asked, returns the serialized configuration. Subclasses provide
 * the access checks, the lock type and the audit call.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core.ReportServices.Configuration.Commands;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    internal abstract class RemoveItemDisplayActionCommand : CommandHandler
    {
        protected readonly long _itemID;
        /// <summary>
        /// Rows built from the data list; each must name the same item as _itemID, which
        /// CheckIDsMatch enforces.
        /// </summary>
        protected readonly List<dashboardaction> _dbObjects;
        protected readonly bool _requestUpdatedConfig;
        protected RemoveItemDisplayActionCommand(Element cmdData)
            : base(cmdData)
        {
            RequireLockScope = false;
            _itemID = Convert.ToInt64(cmdData["ID"]);
            _requestUpdatedConfig = Convert.ToBoolean(cmdData["requestUpdatedConfig"]);
            _dbObjects = new List<dashboardaction>();
            // Each list element must wrap its row under a dashboardaction field. An empty list
            // deletes nothing, but Execute still updates the modification date.
            foreach (Element element in (ElementList)cmdData["data"])
            {
                var dbObject = ((Element)element["dashboardaction"]).ToDataObject<dashboardaction>();
                _dbObjects.Add(dbObject);
            }
        }
        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);
            CheckIDsMatch();
        }
        private void CheckIDsMatch()
        {
            foreach (var dbObject in _dbObjects)
            {
                // For example, with ID 5, a list holding rows for items 5 and 6 is rejected as a
                // whole before anything is deleted.
                if (dbObject.dashboardnum != _itemID)
                {
                    throw new MeldanixException(Strings.GetString("STR_RS_ERROR_ITEM_ID_DOES_NOT_MATCH"), "INCONSISTENT_DATA");
                }
            }
        }
        internal override void Execute(ExecuteCommandArgs args)
        {
            foreach (var dbObject in _dbObjects)
            {
                args.DataAccess.Delete(dbObject);
                // The data map is keyed by action number, so it is deleted for each row, right
                // after the action itself.
                args.DataAccess.Delete_New(Meldanix.Data.Delete<dashboardactiondatamap>.Where.Column(dashboardactiondatamap.Columns.DASHBOARDACTNUM).Equals.Value.EndQuery, dbObject.dashboardactnum);
                Log(args, dbObject);
            }
            args.DataAccess.UpdateItemModificationDate_Old(ConfigLockType, _itemID);
            if (_requestUpdatedConfig)
            {
                args.Result.SetResponse(this, ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, _itemID, ConfigLockType, "dashboardaction"));
            }
        }
        protected abstract ConfigLockType ConfigLockType { get; }
        protected abstract void Log(ExecuteCommandArgs args, dashboardaction dact);
    }
}
