namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards;

using System;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Public.Generic;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Core;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

internal abstract class CreateItemCommand : CommandHandler
{
    // Users, Categories, and Data Providers being inserted into the new item
    protected readonly ElementList _dashboardxuser;
    protected readonly ElementList _dashboardxcategory;
    protected readonly ElementList _dashboardxprovider;

    // Data Providers being replaced when Creating From
    // each element consists of:
    // - rptdataproviderID = What the dataProviderID would have been
    // - newDataProvierID = What the new dataProviderID is
    // - originalName = The name of the data provider when it was there before
    // - newName = The name of the data provider when the new name has been found
    protected readonly ElementList _replacedDataProviders;

    // The original report being created from
    protected readonly long _copiedFromItemID;
    protected Item _copiedFromItem;
    protected string _itemXml;

    // The Dashboard Element
    protected readonly string _dashboardname;
    protected readonly long _usernum;
    protected readonly long _iconnum;
    protected readonly string _description;
    protected readonly long _refreshrate;
    protected readonly long _flags;
    protected readonly long _dashboardmode;
    protected readonly long _objecttype;

    protected readonly DevExpressVersion _devExpressVersion = DevExpressVersion.Version172;

    public CreateItemCommand(Element cmdData)
        : base(cmdData)
    {
        // Don't need a config lock scope because the command is doing the config stuff
        // (Owner may be able modify the data provider)
        RequireLockScope = false;
        var data = (Element)cmdData["dashboardinfo"];

        _dashboardname = data.GetRequestProperty("dashboardname", string.Empty);
        _usernum = data.GetRequestProperty("usernum", 0L);
        _iconnum = data.GetRequestProperty("iconnum", 0L);
        _description = data.GetRequestProperty("description", string.Empty);
        _refreshrate = data.GetRequestProperty("refreshrate", 0L);
        _flags = data.GetRequestProperty("flags", 0L);
        _dashboardmode = data.GetRequestProperty("dashboardmode", 0L);
        _objecttype = data.GetRequestProperty("objecttype", 0L);

        _dashboardxuser = (ElementList)cmdData["dashboardxuser"];
        _dashboardxcategory = (ElementList)cmdData["dashboardxcategory"];
        _dashboardxprovider = (ElementList)cmdData["rptdashboardxprovider"];
        _replacedDataProviders = (ElementList)cmdData["replaceddataproviders"];

        _copiedFromItemID = Convert.ToInt64(cmdData["_copiedFromDashboardID"]);

        if (cmdData.ContainsProperty("xml"))
        {
            _itemXml = (string)cmdData["xml"];
        }
        if (cmdData.ContainsProperty("devExpressVersion"))
        {
            _devExpressVersion = Utilities.FromString((string)cmdData["devExpressVersion"]);
        }
    }

    protected void AddItemUsers(ISession session, long itemnum)
    {
        var userDB = ReportingDashboardsProvider.GetRequiredService<IUserDataAccess>();
        bool loggedInUserSet = false;
        if (_dashboardmode != (long)DashboardModes.System)
        {
            foreach (Element element in _dashboardxuser)
            {
                var usernum = element.GetRequestProperty("usernum", 0L);
                var usertype = element.GetRequestProperty("usertype", 0L);
                var roletype = element.GetRequestProperty("roletype", 0L);
                var flags = element.GetRequestProperty("flags", 0L);

                userDB.AddUserToDashboard(session.DataSourceName, itemnum, usernum, (MemberTypes)usertype, (ItemAccessLevel)roletype, flags);

                loggedInUserSet |= usertype == 0 && usernum == _usernum;
            }
        }

        // Always add the logged in user with ownership rights if not already added.
        if (loggedInUserSet == false)
        {
            userDB.AddUserToDashboard(session.DataSourceName, itemnum, _usernum, MemberTypes.User, ItemAccessLevel.Owner, 0);
        }
    }

    protected void CopyOverTheDisplayActions(long newItemID, IConfigDataAccessLegacy dataAccess)
    {
        var where = Where.Column(dashboardaction.Columns.DASHBOARDNUM).Equals.ConstantValue(_copiedFromItemID).End;
        foreach (var dbObj in dataAccess.GetAll_New<dashboardaction>(new[] { where }))
        {
            var newDbObj = (dashboardaction)dbObj.Clone();
            newDbObj.dashboardactnum = 0;
            newDbObj.dashboardnum = newItemID;
            dataAccess.Insert(newDbObj);

            where = Where.Column(dashboardactiondatamap.Columns.DASHBOARDACTNUM).Equals.ConstantValue(dbObj.dashboardactnum).End;
            foreach (var damObj in dataAccess.GetAll_New<dashboardactiondatamap>(new[] { where }))
            {
                var newDamObj = (dashboardactiondatamap)damObj.Clone();
                newDamObj.dashboardactnum = newDbObj.dashboardactnum;

                dataAccess.Insert(newDamObj);
            }
        }
    }
}
