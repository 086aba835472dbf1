/*
 * Revokes users' access to one data provider, identified by the command's "ID", using rows from
 * the "data" list. PreExecute requires full control of that provider and that every row names the
 * same provider. Execute refuses to remove the provider's owner, deletes each matching access row
 * with an audit entry, and updates the provider's modification date. It then returns the provider
 * serialized with its user list.
 */
namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders;

using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data.Legacy;
using Meldanix.Public.Generic;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;

// ReportServices->RemoveUserFromDataProvider
// Remove user from data provider
[CommandHandler(CommandType.RemoveUserFromDataProvider)]
internal class RemoveUserFromDataProviderCommand : CommandHandler
{
    private readonly List<rptdataproviderxuser> _dbObjects;
    /// <summary>
    /// The provider named by the request; each row's rptprovidernum must equal it, as PreExecute
    /// checks.
    /// </summary>
    private readonly long _dataProviderID;

    public RemoveUserFromDataProviderCommand(Element cmdData)
        : base(cmdData)
    {
        // Don't need a config lock scope because the command is doing the config stuff
        RequireLockScope = false;
        _dataProviderID = Convert.ToInt64(cmdData["ID"]);

        var data = (ElementList)cmdData["data"];
        _dbObjects = new List<rptdataproviderxuser>();
        foreach (var element in data)
        {
            _dbObjects.Add(DataObjectUtils.ToDataObject<rptdataproviderxuser>(element));
        }
    }

    internal override void PreExecute(ExecuteCommandArgs args)
    {
        // The rows are deleted by their own provider numbers, which must be the provider the
        // user has full control of.
        if (!ReportingDashboardsProvider.GetRequiredService<IDataProviderService>().CheckUserPermissions(args.Session, _dataProviderID, DataProviderXUserFlags.FullControl)
            || _dbObjects.Any(dbObject => dbObject.rptprovidernum != _dataProviderID))
        {
            throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_NO_PRIV_TO_DATA_PROVIDER"));
        }
    }

    internal override void Execute(ExecuteCommandArgs args)
    {
        // An unknown provider ID ends the command quietly, with no deletes and no response set.
        var dataProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>().FromID(args.Session, _dataProviderID);
        if (dataProvider == null)
            return;

        foreach (var dbObject in _dbObjects)
        {
            // The owner check matches only a user member with the owner's number; a row of another
            // member type with the same number is not treated as the owner.
            if (dataProvider.OwnerID == dbObject.usernum && dbObject.usertype == (long)MemberTypes.User)
            {
                throw new Exception(Strings.GetString("STR_RS_CAN_NOT_REMOVE_OWNER", UtilityMethods.AsString(ConfigLockType.DataProvider)));
            }

            // Each access row is keyed by provider, member type and member number, so only that
            // one grant is removed.
            var where = new WhereClause();
            where.Add(rptdataproviderxuser.Columns.RPTPROVIDERNUM, dbObject.rptprovidernum);
            where.Add(rptdataproviderxuser.Columns.USERTYPE, dbObject.usertype);
            where.Add(rptdataproviderxuser.Columns.USERNUM, dbObject.usernum);

            args.DataAccess.Delete<rptdataproviderxuser>(where);
            DataProviderLogAuditEntry.Log(args.Session, new DataProviderAccessRevokedArgs(_dataProviderID, dbObject.usernum, dbObject.usertype), args.Context);
        }

        // The date is updated once after the loop, however many rows were removed.
        args.DataAccess.UpdateDataProviderModificationDate_Old(_dataProviderID);

        // The response carries the provider serialized with its rptdataproviderxuser rows, read
        // after the deletes.
        args.Result.SetResponse(this, ConfigurationSerializer.SerializeDataProvider(args.Session, args.DataAccess, _dataProviderID, "rptdataproviderxuser"));
    }
}
