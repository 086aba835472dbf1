/*
 * Shares one dashboard with users by inserting or updating one dashboardxuser row for each entry
 * in the command's data list. The base PreExecute checks that every row targets the given ID and
 * has a defined role type. The dashboard subclass then demands share rights or the named product
 * privilege, and sets a skip flag when the dashboard cannot be found. Execute either answers with
 * the current sharing data untouched, or upserts each row and writes audit entries for the row and
 * each of its column values. In that second case it also touches the modification date and then
 * answers the same way.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    internal abstract class AddUserToItemCommand : CommandHandler
    {
        protected readonly List<dashboardxuser> _dbObjects;
        protected readonly long _itemID;
        /// <summary>
        /// Only the subclass PreExecute sets this flag, so Execute depends on PreExecute having run
        /// first.
        /// </summary>
        protected bool _skipProcessing;
        protected abstract ConfigLockType ConfigLockType { get; }
        /// <summary>
        /// Called once with no column for the row itself, then once per column value with that
        /// column's name and value.
        /// </summary>
        protected abstract long Log(ExecuteCommandArgs args, dashboardxuser dxu, string columnName = null, object value = null);

        protected AddUserToItemCommand(Element cmdData) : base(cmdData)
        {
            RequireLockScope = false;
            _itemID = Convert.ToInt64(cmdData["ID"]);

            ElementList slist = (ElementList)cmdData["data"];
            _dbObjects = new List<dashboardxuser>();
            foreach(Element el in slist)
            {
                _dbObjects.Add(el.ToDataObject<dashboardxuser>());
            }
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            foreach(dashboardxuser dxu in _dbObjects)
            {
                //Make sure each row belongs to the item being shared
                if(dxu.dashboardnum != _itemID)
                {
                    throw new MeldanixException(Strings.GetString("STR_RS_ERROR_ITEM_ID_DOES_NOT_MATCH"), "INCONSISTENT_DATA");
                }

                //Make sure roletype is a valid ItemAccessLevel
                ItemAccessLevel roleType = (ItemAccessLevel)(int)dxu.roletype;
                if(!Enum.IsDefined(typeof(ItemAccessLevel), roleType))
                {
                    throw new ArgumentOutOfRangeException("args", Meldanix.Localization.Strings.GetString("STR_RS_INVALID_ROLE_TYPE"));
                }
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            // When no dashboard was found, nothing is written or logged. The response is still
            // built exactly as it is after a normal run.
            if(_skipProcessing)
            {
                args.Result.SetResponse(this, ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, _itemID, ConfigLockType, "dashboardinfo", "dashboardxuser"));
                return;
            }

            //InsertOrUpdate
            foreach(dashboardxuser dxu in _dbObjects)
            {
                // Dashboard, user and user type together identify the row. A repeated entry
                // therefore updates the existing row rather than adding a second one.
                WhereClause dxuClause = new WhereClause();
                dxuClause.Add(dashboardxuser.Columns.DASHBOARDNUM, dxu.dashboardnum);
                dxuClause.Add(dashboardxuser.Columns.USERNUM, dxu.usernum);
                dxuClause.Add(dashboardxuser.Columns.USERTYPE, dxu.usertype);

                args.DataAccess.InsertOrUpdate<dashboardxuser>(dxu, dxuClause);
                Log(args, dxu);

                //Logs
                foreach(ColumnValue cv in dxu.ColumnValues)
                {
                    // Every column value set on the row gets its own audit entry. By default the
                    // raw value is what gets logged.
                    object value = cv.Value;

                    if(cv.ColumnName == dashboardxuser.Columns.ROLETYPE)
                    {
                        ItemAccessLevel outValue;
                        // Enum.TryParse also accepts numeric strings that match no member, so
                        // IsDefined is needed as well. For example, "2" is logged as the member
                        // with value 2 if such a member exists; otherwise the raw value stays.
                        if(Enum.TryParse(Convert.ToString(cv.Value), out outValue)
                            && Enum.IsDefined(typeof(ItemAccessLevel), outValue))
                        {
                            value = outValue;
                        }
                    }
                    else if(cv.ColumnName == dashboardxuser.Columns.FLAGS)
                    {
                        // Flag values are logged as an ItemXUserFlags value rather than as a bare
                        // number.
                        value = (ItemXUserFlags)Convert.ToInt64(cv.Value);
                    }

                    Log(args, dxu, cv.ColumnName, value);
                }
            }

            // Touched once after all rows have been written.
            args.DataAccess.UpdateItemModificationDate_Old(ConfigLockType, _itemID);

            args.Result.SetResponse(this, ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, _itemID, ConfigLockType, "dashboardinfo", "dashboardxuser"));
        }
    }

    [Meldanix.Core.ReportServices.Configuration.CommandHandler(CommandType.AddUserToDashboard)]
    internal class AddUserToDashboardCommand : AddUserToItemCommand
    {
        public AddUserToDashboardCommand(Element cmdData) : base(cmdData) { }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);

            //Only Owner with share rights can share dashboards and report - P-110043
            if(!(Dashboard.CheckUserPermissions(args.Session, _itemID, ItemXUserFlags.ShareRights, args.DataAccess) ||
                Module.GetProductPrivilege(args.Session).IsFlagSet(ProductPrivilegeFlags.ETANAdministration)))
                throw new Meldanix.Types.MeldanixException(Meldanix.Localization.Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"),
                    "NORIGHTS");

            // This lookup happens only after the rights check passes. A null result switches
            // Execute to returning the current state without writing anything.
            Dashboard dash = Dashboard.FromIDInsecure(args.DataSourceName, _itemID);
            _skipProcessing = (dash == null);
            if (dash != null && !dash.IsNormal && !dash.IsPublic)
            {
                throw new MeldanixException(Strings.GetString("STR_RS_DASHBOARD_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE");
            }
        }

        protected override ConfigLockType ConfigLockType
        {
            get { return ConfigLockType.Dashboard; }
        }

        protected override long Log(ExecuteCommandArgs args, dashboardxuser dxu, string columnName, object value)
        {
            // The item ID comes from the command, not the row. PreExecute has already required the
            // two to match.
            return DashboardLogAuditEntry.Log(args.Session, new DashboardSharedArgs(_itemID, dxu.usernum, dxu.usertype, columnName, value), context: args.Context);
        }
    }
}
