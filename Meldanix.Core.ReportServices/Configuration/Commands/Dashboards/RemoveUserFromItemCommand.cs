/*
 * Removes user sharing entries from a dashboard or report. The constructor parses the target ID
 * and a list of dashboardxuser rows. For each row, Execute deletes the matching entry, audits it,
 * updates the item's modification date and sets the serialized sharing configuration as the
 * response. Subclasses supply the checks, the lock type and the audit call.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core.ReportServices.Configuration.Commands;
using Meldanix.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    internal abstract class RemoveUserFromItemCommand : CommandHandler
    {
        protected readonly List<dashboardxuser> _dbObjects;
        protected readonly long _itemID;

        protected RemoveUserFromItemCommand(Element cmdData) : base(cmdData)
        {
            RequireLockScope = false;
            // Unlike the display-action commands, the submitted rows are not compared with this
            // ID; the delete below always uses _itemID.
            _itemID = Convert.ToInt64(cmdData["ID"]);
            var list = (ElementList)cmdData["data"];
            _dbObjects = new List<dashboardxuser>();
            foreach (Element o in list)
            {
                _dbObjects.Add(o.ToDataObject<dashboardxuser>());
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            foreach (var dbObject in _dbObjects)
            {
                // The row is matched on item ID, user type and user number together, so only that
                // exact sharing entry is removed. The item ID comes from _itemID, not from the
                // submitted row.
                args.DataAccess.Delete_New(Meldanix.Data.Delete<dashboardxuser>.Where.Column(dashboardxuser.Columns.DASHBOARDNUM).Equals.Value.And.Column(dashboardxuser.Columns.USERTYPE).Equals.Value.And.Column(dashboardxuser.Columns.USERNUM).Equals.Value.EndQuery, _itemID, dbObject.usertype, dbObject.usernum);
                Log(args, dbObject);
                args.DataAccess.UpdateItemModificationDate_Old(ConfigLockType, _itemID);
                args.Result.SetResponse(this, ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, _itemID, ConfigLockType, "dashboardxuser"));
            }
        }
        protected abstract ConfigLockType ConfigLockType { get; }
        protected abstract long Log(ExecuteCommandArgs args, dashboardxuser dxu);
    }
}
