/*
 * Creates a new dashboard from the fields held by the create-item base, optionally seeding its
 * layout from supplied XML or from an existing dashboard being copied. PreExecute rejects an empty
 * or already used name, a user without the create-dashboard privilege, and a copy source the
 * session cannot load. Execute inserts the item, audits it, and adds users, categories and
 * data-provider links. It then saves the chosen layout, rewriting any data-provider IDs the caller
 * replaced, and copies display actions. The response is the serialized dashboard with the final
 * layout XML attached.
 */
using System;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Common.Core.ReportServices.XmlLayout;
using Meldanix.Common.Core.ReportServices.XmlLayout.Dashboard;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    /// <summary>
    /// Class that handles creating new dashboards.
    /// </summary>
    [Meldanix.Core.ReportServices.Configuration.CommandHandler(CommandType.CreateDashboard)]
    internal class CreateDashboardCommand : CreateItemCommand
    {
        public CreateDashboardCommand(Element cmdData) : base(cmdData) { }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // Make sure Name is valid
            if(StringUtils.IsNullOrEmpty(_dashboardname))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_DASHBOARD_NAME_CANNOT_BE_EMPTY"), "DASHBOARD_CONFIG_ERR");
            }

            // Make sure name is not already in use by another dashboard
            if(args.DataAccess.IsItemNameInUse(_dashboardname, 0, _usernum, (ItemMode)_dashboardmode))
            {
                throw new ItemNameInUseError(ConfigLockType.Dashboard, _dashboardname);
            }

            // Make sure user has permissions to create the dashboard
            if(!ConfigurationSerializer.CheckUserPermission(args.Session, ProductPrivilegeFlags.CreateDashboard))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_USER_CAN_NOT_CREATE_DASHBOARD"), "NO_DASHBOARD_CREATE_RIGHT");
            }

            // FromID is given the session, so a null result is reported as lacking privilege on
            // the source dashboard.
            if(_copiedFromItemID != 0)
            {
                _copiedFromItem = Dashboard.FromID(args.Session, _copiedFromItemID);
                if(_copiedFromItem == null)
                    throw new InsufficientPrivilegeError(ConfigLockType.Dashboard, _copiedFromItemID);
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            IItemDataAccess idata = Meldanix.Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IItemDataAccess>();

            // CopyDataProviders is added to whatever flags the caller sent before the item is
            // inserted.
            long newItemId = idata.InsertItem(args.Session, _dashboardname, _iconnum, _description, _refreshrate, _flags.SetFlag(ItemFlags.CopyDataProviders), _dashboardmode, _objecttype);

            DashboardLogAuditEntry.Log(args.Session, new DashboardCreatedArgs(newItemId, _dashboardname), context: args.Context);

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
                // A missing rptprovidernum or flags value defaults to 0.
                long intProvNum = el.GetRequestProperty("rptprovidernum", 0L);
                long intFlags = el.GetRequestProperty("flags", 0L);
                idata.LinkItemToDataProvider(args.Session.DataSourceName, intDashboardNum, intProvNum, intFlags);
            }

            //Only create a skeleton xml layout
            Dashboard objDash = new Dashboard(args.Session.DataSourceName, idata.GetItemByID(args.Session.DataSourceName, newItemId, ConfigLockType.Dashboard));

            // This stays null when neither supplied XML nor a copy source exists. In that case the
            // skeleton layout is read back further down.
            string xml = null;

            if(_copiedFromItem != null || _itemXml != null)
            {
                // Supplied XML wins over the copy source when both are present.
                if(_itemXml != null)
                {
                    xml = _itemXml;
                }
                else
                {
                    DashboardXml xmlLayout = ((Dashboard)_copiedFromItem).GetXml(args.DataAccess, _devExpressVersion);
                    xmlLayout.DevExpressVersion = _devExpressVersion;
                    // The copied layout is stamped with the requested DevExpress version before it
                    // is serialized.
                    xmlLayout.PushVersionDown();
                    xml = xmlLayout.FullXml;
                }

                //Handle updating the xml to the user's supplied providers if they have been replaced.
                if(_replacedDataProviders != null)
                {
                    // Each pair re-parses the current XML, so replacements build on one another.
                    // With 5→9 and then 9→12, provider 5 ends up as 12. An old ID that is not
                    // found leaves the XML unchanged.
                    foreach(Element el in _replacedDataProviders)
                    {
                        long oldRptProviderNum = Convert.ToInt64(el["old"]);
                        long newRptProviderNum = Convert.ToInt64(el["new"]);

                        DashboardXml xmlLayout = new DashboardXml(newItemId, xml);
                        DataProviderXmlElement cachedProviderItem;
                        //Try to find and replace the DataProviderItem in the Data Providers 
                        if(xmlLayout.MeldanixData.Providers.TryGetDataProviderItem(oldRptProviderNum.ToString(), out cachedProviderItem))
                        {
                            //This is the cached provider item. 
                            cachedProviderItem.ID = Convert.ToString(newRptProviderNum);
                        }
                        xml = xmlLayout.FullXml;
                    }
                }

                // The layout is saved first and the display actions are copied after it. Both
                // happen only when there is supplied XML or a copy source.
                objDash.SaveXmlLayout(args.DataAccess, xml);

                // Need to copy the associated actions, too. (Scriptions are part of the XML)
                CopyOverTheDisplayActions(newItemId, args.DataAccess);
            }

            // The saved layout is re-read whenever there was a copy source or no XML at all, so a
            // copied or skeleton dashboard returns what was stored. Supplied XML without a copy
            // source is returned exactly as sent.
            if(string.IsNullOrEmpty(xml) || _copiedFromItem != null)
            {
                xml = objDash.GetXml(args.DataAccess, _devExpressVersion).FullXml;
            }

            Element result = ConfigurationSerializer.SerializeDashboard(args.Session, args.DataAccess, newItemId, 
                                                                        "dashboardinfo", "dashboardxuser", "dashboardxcategory", "rptdashboardxprovider");
            // The layout is sent alongside the serialized rows under the xml key.
            result["xml"] = xml;

            args.Result.SetResponse(this, result);
        }
    }
}
