using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.XmlConfig;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Workflow.Core.WAM;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Structs;
using FenteLor;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.WAM.Services;
using CoreServiceProvider = Meldanix.Common.Core.ServiceProvider;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.ReportServices.QueryEngines.Approvals
{
    /// <summary>
    /// Provides information about approval items.  
    /// </summary>
    /// <remarks>
    /// This query engine is based on its predecessor:
    ///     Meldanix.Core.ReportServices.QueryEngines.WAM.ApprovalItemsQueryEngine
    ///  
    /// The changes made to this query engine are:
    ///     - Upgraded UI, including location on the Report Portal, so that it's not a special case for Knowledge Scribe
    ///     - Upgraded the keyword handling to use the new form of column IDs and to handle keywords that no longer exist
    ///     - Added a configration version number to the XML that is saved to the database.
    ///         - The saved XML will not have a version number for records created in previous versions of this product
    ///     - Changed the column ID for keywords to: "keyword" + [keyword system number]
    ///     - Removed updating the description for this query engine based on its property values
    /// </remarks>
    public class ApprovalItemsQueryEngine : WAMQueryEngineBase
    {
        /// <summary>
        /// The query engine ID
        /// </summary>
        public static readonly Guid QUERY_ENGINE_ID = new Guid("87D69ADB-A4B3-4AC4-8D35-F08882E0C075");

        private class ColumnIds
        {
            public static readonly string AuthorID = "AuthorID";
            public static readonly string AuthorName = "AuthorName";
            public static readonly string BatchID = "BatchID";
            public static readonly string DocumentDate = "DocumentDate";
            public static readonly string DocumentID = "DocumentID";
            public static readonly string DocumentName = "DocumentName";
            public static readonly string DocumentStoredDate = "DocumentStoredDate";
            public static readonly string DocumentType = "itemtypename";
            public static readonly string NoteContents = "NoteContents";
            public static readonly string NoteCount = "NoteCount";
            public static readonly string NoteTypeName = "NoteTypeName";

            public static readonly string ProcessID = "ProcessID";
            public static readonly string ProcessName = "ProcessName";
            public static readonly string ProcessPathID = "ProcessPathID";
            public static readonly string ProcessPathName = "ProcessPathName";
            public static readonly string ProcessPathPriority = "ProcessPathPriority";
            public static readonly string ProcessLevelID = "ProcessLevelID";
            public static readonly string ProcessLevelName = "ProcessLevelName";
            public static readonly string ProcessLevelNumber = "ProcessLevelNumber";
            public static readonly string ProcessStatus = "ProcessStatus";

            public static readonly string ApproverID = "ApproverID";
            public static readonly string ApproverName = "ApproverName";
            public static readonly string ApproverDateTime = "ApproverDateTime";
            public static readonly string ApproverStatus = "ApproverStatus";
            public static readonly string ApproverLevelID = "ApproverLevelID";
            public static readonly string ApproverLevelName = "ApproverLevelName";
            public static readonly string ApproverLevelNumber = "ApproverLevelNumber";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ApprovalItemsQueryEngine() : base(QUERY_ENGINE_ID)
        {
            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.AuthorID, "STR_RC_AUTHORID", false, DisplayItemAttribute.PendingStepId);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.AuthorName, "STR_RS_AUTHOR_NAME", false, DisplayItemAttribute.DocumentAuthor);
            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.BatchID, "STR_RS_BATCH_NUMBER", false, DisplayItemAttribute.DocumentPhysicalBoxId);
            AddColumnUnlocalized(InputDataType.Date, ColumnIds.DocumentDate, "STR_RS_DOCUMENT_DATE", false, DisplayItemAttribute.DocumentDate);
            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.DocumentID, "STR_RS_DOCUMENT_ID", true, DisplayItemAttribute.DocumentId);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.DocumentName, "STR_RS_DOCUMENT_NAME", true, DisplayItemAttribute.DocumentName);
            AddColumnUnlocalized(InputDataType.DateTime, ColumnIds.DocumentStoredDate, "STR_RS_DOCUMENT_STORED_DATE", false, DisplayItemAttribute.DocumentCreationDate);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.DocumentType, "STR_RS_DOCUMENT_TYPE", false, DisplayItemAttribute.DocumentTypename);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.NoteContents, "STR_RS_NOTE_CONTENTS", false, DisplayItemAttribute.DocumentNoteText);
            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.NoteCount, "STR_RS_NOTE_COUNT", false, DisplayItemAttribute.DocumentNoteCount);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.NoteTypeName, "STR_RS_NOTE_TYPE_NAME", false, DisplayItemAttribute.DocumentNoteTypename);

            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.ProcessID, "STR_RC_PROCESS_ID", false, DisplayItemAttribute.DocumentApprovalProcessId);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.ProcessName, "STR_RC_PROCESS_NAME", true, DisplayItemAttribute.None);
            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.ProcessPathID, "STR_RC_PATH_ID", false, DisplayItemAttribute.DocumentApprovalProcessPathId);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.ProcessPathName, "STR_RC_PATH_NAME", true, DisplayItemAttribute.None);
            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.ProcessPathPriority, "STR_RC_PATH_PRIORITY", false, DisplayItemAttribute.None);
            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.ProcessLevelID, "STR_RC_DOC_LEVEL_ID", false, DisplayItemAttribute.DocumentApprovalProcessPathLevelId);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.ProcessLevelName, "STR_RC_DOC_LEVEL_NAME", true, DisplayItemAttribute.None);
            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.ProcessLevelNumber, "STR_RC_DOC_LEVEL_NUMBER", false, DisplayItemAttribute.None);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.ProcessStatus, "STR_RC_DOCUMENTSTATUS", true, DisplayItemAttribute.DocumentApprovalProcessStatus);

            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.ApproverID, "STR_RC_APPROVER_ID", false, DisplayItemAttribute.DocumentApprovalPendingApprover);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.ApproverName, "STR_RC_APPROVER_NAME", false, DisplayItemAttribute.None);
            AddColumnUnlocalized(InputDataType.DateRange, ColumnIds.ApproverDateTime, "STR_RC_APPROVER_DATETIME", false, DisplayItemAttribute.DocumentApprovalStateDate);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.ApproverStatus, "STR_RC_APPROVER_STATUS", false, DisplayItemAttribute.DocumentApprovalState);
            AddColumnUnlocalized(InputDataType.NumericText, ColumnIds.ApproverLevelID, "STR_RC_APPROVER_LEVEL_ID", false, DisplayItemAttribute.DocumentApprovalPendingLevelId);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.ApproverLevelName, "STR_RC_APPR_LEVEL_NAME", false, DisplayItemAttribute.None);
            AddColumnUnlocalized(InputDataType.Text, ColumnIds.ApproverLevelNumber, "STR_RC_APPR_LEVEL_NUM", false, DisplayItemAttribute.None);
        }

        #region INameable Overrides

        /// <summary>
        /// The Name of this query engine
        /// </summary>
        public override string Name
        {
            get
            {
                return Strings.GetString("STR_RC_WF_APPR_ITEMS");
            }
        }

        /// <summary>
        /// The Help Text of this query engine
        /// </summary>
        public override string HelpText
        {
            get
            {
                return Strings.GetString("STR_RC_WF_APPR_ITEMS_DESC");
            }
        }

        #endregion INameable Overrides

        #region IDataProvider Overrides

        /// <summary>
        /// Gets the user input fields available for report creation for this specific query engine.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="propBag">The property bag containing the configuration for this query engine in XML format.</param>
        /// <returns>A list of user fields.</returns>
        protected override IEnumerable<InputDefinition> GetInputDefinitionsImpl(ISession session, IConfigurationPropertyBag propBag)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(propBag);

            var inputDefinitions = new List<InputDefinition>();

            // When the process is chosen at run time, the process picker comes before all the
            // other run-time inputs.
            if (ConfigurationPropertyBagService.Get<bool>(propBag, ApprovalReportConfigPropNames.SelectProcessAtRunTime))
                inputDefinitions.Add(Utilities.CreateApprovalProcessInputDefinition(session));

            inputDefinitions.AddRange(CreateInputDefinitions((Session)session, propBag));

            return inputDefinitions;
        }

        /// <summary>
        /// Gets the user input fields which show user the available input parameters
        /// used to configure the query engine.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="config">The DataProviderConfiguration for this query engine</param>
        /// <returns>A list of input parameters available for configuration of the query engine.</returns>
        public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            return CreateInputDefinitions((Session)session, config.Configuration, true);
        }

        private List<InputDefinition> CreateInputDefinitions(Session session, IConfigurationPropertyBag config, bool configuration = false, string columnId = null)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            Guard.DoNotVerify(columnId);

            var definitions = new List<InputDefinition>();
            InputDefinition inputDefinition = null;
            var xmlConfig = new CustomFieldXmlConfig(config.GetXmlDocument());
            foreach (var field in xmlConfig)
            {
                // When a column ID is given, only the field with that ID is converted.
                if (columnId != null && field.ID != columnId)
                    continue;

                if (field.Source == FieldSource.DocumentField)
                {
                    // Query parameters always produce run-time inputs. Configuration parameters
                    // produce inputs only while the report is being configured.
                    if (field.ParameterType == ParameterType.Query || (field.ParameterType == ParameterType.Configuration && configuration))
                    {
                        // DocumentDate and DocumentType are the only document fields that produce
                        // inputs. Other document fields are skipped.
                        if (String.Equals(field.ID, ColumnIds.DocumentDate, StringComparison.Ordinal))
                            definitions.Add(CreateDocumentDateInputDefinition(field, configuration));
                        else if (String.Equals(field.ID, ColumnIds.DocumentType, StringComparison.Ordinal))
                            definitions.Add(CreateDocumentTypeNameInputDefinition(session, field, configuration));
                    }
                }
                else
                {
                    if (configuration)
                    {
                        if(UtilityMethods.TryConvertToConfigurationInputDefinition(field, session, out inputDefinition))
                            definitions.Add(inputDefinition);
                    }
                    else if(UtilityMethods.TryConvertToInputDefinition(field, session, out inputDefinition))
                        definitions.Add(inputDefinition);
                }
            }

            return definitions;
        }

        /// <summary>
        /// Create the document date input definition from the available values.
        /// </summary>
        /// <param name="field">The custom field containing the data for the input</param>
        /// <param name="configurationParameters">if set to <c>true</c> [configuration parameters].</param>
        /// <returns>The input definition</returns>
        private static InputDefinition CreateDocumentDateInputDefinition(CustomFieldInfo field, bool configurationParameters)
        {
            Guard.DoNotVerify(field);

            var inputRequired = field.IsParameterRequired;

            // While the report is being configured, a field that is filled in at query time is
            // never required.
            if (configurationParameters && field.ParameterType == ParameterType.Query)
                inputRequired = false;

            return new InputDefinition(ColumnIds.DocumentDate, InputDataType.DateRange)
            {
                AllowSelectibleLogicalOperator = false,
                AllowMultipleInstanceBinaryOp = false,
                EnableMultipleInstances = field.AllowMultiples,
                Caption = Strings.GetString("STR_RC_RS_WF_DOCUMENT_DATE"),
                HelpText = Strings.GetString("STR_RS_DOCUMENT_DATE"),
                InputRequired = inputRequired,
            };
        }

        /// <summary>
        /// Create the document type input definition from the available values.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="field">The field.</param>
        /// <param name="configurationParameters">True if creating configuration parameters, else false.</param>
        /// <returns>The input definition</returns>
        private static InputDefinition CreateDocumentTypeNameInputDefinition(ISession session, CustomFieldInfo field, bool configurationParameters)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(field);

            var inputRequired = field.IsParameterRequired;

            if (configurationParameters && field.ParameterType == ParameterType.Query)
                inputRequired = false;

            var inputDefinition = new InputDefinition(ColumnIds.DocumentType, InputDataType.NumericText)
            {
                AllowMultipleSelections = field.AllowMultiples,
                AllowSelectibleLogicalOperator = false,
                EnableMultipleInstances = false,
                Caption = Strings.GetString("STR_RC_RS_WF_DOCUMENT_TYPE"),
                HelpText = Strings.GetString("STR_RS_DOCUMENT_TYPE_NAME"),
                InputRequired = inputRequired,
                RestrictUserInputToDomain = true
            };

            // The document type list is cloned before it is projected into labelled values.
            var docTypes = (DocumentTypeList)DocumentType.GetDocumentTypes((Session)session).Clone();
            var values = new List<LabeledValue>();
            // An "All" entry with the value 0 is offered only for a single-select, optional field.
            // GetParameterDocTypes ignores 0, so choosing "All" applies no document type
            // restriction.
            if (!field.AllowMultiples && !inputRequired)
                values.Add(new LabeledValue(Strings.GetString("STR_RC_RS_SELECTLIST_ALL"), 0L));

            values.AddRange(docTypes.Select(dt => new LabeledValue(dt.NameLocalized, dt.ID)));
            inputDefinition.ValuesDomain = values;

            return inputDefinition;
        }

        private static List<LabeledValue> CreateDocumentTypeNameValuesDomain(Session session)
        {
            Guard.DoNotVerify(session);
            return new List<LabeledValue>(((DocumentTypeList)DocumentType.GetDocumentTypes(session).Clone()).Select(dt => new LabeledValue(dt.NameLocalized, dt.ID)));
        }

        /// <summary>
        /// Get all columns available to display for all possible configurations.
        /// </summary>
        /// <param name="session">The enterprise session being used.</param>
        /// <param name="config">The current configuration</param>
        /// <returns>A list of all possible display columns</returns>
        public override IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            return UtilityMethods.GetDisplayColumns(new CustomFieldXmlConfig(config.Configuration.GetXmlDocument()), _columnInfoHandler);
        }

        /// <summary>
        /// Try to get a column matching the parameters. This can be a column defined
        /// by this query engine or a dynamically defined one.
        /// </summary>
        /// <param name="session">The enterprise session being used.</param>
        /// <param name="args">The parameters used to determine the type of column to return, and to prepare a dynamically defined one.</param>
        /// <param name="column">The outputted column, or null if one could not be found.</param>
        /// <returns>If a column could be found.</returns>
        public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            column = null;
            // Keyword columns are built on the fly further down and never appear in the engine's
            // own column list, so the base lookup is skipped for them; otherwise a report that
            // shows a keyword could never run.
            if (!args.ColumnID.StartsWith("keyword") && !base.TryGetColumn(session, args, out column)) //the keyword columns get generated dynamically later in the method, so they will not be found, and we need to skip this attempt to get it if it starts with with keyword. Otherwise we cannot run the report.
                return false;

            if (args.ColumnID.StartsWith("keyword"))
            {
                // Parse the keyword type id.
                var keywordTypeID = Convert.ToInt64(args.ColumnID.Substring(7));

                // Retrieve the keyword type.
                var keywordType = KeywordType.FromID(args.ReportingDataSource, keywordTypeID);

                // Create the query column.
                if (keywordType != null)
                    column = new QueryColumnImpl(ReportDataTypeCodeService.GetReportDataTypeCode(keywordType.DataType), args.ColumnID, keywordType.NameLocalized);
            }

            var session1 = (Session)session;
            if (args.ColumnMode == DataProviderColumnMode.Configuration)
            {
                // Retrieve the input definition.
                var inputDefinition = CreateInputDefinitions(session1, args.Configuration, true, args.ColumnID.StartsWith("keyword") ? args.ColumnID.Substring("keyword".Length) : args.ColumnID).FirstOrDefault(def => def.ID == args.ColumnID);

                // If an input definition could not be created, return the base input definition.
                // This will allow certain columns to show in the list when they should not yet.
                if (inputDefinition != null)
                {
                    string displayName = column?.NameLocalized;
                    if (args.ColumnID.StartsWith("keyword"))
                        displayName = KeywordType.FromID(session1.DataSourceName, Convert.ToInt64(args.ColumnID.Substring("keyword".Length)))?.NameLocalized;


                    // Only a column that has already been resolved is wrapped with its input
                    // definition. For keyword columns, the display name comes from the current
                    // keyword type and is null if that type no longer exists.
                    if (column != null)
                        column = new QueryColumnImpl(column.ReportDataTypeCode, args.ColumnID, displayName, inputDefinition);
                }
            }

            return column != null;
        }
        /// <summary>
        /// Initialize the configuration document with this query engine's columns.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="config">The configuration being initialized</param>
        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            base.OnInitNewConfiguration(session, config);

            CustomFieldXmlConfig xmlConfig = new CustomFieldXmlConfig();
            foreach (var col in Columns)
            {
                if (col.FieldSource == FieldSource.DocumentField && col.AddToXmlConfigOnInitNew)
                    xmlConfig.Add(col.ColumnID, ">> " + col.DisplayName, col.FieldSource, col.InputDataType);
            }

            config.Configuration.Xml = xmlConfig.Xml;
        }

        /// <summary>
        /// Handle command messages
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="commandName">The name of the command</param>
        /// <param name="commandData">Command message to process</param>
        /// <param name="config">The configuration for this provider</param>
        /// <param name="response">The returning message to be sent back to the caller</param>
        /// <returns>True if the command is successfully handled</returns>
        protected override bool HandleConfigurationCommand(Session session, string commandName, Element commandData, DataProviderConfiguration config, out Element response)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(commandName);
            Guard.DoNotVerify(commandData);
            Guard.DoNotVerify(config);

            // The command name is matched with an exact, case-sensitive comparison. Any other
            // command goes to the base class.
            if (String.Equals(commandName, "GetCustomFields", StringComparison.Ordinal))
            {
                response = new Element("Response");
                response["Fields"] = GetAvailableKeywordsForConfiguration(session, config);
                CustomFieldXmlConfig customXmlFields = new CustomFieldXmlConfig(config.Configuration.GetXmlDocument());
                // When args is null, GetParameterDocTypes returns an empty list, so this call
                // passes no run-time document type selection.
                response["DocTypes"] = DocumentQueryHelper.GetAvailableDocumentTypes(session, config, GetParameterDocTypes(session.DataSourceName, customXmlFields));
                return true;
            }
            else
            {
                return base.HandleConfigurationCommand(session, commandName, commandData, config, out response);
            }
        }

        private ElementList GetAvailableKeywordsForConfiguration(Session session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            ElementList elemList = new ElementList("Fields");
            //Add the keywords to the collection
            foreach (KeywordType kt in KeywordType.GetKeywordTypes(session.DataSourceName))
            {
                // Keyword type 0 is never offered as a selectable field.
                if (kt.ID == 0) continue;

                elemList.Add(DocumentQueryHelper.ToFieldConfigurationElement(kt));
            }

            //Next we add our own values, the ones we add are hardcoded right now
            foreach (ColumnInfo col in Columns)
            {
                if (col.FieldSource != FieldSource.DocumentField)
                    continue;

                // Certain columns must not include enumerated values until the logic to support this range filtering is complete.
                bool restrictColumnValues = String.Equals(col.ColumnID, ColumnIds.DocumentDate) || String.Equals(col.ColumnID, ColumnIds.DocumentType);

                elemList.Add(DocumentQueryHelper.ToFieldConfigurationElement(col.ColumnID,
                    col.DisplayName, ">> ", col.FieldSource, col.InputDataType, 0L, restrictColumnValues));
            }

            return elemList;
        }

        #endregion IDataProvider Overrides

        #region IPortalQueryEngine Overrides

        /// <summary>
        /// This returns null, with null settings, when no processes are selected. Otherwise it
        /// returns an unsorted query with keyword and date filters, and settings that describe
        /// which columns need lookups afterwards.
        /// </summary>
        private DocumentQuery CreateDocumentQuery(ISession session, ExecuteQueryParams args, out ApprovalQuerySettings settings)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            var rds = args.ReportingDataSource;
            List<long> approvalProcessIDs = GetApprovalProcessIDsToIncludeInQuery(args);
            // When there are no approval processes to query, no query is built. Callers treat the
            // null result as "no rows", so the count is 0 and the result set is empty.
            if (!approvalProcessIDs.Any())
            {
                settings = null;
                return null;
            }

            var approvalsModule = ApprovalsModule.GetModule((Session)session);

            //Create the settings
            settings = ApprovalQuerySettings.Create(this, args);

            // The keyword and document query security overrides last only while the query is being
            // built and configured. Both are released when these using blocks end.
            using (((Session)session).Security.OverrideKeywordSecurityChecks())
            using (((Session)session).Security.OverrideDocumentQuerySecurityChecks())
            {
                var query = approvalsModule.CreateDocumentQueryForApprovalProcesses(approvalProcessIDs, settings.DisplayAttributes);
                // Row order and paging are handled by the reporting layer, so the document query's
                // own sorting is turned off.
                query.ConsumeQuery = false;
                query.AllowSort = false;
                query.AllowDefaultSort = false;

                var customXmlFields = new CustomFieldXmlConfig(args.Configuration.GetXmlDocument());

                // The selected document types narrow which keywords are added to the query.
                var docTypesFromParam = GetParameterDocTypes(session.DataSourceName, customXmlFields, args);

                //Add the keywords to the query
                DocumentQueryHelper.AddKeywordsToQuery((Session)session, query, args, customXmlFields, docTypesFromParam);

                //Create the query and add the date range param
                if (customXmlFields.TryGetField(ColumnIds.DocumentDate, FieldSource.DocumentField, out CustomFieldInfo docDateField))
                   DocumentQueryHelper.AddDateRangeToDocumentQuery(docDateField, query, args, false);

                return query;
            }
        }

        /// <summary>
        /// Executes the query, returning the number of records
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="args">Query argumentes</param>
        /// <returns>Number of records for the query. </returns>
        protected override long ExecuteQueryCountImpl(ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            // This builds the same query as the result path, so the count and the rows apply the
            // same filters.
            var query = CreateDocumentQuery(session, args, out ApprovalQuerySettings settings);
            if (query == null)
                return 0;

            return query.ExecuteCount();
        }

        /// <summary>
        /// Executes the query with whatever parameters are provided, returning a set number of records from the database, and based upon the start number and number of records to return
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="args">Query argumentes</param>
        /// <returns>A QueryCollection object that contains Results for the query.</returns>
        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            var dataSource = args.ReportingDataSource;

            // This check comes before the cached user info is fetched and the query is built, so a
            // run with no processes does no further work.
            List<long> approvalProcessIDs = GetApprovalProcessIDsToIncludeInQuery(args);
            if (!approvalProcessIDs.Any())
                yield break;

            var userInfoProv = CachedUserInfoProvider.GetCachedUserInfo(dataSource);

            var query = CreateDocumentQuery(session, args, out ApprovalQuerySettings settings);
            if (query == null)
                yield break;

            // Each process's configuration snapshot is read once per execution and then reused for
            // every later row from the same process.
            var processId2Configuration = new Dictionary<long, IApprovalProcessConfiguration>();
            using (var docResults = query.Execute())
            {
                // Map the attributes to their indexes.
                var dispAttrib2ColIdAndIndexMap = new Dictionary<DisplayItemAttribute, Tuple<string, long>>();
                var keywordTypeId2DispIndexMap = new Dictionary<long, long>();
                // This records where each requested attribute or keyword appears in a result row.
                // Attributes that have no matching engine column are left out, so nothing is
                // written for them.
                foreach (var displayItem in docResults.DisplayItems)
                {
                    if(displayItem.Type == DisplayItemTokenType.Attribute)
                    {
                        if (TryGetColumn(displayItem.TokenValue, out var queryEngineColumn))
                            dispAttrib2ColIdAndIndexMap.Add(displayItem.TokenValue, new Tuple<string,long>(queryEngineColumn.ColumnID, displayItem.DisplayIndex));
                    }
                    else if(displayItem.Type == DisplayItemTokenType.Keyword)
                        keywordTypeId2DispIndexMap.Add(displayItem.KeywordType.ID, displayItem.DisplayIndex);
                }

                var defaultCurrencyFormat = CurrencyFormatUtility.GetDefault();

                // The yield sits inside the using block, so the result set stays open while rows
                // are enumerated. It is disposed when enumeration finishes or is abandoned.
                while (docResults.MoveNext())
                {
                    var doc = docResults.Current;
                    var results = NewDataRow(session, args);

                    //Set the document field values
                    foreach (var dispAttribIdAndIndex in dispAttrib2ColIdAndIndexMap.Values)
                    {
                        string rdValue;
                        // Status columns hold a numeric ApprovalStatusType that is turned into
                        // display text. An empty value leaves the column unset.
                        if (String.Equals(dispAttribIdAndIndex.Item1, ColumnIds.ProcessStatus) || String.Equals(dispAttribIdAndIndex.Item1, ColumnIds.ApproverStatus))
                        {
                            var displayItem = doc.DisplayItems[(int)dispAttribIdAndIndex.Item2];
                            if(displayItem.Value != String.Empty)
                            {
                                var status = (Shared.WAM.ApprovalStatusType)Convert.ToInt64(displayItem.Value);
                                rdValue = CoreServiceProvider.GetRequiredService<IWorkflowApprovalService>().GetApprovalStatusTypeDisplayText(status);
                                Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, dispAttribIdAndIndex.Item1, rdValue);
                            }
                        }
                        else
                        {
                            var displayItem = doc.DisplayItems[(int)dispAttribIdAndIndex.Item2];
                            rdValue = displayItem.Value;
                            Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, dispAttribIdAndIndex.Item1, rdValue);
                        }
                    }

                    // Get the process info.
                    IApprovalProcess approvalProcess = null;
                    // The process is looked up only when a column needs data that the query itself
                    // does not return. The process ID attribute is requested for every such column
                    // in ApprovalQuerySettings.Create.
                    if(settings.IncludeProcessName || settings.IncludePathName || settings.IncludePathPriority || settings.IncludeLevelName || settings.IncludeLevelNumber || settings.IncludeApproverLevelName || settings.IncludeApproverLevelNumber)
                    {
                        if(dispAttrib2ColIdAndIndexMap.TryGetValue(DisplayItemAttribute.DocumentApprovalProcessId, out var approvalProcessIdColIdAndIndex))
                        {
                            var processId = Convert.ToInt64(doc.DisplayItems[(int)approvalProcessIdColIdAndIndex.Item2].Value);
                            approvalProcess = CoreServiceProvider.GetRequiredService<IApprovalProcessProvider>().GetApprovalProcess(args.ReportingDataSource, processId);
                        }
                    }

                    if (approvalProcess!= null)
                    {
                        // The snapshot is taken once per process ID, so every row from the same
                        // process is resolved against the same configuration.
                        if(!processId2Configuration.TryGetValue(approvalProcess.ID, out var config))
                        {
                            config = approvalProcess.SnapshotClientConfiguration;
                            processId2Configuration.Add(approvalProcess.ID, config);
                        }
                        
                        if(settings.IncludeProcessName)
                            Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, ColumnIds.ProcessName, approvalProcess.Name);

                        IApprovalPath approvalPath = null;
                        if(settings.IncludePathName || settings.IncludePathPriority || settings.IncludeLevelName || settings.IncludeLevelNumber || settings.IncludeApproverLevelName || settings.IncludeApproverLevelNumber)
                        {
                            if (dispAttrib2ColIdAndIndexMap.TryGetValue(DisplayItemAttribute.DocumentApprovalProcessPathId, out var approvalPathIdColIdAndIndex))
                            {
                                var displayItem = doc.DisplayItems[(int)approvalPathIdColIdAndIndex.Item2];
                                if(displayItem.Value != String.Empty)
                                {
                                    var pathId = Convert.ToInt64(displayItem.Value);
                                    // A path ID that is not in the snapshot leaves the path and
                                    // level columns unset for this row.
                                    if(config.TryGetApprovalPath(pathId, out approvalPath))
                                    {
                                        if (config.TryGetApprovalRule(approvalPath.ApprovalRuleID, out var approvalRule))
                                            Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, ColumnIds.ProcessPathName, approvalRule.Name);

                                        // The path priority is the 1-based position of the path in
                                        // the ordered list. For example, the third path in the
                                        // list gives 3.
                                        Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, ColumnIds.ProcessPathPriority, (config.OrderedApprovalPaths.IndexOf(approvalPath) + 1));
                                    }
                                }
                            }
                        }

                        // Level details are resolved within the row's path, so a level is only
                        // found when the path was found first.
                        if (approvalPath != null)
                        {
                            if (settings.IncludeLevelName || settings.IncludeLevelNumber)
                            {
                                if (dispAttrib2ColIdAndIndexMap.TryGetValue(DisplayItemAttribute.DocumentApprovalProcessPathLevelId, out var approvalPathLvlIdColIdAndIndex))
                                {
                                    var displayItem = doc.DisplayItems[(int)approvalPathLvlIdColIdAndIndex.Item2];
                                    if (displayItem.Value != String.Empty)
                                    {
                                        var pathLevelId = Convert.ToInt64(displayItem.Value);
                                        if (approvalPath.TryGetApprovalLevel(pathLevelId, out var approvalLevel))
                                        {
                                            var name = String.Empty;
                                            // The first level in the ordered list (index 0) has no
                                            // rule of its own and is labelled with the "always use
                                            // this level" text. Later levels take the name of
                                            // their approval rule.
                                            var number = approvalPath.OrderedApprovalLevels.IndexOf(approvalLevel);
                                            if (number == 0)
                                                name = Strings.GetString("STR_RC_ALWAYS_USE_THIS_LVL");
                                            else if (config.TryGetApprovalRule(approvalLevel.ApprovalRuleID, out var approvalRule))
                                                name = approvalRule.Name;

                                            Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, ColumnIds.ProcessLevelName, name);
                                            // The level number shown is 1-based. For example,
                                            // index 0 is shown as 1 and index 2 as 3.
                                            Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, ColumnIds.ProcessLevelNumber, number + 1);
                                        }
                                    }
                                }
                            }

                            if (settings.IncludeApproverLevelName || settings.IncludeApproverLevelNumber)
                            {
                                if (dispAttrib2ColIdAndIndexMap.TryGetValue(DisplayItemAttribute.DocumentApprovalPendingLevelId, out var approvalPendingLvlIdColIdAndIndex))
                                {
                                    var displayItem = doc.DisplayItems[(int)approvalPendingLvlIdColIdAndIndex.Item2];
                                    if (displayItem.Value != String.Empty)
                                    {
                                        var approverLevelId = Convert.ToInt64(displayItem.Value);
                                        if (approvalPath.TryGetApprovalLevel(approverLevelId, out var approvalLevel))
                                        {
                                            var name = String.Empty;
                                            // This follows the same numbering and naming as the
                                            // process level above, but for the level that is
                                            // currently pending.
                                            var number = approvalPath.OrderedApprovalLevels.IndexOf(approvalLevel);
                                            if (number == 0)
                                                name = Strings.GetString("STR_RC_ALWAYS_USE_THIS_LVL");
                                            else if (config.TryGetApprovalRule(approvalLevel.ApprovalRuleID, out var approvalRule))
                                                name = approvalRule.Name;

                                            Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, ColumnIds.ApproverLevelName, name);
                                            Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, ColumnIds.ApproverLevelNumber, number + 1);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Get approver username
                    if (settings.IncludeApproverName)
                    {
                        if (dispAttrib2ColIdAndIndexMap.TryGetValue(DisplayItemAttribute.DocumentApprovalPendingApprover, out var approverColIdAndIndex))
                        {
                            var displayItem = doc.DisplayItems[(int)approverColIdAndIndex.Item2];
                            if (displayItem.Value != String.Empty)
                            {
                                var approverId = Convert.ToInt64(displayItem.Value);
                                // An approver ID that has no cached user leaves the approver name
                                // column empty.
                                var userInfo = userInfoProv.Find(approverId);
                                if (userInfo != null)
                                    Meldanix.Common.Core.ReportServices.Utilities.TrySetColumnValue(results, ColumnIds.ApproverName, userInfo.DisplayName);
                            }
                        }
                    }

                    // Set the keyword field values
                    foreach(var kwtypeIDAndIndex in keywordTypeId2DispIndexMap)
                    {
                        var doi = doc.DisplayItems[(int)kwtypeIDAndIndex.Value];
                        DocumentQueryHelper.SetKeywordColumnValue(results, (Session)session, kwtypeIDAndIndex.Key, defaultCurrencyFormat, doi);
                    }
                    
                    // Rows are produced lazily, one document at a time, as the caller enumerates.
                    yield return results;
                }
            }
        }

        /// <summary>
        /// Gets the document type(s) that the user selected for the custom probing param.
        /// </summary>
        /// <param name="dataSource">The data source upon which to execute the probe.</param>
        /// <param name="xmlConfig">The xml-encoded configuration.</param>
        /// <param name="args">The query parameters.</param>
        /// <returns>A list of the selected document types</returns>
        private static List<DocumentType> GetParameterDocTypes(string dataSource, CustomFieldXmlConfig xmlConfig, ExecuteQueryParams args=null)
        {
            Guard.DoNotVerify(dataSource);
            Guard.DoNotVerify(xmlConfig);
            Guard.DoNotVerify(args);

            var list = new List<DocumentType>();
            if (xmlConfig.TryGetField(ColumnIds.DocumentType, FieldSource.DocumentField, out CustomFieldInfo docTypeField))
            {
                // Without query arguments there are no run-time values to read, so the list is
                // empty even when the field is configured.
                if (args == null)
                    return list;

                foreach (var param in args.DynamicParameters.Where(ip => ip.ID == docTypeField.ID))
                {
                    // An empty parameter value is skipped. The value 0 ("All") is also skipped
                    // below and adds no document type.
                    if (param.Value == null)
                    {
                        continue;
                    }
                    var selectedDocTypeID = Convert.ToInt64(param.Value);

                    if (selectedDocTypeID != 0)
                    {
                        var docType = DocumentType.FromID(dataSource, selectedDocTypeID);
                        if(docType != null)
                        {
                            list.Add(docType);
                        }
                    }
                }
            }
            return list;
        }
        
        #endregion IPortalQueryEngine Overrides

        #region OptionalHooks

        #region Change control hooks

        /// <summary>
        /// Returns the set of ObjectIdentifiers (tablename, key and value) unqiuely identifying an object in the DB that has a dependency with this query provider
        /// e.g. for ChangeControl
        /// </summary>
        /// <param name="dpConfig"> config for data provider </param>
        /// <returns> List of ObjectIdentifiers with configuration dependencies that needs updating </returns>
        protected override IEnumerable<ObjectIdentifier> GetIdentifiersFromConfigurationOverride(DataProviderConfiguration dpConfig)
        {
            Guard.DoNotVerify(dpConfig);

            var xmlCfg = new CustomFieldXmlConfig(dpConfig.Configuration.GetXmlDocument());
            // Only keyword fields depend on other database objects, and each is identified by its
            // keyword type number in keytypetable.
            foreach (var f in xmlCfg.Where(f => f.Source == FieldSource.KeywordField))
            {
                yield return new ObjectIdentifier("keytypetable", (string)keytypetable.Columns.KEYTYPENUM, f.ID);
            }
        }

        /// <summary>
        /// Returns a new config based on the existing config after modification.  (e.g. ChangeControl)
        /// </summary>
        /// <param name="propBag"> Property bag for config </param>
        /// <param name="dpConfig"> Old config </param>
        /// <param name="modifiedObjectList"> List of objects modified at time of import </param>
        /// <param name="config"> New config </param>
        /// <returns> True if the config is modified, false otherwise  </returns>
        protected override bool GetUpdatedConfigurationOverride(IConfigurationPropertyBag propBag, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, ref DataProviderConfigurationEx config)
        {
            Guard.DoNotVerify(propBag);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            Guard.DoNotVerify(config);

            bool changed = false;
            CustomFieldXmlConfig fields = new CustomFieldXmlConfig(dpConfig.Configuration.GetXmlDocument());

            //build the old dispCols
            var olddispCols = new Dictionary<string, IDataProviderDisplayColumn>();
            CollectionUtils.AddRange(olddispCols, dpConfig.DisplayColumns.Select(col => new KeyValuePair<string, IDataProviderDisplayColumn>(col.ColumnID, col)));

            foreach (var om in modifiedObjectList)
            {
                CustomFieldInfo fldInfo;
                // Only a change to a keyword type number that this configuration uses is acted on.
                // Any other change is ignored.
                if ((om.TableName == "keytypetable") &&
                    (om.ColumnName == (string)keytypetable.Columns.KEYTYPENUM) &&
                    (fields.TryGetField(om.ColumnValue, FieldSource.KeywordField, out fldInfo)))
                {
                    // The old field is removed before the new one is added. If the new keyword
                    // type cannot be found, the field stays removed and changed is not set.
                    fields.Remove(fldInfo);
                    var updatedKT = KeywordType.FromID(dpConfig.ReportingDataSource, Convert.ToInt64(om.UpdatedColumnValue));
                    if (updatedKT != null)
                    {
                        var updFldInfo = fields.Add(om.UpdatedColumnValue, updatedKT.NameLocalized, fldInfo.Source,
                            Meldanix.Common.Core.ReportServices.Utilities.GetInputDataType(updatedKT.DataType, false));
                        // The old field's settings are carried over to the field under the new
                        // number.
                        DocumentQueryHelper.CopyTo(fldInfo, updFldInfo);
                        changed = true;

                        // The matching display column is renamed to the new keyword number and
                        // name. Columns for other keywords keep their order in the dictionary as
                        // it was.
                        if (olddispCols.TryGetValue("keyword" + om.ColumnValue, out var dispCol))
                        {
                            olddispCols.Remove("keyword" + om.ColumnValue);
                            var newdispcol = dispCol.Clone();
                            newdispcol.ColumnID = "keyword" + om.UpdatedColumnValue;
                            newdispcol.DisplayName = updatedKT.NameLocalized;
                            olddispCols.Add(newdispcol.ColumnID, newdispcol);
                        }

                    }
                }
            }

            //Update to configuration to the new XML
            propBag.Xml = fields.Xml;
            // The result is always rebuilt from the edited XML and display columns. The return
            // value reports whether a keyword field was renumbered.
            config = new DataProviderConfigurationEx(dpConfig.ReportingDataSource, dpConfig.DataProvider, propBag, new ReadOnlyCollection<IDataProviderDisplayColumn>(olddispCols.Values.ToList()), dpConfig.InputColumns);

            return changed;
        }

        /// <summary>
        /// This updates the config in the DB to reflect the changes made in the import.
        /// For instance if a keyword had its value changed in the import then the config will be updated to reflect
        /// that and the old one will be deleted.
        /// </summary>
        /// <param name="dpConfig"> Data provider for the query provider </param>
        /// <param name="modifiedObjectList"> List of ObjectModifiers which were modified in the import. </param>
        /// <param name="columnID"> column in question </param>
        /// <returns> Updated Column Id </returns>
        protected override string GetUpdatedColumnIDOverride(DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, string columnID)
        {
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            Guard.DoNotVerify(columnID);

            // Only keyword columns can be renumbered by an import. All other IDs are returned
            // unchanged.
            if (columnID.StartsWith("keyword"))
            {
                // Check for the updated column id.
                return GetUpdatedColumnIDHelper(modifiedObjectList, columnID, out var om);
            }
            else
            {
                return columnID;
            }
        }

        /// <summary>
        /// This updates the config in the DB to reflect the changes made in the import.
        /// For instance if a keyword had its value changed in the import then the config will be updated to reflect
        /// that and the old one will be deleted.
        /// </summary>
        /// <param name="session"> Enterprise session </param>
        /// <param name="dpConfig"> Data provider for the query provider </param>
        /// <param name="modifiedObjectList"> List of ObjectModifiers which were modified in the import. </param>
        /// <param name="columnID"> Column ID in question </param>
        /// <param name="displayName"> Display Name of Column provided.</param>
        /// <returns> Updated Column Id and display name </returns>
        public override Tuple<string, string> GetUpdatedColumnIDAndDisplayName(ISession session, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, string columnID, string displayName )
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            Guard.DoNotVerify(columnID);
            Guard.DoNotVerify(displayName);

            if (!columnID.StartsWith("keyword"))
                return null;

            // Check for the updated column id.
            var updatedColumnID = GetUpdatedColumnIDHelper(modifiedObjectList, columnID, out var om);
            // Null means the column was not affected by the import.
            if (om == null)
                return null;

            // If the renumbered keyword type cannot be found, the display name passed in is kept.
            var updatedDisplayName = KeywordType.FromID(session.DataSourceName, Convert.ToInt64(om.UpdatedColumnValue))?.NameLocalized ?? displayName;
            return new Tuple<string, string>(updatedColumnID, updatedDisplayName);
        }

        #endregion Change control hooks

        /// <summary>
        /// On Saving configuration hook to stamp the XML with the version number.
        /// </summary>
        /// <param name="session">Current Session</param>
        /// <param name="config">Current Configuration</param>
        public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            base.OnSavingConfiguration(session, config);

            // Parse the configuration.
            var configXml = new CustomFieldXmlConfig(config.Configuration.GetXmlDocument());

            // Update the version.
            configXml.Version = "14.1";
        }

        #endregion OptionalHooks

        // Helpers
        private class ApprovalQuerySettings
        {
            private ApprovalQuerySettings()
            {
            }

            public IEnumerable<DisplayItemAttribute> DisplayAttributes { get; private set; }
            public bool IncludeProcessName { get; private set; }
            public bool IncludePathName { get; private set; }
            public bool IncludePathPriority { get; private set; }
            public bool IncludeLevelName { get; private set; }
            public bool IncludeLevelNumber { get; private set; }
            public bool IncludeApproverName { get; private set; }
            public bool IncludeApproverLevelName { get; private set; }
            public bool IncludeApproverLevelNumber { get; private set; }

            /// <summary>
            /// This reads the saved fields once and records which columns need lookups after the
            /// query runs, along with the query attributes those lookups need.
            /// </summary>
            public static ApprovalQuerySettings Create(ApprovalItemsQueryEngine queryEngine, ExecuteQueryParams args)
            {
                Guard.DoNotVerify(queryEngine);
                Guard.DoNotVerify(args);
                var settings = new ApprovalQuerySettings();

                // A HashSet is used because several columns request the same attributes, and each
                // attribute should be asked for only once.
                var attributes = new HashSet<DisplayItemAttribute>();
                var xmlConfig = new CustomFieldXmlConfig(args.Configuration.GetXmlDocument());
                foreach (var docField in xmlConfig.Where(f => f.Source == FieldSource.DocumentField))
                {
                    if (!queryEngine.TryGetColumn(docField.ID, out ColumnInfo queryEngineColInfo))
                        continue;

                    // Columns that map straight to a query attribute need nothing more. Columns
                    // whose attribute is None are filled after the query runs, from the process
                    // configuration or from user info, and so they request the ID attributes
                    // needed to look those values up.
                    if (queryEngineColInfo.DocQueryAttribute != DisplayItemAttribute.None)
                        attributes.Add(queryEngineColInfo.DocQueryAttribute);
                    else if (String.Equals(docField.ID, ColumnIds.ProcessName, StringComparison.Ordinal))
                    {
                        settings.IncludeProcessName = true;
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessId);
                    }
                    else if (String.Equals(docField.ID, ColumnIds.ProcessPathName, StringComparison.Ordinal))
                    {
                        settings.IncludePathName = true;
                        // Path name needs the process ID, to find the configuration snapshot, and
                        // the path ID, to find the path in it.
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessPathId);
                    }
                    else if (String.Equals(docField.ID, ColumnIds.ProcessPathPriority, StringComparison.Ordinal))
                    {
                        settings.IncludePathPriority = true;
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessPathId);
                    }
                    else if (String.Equals(docField.ID, ColumnIds.ProcessLevelName, StringComparison.Ordinal))
                    {
                        settings.IncludeLevelName = true;
                        // Level columns need the process, path and level IDs, because a level is
                        // found within its path.
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessPathId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessPathLevelId);
                    }
                    else if (String.Equals(docField.ID, ColumnIds.ProcessLevelNumber, StringComparison.Ordinal))
                    {
                        settings.IncludeLevelNumber = true;
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessPathId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessPathLevelId);
                    }
                    else if (String.Equals(docField.ID, ColumnIds.ApproverName, StringComparison.Ordinal))
                    {
                        settings.IncludeApproverName = true;
                        attributes.Add(DisplayItemAttribute.DocumentApprovalPendingApprover);
                    }
                    else if (String.Equals(docField.ID, ColumnIds.ApproverLevelName, StringComparison.Ordinal))
                    {
                        settings.IncludeApproverLevelName = true;
                        // Approver level columns add the path and pending level IDs, because a
                        // level is found within its path.
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessPathId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalPendingLevelId);
                    }
                    else if (String.Equals(docField.ID, ColumnIds.ApproverLevelNumber, StringComparison.Ordinal))
                    {
                        settings.IncludeApproverLevelNumber = true;
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalProcessPathId);
                        attributes.Add(DisplayItemAttribute.DocumentApprovalPendingLevelId);
                    }
                }

                settings.DisplayAttributes = attributes;
                return settings;
            }
        }
    }
}
