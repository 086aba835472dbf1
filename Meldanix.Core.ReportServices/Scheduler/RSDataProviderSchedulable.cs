/*
 * Builds one spreadsheet file for a scheduled task. It reads the task row, then its provider and
 * column rows, and runs each provider in seqnum order with input values rebuilt from stored
 * strings. Each provider adds one sheet descriptor to a list, and the file is created in a single
 * call only after every provider has run. One cancellation source is shared by the whole run:
 * OnCancel sets it, Execute checks it between providers, each query receives its token, and the
 * spreadsheet writer polls it through a delegate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Scheduler.Exceptions;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Data;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using static Meldanix.Core.ReportServices.Scheduler.ExcelGenerator;
using ConfigDataAccess = Meldanix.Core.ReportServices.Data.ConfigDataAccess;
using InputParameter = Meldanix.Common.Core.ReportServices.InputParameter;

namespace Meldanix.Core.ReportServices.Scheduler
{
    /// <summary>
    /// One run of a scheduled data provider task: each of the task's data providers, in its
    /// sequence, is run with the input values the task stores for it (input rows of
    /// rptschedulerxcols: the value in columnalias, the operators in flags, as a user's saved
    /// dashboard inputs are kept) and written to its own worksheet (named by the provider row's
    /// sheet name) with the task's display columns (alias and width), through the export's
    /// spreadsheet writer, to the task's full file path.
    /// </summary>
    internal class RSDataProviderSchedulable : ISchedulable
    {
        private readonly long _taskId;
        /// <summary>
        /// One source per instance. A cancelled CancellationTokenSource cannot be reset, so once
        /// OnCancel runs, any later Execute on this instance returns before the first provider.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        internal RSDataProviderSchedulable(long taskId)
        {
            _taskId = taskId;
        }

        public bool WasCancelled
        {
            get { return _cts.IsCancellationRequested; }
        }

        /// <summary>
        /// Returns 0 (no status step); a cancelled run leaves the workbook unfinished.
        /// </summary>
        public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
        {
            var dataAccess = new ConfigDataAccess(session.DataSourceName);
            var where = new WhereClause();
            where.Add(rptschedulertask.Columns.SCHEDTASKNUM, _taskId);
            var task = dataAccess.Get<rptschedulertask>(where);
            // The task row is checked before any provider or column rows are loaded. A missing row
            // and an empty path both fail with the same configuration exception.
            if (task == null || string.IsNullOrEmpty(task.fullfilepath))
            {
                throw new SchedulableTaskConfigurationException(
                    "Scheduled data provider task " + _taskId + " has no file path to write its workbook to");
            }

            // Column rows for every provider of the task are fetched in one query and split per
            // provider in memory below.
            var columns = dataAccess.GetAll_New<rptschedulerxcols>(new[] { Where.Column(rptschedulerxcols.Columns.SCHEDTASKNUM).Equals.ConstantValue(_taskId).End }).ToList();
            var providers = dataAccess.GetAll_New<rptschedulerxprovider>(new[] { Where.Column(rptschedulerxprovider.Columns.SCHEDTASKNUM).Equals.ConstantValue(_taskId).End })
                .OrderBy(p => p.seqnum).ToList();

            var dataProviderProvider = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
            var worksheets = new List<ExcelSheetInfo>();
            var worksheetNames = new HashSet<string>();
            foreach (var providerRow in providers)
            {
                if (_cts.IsCancellationRequested)
                {
                    // Returning here means CreateSpreadsheet is never reached, so no file is
                    // written for a run cancelled between providers.
                    return 0;
                }

                IDataProvider dataProvider = dataProviderProvider.FromID(session, providerRow.rptprovidernum);
                if (dataProvider == null)
                {
                    // An unknown provider ID aborts the whole run, so no sheets are written for
                    // any provider of the task.
                    throw new ServiceErrors.ItemNotFoundError(ConfigLockType.DataProvider, providerRow.rptprovidernum);
                }

                // Sorting by sequence fixes the order of both the input values and the display
                // columns taken from this list.
                var providerColumns = columns.Where(c => c.rptprovidernum == providerRow.rptprovidernum).OrderBy(c => c.sequence).ToList();
                var inputValues = GetInputValues(session, dataProvider, providerColumns.Where(c => c.columnmode == (long)DataProviderColumnMode.Input));
                // A false result throws and ends the run. On success, queryParams carries the
                // resolved inputs used by GetResult.
                if (!Module.ResolveDataProviderParameters(session, dataProvider, 0, out var missingParams, out var queryParams, inputValues))
                {
                    throw new ServiceErrors.DataProviderConfigurationError(
                        Strings.GetString("STR_RC_MISSING_REQUIRED_VALUE"), dataProvider);
                }
                // The token is attached after parameters are resolved, so OnCancel can also stop a
                // query that is already running.
                queryParams.CancellationToken = _cts.Token;

                IDataProviderResults results = DataProviderResultsManager.GetResult(queryParams);
                var displayColumns = providerColumns
                    .Where(c => c.columnmode == (long)DataProviderColumnMode.Display)
                    .Select(c => new RSDataProviderColumn { ColumnID = c.rptcolumnid, ColumnAlias = c.columnalias, Width = (int)c.width })
                    .ToList();
                // A blank stored sheet name falls back to the provider's name. The set passed in
                // holds the names of every earlier sheet in this workbook.
                string sheetName = Module.validateWorksheetName(
                    string.IsNullOrEmpty(providerRow.sheetname) ? dataProvider.Name : providerRow.sheetname, worksheetNames);
                worksheetNames.Add(sheetName);
                // The sheet key is "r" plus seqnum in invariant culture, so seqnum 3 gives "r3"
                // whatever the server culture is.
                worksheets.Add(new ExcelSheetInfo("r" + Convert.ToString(providerRow.seqnum, CultureInfo.InvariantCulture))
                {
                    // With no display columns stored, every column of the result is written.
                    Columns = displayColumns.Any() ? displayColumns : null,
                    ColumnCollection = results.Columns,
                    Data = results,
                    Name = sheetName,
                    RowLimit = queryParams.RowLimit,
                    IncludeColumnHeaders = true
                });
            }

            // The using body is empty, so the returned object is disposed as soon as the call
            // returns. The lambda lets the writer check for cancellation while it writes.
            using (CreateSpreadsheet(task.fullfilepath, worksheets, progress, () => _cts.IsCancellationRequested))
            {
            }
            return 0;
        }

        public void OnCancel()
        {
            _cts.Cancel();
        }

        /// <summary>
        /// The task's stored input values for one provider, typed by the provider's input
        /// definitions, as GetDefaultInputParameters reads a user's saved ones; a value whose input
        /// the provider no longer has is left out.
        /// </summary>
        private static List<IInputParameter> GetInputValues(Session session, IDataProvider dataProvider, IEnumerable<rptschedulerxcols> inputColumns)
        {
            var result = new List<IInputParameter>();
            // With no stored inputs, the method returns before fetching the query engine or the
            // provider configuration.
            if (!inputColumns.Any())
            {
                return result;
            }

            var engine = Module.GuardGetQueryEngine(session, dataProvider.QueryEngineID, QueryEngineUserAccess.UseInQuery);
            var dpDataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var blobAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();
            var dpConfig = new DataProviderConfiguration(Module.GetReportingDataSource(session), dataProvider, dataProvider.GetConfiguration(dpDataAccess, blobAccess));
            // Definitions are read once per provider and then searched for each stored input.
            var definitions = engine.GetInputDefinitions(session, dpConfig).ToList();
            foreach (var column in inputColumns)
            {
                // A stored input whose ID matches no current definition is skipped rather than
                // treated as an error.
                var definition = definitions.FirstOrDefault(d => d.ID == column.rptcolumnid);
                if (definition == null)
                {
                    continue;
                }

                object value = null;
                // A string input takes the stored text as it is, even when it is empty. Any other
                // type needs text that is non-empty and valid for that type. For example, a
                // non-string input stored as "" leaves value null and is dropped below.
                if (definition.DataType == InputDataType.String)
                {
                    value = column.columnalias;
                }
                else if (StringUtils.IsNotNullOrEmpty(column.columnalias) && Utilities.IsStringValidValue(definition.DataType, column.columnalias))
                {
                    value = Utilities.ConvertStringToValue(definition.DataType, column.columnalias);
                }
                if (value != null)
                {
                    // The logical and the binary operator are both decoded from the same flags
                    // value of the stored row.
                    result.Add(new InputParameter(definition.ID, definition.DataType)
                    {
                        LogicalOperator = Utilities.GetLogicalOperator(column.flags),
                        BinaryOperator = Utilities.GetBinaryOperator(column.flags),
                        Value = value
                    });
                }
            }
            return result;
        }
    }
}
