/*
 * Runs the per-batch time-in-queue report against the scanninglog and scanqueue tables and hands
 * back in-memory data rows. GetResults reads the report-type and date-range inputs and turns the
 * report type into a pair of action numbers. It then takes one of two paths: a single dynamic SQL
 * query with correlated MIN/MAX subqueries, or, for the scan-to-commit pair, two pre-queries whose
 * rows are joined in memory by BuildScanToCommitResults. Both paths yield a DataTable with columns
 * named like the ColumnIds values. GetDataRows copies that table into framework rows and computes
 * hours and minutes from StartDate and EndDate. Configuration pairs each real input with a Boolean
 * flag, and GetInputDefinitions offers the real input at run time only when its flag is stored as
 * true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices.QueryEngines.Implementations;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Select = Meldanix.Data.DynamicQuery.Select;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Structs;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal
{
    /// <summary>
    /// Rows reach the base class through GenerateExecuteResults, GeneratePreviewResults and
    /// ExecuteQueryCountImpl, all three of which call GetResults, so every execute, preview and
    /// count runs the database work afresh.
    /// </summary>
    internal class SPTimeInQueueQueryEngine : InMemoryQueryEngine
    {
        /// <summary>
        /// Registers the engine in the SP catalog under its fixed engine ID; the class keeps no
        /// state of its own, so each query reads its inputs from the call arguments.
        /// </summary>
        public SPTimeInQueueQueryEngine() : base(QueryEngineCatalog.SPCatalog, Common.Core.ReportServices.Internal.Constants.SPTimeInQueueQueryEngineID)
        {
        }

        /// <inheritdoc />
        public override string HelpText
        {
            get { return Strings.GetString("STR_RS_DI_QUEUE_QUERY_HELPTEXT"); }
        }

        /// <inheritdoc />
        public override string Name
        {
            get { return Strings.GetString("STR_RS_DI_QUEUE_QUERY_CAPTION"); }
        }

        /// <inheritdoc />
        public override bool AlwaysPromptForParameters(DataProviderConfiguration config)
        {
            // Answers true for any configuration, so the answer never depends on what the
            // configuration holds.
            return true;
        }

        /// <inheritdoc />
        public override bool CheckUserAccess(ISession session, string dataSource, QueryEngineUserAccess access, out string message)
        {
            message = null;
            // A request for which IsFlagSet reports the All flag gets false, and any other request
            // gets true; message stays null either way, so a refusal carries no explanation text.
            if (access.IsFlagSet(QueryEngineUserAccess.All))
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public override bool IsLicensed(string dataSource, out string message)
        {
            message = null;
            // Every data source is reported as licensed, with no message.
            return true;
        }

        /// <inheritdoc />
        public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config)
        {
            // Results are never cached, so each run goes back to the database, and the count and
            // row generators each run the full report.
            return DataProviderCachingOption.NO_CACHING;
        }

        /// <inheritdoc />
        public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
        {
            column = null;
            // Columns mode looks up one of the eight display columns from AllColumns by exact,
            // case-sensitive ID; any other mode treats the ID as an input and wraps its input
            // definition in a column.
            if (args.ColumnMode == DataProviderColumnMode.Columns)
            {
                column = AllColumns().FirstOrDefault(col => col.ColumnID.Equals(args.ColumnID));
            }
            else
            {
                // CreateInputDefinition knows only four IDs, so any other input ID leaves column
                // null and the method returns false.
                InputDefinition inputDef = this.CreateInputDefinition(CoreAbsSession.SafelyCastToSession(session), args.Configuration, args.ColumnID);
                if (inputDef != null)
                {
                    // The input ID serves as both unique ID and display name, the data type code
                    // is derived from the input's data type, and the definition is kept so
                    // GetInputDefinition and HelpText can return it later.
                    column = new QueryColumnImpl(ReportDataTypeCodeService.GetReportDataTypeCode(inputDef.DataType), inputDef.ID, inputDef.ID, inputDef);
                }
            }

            return column != null;
        }

        private Common.Core.ReportServices.InputDefinition CreateInputDefinition(Session session, IConfigurationPropertyBag config, string columnID)
        {
            Common.Core.ReportServices.InputDefinition inputDefinition = null;

            // There is no default case, so an unknown ID returns null, which TryGetColumn reads as
            // no such column.
            switch (columnID)
            {
                case SPConstants.InputDefinitions.ReportTypesInpDef:
                    inputDefinition = GetReportTypesInputDefinition(session, config);
                    break;
                case SPConstants.InputDefinitions.DateRangeInpDef:
                    inputDefinition = GetDateRangeInputDefinition(session, config);
                    break;
                case SPConstants.InputDefinitions.ReportTypeRuntime:
                    inputDefinition = GetReportTypesRuntimeInputDefinition(session, config);
                    break;
                case SPConstants.InputDefinitions.DateRangeRuntime:
                    inputDefinition = GetDateRangeRuntimeInputDefinition(session, config);
                    break;
            }

            return inputDefinition;
        }

        /// <inheritdoc />
        public override IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
        {
            // Every display column is offered whatever the configuration holds; AllColumns builds
            // fresh column objects on each enumeration.
            return AllColumns();
        }

        /// <summary>
        /// GetDataRows fills the first six IDs straight from the result DataTable, while the two
        /// DOUBLE columns have no database source and are computed from StartDate and EndDate
        /// there, so renaming either ID means changing that switch too.
        /// </summary>
        private static IEnumerable<QueryColumnImpl> AllColumns()
        {
            yield return new QueryColumnImpl(ReportDataTypeCode.NUMBER, ColumnIds.Batchnum, Strings.GetString("STR_RS_BATCH_NUMBER"));
            yield return new QueryColumnImpl(ReportDataTypeCode.DATE, ColumnIds.StartDate, Strings.GetString("STR_RS_START_DATE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.DATE, ColumnIds.EndDate, Strings.GetString("STR_RS_END_DATE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.TYPE_STRING, ColumnIds.QueueName, Strings.GetString("STR_RS_QUEUE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.NUMBER, ColumnIds.NumDocuments, Strings.GetString("STR_RS_NUM_DOCUMENTS"));
            yield return new QueryColumnImpl(ReportDataTypeCode.NUMBER, ColumnIds.NumPages, Strings.GetString("STR_RS_NUM_PAGES"));
            yield return new QueryColumnImpl(ReportDataTypeCode.DOUBLE, ColumnIds.HoursPerBatch, Strings.GetString("STR_RS_HOURS_PER_BATCH"));
            yield return new QueryColumnImpl(ReportDataTypeCode.DOUBLE, ColumnIds.MinutesPerBatch, Strings.GetString("STR_RS_MIN_PER_BATCH"));
        }

        /// <inheritdoc />
        public override IEnumerable<Common.Core.ReportServices.InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            // The list starts empty and an input is added only when its Boolean flag in the
            // configuration is present and true, so a configuration with neither flag set asks for
            // nothing at run time.
            List<Common.Core.ReportServices.InputDefinition> inputDefinitions = new List<Common.Core.ReportServices.InputDefinition>();

            IDataProviderDataAccess dataProviderDataAccess = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            // Stored input values come from the data provider through the service locator, not
            // from config.Configuration.
            IEnumerable<IDataProviderInputColumn> inputCols = config.DataProvider.GetInputColumns(dataProviderDataAccess);

            // Configuration mode makes TryGetColumn build columns from input definitions; the same
            // params object is reused and only ColumnID changes on each pass.
            GetColumnParams getColumnParams = new GetColumnParams()
            {
                DataProviderID = config.DataProvider.ID,
                ReportingDataSource = config.ReportingDataSource,
                Configuration = config.Configuration,
                ColumnMode = DataProviderColumnMode.Configuration
            };

            foreach (IDataProviderInputColumn inputCol in inputCols)
            {
                // Only the two Boolean flag inputs are examined here; stored values of ReportTypes
                // and DateRange themselves are not read.
                if (inputCol.ColumnID == SPConstants.InputDefinitions.ReportTypeRuntime ||
                    inputCol.ColumnID == SPConstants.InputDefinitions.DateRangeRuntime)
                {
                    getColumnParams.ColumnID = inputCol.ColumnID;

                    // All four tests must pass in order: the column must exist, a stored value
                    // must be found for its definition, it must be typed Boolean, and it must be
                    // true.
                    if (this.TryGetColumn(session, getColumnParams, out QueryColumn inputColQueryColumn) &&
                        inputCol.TryGetValue(inputColQueryColumn.GetInputDefinition(), out IInputParameter inputParameter) &&
                        inputParameter.DataType == InputDataType.Boolean &&
                        (bool)(object)inputParameter.Value)
                    {
                        // Each flag maps to its partner input, so the added definitions carry the
                        // ReportTypes and DateRange IDs that GetReportTypeParam and
                        // GetDateRangeParam look up at execution.
                        switch (inputCol.ColumnID)
                        {
                            case SPConstants.InputDefinitions.ReportTypeRuntime:
                                inputDefinitions.Add(GetReportTypesInputDefinition(session, config.Configuration));
                                break;
                            case SPConstants.InputDefinitions.DateRangeRuntime:
                                inputDefinitions.Add(GetDateRangeInputDefinition(session, config.Configuration));
                                break;
                        }
                    }
                }
            }

            return inputDefinitions;
        }

        /// <inheritdoc />
        public override IEnumerable<Common.Core.ReportServices.InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            // Configuration offers all four inputs, each real input followed by its run-time flag;
            // the flags then decide, through GetInputDefinitions, which real inputs are asked
            // again at run time.
            return new List<Common.Core.ReportServices.InputDefinition>() { GetReportTypesInputDefinition(session, config.Configuration), GetReportTypesRuntimeInputDefinition(session, config.Configuration), GetDateRangeInputDefinition(session, config.Configuration), GetDateRangeRuntimeInputDefinition(session, config.Configuration) };
        }

        private Common.Core.ReportServices.InputDefinition GetReportTypesInputDefinition(ISession session, IConfigurationPropertyBag config)
        {
            // Required, restricted to the domain and single-select, so a user must pick exactly
            // one entry from GetReportTypes.
            return new Common.Core.ReportServices.InputDefinition(SPConstants.InputDefinitions.ReportTypesInpDef, InputDataType.String)
            {
                Caption = Strings.GetString("STR_RS_REPORT_TYPE_INP_DEF_CAPTION"),
                HelpText = Strings.GetString("STR_RS_REPORT_TYPE_INP_DEF_HELP_TEXT"),
                EnableMultipleInstances = false,
                InputRequired = true,
                ValuesDomain = GetReportTypes(),
                RestrictUserInputToDomain = true,
                AllowMultipleSelections = false,
                AllowMultipleInstanceBinaryOp = false
            };
        }

        private List<LabeledValue> GetReportTypes()
        {
            // Each label carries its ReportTypes value as a long; GetReportTypeParam parses the
            // chosen value back and GetResults casts it to ReportTypes, so these values and the
            // enum must stay in step. None is not offered, so a chosen type is never 0.
            return new List<LabeledValue>()
            {
                new LabeledValue(Strings.GetString("STR_RS_INDEXING"), (long)SPConstants.ReportTypes.Indexing),
                new LabeledValue(Strings.GetString("STR_RS_REINDEX"), (long)SPConstants.ReportTypes.ReIndex),
                new LabeledValue(Strings.GetString("STR_RS_SECONDARY_INDEX"), (long)SPConstants.ReportTypes.SecondaryIndex),
                new LabeledValue(Strings.GetString("STR_RS_QA_IMAGE_QUALITY"), (long)SPConstants.ReportTypes.QAImageQuality),
                new LabeledValue(Strings.GetString("STR_RS_QA_RESCAN"), (long)SPConstants.ReportTypes.QARescan),
                new LabeledValue(Strings.GetString("STR_RS_QA_REVIEW"), (long)SPConstants.ReportTypes.QAReview),
                new LabeledValue(Strings.GetString("STR_RS_QA_REINDEX"), (long)SPConstants.ReportTypes.QAReindex),
                new LabeledValue(Strings.GetString("STR_RS_MANAGER_RESOLUTION"), (long)SPConstants.ReportTypes.ManagerResolution),
                new LabeledValue(Strings.GetString("STR_RS_DOCUMENT_SEPARATION"), (long)SPConstants.ReportTypes.DocSeparation),
                new LabeledValue(Strings.GetString("STR_RS_SCAN_TO_COMMIT"), (long)SPConstants.ReportTypes.ScanToCommit)
            };
        }

        private Common.Core.ReportServices.InputDefinition GetReportTypesRuntimeInputDefinition(ISession session, IConfigurationPropertyBag config)
        {
            // Boolean flag stored in the configuration; when true, GetInputDefinitions offers the
            // ReportTypes input again at run time.
            return new Common.Core.ReportServices.InputDefinition(SPConstants.InputDefinitions.ReportTypeRuntime, InputDataType.Boolean)
            {
                Caption = Strings.GetString("STR_RS_REPORT_TYPE_RUNTIME_INP_DEF_CAPTION"),
                EnableMultipleInstances = false,
                InputRequired = false,
                RestrictUserInputToDomain = true,
                AllowMultipleSelections = false,
                AllowMultipleInstanceBinaryOp = false
            };
        }

        private Common.Core.ReportServices.InputDefinition GetDateRangeInputDefinition(ISession session, IConfigurationPropertyBag config)
        {
            // Not required, so a run may have no date range; GetResults then keeps its
            // MinValue/MaxValue default and no date filter is added.
            return new Common.Core.ReportServices.InputDefinition(SPConstants.InputDefinitions.DateRangeInpDef, InputDataType.DateRange)
            {
                Caption = string.Format("\n" + Strings.GetString("STR_RS_DATE_RANGE_INP_DEF_CAPTION")),
                HelpText = Strings.GetString("STR_RS_DATE_RANGE_INP_DEF_HELP_TEXT"),
                AllowMultipleSelections = false,
                InputRequired = false
            };
        }

        private Common.Core.ReportServices.InputDefinition GetDateRangeRuntimeInputDefinition(ISession session, IConfigurationPropertyBag config)
        {
            // Flag partner of DateRange, read by GetInputDefinitions the same way as
            // ReportTypeRuntime.
            return new Common.Core.ReportServices.InputDefinition(SPConstants.InputDefinitions.DateRangeRuntime, InputDataType.Boolean)
            {
                Caption = Strings.GetString("STR_RS_DATE_RANGE_RUNTIME_INP_DEF_CAPTION"),
                EnableMultipleInstances = false,
                InputRequired = false,
                RestrictUserInputToDomain = true,
                AllowMultipleSelections = false,
                AllowMultipleInstanceBinaryOp = false
            };
        }

        /// <inheritdoc />
        protected override long ExecuteQueryCountImpl(ISession session, ExecuteQueryParams args)
        {
            // The count comes from running the whole report and counting the rows, so it costs as
            // much as a full run and is subject to the same row cap on the single-query path.
            long totalResults = 0;
            foreach (IRDDataRow _ in this.GetResults(session, args))
            {
                totalResults++;
            }
            return totalResults;
        }

        /// <inheritdoc />
        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
        {
            // Execute and preview produce the same rows from the same query.
            return this.GetResults(session, args);
        }

        /// <inheritdoc />
        protected override IEnumerable<IRDDataRow> GeneratePreviewResults(ISession session, ExecuteQueryParams args)
        {
            return this.GetResults(session, args);
        }

        private IEnumerable<IRDDataRow> GetResults(ISession session, ExecuteQueryParams args)
        {
            // Each call wraps a new DatabaseContext for the report's data source; nothing is
            // shared between runs.
            SPQueryEngineDataAccess da = new SPQueryEngineDataAccess(
                new DatabaseContext(args.ReportingDataSource));

            long repTypeActNum1 = 0;
            long repTypeActNum2 = 0;
            // A result of 0 means no report type was supplied; both action numbers then stay 0 and
            // GetQueryForReport adds no action filter, so every batch's first and last log rows
            // are paired.
            long repTypeParam = this.GetReportTypeParam(session, args);
            if (repTypeParam != 0)
            {
                // Each report type maps to a pair of action numbers: the first picks the batch's
                // start row in the MIN subquery and the second its end row in the MAX subquery.
                // Values outside the listed cases leave both at 0.
                switch ((SPConstants.ReportTypes)repTypeParam)
                {
                    case SPConstants.ReportTypes.ScanToCommit:
                        repTypeActNum1 = ScanCommitConstants.ACTIONCREATE;
                        repTypeActNum2 = ScanCommitConstants.ACTIONCOMMIT;
                        break;
                    case SPConstants.ReportTypes.Indexing:
                        repTypeActNum1 = 1;
                        repTypeActNum2 = 266;
                        break;
                    case SPConstants.ReportTypes.DocSeparation:
                        repTypeActNum1 = 11;
                        repTypeActNum2 = 273;
                        break;
                    case SPConstants.ReportTypes.ReIndex:
                        repTypeActNum1 = 13;
                        repTypeActNum2 = 274;
                        break;
                    case SPConstants.ReportTypes.QAReindex:
                        repTypeActNum1 = 22;
                        repTypeActNum2 = 272;
                        break;
                    case SPConstants.ReportTypes.QAImageQuality:
                        repTypeActNum1 = 18;
                        repTypeActNum2 = 268;
                        break;
                    case SPConstants.ReportTypes.QARescan:
                        repTypeActNum1 = 20;
                        repTypeActNum2 = 270;
                        break;
                    case SPConstants.ReportTypes.QAReview:
                        repTypeActNum1 = 19;
                        repTypeActNum2 = 269;
                        break;
                    case SPConstants.ReportTypes.SecondaryIndex:
                        repTypeActNum1 = 3;
                        repTypeActNum2 = 267;
                        break;
                    case SPConstants.ReportTypes.ManagerResolution:
                        repTypeActNum1 = 21;
                        repTypeActNum2 = 271;
                        break;
                    default:
                        // Nothing for this route
                        break;
                }
            }

            IRangeRelativeDateTime dateRangeValue = null;
            // MinValue/MaxValue mark an open range; both query builders skip the date filter
            // unless both ends differ from them.
            Tuple<DateTime, DateTime> dateRange = new Tuple<DateTime, DateTime>(DateTime.MinValue, DateTime.MaxValue);
            dateRangeValue = this.GetDateRangeParam(session, args);
            if (dateRangeValue != null)
            {
                // GetRange turns the stored range into concrete start and end values for this run.
                dateRange = dateRangeValue.GetRange();
            }

            // The branch is chosen by the action-number pair, not the enum value, so any report
            // type mapped to ACTIONCREATE and ACTIONCOMMIT takes the in-memory path, which applies
            // no row limit.
            if (repTypeActNum1 == ScanCommitConstants.ACTIONCREATE && repTypeActNum2 == ScanCommitConstants.ACTIONCOMMIT)
            {
                // Special case: this report type is a 2-phase prequery/query to find batches that were created in a valid date range, then actively committed.
                // These need special handling in the selection and sorting
                DataTable results = this.ExecuteScanToCommitQueries(da, dateRange);
                return this.GetDataRows(results, session, args);
            }
            else
            {
                // Compile turns the built DynamicQuery into an executable IQuery.
                IQuery query = this.GetQueryForReport(args, repTypeActNum1, repTypeActNum2, dateRange)
                      .Compile();
                DataTable results = da.GetQueryResults(query);
                // Both branches end in GetDataRows, which disposes the DataTable after copying it.
                return this.GetDataRows(results, session, args);
            }
        }

        private DynamicQuery GetQueryForReport(ExecuteQueryParams args, long repTypeActNum1, long repTypeActNum2, Tuple<DateTime, DateTime> dateRange)
        {
            // Output comes from two copies of scanninglog: SL1 is the batch's start row, giving
            // batch number and start date, and SL2 its end row, giving end date and the counts
            // from EXTRAINFO1 and EXTRAINFO2. The third argument is the output alias, which
            // GetDataRows matches against the display column IDs.
            DatabaseColumn batchnum = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.BATCHNUM, ColumnIds.Batchnum);
            DatabaseColumn startDate = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.LOGDATE, ColumnIds.StartDate);
            DatabaseColumn numDocs = DatabaseColumn.Create(TableAlias.SL2, scanninglog.Columns.EXTRAINFO1, ColumnIds.NumDocuments);
            DatabaseColumn numPages = DatabaseColumn.Create(TableAlias.SL2, scanninglog.Columns.EXTRAINFO2, ColumnIds.NumPages);
            DatabaseColumn endDate = DatabaseColumn.Create(TableAlias.SL2, scanninglog.Columns.LOGDATE, ColumnIds.EndDate);
            DatabaseColumn queueName = DatabaseColumn.Create(TableAlias.SQ, scanqueue.Columns.QUEUENAME, ColumnIds.QueueName);

            // Need alias 1 columns that aren't in select list to use for the joins
            DatabaseColumn slBatchNum = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.BATCHNUM);
            DatabaseColumn slLogDate = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.LOGDATE);
            DatabaseColumn slNum = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.SCANNINGLOGNUM);
            DatabaseColumn sqNum = DatabaseColumn.Create(TableAlias.SL1, scanqueue.Columns.QUEUENUM);

            // Need alias 2 columns that aren't in select list to use for the joins
            DatabaseColumn slActionNum = DatabaseColumn.Create(TableAlias.SL2, scanninglog.Columns.ACTIONNUM);
            DatabaseColumn slBatchNum2 = DatabaseColumn.Create(TableAlias.SL2, scanninglog.Columns.BATCHNUM);
            DatabaseColumn slExtraInfo2 = DatabaseColumn.Create(TableAlias.SL2, scanninglog.Columns.EXTRAINFO2);
            DatabaseColumn slNum2 = DatabaseColumn.Create(TableAlias.SL2, scanninglog.Columns.SCANNINGLOGNUM);
            DatabaseColumn sqNum2 = DatabaseColumn.Create(TableAlias.SQ, scanqueue.Columns.QUEUENUM);

            // Resulting shape: sl1 joined to sl2 on BATCHNUM and to sq, WHERE sl1.SCANNINGLOGNUM
            // is in the MIN subquery AND sl2.EXTRAINFO2 > 0 AND sl2.SCANNINGLOGNUM is in the MAX
            // subquery, plus an optional row cap.
            DynamicQuery query = new DynamicQuery();
            Select select = Select
                .Columns(batchnum, startDate, endDate, numDocs, numPages, queueName)
                .From<FenteLor.scanninglog>(TableAlias.SL1).End;
            query.Add(select);

            // Joining on BATCHNUM pairs every log row of a batch with every other; the MIN and MAX
            // filters below cut that down to one start row and one end row per batch.
            query.Add(InnerJoin.With<FenteLor.scanninglog>(TableAlias.SL2).On.Column(slBatchNum2).Equals.Column(slBatchNum).End);
            query.Add(InnerJoin.With<FenteLor.scanqueue>(TableAlias.SQ).On.Column(sqNum).Equals.Column(sqNum2).End);

            // Correlated subquery: for the outer row's batch it finds the lowest SCANNINGLOGNUM,
            // optionally limited to the start action; inside it SL2 names the subquery's own table
            // while SL1 still refers to the outer row.
            DynamicQuery subqueryMin = new DynamicQuery();
            Select selectMin = Select
                .Columns(FunctionExtensions.SQLMinOf(slNum2))
                .From<FenteLor.scanninglog>(TableAlias.SL2).End;
            Where whereMin = Where
                .Column(slBatchNum).Equals.Column(slBatchNum2).End;
            subqueryMin.Add(selectMin);
            subqueryMin.Add(whereMin);

            // With a start action of 0 there is no action filter, so the start row is simply the
            // batch's first log row.
            if (repTypeActNum1 != 0)
            {
                // Start action 1 is matched as action 1 or 2; BeginScope and EndScope bracket the
                // pair so the Or stays inside the parentheses, giving batch match AND (ACTIONNUM =
                // 1 OR ACTIONNUM = 2).
                if (repTypeActNum1 == 1)
                {
                    Where beginScopeWhere = Where
                        .BeginScope
                        .Column(slActionNum).Equals.ConstantValue(1)
                        .End;
                    Where endScopeWhere = Where
                        .Column(slActionNum).Equals.ConstantValue(2)
                        .EndScope
                        .End;
                    subqueryMin.Add(beginScopeWhere, Connector.And);
                    subqueryMin.Add(endScopeWhere, Connector.Or);
                }
                else
                {
                    // Any other start action is passed as a bound parameter rather than a
                    // constant.
                    Where minActionWhere = Where
                        .Column(slActionNum).Equals.Value
                        .End;
                    minActionWhere.AddParameters(repTypeActNum1);
                    subqueryMin.Add(minActionWhere, Connector.And);
                }
            }

            // Mirror of the MIN subquery: the highest SCANNINGLOGNUM of the batch, optionally
            // limited to the end action, marks the end row.
            DynamicQuery subqueryMax = new DynamicQuery();
            Select selectMax = Select
                .Columns(FunctionExtensions.SQLMaxOf(slNum2))
                .From<FenteLor.scanninglog>(TableAlias.SL2).End;
            Where whereMax = Where
                .Column(slBatchNum).Equals.Column(slBatchNum2).End;
            subqueryMax.Add(selectMax);
            subqueryMax.Add(whereMax);

            if (repTypeActNum2 != 0)
            {
                Where maxActionWhere = Where
                        .Column(slActionNum).Equals.Value
                        .End;
                maxActionWhere.AddParameters(repTypeActNum2);
                subqueryMax.Add(maxActionWhere, Connector.And);
            }

            // Both bounds must be set; a range with only one real end counts as no range. Both
            // comparisons are inclusive.
            if (dateRange != null && dateRange.Item1 != DateTime.MinValue && dateRange.Item2 != DateTime.MaxValue)
            {
                Where gteWhere = Where
                    .Column(slLogDate).GreaterThanEquals.Value
                    .End;
                gteWhere.AddParameters(Convert.ToDateTime(dateRange.Item1));
                Where lteWhere = Where
                    .Column(slLogDate).LessThanEquals.Value
                    .End;
                lteWhere.AddParameters(Convert.ToDateTime(dateRange.Item2));
                // Though added to the MAX subquery, the bounds test sl1.LOGDATE, the outer start
                // row's date, so a batch whose start falls outside the range finds no end row and
                // drops out.
                subqueryMax.Add(gteWhere, Connector.And);
                subqueryMax.Add(lteWhere, Connector.And);
            }

            // Subqueries are compiled first because InQuery takes them as ISubQuery.
            IQuery subQueryMinCompiled = subqueryMin.Compile();
            IQuery subQueryMaxCompiled = subqueryMax.Compile();
            // The outer query keeps a pair only when sl1 is the MIN row and sl2 the MAX row for
            // its batch, so a batch lacking the start or end action yields no row.
            Where whereMinNum = Where
                .Column(slNum).InQuery((ISubQuery)subQueryMinCompiled).End;
            Where whereMaxNum = Where
                .Column(slNum2).InQuery((ISubQuery)subQueryMaxCompiled).End;
            // The first filter is added with no connector; each later one is joined with And.
            query.Add(whereMinNum);

            if (!(repTypeActNum1 == ScanCommitConstants.ACTIONCREATE && repTypeActNum2 == ScanCommitConstants.ACTIONCOMMIT))
            {
                // Don't want any with extrainfo2 of 0, as those are empty and were useless
                Where extraInfo2Greater = Where
                    .Column(slExtraInfo2).GreaterThan.ConstantValue(0).End;
                query.Add(extraInfo2Greater, Connector.And);
            }
            query.Add(whereMaxNum, Connector.And);

            // A limit of 0 or less means unlimited; otherwise the cap is added to the outer query.
            if (args.QueryRowLimit > 0)
            {
                Where rowLimitWhere = Where.MAXROWCOUNT(Convert.ToInt32(args.QueryRowLimit)).End;
                query.Add(rowLimitWhere);
            }

            return query;
        }

        private DataTable ExecuteScanToCommitQueries(SPQueryEngineDataAccess spQueryEngineDataAccess, Tuple<DateTime, DateTime> dateRange)
        {
            // Commit rows are fetched with no date filter and only creation rows are limited to
            // the range, so the range selects when a batch chain was created, not when it was
            // committed.
            DataTable commitResults = this.ExecuteCommittedBatchPreQuery(spQueryEngineDataAccess);
            DataTable creationResults = this.ExecuteBatchCreationPreQuery(spQueryEngineDataAccess, dateRange);

            return this.BuildScanToCommitResults(commitResults, creationResults);
        }

        /// <summary>
        /// Gets all central queue batches that have been committed
        /// </summary>
        /// <returns>All batchnums and endtimes for committed central queue batches</returns>
        private DataTable ExecuteCommittedBatchPreQuery(SPQueryEngineDataAccess spQueryEngineDataAccess)
        {
            // Column order matters: BuildScanToCommitResults reads these rows by position, batch
            // number at 0, commit date at 1, documents at 2, pages at 3 and queue name at 4,
            // matching CommitColumnIds.
            DatabaseColumn batchnum = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.BATCHNUM, ColumnIds.Batchnum);
            // The commit row's log date becomes the report's EndDate.
            DatabaseColumn startDate = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.LOGDATE, ColumnIds.EndDate);
            DatabaseColumn numDocs = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.EXTRAINFO1, ColumnIds.NumDocuments);
            DatabaseColumn numPages = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.EXTRAINFO2, ColumnIds.NumPages);
            DatabaseColumn queueName = DatabaseColumn.Create(TableAlias.SQ, scanqueue.Columns.QUEUENAME, ColumnIds.QueueName);

            DatabaseColumn slActionNum = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.ACTIONNUM);
            DatabaseColumn sqNum = DatabaseColumn.Create(TableAlias.SQ, scanqueue.Columns.QUEUENUM);
            DatabaseColumn slQueueNum = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.QUEUENUM);

            DynamicQuery query = new DynamicQuery();
            Select select = Select
                .Columns(batchnum, startDate, numDocs, numPages, queueName)
                .From<FenteLor.scanninglog>(TableAlias.SL1).End;
            query.Add(select);

            // The inner join keeps only commits whose QUEUENUM matches a scanqueue row.
            query.Add(InnerJoin.With<FenteLor.scanqueue>(TableAlias.SQ).On.Column(slQueueNum).Equals.Column(sqNum).End);

            Where whereOpenBatch = Where
                .Column(slActionNum).Equals.ConstantValue(ScanCommitConstants.ACTIONCOMMIT).End;
            query.Add(whereOpenBatch);

            // Needs to be ordered by log date descending because there are multiple commits instances for the same batch, but from different readers (some where extrainfo1=0)
            Order order = Order.DescendingBy.Column(scanninglog.Columns.LOGDATE).End;
            // Newest-first order lets BuildScanToCommitResults keep the first row seen per batch
            // as its latest commit.
            query.Add(order);

            IQuery query2 = query.Compile();

            return spQueryEngineDataAccess.GetQueryResults(query2);
        }

        /// <summary>
        /// Retrieves all batch creations within a specified time range.
        /// </summary>
        /// <param name="dateRange">A Tuple representing the date range to search within, where Item1 is the start date and Item2 is the end date.</param>
        /// <returns>A DataTable containing all batch creation records within the specified date range.</returns>
        private DataTable ExecuteBatchCreationPreQuery(SPQueryEngineDataAccess spQueryEngineDataAccess, Tuple<DateTime, DateTime> dateRange)
        {
            // Positions matter here too: batch number at 0, ITEMNUM at 1, log date at 2 and action
            // at 3, matching CreationColumnIds; BuildScanToCommitResults reads ITEMNUM as the
            // source batch of a create-from-existing row.
            DatabaseColumn slBatchNum = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.BATCHNUM, ColumnIds.Batchnum);
            DatabaseColumn slEndDate = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.LOGDATE, ColumnIds.EndDate);
            DatabaseColumn slItemNum = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.ITEMNUM);
            DatabaseColumn slAction = DatabaseColumn.Create(TableAlias.SL1, scanninglog.Columns.ACTIONNUM);

            // Query every batchnum from scanninglog with their endate
            DynamicQuery subQuery = new DynamicQuery();
            Select select = Select
                .Columns(slBatchNum, slItemNum, slEndDate, slAction)
                .From<FenteLor.scanninglog>(TableAlias.SL1).End;
            subQuery.Add(select);
            // Rows for both creation actions are fetched so the chain of batches created from
            // existing ones can be walked back in memory.
            Where inWhere = Where.Column(slAction).In.ConstantValues(new object[] { (new long[] { ScanCommitConstants.ACTIONCREATE, ScanCommitConstants.ACTIONCREATEFROMEXIST }) }).End;
            subQuery.Add(inWhere);

            // Same both-ends rule as GetQueryForReport, here applied to the creation log date.
            if (dateRange != null && dateRange.Item1 != DateTime.MinValue && dateRange.Item2 != DateTime.MaxValue)
            {
                Where logDateGreater = Where
                    .Column(scanninglog.Columns.LOGDATE).GreaterThanEquals.Value
                    .End;
                logDateGreater.AddParameters(Convert.ToDateTime(dateRange.Item1));
                Where logDateLesser = Where
                   .Column(scanninglog.Columns.LOGDATE).LessThanEquals.Value
                   .End;
                logDateLesser.AddParameters(Convert.ToDateTime(dateRange.Item2));
                subQuery.Add(logDateGreater, Connector.And);
                subQuery.Add(logDateLesser, Connector.And);
            }

            // Newest first, so when a batch has several matching creation rows, DataTable.Select
            // without a primary key returns them in this order and FirstOrDefault takes the
            // latest.
            Order order = Order.DescendingBy.Column(scanninglog.Columns.LOGDATE).End;
            subQuery.Add(order);

            IQuery creationQuery = subQuery.Compile();
            return spQueryEngineDataAccess.GetQueryResults(creationQuery);
        }

        /// <summary>
        /// Builds the scan to commit results by mapping committed batches to their respective creation details.
        /// </summary>
        /// <param name="commitResults">DataTable containing the committed batch results.</param>
        /// <param name="creationResults">DataTable containing the batch creation results.</param>
        /// <returns>A DataTable representing the scan to commit results.</returns>
        /// <remarks>
        /// This method iterates through the committed batch results and finds corresponding batch creation records.
        /// If a committed batch can be matched automatically, a new record is added to the result set combining the commitment and creation data.
        /// </remarks>
        private DataTable BuildScanToCommitResults(DataTable commitResults, DataTable creationResults)
        {
            // Column names mirror the ColumnIds values so GetDataRows reads this table like the
            // single-query result; values are stored untyped, and GetDataRows parses the dates
            // back from their string form.
            DataTable results = new DataTable();
            DataColumn[] resultCols = new DataColumn[]
            {
                new DataColumn("BatchNum"),
                new DataColumn("StartDate"),
                new DataColumn("EndDate"),
                new DataColumn("NumDocumentsInBatch"),
                new DataColumn("NumPagesInBatch"),
                new DataColumn("QueueName")
            };
            results.Columns.AddRange(resultCols);

            // Commits are ordered newest first, so only the first commit row seen for each batch
            // is used. A batch committed more than once gives one result row, taking the end date
            // and counts from its newest commit.
            HashSet<long> seenBatchNums = new HashSet<long>();
            foreach (DataRow commitRow in commitResults.Rows)
            {
                // The unboxing cast requires BATCHNUM to arrive as a 64-bit integer.
                long batchNum = (long)commitRow.ItemArray.GetValue(0);
                if (!seenBatchNums.Add(batchNum))
                {
                    continue;
                }

                // weBatchNum walks back through the chain while batchNum keeps the committed
                // batch's own number for the output row.
                long weBatchNum = batchNum;

                // Follow the chain of batches created from existing batches back to the originally created batch
                DataRow creationRow = creationResults
                    .Select($"BATCHNUM = {weBatchNum} AND actionnum = {ScanCommitConstants.ACTIONCREATEFROMEXIST}")
                    .FirstOrDefault();

                // Example: batch 50 is committed and its create-from-existing row has ITEMNUM 40,
                // so the search moves to 40; 40 has no such row, the loop stops, and 40's
                // ACTIONCREATE row gives the start date. The walk ends only at a batch with no
                // create-from-existing row in range.
                while (creationRow != null)
                {
                    weBatchNum = (long)creationRow.ItemArray.GetValue(1);
                    creationRow = creationResults.Select($"BATCHNUM = {weBatchNum} AND ACTIONNUM = {ScanCommitConstants.ACTIONCREATEFROMEXIST}").FirstOrDefault();
                }

                // If the root batch's creation row is missing or outside the date range, nothing
                // is found and the commit is left out of the report.
                DataRow creationDate = creationResults.Select($"BATCHNUM = {weBatchNum} AND ACTIONNUM = {ScanCommitConstants.ACTIONCREATE}").FirstOrDefault();

                if (creationDate != null)
                {
                    // Batch was matched - combine the creation and commitment into one record
                    results.Rows.Add(
                        batchNum, // Use the commit BatchNum
                        creationDate.ItemArray.GetValue(2), // Date the batch is created
                        commitRow.ItemArray.GetValue(1), // Date the batch is commited
                        commitRow.ItemArray.GetValue(2), // Num of docs
                        commitRow.ItemArray.GetValue(3), // Num of pages
                        commitRow.ItemArray.GetValue(4));
                }
            }

            // Example: a commit at 10:30 joined to a root creation at 09:00 becomes one row that
            // GetDataRows reports as 90 minutes and 1.5 hours.
            return results;
        }

        private long GetReportTypeParam(ISession session, ExecuteQueryParams args)
        {
            long repType = 0;

            // Looks up the run-time ReportTypes value by exact ID; a missing or null value gives
            // 0, the None type, which leads to no action filter.
            IInputParameter param = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals(SPConstants.InputDefinitions.ReportTypesInpDef));
            if (param != null && param.Value != null)
            {
                // The value is read through its string form, so it must be the long stored in the
                // LabeledValue domain; a non-numeric value makes long.Parse throw FormatException.
                repType = long.Parse(param.Value.ToString());
            }

            return repType;
        }

        private IRangeRelativeDateTime GetDateRangeParam(ISession session, ExecuteQueryParams args)
        {
            IRangeRelativeDateTime range = null;
            // Same lookup for DateRange; a missing or null value returns null and GetResults keeps
            // its open-range default.
            IInputParameter param = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals(SPConstants.InputDefinitions.DateRangeInpDef));
            if (param != null && param.Value != null)
            {
                // The stored value must implement IRangeRelativeDateTime, or the cast throws.
                range = (IRangeRelativeDateTime)param.Value;
            }
            return range;
        }

        private IEnumerable<IRDDataRow> GetDataRows(DataTable results, ISession session, ExecuteQueryParams args)
        {
            // Rows are copied into a list eagerly rather than yielded, so the DataTable can be
            // disposed before returning.
            List<IRDDataRow> dataRows = new List<IRDDataRow>();

            foreach (DataRow row in results.Rows)
            {
                // A framework row is made per result row, and only the requested display columns
                // are set on it.
                IRDDataRow dataRow = this.NewDataRow(session, args);

                // Both dates are parsed from their string form, which covers DateTime cells from
                // the query and the untyped values stored by BuildScanToCommitResults; every row
                // must carry both dates for the parse to succeed.
                DateTime startDate = DateTime.Parse(row["StartDate"].ToString());
                DateTime endDate = DateTime.Parse(row["EndDate"].ToString());

                foreach (IDataProviderDisplayColumn col in args.DisplayColumns)
                {
                    switch (col.ColumnID)
                    {
                        case ColumnIds.MinutesPerBatch:
                            // Duration is end minus start: 09:00 to 10:30 gives 90 here and 1.5
                            // for HoursPerBatch; an end before the start gives a negative value.
                            dataRow.TrySetColumnValue(ColumnIds.MinutesPerBatch, (endDate - startDate).TotalMinutes);
                            break;
                        case ColumnIds.HoursPerBatch:
                            dataRow.TrySetColumnValue(ColumnIds.HoursPerBatch, (endDate - startDate).TotalHours);
                            break;
                        default:
                            // Every other requested column must exist by that name in the result
                            // table, since the DataRow indexer throws for an unknown column.
                            dataRow.TrySetColumnValue(col.ColumnID, row[col.ColumnID]);
                            break;
                    }
                }

                dataRows.Add(dataRow);
            }

            // Disposal happens after every value has been copied into the framework rows.
            results.Dispose();
            return dataRows;
        }

        /// <inheritdoc />
        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {
        }

        /// <inheritdoc />
        public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
        {
        }

        /// <summary>
        /// Shared column type: display columns are built without an input definition, while input
        /// columns from TryGetColumn carry one.
        /// </summary>
        internal class QueryColumnImpl : QueryColumn
        {
            public string Name { get; private set; }
            private Common.Core.ReportServices.InputDefinition _inputDefinition;

            public QueryColumnImpl(ReportDataTypeCode type, string uniqueId, string columnName, Common.Core.ReportServices.InputDefinition inputDefinition = null) : base(type, uniqueId)
            {
                this._inputDefinition = inputDefinition;
                // A null columnName falls back to the unique ID, and NameLocalized returns this
                // value unchanged.
                this.Name = columnName ?? uniqueId;
            }

            public override string HelpText
            {
                get
                {
                    // Display columns are built without an input definition, so HelpText is null
                    // for them.
                    return this._inputDefinition?.HelpText;
                }
            }

            public override string NameLocalized
            {
                get
                {
                    return this.Name;
                }
            }

            public override Common.Core.ReportServices.InputDefinition GetInputDefinition()
            {
                return this._inputDefinition;
            }
        }

        /// <summary>
        /// Thin wrapper that sends each compiled query to the DatabaseContext of one reporting data
        /// source and returns the whole result as a DataTable.
        /// </summary>
        internal class SPQueryEngineDataAccess
        {
            private DatabaseContext _dbContext;

            public SPQueryEngineDataAccess(DatabaseContext context)
            {
                this._dbContext = context;
            }

            internal DataTable GetQueryResults(IQuery query)
            {
                return this._dbContext.ExecuteDataTable(query);
            }
        }

        /// <summary>
        /// These IDs serve three roles: output aliases in the SQL, column names in the
        /// scan-to-commit DataTable, and display column IDs matched in GetDataRows, so a rename
        /// must reach all three.
        /// </summary>
        private static class ColumnIds
        {
            public const string Batchnum = "Batchnum";

            public const string QueueName = "QueueName";

            public const string NumDocuments = "NumDocumentsInBatch";

            public const string NumPages = "NumPagesInBatch";

            public const string StartDate = "StartDate";

            public const string EndDate = "EndDate";

            public const string MinutesPerBatch = "MinutesPerBatch";

            public const string HoursPerBatch = "HoursPerBatch";

        }

        private static class SPConstants
        {
            internal static class InputDefinitions
            {
                /// <summary>
                /// Input IDs are matched by exact string in CreateInputDefinition,
                /// GetInputDefinitions, GetReportTypeParam and GetDateRangeParam.
                /// </summary>
                public const string ReportTypesInpDef = "ReportTypes";

                public const string DateRangeInpDef = "DateRange";

                public const string RelDateNumInpDef = "RelativeDateRangeNumber";

                public const string RelDateUnitInpDef = "RelativeDateRangeUnit";

                public const string DateRangeRuntime = "DateRangeRuntime";

                public const string ReportTypeRuntime = "ReportTypeRuntime";
            }

            /// <summary>
            /// Values are stored as longs in the report-type domain and cast back in GetResults;
            /// None (0) means no report type.
            /// </summary>
            internal enum ReportTypes : long
            {
                None = 0,
                ScanToCommit = 1,
                Indexing = 2,
                QAImageQuality = 3,
                QAReview = 4,
                QARescan = 5,
                ManagerResolution = 6,
                QAReindex = 7,
                DocSeparation = 8,
                ReIndex = 9,
                SecondaryIndex = 10
            }
        }

        /// <summary>
        /// Action numbers are compared against scanninglog.ACTIONNUM: ACTIONCREATE paired with
        /// ACTIONCOMMIT selects the scan-to-commit path, and ACTIONCREATEFROMEXIST marks a batch
        /// made from another, which BuildScanToCommitResults follows through ITEMNUM.
        /// </summary>
        private static class ScanCommitConstants
        {
            // Column IDs
            public const long BATCHNUMCOLUMNID = 0;

            // For the Scan to commit report
            public const long ACTIONCOMMIT = 8;

            public const long ACTIONCREATE = 200;

            public const long ACTIONCREATEFROMEXIST = 241;

            /// <summary>
            /// Positions in the commit pre-query's select list, matching the indexes read in
            /// BuildScanToCommitResults.
            /// </summary>
            internal static class CommitColumnIds
            {
                public const long ENDDATE = 1;

                public const long NUMDOCUMENTSINBATCH = 2;

                public const long NUMPAGESINBATCH = 3;

                public const long QUEUENAME = 4;
            }

            /// <summary>
            /// Positions in the creation pre-query's select list, matching the indexes read during
            /// the chain walk.
            /// </summary>
            internal static class CreationColumnIds
            {
                public const long ITEMNUM = 1;

                public const long CREATEDATE = 2;

                public const long ACTIONNUM = 3;
            }
        }

        /// <summary>
        /// SL1 is the outer start row, SL2 the end row and the subqueries' own table, and SQ the
        /// queue; these strings appear as aliases in the generated SQL.
        /// </summary>
        private static class TableAlias
        {
            public const string SL1 = "sl1";

            public const string SL2 = "sl2";

            public const string SQ = "sq";
        }
    }
}
