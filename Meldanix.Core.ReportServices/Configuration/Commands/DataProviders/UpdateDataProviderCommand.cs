/*
 * Updates one data provider's settings from the command's "data" row. The constructor trims
 * trailing whitespace from the name, and PreExecute rejects an empty name or one another provider
 * already uses. Execute stamps the modification time, snapshots the stored row, and writes only
 * the columns in UpdatableColumns. It logs one general audit entry plus one per changed column,
 * returns the provider serialized with its users, and drops any cached results for it.
 */
namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders;

using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Meldanix.Localization;

// ReportServices->UpdateDataProvider
// Updates a data provider
[CommandHandler(CommandType.UpdateDataProvider)]
internal class UpdateDataProviderCommand : CommandHandler
{
    private readonly rptdataprovider _dbObject;
    private readonly long _dataProviderID;

    /// <summary>
    /// Only these columns are written by Update and only these are compared for audit entries; any
    /// other column in the request is ignored.
    /// </summary>
    private static readonly HashSet<string> UpdatableColumns = new HashSet<string>
    {
        rptdataprovider.Columns.CACHETTL,
        rptdataprovider.Columns.FLAGS,
        rptdataprovider.Columns.HELPTEXT,
        rptdataprovider.Columns.LASTMODIFIED,
        rptdataprovider.Columns.MAXRESULTLIMIT,
        rptdataprovider.Columns.OBBLOBNUM,
        rptdataprovider.Columns.QUERYENGINEID,
        rptdataprovider.Columns.RPTDATAPROVIDERNAME,
    };

    public UpdateDataProviderCommand(Element cmdData)
        : base(cmdData)
    {
        _dataProviderID = Convert.ToInt64(cmdData["ID"]);
        var data = (Element) cmdData["data"];
        _dbObject = DataObjectUtils.ToDataObject<rptdataprovider>(data);
        // Trimming happens in the constructor, before PreExecute, so a name of only spaces reaches
        // the empty-name check as an empty string.
        _dbObject.rptdataprovidername = _dbObject.rptdataprovidername.TrimEnd(); // Fix for trailing white space
    }

    internal override void PreExecute(ExecuteCommandArgs args)
    {
        if (StringUtils.IsNullOrEmpty(_dbObject.rptdataprovidername))
        {
            throw new DataProviderConfigurationError(Strings.GetString("STR_RS_DATAPROVIDER_NAME_CANNOT_BE_EMPTY"));
        }

        if (args.DataAccess.IsDataProviderNameInUse(_dbObject.rptdataprovidername, _dbObject.rptprovidernum))
        {
            throw new ItemNameInUseError(ConfigLockType.DataProvider, _dbObject.rptdataprovidername);
        }
    }

    /// <summary>
    /// Process the command
    /// - update data provider
    /// </summary>
    internal override void Execute(ExecuteCommandArgs args)
    {
        // Because the time is set before the update and LASTMODIFIED is in UpdatableColumns, the
        // new value is among the columns written.
        _dbObject.lastmodified = DataSource.GetDataSourceTime(args.Session.DataSourceName);

        var where = new WhereClause();
        where.Add(rptdataprovider.Columns.RPTPROVIDERNUM, _dataProviderID);

        var existingDataObject = args.DataAccess.Get<rptdataprovider>(where);
        if (existingDataObject == null)
            throw new ItemNotFoundError(ConfigLockType.DataProvider, _dataProviderID);
        // The stored values are captured before Update so the loop below compares old against new;
        // taken afterwards, it would compare the new values against themselves.
        var currentColumns = existingDataObject.ColumnValues.ToDictionary(col => col.ColumnName);

        args.DataAccess.Update(_dbObject, where, UpdatableColumns.ToArray());

        DataProviderLogAuditEntry.Log(args.Session, new DataProviderUpdatedArgs(_dataProviderID, _dbObject.rptdataprovidername), args.Context);
        foreach (var column in _dbObject.ColumnValues)
        {
            if (UpdatableColumns.Contains(column.ColumnName) == false)
                continue;
            // Unchanged columns get no entry of their own. For example, changing only
            // MAXRESULTLIMIT from 100 to 500 logs that column, plus LASTMODIFIED if the timestamp
            // differs.
            if (column.Value.Equals(currentColumns[column.ColumnName].Value))
                continue;
            if (column.ColumnName == rptdataprovider.Columns.QUERYENGINEID)
            {
                // The value is parsed as a GUID; the audit entry shows the engine's name when one
                // is found and the raw value otherwise.
                var queryEngine = QueryEngineManager.Get(Guid.Parse(Convert.ToString(column.Value)!));
                DataProviderLogAuditEntry.Log(args.Session, new DataProviderUpdatedArgs(_dataProviderID,
                    _dbObject.rptdataprovidername,
                    column.ColumnName, 
                    queryEngine == null
                        ? column.Value
                        : queryEngine.Name),
                    args.Context);
            }
            else
            {
                DataProviderLogAuditEntry.Log(args.Session, new DataProviderUpdatedArgs(_dataProviderID,
                    _dbObject.rptdataprovidername,
                    column.ColumnName,
                    column.Value), 
                    args.Context);
            }
        }

        args.Result.SetResponse(this, ConfigurationSerializer.SerializeDataProvider(args.Session, args.DataAccess, _dbObject.rptprovidernum, "rptdataprovider", "rptdataproviderxuser"));

        var reportingDataSource = Module.GetReportingDataSource(args.Session);
        // Cached results for this provider are invalidated after the update, so later reads do not
        // use results built from the old settings.
        DataProviderResultsManager.InvalidateCachedResult(args.Session, reportingDataSource, _dataProviderID);
    }
}
