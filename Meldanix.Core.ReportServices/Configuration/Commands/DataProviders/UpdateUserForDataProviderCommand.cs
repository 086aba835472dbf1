/*
 * Grants or changes users' access to one data provider, identified by the command's "ID", from
 * rows in the "data" list. PreExecute requires full control of that provider and that every row
 * names it. Execute inserts or updates each access row and logs a grant for a new row, or a
 * modification plus one entry per changed column for an existing row. It updates the provider's
 * modification date once and returns the provider with its user rows.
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
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Meldanix.Localization;

[CommandHandler(CommandType.UpdateUserForDataProvider)]
internal class UpdateUserForDataProviderCommand : CommandHandler
{
    /// <summary>
    /// Access rows to write, each keyed by provider, member type and member number.
    /// </summary>
    private readonly List<rptdataproviderxuser> _dbObjects;
    private readonly long _dataProviderID;

    public UpdateUserForDataProviderCommand(Element cmdData)
        : base(cmdData)
    {
        // Don't need a config lock scope because the command is doing the config stuff
        // (Owner may be able modify the data provider)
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
        // The rows are written by their own provider numbers, which must be the provider the
        // user has full control of.
        if (!ReportingDashboardsProvider.GetRequiredService<IDataProviderService>().CheckUserPermissions(args.Session, _dataProviderID, DataProviderXUserFlags.FullControl)
            || _dbObjects.Any(dbObject => dbObject.rptprovidernum != _dataProviderID))
        {
            throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_NO_PRIV_TO_DATA_PROVIDER"));
        }
    }

    internal override void Execute(ExecuteCommandArgs args)
    {
        // Each row is handled on its own; a row for a member not yet on the provider is inserted.
        foreach (var dbObject in _dbObjects)
        {
            var where = new WhereClause();
            where.Add(rptdataproviderxuser.Columns.RPTPROVIDERNUM, dbObject.rptprovidernum);
            where.Add(rptdataproviderxuser.Columns.USERTYPE, dbObject.usertype);
            where.Add(rptdataproviderxuser.Columns.USERNUM, dbObject.usernum);

            // Read before InsertOrUpdate, so its result tells a new grant from a change and holds
            // the old values for comparison.
            var existingDataObject = args.DataAccess.Get<rptdataproviderxuser>(where);
            args.DataAccess.InsertOrUpdate(dbObject, where);

            if (existingDataObject == null)
            {
                DataProviderLogAuditEntry.Log(args.Session, new DataProviderAccessGrantedArgs(_dataProviderID, dbObject.usernum, dbObject.usertype), args.Context);
            }
            else
            {
                DataProviderLogAuditEntry.Log(args.Session, new DataProviderAccessModifiedArgs(_dataProviderID, dbObject.usernum, dbObject.usertype), args.Context);
                var currentColumns = existingDataObject.ColumnValues.ToDictionary(col => col.ColumnName);
                foreach (var column in dbObject.ColumnValues)
                {
                    // Only columns whose value differs get their own entry; a row sent with
                    // identical values still logs the general modification entry above.
                    if (column.Value.Equals(currentColumns[column.ColumnName].Value))
                        continue;
                    var newValue = column.Value;
                    // The flags column is logged as a DataProviderXUserFlags value rather than a
                    // raw number.
                    if (column.ColumnName == dashboardxuser.Columns.FLAGS)
                        newValue = (DataProviderXUserFlags)Convert.ToInt64(column.Value);
                    DataProviderLogAuditEntry.Log(args.Session, new DataProviderAccessModifiedArgs(_dataProviderID, dbObject.usernum, dbObject.usertype, column.ColumnName, newValue), args.Context);
                }
            }
        }

        // Called once after all rows, however many were written.
        args.DataAccess.UpdateDataProviderModificationDate_Old(_dataProviderID);

        // Serialized after the writes, so the response reflects the updated access rows.
        args.Result.SetResponse(this, ConfigurationSerializer.SerializeDataProvider(args.Session, args.DataAccess, _dataProviderID, "rptdataproviderxuser"));
    }
}
