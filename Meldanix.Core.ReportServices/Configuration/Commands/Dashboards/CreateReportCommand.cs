/*
 * Creates a new report in the same steps as dashboard creation. It validates the name, its
 * uniqueness and the create-report privilege, and loads any copy source. It then inserts the item,
 * audits it, adds users, categories and provider links, and seeds the layout from supplied or
 * copied XML. Unlike the dashboard path, report layouts are read with the current user's ID, and
 * seeded XML is saved without any data-provider IDs being replaced. The response is the serialized
 * report plus the final layout XML.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    /// <summary>
    /// Class that handles creating new Reports.
    /// </summary>
    [Meldanix.Core.ReportServices.Configuration.CommandHandler(CommandType.CreateReport)]
    internal class CreateReportCommand : CreateItemCommand
    {
        public CreateReportCommand(Element cmdData) : base(cmdData) { }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // Make sure Name is valid
            if(StringUtils.IsNullOrEmpty(_dashboardname))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_REPORT_NAME_CANNOT_BE_EMPTY"), "REPORT_CONFIG_ERR");
            }

            // Make sure name is not already in use by another report
            if(args.DataAccess.IsItemNameInUse(_dashboardname, 0, _usernum, (ItemMode)_dashboardmode))
            {
                throw new ItemNameInUseError(ConfigLockType.Report, _dashboardname);
            }

            // Make sure user has permissions to create the report
            if(!ConfigurationSerializer.CheckUserPermission(args.Session, ProductPrivilegeFlags.CreateReport))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_USER_CAN_NOT_CREATE_REPORT"), "NO_REPORT_CREATE_RIGHT");
            }

            if(_copiedFromItemID != 0)
            {
                // A null result from FromID is reported as insufficient privilege on the source
                // report.
                _copiedFromItem = Report.FromID(args.Session, _copiedFromItemID);
                if(_copiedFromItem == null)
                    throw new InsufficientPrivilegeError(ConfigLockType.Report, _copiedFromItemID);
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            IItemDataAccess idata = Meldanix.Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IItemDataAccess>();

            // CopyDataProviders is added to the caller's flags before the item is inserted.
            long newItemId = idata.InsertItem(args.Session, _dashboardname, _iconnum, _description, _refreshrate, _flags.SetFlag(ItemFlags.CopyDataProviders), _dashboardmode, _objecttype);

            ReportLogAuditEntry.Log(args.Session, new ReportCreatedArgs(newItemId, _dashboardname), context: args.Context);

            AddItemUsers(args.Session, newItemId);

            foreach(Element el in _dashboardxcategory)
            {
                dashboardxcategory dxcat = el.ToDataObject<dashboardxcategory>();
                dxcat.dashboardnum = newItemId;
                args.DataAccess.Insert(dxcat);
            }

            foreach(Element el in _dashboardxprovider)
            {
                long intDashboardNum = newItemId;
                // Absent values default to 0.
                long intProvNum = el.GetRequestProperty("rptprovidernum", 0L);
                long intFlags = el.GetRequestProperty("flags", 0L);
                idata.LinkItemToDataProvider(args.Session.DataSourceName, intDashboardNum, intProvNum, intFlags);
            }

            //Only create a skeleton xml layout
            Report objDash = new Report(args.Session.DataSourceName, idata.GetItemByID(args.Session.DataSourceName, newItemId, ConfigLockType.Report));

            // This stays null unless the layout is seeded. Otherwise it is filled from the stored
            // skeleton below.
            string xml = null;

            if(_copiedFromItem != null || _itemXml != null)
            {
                // Supplied XML takes precedence over copying.
                if(_itemXml != null)
                {
                    xml = _itemXml;
                }
                else
                {
                    // The source layout is read for the current user and stamped with the
                    // requested DevExpress version before it is serialized.
                    ReportXml xmlLayout = ((Report)_copiedFromItem).GetXml(args.DataAccess, _devExpressVersion, args.Session.User.ID);
                    xmlLayout.DevExpressVersion = _devExpressVersion;
                    xml = xmlLayout.FullXml;
                }

                // The layout is saved before display actions are copied from the source.
                objDash.SaveXmlLayout(args.DataAccess, xml);

                // Need to copy the associated actions, too. (Scriptions are part of the XML)
                CopyOverTheDisplayActions(newItemId, args.DataAccess);
            }

            // Copied or unseeded reports return the stored layout, re-read for the current user.
            // Supplied XML on its own is returned as sent.
            if(string.IsNullOrEmpty(xml) || _copiedFromItem != null)
            {
                xml = objDash.GetXml(args.DataAccess, _devExpressVersion, args.Session.User.ID).FullXml;
            }

            Element result = ConfigurationSerializer.SerializeReport(args.Session, args.DataAccess, newItemId,
                                                                     "dashboardinfo", "dashboardxuser", "dashboardxcategory", "rptdashboardxprovider");
            // The layout is attached under the xml key next to the serialized rows.
            result["xml"] = xml;

            args.Result.SetResponse(this, result);
        }
    }
}
