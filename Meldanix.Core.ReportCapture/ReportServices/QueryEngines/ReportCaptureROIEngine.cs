/*
 * Provides a reporting query engine that lists report capture batches, requests or uploaded
 * documents, chosen by the configuration's "Mode" value. The same Mode string drives four things:
 * which runtime prompts GetInputDefinitions offers, which configuration inputs are built, which
 * display columns GetAllDisplayColumns returns, and which generator GenerateExecuteResults runs.
 * The column IDs registered in the constructor, yielded by the Get*Columns methods and written by
 * the Create*DataRow methods must match, or values will not land in the output. Each generator
 * reads its filters from the property bag and runtime parameters, queries through
 * RCQueryEngineDataAccess with the ReportMonitor source name, and turns each record into one data
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.License;
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Core.ReportCapture.ReportServices.Data;
using Meldanix.Core.ReportCapture.UI;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using Meldanix.Core.ReportCapture.ReportServices;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Common.Core.ReportServices;

namespace Meldanix.Core.ReportCapture.ReportServices.QueryEngines
{
    /// <summary>
    /// Builds on RCQueryEngineBase, which supplies _columnInfoHandler, NewDataRow and the state,
    /// status, date range and input-definition helpers this class calls but does not declare.
    /// </summary>
    public class ReportCaptureROIEngine :
        RCQueryEngineBase
    {
        /// <summary>
        /// Fixed identifier passed to the base constructor as this engine's ID.
        /// </summary>
        static private readonly Guid QUERY_ENGINE_ID = new Guid("79A45899-6794-4747-AD26-ECCE004A2FE3");

        /// <summary>
        /// The base constructor receives the engine ID before any columns are registered, so
        /// _columnInfoHandler is in place for the registration below.
        /// </summary>
        public ReportCaptureROIEngine() : base(QUERY_ENGINE_ID)
        {
            #region For Column Mapping

            // Registers every column that any of the three modes can emit: 22 distinct IDs, each
            // added once. In Display mode, TryGetColumn resolves IDs only from here, so a column
            // added to a Get*Columns method and its Create*DataRow also needs an entry here. The
            // second argument is the ID the rows use, and the third is the same string key that
            // the Get*Columns methods pass to Strings.GetString, for example BatchID with
            // STR_RC_BATCH_ID.
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Integer, "BatchID", "STR_RC_BATCH_ID");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "State", "STR_RC_STATE");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "Status", "STR_RC_STATUS");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "Source", "STR_RC_SOURCE");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "SourceID", "STR_RC_REPORT_CAPTURE_SOURCE_ID");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "User", "STR_RC_USER");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.DateTime, "ReqInitiationDateTime", "STR_RC_REQUEST_INITIATION_DATE_TIME");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.DateTime, "LastUpdatedDateTime", "STR_RC_REQUEST_UPDATE_DATE_TIME");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Integer, "DocumentsExpected", "STR_RC_DOCUMENTS_EXPECTED");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Integer, "DocumentsReceived", "STR_RC_DOCUMENTS_RECEIVED");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Integer, "RequestID", "STR_RC_REQUEST_ID");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Integer, "Sequence", "STR_RC_SEQUENCE");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "Availability", "STR_RC_AVAILABILITY");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "CreatorUser", "STR_RC_CREATOR");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "LastUpdateUser", "STR_RC_LAST_USER");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.DateTime, "CreatedDateTime", "STR_RC_CREATED_DATE_TIME");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "ExternalSystem", "STR_RC_EXTERNAL_SYSTEM");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Integer, "ExternalSystemID", "STR_RC_EXTERNAL_ID");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Integer, "DocumentID", "STR_RC_DOCUMENT_ID");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Integer, "FileTypeID", "STR_RC_FILETYPEID");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "FilePath", "STR_RC_FILEPATH");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, "ExternalDocumentType", "STR_RC_EXTERNAL_DOCTYPE");

            #endregion
        }

        #region Overrides of RDQueryEngine
        /// <summary>
        /// Getter for query engine's name that's displayed on the CD ui
        /// </summary>
        public override string Name
        {
            // Localized on every read, so the name follows the current string resources rather
            // than a value cached at construction.
            get { return Strings.GetString("STR_RC_RS_REPORT_CAPTURE_ROI_ENGINE"); }
        }

        /// <summary>
        /// Getter for query engine's help text, which is a detailed description of the query engine purpose
        /// </summary>
        public override string HelpText
        {
            get { return Strings.GetString("STR_RC_RS_REPORT_CAPTURE_ROI_ENGINE_HELPTEXT"); }
        }

        /// <summary>
        /// Optional: This is called upon constructing an initial dashboard configuration.  It allows the subclass QueryEngine to setup initial properties.
        /// </summary>
        /// <param name="session">An open MeldanixCM Session</param>
        /// <param name="config">The DataProviderConfiguration to initialize.</param>
        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {
            // A new configuration starts with the state, status and date filters all off and no
            // runtime prompts. DateSetting starts at DateModified, and EnterOther is selected so
            // that neither a batch nor a request number is asked for. Mode is not among these
            // defaults, yet every mode switch below reads it.
            ConfigurationPropertyBagService.Set(config.Configuration, "ByState", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "RuntimeState", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "ByStatus", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "RuntimeStatus", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "ByDateRange", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "DateSetting", "DateModified");
            ConfigurationPropertyBagService.Set(config.Configuration, "RuntimeDate", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "EnterBatch", false);
            ConfigurationPropertyBagService.Set(config.Configuration, "EnterRequest", false);
            // EnterBatch, EnterRequest and EnterOther act as a choice. The generators test
            // EnterBatch first, then EnterRequest, and treat anything else as the condition-based
            // path, so EnterOther is never read directly by the code here.
            ConfigurationPropertyBagService.Set(config.Configuration, "EnterOther", true);
        }

        /// <summary>
        /// Determines whether the product is licensed on the given data source.
        /// </summary>
        /// <param name="dataSource">The datasource</param>
        /// <param name="message">A message displayed to user if unlicensed</param>
        public override bool IsLicensed(string dataSource, out string message)
        {
            // A license manager is obtained for the named data source on every call, and only the
            // ReportCapture product is checked.
            LicenseManager licMan = LicenseManager.GetLicenseManager(dataSource);
            // The message stays null when the product is licensed; callers get text only on
            // failure.
            message = null;
            bool retVal = licMan.IsProductLicensed(ProductType.ReportCapture);

            if (false == retVal)
            {
                // The unlicensed message is formatted with the data source name, so the user sees
                // which source lacks the license.
                message = Strings.GetString("STR_RC_RS_NOT_LICENSED_ON_DATASOURCE", dataSource);
            }

            return retVal;
        }


        /// <summary>
        /// This is called upon definition collection. It returns the appropriate criteria options based on those selected for the report type. 
        /// </summary>
        /// <param name="session">An open session.</param>
        /// <param name="config">The dashboard configuration.</param>
        /// <returns>A collection of <see cref="InputDefinition"/>'s.</returns>
        public override IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            List<InputDefinition> retVal = new List<InputDefinition>();

            // Mode selects which runtime prompts to build. A Mode that matches no case adds
            // nothing, and the empty list is returned.
            switch (ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode"))
            {
                case "GetAllBatches":
                    {
                        // A prompt appears only when its filter is enabled and also marked as
                        // runtime. For example, ByState true with RuntimeState false offers no
                        // state prompt here. Status and date follow the same two-flag rule.
                        if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByState") && true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeState"))
                        {
                            retVal.Add(GetStateInputDefinition(session, config.Configuration));
                        }
                        if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByStatus") && true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeStatus"))
                        {
                            retVal.Add(GetStatusInputDefinition(session, config.Configuration));
                        }
                        if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange") && true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeDate"))
                        {
                            retVal.Add(GetDateRangeInputDefinition(session, config.Configuration));
                        }
                    }
                    break;
                // Request mode offers either a batch number prompt or the condition prompts, never
                // both.
                case "GetAllRequests":
                    {
                        // When EnterBatch is set, the batch number prompt replaces the state,
                        // status and date prompts entirely, even if those filters are switched on.
                        // This matches GenerateRequestExecuteResults, which ignores the conditions
                        // on that path.
                        if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterBatch"))
                        {
                            retVal.Add(GetBatchInputDefinition(session, config.Configuration));
                        }
                        else
                        {
                            if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByState") && true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeState"))
                            {
                                retVal.Add(GetStateInputDefinition(session, config.Configuration));
                            }
                            if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByStatus") && true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeStatus"))
                            {
                                retVal.Add(GetStatusInputDefinition(session, config.Configuration));
                            }
                            if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange") && true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeDate"))
                            {
                                retVal.Add(GetDateRangeInputDefinition(session, config.Configuration));
                            }
                        }
                    }
                    break;

                case "GetDocUploads":
                    {
                        // Document uploads take at most one prompt, in priority order batch,
                        // request, then date range. There is no state or status prompt in this
                        // mode, matching the generator, which queries documents with
                        // ReportCaptureDocumentStatus.Any.
                        if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterBatch"))
                        {
                            retVal.Add(GetBatchInputDefinition(session, config.Configuration));
                        }
                        else if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterRequest"))
                        {
                            retVal.Add(GetRequestInputDefinition(session, config.Configuration));
                        }
                        else if (true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange") && true == ConfigurationPropertyBagService.Get<bool>(config.Configuration, "RuntimeDate"))
                        {
                            retVal.Add(GetDateRangeInputDefinition(session, config.Configuration));
                        }
                    }
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// This is called upon input parameters collection.  It returns the appropriate configuration input definitions based on those selected for the report type. 
        /// </summary>
        /// <param name="session">An open session.</param>
        /// <param name="config">The dashboard configuration.</param>
        /// <returns>A collection of <see cref="InputDefinition"/>'s.</returns>
        public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            // Each mode hands off to its own configuration-input builder. An unknown Mode returns
            // an empty list instead of throwing.
            switch (ConfigurationPropertyBagService.Get<string>(config.Configuration, "Mode"))
            {
                case "GetAllBatches":
                    return GetBatchConfigurationInputDefinitions(session, config);
                case "GetAllRequests":
                    return GetRequestConfigurationInputDefinitions(session, config);
                case "GetDocUploads":
                    return GetDocUploadConfigurationInputDefinitions(session, config);
                default:
                    return new List<InputDefinition>();
            }
        }

        /// <summary>
        /// This is called upon returning all columns for Query Engine. It returns the appropriate columns for the report type.
        /// </summary>
        /// <param name="session">An open session.</param>
        /// <param name="config">The dashboard configuration.</param>        
        /// <returns>A collection of <see cref="QueryColumn"/>'s.</returns>
        public override IEnumerable<Meldanix.Core.ReportServices.QueryEngines.QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
        {
            // The mode switch lives in a private helper so that the public override only forwards
            // the configuration.
            return GetAllDisplayColumnsForReportType(config);
        }

        /// <summary>
        /// This method will return a collection of <see cref="QueryColumn"/> representing the display columns of the query engine. It returns the appropriate columns for the report type.
        /// </summary>
        /// <param name="config">The dashboard configuration.</param>
        /// <returns>A collection of <see cref="QueryColumn"/>'s.</returns>
        private IEnumerable<Meldanix.Core.ReportServices.QueryEngines.QueryColumn> GetAllDisplayColumnsForReportType(DataProviderConfiguration config)
        {
            // Mode is read again for each test. Any value other than the three names falls through
            // to the batch columns, unlike GenerateExecuteResults, which throws for an unknown
            // Mode. A report can therefore show batch columns for a configuration that cannot
            // execute.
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
            else
            {
                //default
                return GetBatchColumns();
            }
        }

        /// <summary>
        /// Batch-mode columns in display order. The IDs and types must agree with
        /// CreateBatchDataRow and with the constructor's registration. Because this is an iterator,
        /// Strings.GetString runs again each time the sequence is enumerated, so the captions
        /// follow the current localization.
        /// </summary>
        private IEnumerable<QueryColumnImpl> GetBatchColumns()
        {
            // Passing null as the last argument marks a plain display column. TryGetColumn passes
            // the input definition in this slot for input columns.
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "BatchID",
                Strings.GetString("STR_RC_BATCH_ID"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "State",
                Strings.GetString("STR_RC_STATE"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "Status",
                Strings.GetString("STR_RC_STATUS"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "Source",
                Strings.GetString("STR_RC_SOURCE"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "SourceID",
                Strings.GetString("STR_RC_REPORT_CAPTURE_SOURCE_ID"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "User",
                Strings.GetString("STR_RC_USER"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, "ReqInitiationDateTime",
                Strings.GetString("STR_RC_REQUEST_INITIATION_DATE_TIME"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, "LastUpdatedDateTime",
                Strings.GetString("STR_RC_REQUEST_UPDATE_DATE_TIME"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "DocumentsExpected",
                Strings.GetString("STR_RC_DOCUMENTS_EXPECTED"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "DocumentsReceived",
                Strings.GetString("STR_RC_DOCUMENTS_RECEIVED"),
                null);
        }

        /// <summary>
        /// Request-mode columns. Request rows also carry BatchID, which ties each request back to
        /// its batch. DocumentsReceived is filled from the per-request count dictionary, and
        /// DocumentsExpected from the request record.
        /// </summary>
        private IEnumerable<QueryColumnImpl> GetRequestColumns()
        {
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "RequestID",
                Strings.GetString("STR_RC_REQUEST_ID"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "Sequence",
                Strings.GetString("STR_RC_SEQUENCE"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "State",
                Strings.GetString("STR_RC_STATE"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "Status",
                Strings.GetString("STR_RC_STATUS"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "Availability",
                Strings.GetString("STR_RC_AVAILABILITY"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "BatchID",
                Strings.GetString("STR_RC_BATCH_ID"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "CreatorUser",
                Strings.GetString("STR_RC_CREATOR"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "LastUpdateUser",
                Strings.GetString("STR_RC_LAST_USER"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, "CreatedDateTime",
                Strings.GetString("STR_RC_CREATED_DATE_TIME"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, "LastUpdatedDateTime",
                Strings.GetString("STR_RC_REQUEST_UPDATE_DATE_TIME"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "ExternalSystem",
                Strings.GetString("STR_RC_EXTERNAL_SYSTEM"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "ExternalSystemID",
                Strings.GetString("STR_RC_EXTERNAL_ID"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "DocumentsExpected",
                Strings.GetString("STR_RC_DOCUMENTS_EXPECTED"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "DocumentsReceived",
                Strings.GetString("STR_RC_DOCUMENTS_RECEIVED"),
                null);
        }

        /// <summary>
        /// Document-upload columns. There is no State column, because documents carry only a
        /// status, which CreateDocUploadDataRow resolves against ReportCaptureDocumentStatus rather
        /// than ReportCaptureStatus.
        /// </summary>
        private IEnumerable<QueryColumnImpl> GetDocUploadColumns()
        {
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "DocumentID",
                Strings.GetString("STR_RC_DOCUMENT_ID"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "Sequence",
                Strings.GetString("STR_RC_SEQUENCE"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "Status",
                Strings.GetString("STR_RC_STATUS"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "Availability",
                Strings.GetString("STR_RC_AVAILABILITY"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "BatchID",
                Strings.GetString("STR_RC_BATCH_ID"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "RequestID",
                Strings.GetString("STR_RC_REQUEST_ID"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, "FileTypeID",
                Strings.GetString("STR_RC_FILETYPEID"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "FilePath",
                Strings.GetString("STR_RC_FILEPATH"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "CreatorUser",
                Strings.GetString("STR_RC_CREATOR"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "LastUpdateUser",
                Strings.GetString("STR_RC_LAST_USER"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, "CreatedDateTime",
                Strings.GetString("STR_RC_CREATED_DATE_TIME"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, "LastUpdatedDateTime",
                Strings.GetString("STR_RC_REQUEST_UPDATE_DATE_TIME"),
                null);
            yield return new QueryColumnImpl(ReportDataTypeCode.String, "ExternalDocumentType",
                Strings.GetString("STR_RC_EXTERNAL_DOCTYPE"),
                null);
        }
        /// <summary>
        /// Looks up a display column, or builds a column from an input definition for other column modes.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="args">The args.</param>
        /// <param name="column">The column in question.</param>
        /// <returns>True if found, else false.</returns>
        public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
        {
            // The out value starts as null, so every path that finds nothing reports false through
            // the final null test.
            column = null;

            // Display columns come from the registry filled in the constructor. Any other column
            // mode is treated as an input column and rebuilt from the input definition whose ID
            // matches the column ID.
            if (args.ColumnMode == DataProviderColumnMode.Display)
            {
                ColumnInfo colInfo;
                if (_columnInfoHandler.TryGetColumn(args.ColumnID, out colInfo))
                {
                    column = colInfo.QueryColumn;
                }
            }
            else
            {
                // The cast requires the session to be the concrete Session type; any other
                // ISession implementation raises an InvalidCastException here.
                var input = CreateInputDefinition((Session)session, args.Configuration, args.ColumnID);

                if (input != null)
                {
                    // The input's data type is mapped to a report data type, and the input's ID
                    // and caption become the column's. The input itself is attached as the
                    // column's last argument.
                    column = new QueryColumnImpl(ReportDataTypeCodeService.GetReportDataTypeCode(input.DataType), input.ID, input.Caption, input);
                }
            }

            return column != null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills one batch row. bdc holds the batch's document counts from GetBatchDocCount and is
        /// null when the batch has no entry there.
        /// </summary>
        private IRDDataRow CreateBatchDataRow(Session session, ExecuteQueryParams args, repcapbatch b,
                                              BatchDocumentCount bdc = null)
        {
            IRDDataRow dr = NewDataRow(session, args);

            dr.TrySetColumnValue("BatchID", b.rcbatchnum);
            // State and status are written as enum member names. Enum.GetName returns null for a
            // value that is not a defined member, so such a row gets a null text.
            dr.TrySetColumnValue("State", Enum.GetName(typeof(ReportCaptureState), b.rcstate));
            dr.TrySetColumnValue("Status", Enum.GetName(typeof(ReportCaptureStatus), b.status));
            dr.TrySetColumnValue("Source", b.rcsourcename);
            dr.TrySetColumnValue("SourceID", b.extbatchid);

            // The user is looked up by number in a per-data-source cache. When the user is not
            // found, the User column is left unset rather than filled with the number.
            var userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(b.usernum);
            if (userInfo != null)
            {
                dr.TrySetColumnValue("User", userInfo.DisplayName);
            }
            dr.TrySetColumnValue("ReqInitiationDateTime", b.datecreated);
            dr.TrySetColumnValue("LastUpdatedDateTime", b.datemodified);

            // Without counts, both document columns are written as 0 of type long. For example, a
            // batch absent from the count dictionary shows 0 expected and 0 received.
            if (bdc != null)
            {
                dr.TrySetColumnValue("DocumentsExpected", bdc.ExpectedDocumentCount);
                dr.TrySetColumnValue("DocumentsReceived", bdc.ReceivedDocumentCount);
            }
            else
            {
                dr.TrySetColumnValue("DocumentsExpected", 0L);
                dr.TrySetColumnValue("DocumentsReceived", 0L);
            }

            return dr;
        }

        /// <summary>
        /// rdc is the request's received document count, defaulting to 0 when the request has no
        /// entry in GetReqDocCount's dictionary. The expected count comes from the request record's
        /// extdoccount.
        /// </summary>
        private IRDDataRow CreateRequestDataRow(Session session, ExecuteQueryParams args, repcaprequest r, long rdc = 0)
        {
            IRDDataRow dr = NewDataRow(session, args);

            dr.TrySetColumnValue("RequestID", r.rcrequestnum);
            dr.TrySetColumnValue("Sequence", r.seqnum);

            dr.TrySetColumnValue("State", Enum.GetName(typeof(ReportCaptureState), r.rcstate));
            dr.TrySetColumnValue("Status", Enum.GetName(typeof(ReportCaptureStatus), r.status));
            dr.TrySetColumnValue("Availability", Enum.GetName(typeof(ReportCaptureAvailability), r.availabilityid));
            dr.TrySetColumnValue("BatchID", r.rcbatchnum);
            // CreatorUser is the importer name stored on the request, while LastUpdateUser goes
            // through the user cache, so only LastUpdateUser can be missing from a row.
            dr.TrySetColumnValue("CreatorUser", r.rcimportername);

            var userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(r.lastmodifiedusernum);
            if (userInfo != null)
            {
                dr.TrySetColumnValue("LastUpdateUser", userInfo.DisplayName);
            }

            dr.TrySetColumnValue("CreatedDateTime", r.datecreated);
            dr.TrySetColumnValue("LastUpdatedDateTime", r.lastmodified);
            dr.TrySetColumnValue("ExternalSystem", Enum.GetName(typeof(ExternalSystemType), r.extsystemnum));
            dr.TrySetColumnValue("ExternalSystemID", r.extsystemnum);
            dr.TrySetColumnValue("DocumentsExpected", r.extdoccount);
            dr.TrySetColumnValue("DocumentsReceived", rdc);

            return dr;
        }

        /// <summary>
        /// rBatch is supplied by the caller because no batch number is read from the document
        /// record here. It is either the batch number the user entered or the batch found for the
        /// document's request.
        /// </summary>
        private IRDDataRow CreateDocUploadDataRow(Session session, ExecuteQueryParams args, repcapdocument d, long rBatch)
        {
            IRDDataRow dr = NewDataRow(session, args);

            dr.TrySetColumnValue("DocumentID", d.rcdocumentnum);
            dr.TrySetColumnValue("Sequence", d.seqnum);
            // Document status uses ReportCaptureDocumentStatus, a separate enum from the batch and
            // request status, so the same number can map to a different name.
            dr.TrySetColumnValue("Status", Enum.GetName(typeof(ReportCaptureDocumentStatus), d.status));
            dr.TrySetColumnValue("Availability", Enum.GetName(typeof(ReportCaptureAvailability), d.availabilityid));
            dr.TrySetColumnValue("BatchID", rBatch);
            dr.TrySetColumnValue("RequestID", d.rcrequestnum);
            dr.TrySetColumnValue("FileTypeID", d.filetypenum);
            dr.TrySetColumnValue("FilePath", d.rcfilepath);

            // The creator and the last modifier are resolved separately against the same cache.
            // Each name is written only if its user is found.
            var createdInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(d.createdusernum);
            var lastUserInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(d.lastmodifiedusernum);

            if (createdInfo != null)
            {
                dr.TrySetColumnValue("CreatorUser", createdInfo.DisplayName);
            }

            if (lastUserInfo != null)
            {
                dr.TrySetColumnValue("LastUpdateUser", lastUserInfo.DisplayName);
            }

            dr.TrySetColumnValue("CreatedDateTime", d.datecreated);
            dr.TrySetColumnValue("LastUpdatedDateTime", d.lastmodified);
            dr.TrySetColumnValue("ExternalDocumentType", d.rcextdoctype);

            return dr;
        }

        #endregion


        #region Overrides of RDQueryEngine

        /// <summary>
        /// This is called when a query is executed.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="args">The params.</param>
        /// <returns>A collection of <see cref="IRDDataRow"/>'s.</returns>
        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
        {
            // Mode picks the generator. The three generators are iterator methods, so none of
            // their queries run until the caller enumerates the returned rows.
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
            else
            {
                // An unrecognized Mode fails immediately at this call, not later during
                // enumeration.
                throw new Exception("Unable to determine Report Type for Report Capture ROI Query Engine - Report Type is invalid.");
            }
        }

        /// <summary>
        /// Filters are resolved first: state, status and a from/to date range. GetDateRange sets
        /// isCreated, which is passed on unchanged to the batch query.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateBatchExecuteResults(ISession session, ExecuteQueryParams args)
        {
            bool isCreated;
            ReportCaptureState conditionState = GetResultState(session, args);
            ReportCaptureStatus conditionStatus = GetResultStatus(session, args);
            Tuple<DateTime, DateTime> conditionDateRange = GetDateRange(session, args, out isCreated);

            IEnumerable<AggregateDataObject> batches = GetROIBatchesFromConditions(session, args.ReportingDataSource,
                conditionState, conditionStatus, conditionDateRange, isCreated);
            // Document counts for all batches are fetched once, as a dictionary keyed by batch
            // number, rather than once per batch.
            Dictionary<long, BatchDocumentCount> docCount = GetBatchDocCount(session, args.ReportingDataSource);

            foreach (var b in batches)
            {
                // Each aggregate's batch record is unwrapped, and its number is the key for the
                // count lookup. A batch with no key gets the zero counts from CreateBatchDataRow.
                repcapbatch curBatch = b.GetDataObject<repcapbatch>();
                if (true == docCount.ContainsKey(curBatch.rcbatchnum))
                {
                    yield return CreateBatchDataRow((Session)session, args, curBatch, docCount[curBatch.rcbatchnum]);
                }
                else
                {
                    yield return CreateBatchDataRow((Session)session, args, curBatch);
                }
            }
        }

        /// <summary>
        /// requests stays null unless one of the paths below assigns it. The null test after the
        /// branches then yields an empty report.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateRequestExecuteResults(ISession session, ExecuteQueryParams args)
        {
            IEnumerable<AggregateDataObject> requests = null;
            // Request counts are loaded before the path is chosen, so they are fetched on both the
            // batch-number path and the condition path.
            Dictionary<long, long> docCount = GetReqDocCount(session, args.ReportingDataSource);

            if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "EnterBatch"))
            {
                // -1 marks that no usable batch number was given. A missing parameter, a null
                // value or 0L leaves it at -1; 42L gives batchID 42. The value must be a boxed
                // long, because unboxing a boxed int as long throws InvalidCastException.
                long batchID = -1;
                var batchIDInputParam = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByBatchInputDefinition"));
                if (null != batchIDInputParam && null != batchIDInputParam.Value && false == batchIDInputParam.Value.Equals(0L))
                {
                    batchID = (long)batchIDInputParam.Value;
                }

                // Only positive numbers are queried. With -1 or a negative entry, requests stays
                // null and no rows are yielded.
                if (batchID > 0)
                {
                    requests = GetRequestsForROIBatchID(session, args.ReportingDataSource, batchID);
                }
            }
            else
            {
                // The condition path resolves state, status and date range exactly as batch mode
                // does.
                bool isCreated;
                ReportCaptureState conditionState = GetResultState(session, args);
                ReportCaptureStatus conditionStatus = GetResultStatus(session, args);
                Tuple<DateTime, DateTime> conditionDateRange = GetDateRange(session, args, out isCreated);

                requests = GetROIRequestsFromConditions(session, args.ReportingDataSource,
                                    conditionState, conditionStatus, conditionDateRange, isCreated);
            }

            if (null != requests)
            {
                foreach (var r in requests)
                {
                    repcaprequest curReq = r.GetDataObject<repcaprequest>();

                    // A request absent from the count dictionary falls to the default rdc. For
                    // example, a request with no received documents shows DocumentsReceived 0
                    // alongside its stored expected count.
                    if (true == docCount.ContainsKey(curReq.rcrequestnum))
                    {
                        yield return CreateRequestDataRow((Session)session, args, curReq, docCount[curReq.rcrequestnum]);
                    }
                    else
                    {
                        yield return CreateRequestDataRow((Session)session, args, curReq);
                    }
                }
            }
        }

        private IEnumerable<IRDDataRow> GenerateDocUploadExecuteResults(ISession session, ExecuteQueryParams args)
        {
            RCUIBatchRequest.GetBatchListUnlimited((Session)session);
            long resultBatch;

            // The three branches follow the prompt priority in GetInputDefinitions: batch number
            // first, then request number, otherwise date conditions.
            if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "EnterBatch"))
            {
                // The parsing rule is the same as in request mode: missing, null or 0L leaves -1
                // and nothing is yielded. Each document row is stamped with the entered batch
                // number rather than a looked-up one.
                resultBatch = -1;
                var batchIDInputParam = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByBatchInputDefinition"));
                if (null != batchIDInputParam && null != batchIDInputParam.Value && false == batchIDInputParam.Value.Equals(0L))
                {
                    resultBatch = (long)batchIDInputParam.Value;
                }
                if (resultBatch > 0)
                {
                    IEnumerable<AggregateDataObject> documents = GetDocumentsForROIBatchID(session, args.ReportingDataSource, resultBatch);
                    foreach (var c in documents)
                    {
                        repcapdocument curDoc = c.GetDataObject<repcapdocument>();
                        yield return CreateDocUploadDataRow((Session)session, args, curDoc, resultBatch);
                    }
                }
            }
            else if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "EnterRequest"))
            {
                // requestID stays -1 when no usable value is given. The batch lookup below still
                // runs with it, and only a positive result lets documents be fetched.
                long requestID = -1;
                var requestIDInputParam = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByRequestInputDefinition"));
                if (null != requestIDInputParam && null != requestIDInputParam.Value && false == requestIDInputParam.Value.Equals(0L))
                {
                    requestID = (long)requestIDInputParam.Value;
                }

                resultBatch = GetROIBatchForRequestID(session, args.ReportingDataSource, requestID);

                // A request whose batch lookup is not positive yields no rows. All rows on this
                // path share the one batch number found for the request.
                if (resultBatch > 0)
                {
                    IEnumerable<AggregateDataObject> documents =
                        GetDocumentsForROIRequestID(session, args.ReportingDataSource, requestID);
                    foreach (var c in documents)
                    {
                        repcapdocument curDoc = c.GetDataObject<repcapdocument>();
                        yield return CreateDocUploadDataRow((Session)session, args, curDoc, resultBatch);
                    }
                }
            }
            else
            {
                // Documents are filtered by date range only, with status fixed at Any. isCreated
                // again comes from GetDateRange.
                bool isCreated;
                Tuple<DateTime, DateTime> conditionDateRange = GetDateRange(session, args, out isCreated);
                IEnumerable<AggregateDataObject> documents = GetROIDocumentsFromConditions(session, args.ReportingDataSource,
                    ReportCaptureDocumentStatus.Any, conditionDateRange, isCreated);

                foreach (var c in documents)
                {
                    repcapdocument curDoc = c.GetDataObject<repcapdocument>();
                    // The batch for each document is looked up through the document's request
                    // number. That means one extra data-access call per row, and the result is
                    // written as the row's BatchID.
                    long curBatch = GetROIBatchForRequestID(session, args.ReportingDataSource, curDoc.rcrequestnum);
                    yield return CreateDocUploadDataRow((Session)session, args, curDoc, curBatch);
                }
            }
        }

        //Batch
        private static IEnumerable<AggregateDataObject> GetRequestsForROIBatchID(ISession session, string reportingDataSource, long rBatch)
        {
            // Each helper builds a new RCQueryEngineDataAccess for the reporting data source and
            // session, and passes ReportCaptureSource.ReportMonitor as a string. Every record
            // lookup in this engine is therefore limited to that capture source.
            var queryEngineDataAccess = new RCQueryEngineDataAccess(reportingDataSource, session);

            return queryEngineDataAccess.GetRequestsForBatchIDAndSource(rBatch,
                 ReportCaptureSource.ReportMonitor.ToString());
        }

        /// <summary>
        /// Used only when a batch number was entered in upload mode. The caller stamps the same
        /// batch number on each returned document.
        /// </summary>
        private static IEnumerable<AggregateDataObject> GetDocumentsForROIBatchID(ISession session, string reportingDataSource, long rBatch)
        {
            var queryEngineDataAccess = new RCQueryEngineDataAccess(reportingDataSource, session);

            return queryEngineDataAccess.GetDocumentsForBatchIDAndSource(rBatch,
                 ReportCaptureSource.ReportMonitor.ToString());
        }

        //Request
        private static long GetROIBatchForRequestID(ISession session, string reportingDataSource, long rReq)
        {
            // Returns a batch number, not records. Callers treat only values above zero as a found
            // batch.
            var queryEngineDataAccess = new RCQueryEngineDataAccess(reportingDataSource, session);

            return queryEngineDataAccess.GetBatchForRequestIDAndSource(rReq,
                ReportCaptureSource.ReportMonitor.ToString());
        }

        private static IEnumerable<AggregateDataObject> GetDocumentsForROIRequestID(ISession session, string reportingDataSource, long rReq)
        {
            var queryEngineDataAccess = new RCQueryEngineDataAccess(reportingDataSource, session);

            return queryEngineDataAccess.GetDocumentsForRequestIDAndSource(rReq,
                 ReportCaptureSource.ReportMonitor.ToString());
        }

        /// <summary>
        /// The batch and request condition queries take the same arguments in the same order, and
        /// isCreated is forwarded from GetDateRange unchanged.
        /// </summary>
        private static IEnumerable<AggregateDataObject> GetROIBatchesFromConditions(ISession session, string reportingDataSource,
            ReportCaptureState rState, ReportCaptureStatus rStatus, Tuple<DateTime, DateTime> rDateRange, bool isCreated)
        {
            var queryEngineDataAccess = new RCQueryEngineDataAccess(reportingDataSource, session);

            return queryEngineDataAccess.GetBatchesFromConditions(rState, rStatus, rDateRange,
                ReportCaptureSource.ReportMonitor.ToString(), isCreated);
        }

        private static IEnumerable<AggregateDataObject> GetROIRequestsFromConditions(ISession session, string reportingDataSource,
            ReportCaptureState rState, ReportCaptureStatus rStatus, Tuple<DateTime, DateTime> rDateRange, bool isCreated)
        {
            var queryEngineDataAccess = new RCQueryEngineDataAccess(reportingDataSource, session);

            return queryEngineDataAccess.GetRequestsFromConditions(rState, rStatus, rDateRange,
                ReportCaptureSource.ReportMonitor.ToString(), isCreated);
        }

        /// <summary>
        /// Documents have no state, so only a document status and the date range are passed.
        /// </summary>
        private static IEnumerable<AggregateDataObject> GetROIDocumentsFromConditions(ISession session, string reportingDataSource,
            ReportCaptureDocumentStatus rStatus, Tuple<DateTime, DateTime> rDateRange, bool isCreated)
        {
            var queryEngineDataAccess = new RCQueryEngineDataAccess(reportingDataSource, session);

            return queryEngineDataAccess.GetDocumentsFromConditions(rStatus, rDateRange,
                ReportCaptureSource.ReportMonitor.ToString(), isCreated);
        }

        /// <summary>
        /// The count lookups take no source name. Their dictionaries, keyed by batch number and by
        /// request number, are only consulted for rows already returned by the source-limited
        /// queries.
        /// </summary>
        private static Dictionary<long, BatchDocumentCount> GetBatchDocCount(ISession session, string reportingDataSource)
        {
            var queryEngineDataAccess = new RCQueryEngineDataAccess(reportingDataSource, session);
            return queryEngineDataAccess.GetBatchDocCount();
        }

        private static Dictionary<long, long> GetReqDocCount(ISession session, string reportingDataSource)
        {
            var queryEngineDataAccess = new RCQueryEngineDataAccess(reportingDataSource, session);
            return queryEngineDataAccess.GetReqDocCount();
        }
        #endregion
    }
}
