/*
 * Implements a report-capture query engine for the reporting dashboards. It declares the columns
 * it can return, the inputs a report can ask for, and rows for batches, requests, document uploads
 * or duplicate documents. Most public entry points read the configuration's "Mode" string and
 * branch on the same four values. The mode therefore decides which inputs are shown, which column
 * set is offered and which generator builds the rows. Each generator is an iterator that queries
 * RCQueryEngineDataAccess, joins in document counts or batch numbers, and turns each aggregate
 * into a row through one of three Create*DataRow builders. The column keys those builders set must
 * match the names in the column lists and in the constructor's registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Core.ReportCapture.ReportServices.Data;
using Meldanix.Core.ReportCapture.UI;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core.ReportCapture.ReportServices.QueryEngines
{
    /// <summary>
    /// Serves four report shapes from one engine. The choice is held in the configuration's "Mode"
    /// property rather than in separate engine classes, so each override repeats the same mode
    /// dispatch.
    /// </summary>
    public class ReportCaptureEngine : RCQueryEngineBase
    {
        /// <summary>
        /// Fixed identifier handed to the base constructor, so every instance of this engine
        /// reports the same ID.
        /// </summary>
        static readonly Guid QUERY_ENGINE_ID = new Guid("310D87EA-2914-4427-9633-A1C0FDAA4623");

        /// <summary>
        /// Registers every column name the engine can emit, each with its input type and string
        /// key. The list is the union of the batch, request and document-upload column sets, with
        /// each name registered once.
        /// </summary>
        public ReportCaptureEngine()
        :base(QUERY_ENGINE_ID)
        {
            // TryGetColumn resolves new columns only through this registry, so a column added to
            // one of the Get*Columns lists also needs a matching entry here with the same name and
            // an equivalent type.
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.Int, "BatchID", "STR_RC_BATCH_ID");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "State", "STR_RC_STATE");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "Status", "STR_RC_STATUS");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "Source", "STR_RC_SOURCE");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "SourceID", "STR_RC_REPORT_CAPTURE_SOURCE_ID");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "User", "STR_RC_USER");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.DateTime, "ReqInitiationDateTime", "STR_RC_REQUEST_INITIATION_DATE_TIME");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.DateTime, "LastUpdatedDateTime", "STR_RC_REQUEST_UPDATE_DATE_TIME");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.Int, "DocumentsExpected", "STR_RC_DOCUMENTS_EXPECTED");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.Int, "DocumentsReceived", "STR_RC_DOCUMENTS_RECEIVED");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.Int, "RequestID", "STR_RC_REQUEST_ID");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.Int, "Sequence", "STR_RC_SEQUENCE");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "Availability", "STR_RC_AVAILABILITY");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "CreatorUser", "STR_RC_CREATOR");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "LastUpdateUser", "STR_RC_LAST_USER");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.DateTime, "CreatedDateTime", "STR_RC_CREATED_DATE_TIME");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "ExternalSystem", "STR_RC_EXTERNAL_SYSTEM");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.Int, "ExternalSystemID", "STR_RC_EXTERNAL_ID");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.Int, "DocumentID", "STR_RC_DOCUMENT_ID");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.Int, "FileTypeID", "STR_RC_FILETYPEID");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "FilePath", "STR_RC_FILEPATH");
            _columnInfoHandler.AddColumnUnlocalized(Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType.String, "ExternalDocumentType", "STR_RC_EXTERNAL_DOCTYPE");
        }

        /// <summary>
        /// Both the display name and the help text come from the localized string table on each
        /// read, so they follow the current localization rather than a cached value.
        /// </summary>
        public override string Name => Strings.GetString("STR_RC_RS_REPORT_CAPTURE_ENGINE");
        public override string HelpText => Strings.GetString("STR_RC_RS_REPORT_CAPTURE_ENGINE_HELPTEXT");

        /// <summary>
        /// Seeds a fresh configuration so that every filter starts switched off. Free entry
        /// ("EnterOther") is the only entry choice enabled at the start, and dates default to the
        /// "DateModified" setting. "Mode" is not seeded here, so it has to be set before the
        /// mode-dependent methods are called.
        /// </summary>
        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {
            ConfigurationPropertyBagService.Set(config.Configuration, "ByState", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "RuntimeState", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "ByStatus", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "RuntimeStatus", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "ByDateRange", false);
            // "DateSetting" is the only string default; all the other seeded values are booleans
            // that later code reads with Get<bool>.
            ConfigurationPropertyBagService.Set(config.Configuration, "DateSetting", "DateModified");
            ConfigurationPropertyBagService.Set(config.Configuration, "RuntimeDate", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "EnterBatch", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "EnterRequest", false);
            // "EnterBatch" and "EnterRequest" start false, so the request and document-upload
            // branches that check them fall through to their filter-based paths until one is
            // turned on.
            ConfigurationPropertyBagService.Set(config.Configuration, "EnterOther", true);
        }

        /// <summary>
        /// Builds the inputs a user fills in when running the report. A filter only produces a
        /// runtime input when both its "By…" switch and its matching "Runtime…" switch are true.
        /// Example: with ByStatus on but RuntimeStatus off, no status input is added. Inputs are
        /// added in the order state, status, date range. A mode outside the four cases yields an
        /// empty list.
        /// </summary>
        public override IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            var inputDefs = new List<InputDefinition>();

            // A mode value that matches no case leaves the switch without adding anything, so the
            // method returns the empty list.
            var currMode = ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode");

            switch (currMode)
            {
                // Batch reports can expose all three runtime filters: state, status and date
                // range.
                case "GetAllBatches":

                    if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByState") 
                        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeState"))
                    {
                        inputDefs.Add(GetStateInputDefinition(session, config.Configuration));
                    }

                    if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByStatus")
                        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeStatus"))
                    {
                        inputDefs.Add(GetStatusInputDefinition(session, config.Configuration));
                    }

                    if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange")
                        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeDate"))
                    {
                        inputDefs.Add(GetDateRangeInputDefinition(session, config.Configuration));
                    }
                    break;

                // Request reports either take a single batch or use the filter inputs, never both.
                case "GetAllRequests":

                    // When a batch is entered directly, the state, status and date filters are not
                    // offered at all, matching GenerateRequestExecuteResults, which ignores them
                    // in that case.
                    if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterBatch"))
                    {
                        inputDefs.Add(GetBatchInputDefinition(session, config.Configuration));
                    }
                    else
                    {
                        if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByState") 
                            && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeState"))
                        {
                            inputDefs.Add(GetStateInputDefinition(session, config.Configuration));
                        }

                        if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByStatus")
                            && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeStatus"))
                        {
                            inputDefs.Add(GetStatusInputDefinition(session, config.Configuration));
                        }

                        if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange")
                            && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeDate"))
                        {
                            inputDefs.Add(GetDateRangeInputDefinition(session, config.Configuration));
                        }
                    }
                    break;

                // Document uploads test entry modes in a fixed order: batch first, then request,
                // then a date-range filter.
                case "GetDocUploads":
                    // If both EnterBatch and EnterRequest are true, only the batch input appears,
                    // because the batch branch is checked first. The row generator uses the same
                    // precedence.
                    if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterBatch"))
                    {
                        inputDefs.Add(GetBatchInputDefinition(session, config.Configuration));
                    }
                    else if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterRequest"))
                    {
                        inputDefs.Add(GetRequestInputDefinition(session, config.Configuration));
                    }
                    else
                    {
                        if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange")
                            && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeDate"))
                        {
                            inputDefs.Add(GetDateRangeInputDefinition(session, config.Configuration));
                        }
                    }
                    break;

                // Duplicate-document reports can only be narrowed by date; state and status
                // filters do not apply here.
                case "GetDupeDocs":
                    if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange")
                        && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeDate"))
                    {
                        inputDefs.Add(GetDateRangeInputDefinition(session, config.Configuration));
                    }
                    break;
            }

            // The list may be empty, for example in GetDupeDocs mode with ByDateRange off.
            return inputDefs;
        }

        /// <summary>
        /// Returns the inputs shown while a report is being designed, chosen per mode. An
        /// unrecognised mode gets an empty list rather than an exception.
        /// </summary>
        public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            var currMode = ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode");

            switch (currMode)
            {
                case "GetAllBatches":
                    return GetBatchConfigurationInputDefinitions(session, config);
                case "GetAllRequests":
                    return GetRequestConfigurationInputDefinitions(session, config);
                case "GetDocUploads":
                    return GetDocUploadConfigurationInputDefinitions(session, config);
                case "GetDupeDocs":
                    return GetDupeDocConfigurationInputDefinitions(session, config);
            }

            return new List<InputDefinition>();
        }

        /// <summary>
        /// Design-time inputs for duplicate-document reports: just the date range, whenever
        /// ByDateRange is on.
        /// </summary>
        private IEnumerable<InputDefinition> GetDupeDocConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            var cfgInputDefs = new List<InputDefinition>();

            if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange"))
            {
                // Unlike the runtime path, this ignores RuntimeDate and passes true as the extra
                // argument to GetDateRangeInputDefinition.
                cfgInputDefs.Add(GetDateRangeInputDefinition(session, config.Configuration, true));
            }

            return cfgInputDefs;
        }

        /// <summary>
        /// Delegates to the mode-based lookup so that the columns offered match the rows the
        /// selected generator produces.
        /// </summary>
        public override IEnumerable<Meldanix.Core.ReportServices.QueryEngines.QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
        {
            return GetAllDisplayColumnsForReportType(config);
        }

        /// <summary>
        /// Any mode other than the three named sets, including an unknown one, falls back to the
        /// batch columns. This is unlike GenerateExecuteResults, which throws for an unknown mode.
        /// </summary>
        private IEnumerable<Meldanix.Core.ReportServices.QueryEngines.QueryColumn> GetAllDisplayColumnsForReportType(DataProviderConfiguration config)
        {
            if (ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode").Equals("GetAllBatches"))
            {
                return GetBatchColumns();
            }
            else if (ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode").Equals("GetAllRequests"))
            {
                return GetRequestColumns();
            }
            else if (ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode").Equals("GetDocUploads"))
            {
                return GetDocUploadColumns();
            }
            else if (ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode").Equals("GetDupeDocs"))
            {
                // Duplicate-document rows are built by CreateDocUploadDataRow, so they share the
                // document-upload column set.
                return GetDocUploadColumns();
            }
            else
            {
                // Fallback so that the designer always has some column list to show.
                return GetBatchColumns();
            }
        }

        /// <summary>
        /// Batch columns, in display order. Each name must match a key that CreateBatchDataRow
        /// sets, or that column stays empty in every row.
        /// </summary>
        private IEnumerable<QueryColumnImpl> GetBatchColumns()
        {
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "BatchID", Strings.GetString("STR_RC_BATCH_ID"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "State", Strings.GetString("STR_RC_STATE"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "Status", Strings.GetString("STR_RC_STATUS"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "Source", Strings.GetString("STR_RC_SOURCE"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "SourceID", Strings.GetString("STR_RC_REPORT_CAPTURE_SOURCE_ID"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "User", Strings.GetString("STR_RC_USER"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime, "ReqInitiationDateTime", Strings.GetString("STR_RC_REQUEST_INITIATION_DATE_TIME"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime, "LastUpdatedDateTime", Strings.GetString("STR_RC_REQUEST_UPDATE_DATE_TIME"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "DocumentsExpected", Strings.GetString("STR_RC_DOCUMENTS_EXPECTED"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "DocumentsReceived", Strings.GetString("STR_RC_DOCUMENTS_RECEIVED"), null);
        }

        /// <summary>
        /// Request columns, in display order. They line up with the keys set in
        /// CreateRequestDataRow; DocumentsReceived is filled from the per-request count passed into
        /// that method.
        /// </summary>
        private IEnumerable<QueryColumnImpl> GetRequestColumns()
        {
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "RequestID", Strings.GetString("STR_RC_REQUEST_ID"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "Sequence", Strings.GetString("STR_RC_SEQUENCE"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "State", Strings.GetString("STR_RC_STATE"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "Status", Strings.GetString("STR_RC_STATUS"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "Availability", Strings.GetString("STR_RC_AVAILABILITY"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "BatchID", Strings.GetString("STR_RC_BATCH_ID"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "CreatorUser", Strings.GetString("STR_RC_CREATOR"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "LastUpdateUser", Strings.GetString("STR_RC_LAST_USER"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime, "CreatedDateTime", Strings.GetString("STR_RC_CREATED_DATE_TIME"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime, "LastUpdatedDateTime", Strings.GetString("STR_RC_REQUEST_UPDATE_DATE_TIME"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "ExternalSystem", Strings.GetString("STR_RC_EXTERNAL_SYSTEM"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "ExternalSystemID", Strings.GetString("STR_RC_EXTERNAL_ID"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "DocumentsExpected", Strings.GetString("STR_RC_DOCUMENTS_EXPECTED"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "DocumentsReceived", Strings.GetString("STR_RC_DOCUMENTS_RECEIVED"), null);
        }

        /// <summary>
        /// Document-upload columns, also used for duplicate documents. BatchID here comes from a
        /// separate lookup rather than from the document record, as CreateDocUploadDataRow shows.
        /// </summary>
        private IEnumerable<QueryColumnImpl> GetDocUploadColumns()
        {
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "DocumentID", Strings.GetString("STR_RC_DOCUMENT_ID"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "Sequence", Strings.GetString("STR_RC_SEQUENCE"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "Status", Strings.GetString("STR_RC_STATUS"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "Availability", Strings.GetString("STR_RC_AVAILABILITY"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "BatchID", Strings.GetString("STR_RC_BATCH_ID"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "RequestID", Strings.GetString("STR_RC_REQUEST_ID"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.Int, "FileTypeID", Strings.GetString("STR_RC_FILETYPEID"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "FilePath", Strings.GetString("STR_RC_FILEPATH"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "CreatorUser", Strings.GetString("STR_RC_CREATOR"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "LastUpdateUser", Strings.GetString("STR_RC_LAST_USER"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime, "CreatedDateTime", Strings.GetString("STR_RC_CREATED_DATE_TIME"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.DateTime, "LastUpdatedDateTime", Strings.GetString("STR_RC_REQUEST_UPDATE_DATE_TIME"), null);
            yield return new QueryColumnImpl(Meldanix.ReportingDashboards.Shared.Enumerations.ReportDataTypeCode.String, "ExternalDocumentType", Strings.GetString("STR_RC_EXTERNAL_DOCTYPE"), null);
        }

        /// <summary>
        /// Resolves a column definition in one of two ways. For a new column it looks up the ID in
        /// the constructor's registry. For other modes it builds an input definition for the ID and
        /// wraps it as a column, converting its input type to a report data type. It returns true
        /// only when a column was produced; otherwise the out value stays null.
        /// </summary>
        public override bool TryGetColumn(ISession session, GetColumnParams args, out Meldanix.Core.ReportServices.QueryEngines.QueryColumn column)
        {
            column = null;
            // NewColumn lookups go only through the registry, so IDs not registered in the
            // constructor fail here.
            if (args.ColumnMode == Meldanix.ReportingDashboards.Shared.Enumerations.DataProviderColumnMode.NewColumn)
            {
                ColumnInfo columnInfo;
                if (_columnInfoHandler.TryGetColumn(args.ColumnID, out columnInfo))
                {
                    column = columnInfo.QueryColumn;
                }
            }
            else
            {
                // The cast needs the session to be the concrete Session type, or
                // InvalidCastException is thrown.
                var inputDefinition = CreateInputDefinition((Session)session, args.Configuration, args.ColumnID);
                if (inputDefinition != null)
                {
                    column = new QueryColumnImpl(
                        ReportDataTypeCodeService.GetReportDataTypeCode(inputDefinition.DataType),
                        inputDefinition.ID,
                        inputDefinition.Caption,
                        inputDefinition);
                }
            }

            // The result is derived from the out value, so either branch finding nothing gives
            // false.
            return column != null;
        }

        /// <summary>
        /// Builds one batch row. The state and status numbers become enum member names via
        /// Enum.GetName, which yields null for a number with no named member. When no count record
        /// is passed, both document counts are written as zero.
        /// </summary>
        private IRDDataRow CreateBatchDataRow(Session session, ExecuteQueryParams args, repcapbatch b, BatchDocumentCount bdc = null)
        {
            var member = NewDataRow(session, args);

            Utilities.TrySetColumnValue(member, "BatchID", b.rcbatchnum);
            Utilities.TrySetColumnValue(member, "State", Enum.GetName(typeof(ReportCaptureState), b.rcstate));
            Utilities.TrySetColumnValue(member, "Status", Enum.GetName(typeof(ReportCaptureStatus), b.status));
            Utilities.TrySetColumnValue(member, "Source", b.rcsourcename);
            Utilities.TrySetColumnValue(member, "SourceID", b.extbatchid);

            // The user lookup goes through a cache keyed by data source name. If the user number
            // is not found, the "User" column is left unset instead of being filled with a
            // placeholder.
            var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName);
            var userInfo = userInfoProvider.Find(b.usernum);
            if (userInfo != null)
            {
                Utilities.TrySetColumnValue(member, "User", userInfo.DisplayName);
            }

            Utilities.TrySetColumnValue(member, "ReqInitiationDateTime", b.datecreated);
            Utilities.TrySetColumnValue(member, "LastUpdatedDateTime", b.datemodified);

            // bdc is null when the batch has no entry in the count dictionary (see
            // GenerateBatchExecuteResults).
            if (bdc != null)
            {
                Utilities.TrySetColumnValue(member, "DocumentsExpected", bdc.ExpectedDocumentCount);
                Utilities.TrySetColumnValue(member, "DocumentsReceived", bdc.ReceivedDocumentCount);
            }
            else
            {
                // The zeros are long literals (0L), so that the value type written into the column
                // does not depend on whether a count record existed.
                Utilities.TrySetColumnValue(member, "DocumentsExpected", 0L);
                Utilities.TrySetColumnValue(member, "DocumentsReceived", 0L);
            }


            return member;
        }

        /// <summary>
        /// Builds one request row. DocumentsExpected comes from the request record itself, while
        /// DocumentsReceived is the count supplied by the caller. That count defaults to 0 when the
        /// request has no entry in the per-request count dictionary.
        /// </summary>
        private IRDDataRow CreateRequestDataRow(Session session, ExecuteQueryParams args, repcaprequest r, long rdc = 0)
        {
            var member = NewDataRow(session, args);

            Utilities.TrySetColumnValue(member, "RequestID", r.rcrequestnum);
            Utilities.TrySetColumnValue(member, "Sequence", r.seqnum);
            Utilities.TrySetColumnValue(member, "State", Enum.GetName(typeof(ReportCaptureState), r.rcstate));
            Utilities.TrySetColumnValue(member, "Status", Enum.GetName(typeof(ReportCaptureStatus), r.status));
            Utilities.TrySetColumnValue(member, "Availability", Enum.GetName(typeof(ReportCaptureAvailability), r.availabilityid));
            Utilities.TrySetColumnValue(member, "BatchID", r.rcbatchnum);
            // The creator comes straight from the importer name stored on the request. Only the
            // last-modifying user is resolved through the cached user lookup.
            Utilities.TrySetColumnValue(member, "CreatorUser", r.rcimportername);
            
            var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName);
            var userInfo = userInfoProvider.Find(r.lastmodifiedusernum);
            if (userInfo != null)
            {
                Utilities.TrySetColumnValue(member, "LastUpdateUser", userInfo.DisplayName);
            }
            Utilities.TrySetColumnValue(member, "CreatedDateTime", r.datecreated);
            Utilities.TrySetColumnValue(member, "LastUpdatedDateTime", r.lastmodified);
            // Both external-system columns come from extsystemnum: one as the ExternalSystemType
            // member name, the other as the raw number.
            Utilities.TrySetColumnValue(member, "ExternalSystem", Enum.GetName(typeof(ExternalSystemType), r.extsystemnum));
            Utilities.TrySetColumnValue(member, "ExternalSystemID", r.extsystemnum);
            Utilities.TrySetColumnValue(member, "DocumentsExpected", r.extdoccount);
            // Example: a request with extdoccount 4 and 3 counted documents shows Expected 4 and
            // Received 3; with no count entry it shows Received 0.
            Utilities.TrySetColumnValue(member, "DocumentsReceived", rdc);

            return member;
        }

        /// <summary>
        /// Builds one document row. The document's status is named with
        /// ReportCaptureDocumentStatus, not the batch and request status enum. BatchID is taken
        /// from rBatch, supplied by the caller, because the row is populated from the document's
        /// request number rather than a batch number.
        /// </summary>
        private IRDDataRow CreateDocUploadDataRow(Session session, ExecuteQueryParams args, repcapdocument d, long rBatch)
        {
            var member = NewDataRow(session, args);

            Utilities.TrySetColumnValue(member, "DocumentID", d.rcdocumentnum);
            Utilities.TrySetColumnValue(member, "Sequence", d.seqnum);
            Utilities.TrySetColumnValue(member, "Status", Enum.GetName(typeof(ReportCaptureDocumentStatus), d.status));
            Utilities.TrySetColumnValue(member, "Availability", Enum.GetName(typeof(ReportCaptureAvailability), d.availabilityid));
            // Callers pass either the batch the user entered or the batch found from the
            // document's request.
            Utilities.TrySetColumnValue(member, "BatchID", rBatch);
            Utilities.TrySetColumnValue(member, "RequestID", d.rcrequestnum);
            Utilities.TrySetColumnValue(member, "FileTypeID", d.filetypenum);
            Utilities.TrySetColumnValue(member, "FilePath", d.rcfilepath);

            // Both the creating and the last-modifying user are looked up in the same cached
            // provider. Either name is set only if its lookup succeeds, so a row can have one
            // without the other.
            var userInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName);
            var createUserInfo = userInfoProvider.Find(d.createdusernum);
            var lastUserInfo = userInfoProvider.Find(d.lastmodifiedusernum);
            if (createUserInfo != null)
            {
                Utilities.TrySetColumnValue(member, "CreatorUser", createUserInfo.DisplayName);
            }
            if (lastUserInfo != null)
            {
                Utilities.TrySetColumnValue(member, "LastUpdateUser", lastUserInfo.DisplayName);
            }
            Utilities.TrySetColumnValue(member, "CreatedDateTime", d.datecreated);
            Utilities.TrySetColumnValue(member, "LastUpdatedDateTime", d.lastmodified);
            Utilities.TrySetColumnValue(member, "ExternalDocumentType", d.rcextdoctype);

            return member;
        }

        /// <summary>
        /// Dispatches to the row generator for the configured mode. The dispatch and the exception
        /// happen as soon as this method is called. The chosen generator is an iterator, so its
        /// queries only run when the result is enumerated.
        /// </summary>
        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
        {
            if (ConfigurationPropertyBagService.Get<string>(args.Configuration, "Mode").Equals("GetAllBatches"))
            {
                return GenerateBatchExecuteResults(session, args);
            }
            else if (ConfigurationPropertyBagService.Get<string>(args.Configuration, "Mode").Equals("GetAllRequests"))
            {
                return GenerateRequestExecuteResults(session, args);
            }
            else if (ConfigurationPropertyBagService.Get<string>(args.Configuration, "Mode").Equals("GetDocUploads"))
            {
                return GenerateDocUploadExecuteResults(session, args);
            }
            else if (ConfigurationPropertyBagService.Get<string>(args.Configuration, "Mode").Equals("GetDupeDocs"))
            {
                return GenerateDupeDocExecuteResults(session, args);
            }

            // Reached for any mode outside the four handled values. This differs from the column
            // and input methods, which fall back quietly.
            throw new Exception("Unable to determine Report Type for Report Capture Query Engine - Report Type is invalid.");
        }

        /// <summary>
        /// Yields one row per batch that matches the selected state, status and date range.
        /// Document counts are loaded once into a dictionary keyed by batch number, and each batch
        /// is matched against it.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateBatchExecuteResults(ISession session, ExecuteQueryParams args)
        {
            var selState = GetResultState(session, args);
            var selStatus = GetResultStatus(session, args);
            var isCreated = false;
            // GetDateRange reports through isCreated which date the range refers to, and that flag
            // is passed unchanged to the batch query.
            var dateRng = GetDateRange(session, args, out isCreated);

            var batches = GetBatchesFromConditions(session, args.ReportingDataSource, selState, selStatus, dateRng, isCreated);

            // The count dictionary is built before the loop, so there is one count query per
            // enumeration rather than one per batch.
            var docCount = GetBatchDocCount(session, args.ReportingDataSource);
            foreach (var agBatch in batches)
            {
                var member = agBatch.GetDataObject<repcapbatch>();

                // Batches with no count entry still produce a row, just with zero counts.
                if (docCount.ContainsKey(member.rcbatchnum))
                {
                    yield return CreateBatchDataRow((Session)session, args, member, docCount[member.rcbatchnum]);
                }
                else
                {
                    yield return CreateBatchDataRow((Session)session, args, member);
                }
            }
        }

        /// <summary>
        /// Yields request rows, either for one batch the user entered or for requests matching the
        /// state, status and date filters. The count dictionary is loaded first, before the branch,
        /// even on the path that returns no rows.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateRequestExecuteResults(ISession session, ExecuteQueryParams args)
        {
            IEnumerable<AggregateDataObject> reqs = null;
            var docCount = GetReqDocCount(session, args.ReportingDataSource);

            // Same precedence as GetInputDefinitions: with EnterBatch on, the state, status and
            // date filters are skipped entirely.
            if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "EnterBatch"))
            {
                // get the batch input parameter selected by the user
                long selBatch = -1;
                var selBatchInputDef = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByBatchInputDefinition"));
                // A missing parameter, a null value or a boxed 0L all leave selBatch at -1.
                // Example: a value of 57L gives selBatch 57 and queries the requests of batch 57.
                if (selBatchInputDef != null && selBatchInputDef.Value != null && !selBatchInputDef.Value.Equals(0L))
                {
                    selBatch = (long)selBatchInputDef.Value;
                }

                // Non-positive batch numbers skip the query, leaving reqs null, so no rows are
                // produced.
                if (selBatch > 0)
                {
                    reqs = GetRequestsForBatchID(session, args.ReportingDataSource, selBatch);
                }
            }
            else
            {
                // Filter path: the state, status and date range are all resolved from the run's
                // arguments and the configuration, then passed together into one query.
                var selState = GetResultState(session, args);
                var selStatus = GetResultStatus(session, args);
                var dtCreated = false;
                var dateRng = GetDateRange(session, args, out dtCreated);

                reqs = GetRequestsFromConditions(session, args.ReportingDataSource, selState, selStatus, dateRng, dtCreated);
            }

            // reqs stays null when EnterBatch is on but no positive batch was chosen; the result
            // is then empty.
            if (reqs != null)
            {
                foreach (var agReq in reqs)
                {
                    var member = agReq.GetDataObject<repcaprequest>();

                    if (docCount.ContainsKey(member.rcrequestnum))
                    {
                        yield return CreateRequestDataRow((Session)session, args, member, docCount[member.rcrequestnum]);
                    }
                    else
                    {
                        yield return CreateRequestDataRow((Session)session, args, member);
                    }
                }
            }
        }

        /// <summary>
        /// Yields document rows in one of three ways: for an entered batch, for an entered request,
        /// or for all documents in a date range. Each row needs a batch number, which comes either
        /// from the entered batch or from a request-to-batch lookup.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateDocUploadExecuteResults(ISession session, ExecuteQueryParams args)
        {
            // refresh our master batch list, because we'll be using it in our QE logic
            RCUIBatchRequest.GetBatchListUnlimited((Session)session);

            // The batch entry wins over request entry when both are on, matching
            // GetInputDefinitions.
            if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "EnterBatch"))
            {
                long resultBatch = -1;
                // get the batch input parameter selected by the user
                var selBatchInputDef = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByBatchInputDefinition"));
                // Same parameter rules as for requests: a missing, null or 0L value leaves
                // resultBatch at -1, and no documents are queried.
                if (selBatchInputDef != null && selBatchInputDef.Value != null && !selBatchInputDef.Value.Equals(0L))
                {
                    resultBatch = (long)selBatchInputDef.Value;
                }

                if (resultBatch > 0)
                {
                    var docs = GetDocumentsForBatchID(session, args.ReportingDataSource, resultBatch);

                    foreach (var agDoc in docs)
                    {
                        var member = agDoc.GetDataObject<repcapdocument>();

                        // Every document of the chosen batch is tagged with that same batch
                        // number.
                        yield return CreateDocUploadDataRow((Session)session, args, member, resultBatch);
                    }
                }
            }
            else if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "EnterRequest"))
            {
                // resultReq stays -1 when no usable request parameter was given, and the batch
                // lookup is still made with that value.
                long resultReq = -1;
                // get the request input parameter selected by the user
                var selReqInputDef = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByRequestInputDefinition"));
                if (selReqInputDef != null && selReqInputDef.Value != null && !selReqInputDef.Value.Equals(0L))
                {
                    resultReq = (long)selReqInputDef.Value;
                }

                // The request's batch is looked up first, and rows are produced only when that
                // batch number is positive.
                long resultBatch = GetBatchForRequestID(session, args.ReportingDataSource, resultReq);

                // Example: request 88 belonging to batch 5 yields every document of request 88,
                // each with BatchID 5.
                if (resultBatch > 0)
                {
                    var docs = GetDocumentsForRequestID(session, args.ReportingDataSource, resultReq);

                    foreach (var agDoc in docs)
                    {
                        var member = agDoc.GetDataObject<repcapdocument>();

                        yield return CreateDocUploadDataRow((Session)session, args, member, resultBatch);
                    }
                }
            }
            else
            {
                // Date-only path: a document status of None is passed alongside the date range.
                var isCreated = false;
                var dateRng = GetDateRange(session, args, out isCreated);

                // This query is not limited to one batch or request, so the loop below handles the
                // whole date-filtered set.
                var docs = GetDocumentsFromConditions(session, args.ReportingDataSource, ReportCaptureDocumentStatus.None, dateRng, isCreated);

                foreach (var agDoc in docs)
                {
                    var member = agDoc.GetDataObject<repcapdocument>();
                    // Each document triggers its own batch lookup, with a new data-access object
                    // per call, so the cost grows with the number of documents returned.
                    long resultBatch = GetBatchForRequestID(session, args.ReportingDataSource, member.rcrequestnum);
                    yield return CreateDocUploadDataRow((Session)session, args, member, resultBatch);
                }
            }
        }

        /// <summary>
        /// Yields documents whose status is a duplicate request or a duplicate document within the
        /// selected date range. The row shape and the per-document batch lookup are the same as on
        /// the date-only document-upload path.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateDupeDocExecuteResults(ISession session, ExecuteQueryParams args)
        {
            var isCreated = false;
            var dateRng = GetDateRange(session, args, out isCreated);

            // The two duplicate statuses are combined with a bitwise OR into one
            // ReportCaptureDocumentStatus value for a single query.
            var docs = GetDocumentsFromConditions(session, args.ReportingDataSource, ReportCaptureDocumentStatus.DuplicateRequest | ReportCaptureDocumentStatus.DuplicateDocument, dateRng, isCreated);

            foreach (var agDoc in docs)
            {
                var member = agDoc.GetDataObject<repcapdocument>();
                // The batch is resolved per document from its request number, because the row's
                // BatchID is not taken from the document.
                long resultBatch = GetBatchForRequestID(session, args.ReportingDataSource, member.rcrequestnum);
                yield return CreateDocUploadDataRow((Session)session, args, member, resultBatch);
            }
        }

        /// <summary>
        /// Each of these static helpers creates a new RCQueryEngineDataAccess for the given
        /// reporting data source and session, and forwards one call to it. Nothing is shared or
        /// cached between calls.
        /// </summary>
        private static IEnumerable<AggregateDataObject> GetRequestsForBatchID(ISession session, string reportingDataSource, long rBatch)
        {
            var rcQED = new RCQueryEngineDataAccess(reportingDataSource, session);
            return rcQED.GetRequestsForBatchID(rBatch);
        }

        private static IEnumerable<AggregateDataObject> GetDocumentsForBatchID(ISession session, string reportingDataSource, long rBatch)
        {
            var rcQED = new RCQueryEngineDataAccess(reportingDataSource, session);
            return rcQED.GetDocumentsForBatchID(rBatch);
        }

        /// <summary>
        /// Maps a request number to its batch number. Callers only emit rows when the result is
        /// positive.
        /// </summary>
        private static long GetBatchForRequestID(ISession session, string reportingDataSource, long rReq)
        {
            var rcQED = new RCQueryEngineDataAccess(reportingDataSource, session);
            return rcQED.GetBatchForRequestID(rReq);
        }

        private static IEnumerable<AggregateDataObject> GetDocumentsForRequestID(ISession session, string reportingDataSource, long rReq)
        {
            var rcQED = new RCQueryEngineDataAccess(reportingDataSource, session);
            return rcQED.GetDocumentsForRequestID(rReq);
        }

        /// <summary>
        /// Forwards the state, status, date range and date flag to the data access, with
        /// string.Empty as the fourth argument. The request and document variants below do the
        /// same.
        /// </summary>
        private static IEnumerable<AggregateDataObject> GetBatchesFromConditions(ISession session, string reportingDataSource, ReportCaptureState rState, ReportCaptureStatus rStatus, Tuple<DateTime, DateTime> rDateRange, bool isCreated)
        {
            var rcQED = new RCQueryEngineDataAccess(reportingDataSource, session);
            return rcQED.GetBatchesFromConditions(rState, rStatus, rDateRange, string.Empty, isCreated);
        }

        private static IEnumerable<AggregateDataObject> GetRequestsFromConditions(ISession session, string reportingDataSource, ReportCaptureState rState, ReportCaptureStatus rStatus, Tuple<DateTime, DateTime> rDateRange, bool isCreated)
        {
            var rcQED = new RCQueryEngineDataAccess(reportingDataSource, session);
            return rcQED.GetRequestsFromConditions(rState, rStatus, rDateRange, string.Empty, isCreated);
        }

        private static IEnumerable<AggregateDataObject> GetDocumentsFromConditions(ISession session, string reportingDataSource, ReportCaptureDocumentStatus rStatus, Tuple<DateTime, DateTime> rDateRange, bool isCreated)
        {
            var rcQED = new RCQueryEngineDataAccess(reportingDataSource, session);
            return rcQED.GetDocumentsFromConditions(rStatus, rDateRange, string.Empty, isCreated);
        }

        /// <summary>
        /// Returns document counts keyed by batch number. GenerateBatchExecuteResults checks each
        /// batch's rcbatchnum against these keys.
        /// </summary>
        private static Dictionary<long, BatchDocumentCount> GetBatchDocCount(ISession session, string reportingDataSource)
        {
            var rcQED = new RCQueryEngineDataAccess(reportingDataSource, session);
            return rcQED.GetBatchDocCount();
        }

        /// <summary>
        /// Returns one long count per request number, which becomes DocumentsReceived in
        /// CreateRequestDataRow.
        /// </summary>
        private static Dictionary<long, long> GetReqDocCount(ISession session, string reportingDataSource)
        {
            var rcQED = new RCQueryEngineDataAccess(reportingDataSource, session);
            return rcQED.GetReqDocCount();
        }
    }
}
