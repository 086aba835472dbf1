using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Internal;
using Meldanix.Core.Collaboration.KnowledgeTransfer;
using Meldanix.Core.License;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.QueryEngines.Implementations;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Structs;
using Meldanix.Types;
using Meldanix.Services.Common;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using static Meldanix.Common.Core.ReportServices.Utilities;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal
{
    using Document = Meldanix.Core.Collaboration.KnowledgeTransfer.Document;
    using User = Meldanix.Core.Collaboration.KnowledgeTransfer.User;

    /// <summary>
    /// Query engine for Document Knowledge Transfer
    /// </summary>
    public class DKTQueryEngine : InMemoryQueryEngine
    {
        internal class DKTQueryEngineDataAccess : QueryEngineDataAccess
        {
            public DKTQueryEngineDataAccess(string dataSourceName, ISession session) : base(dataSourceName, session)
            {
            }

            internal IDataReader GetQueryResults(CompiledOperation co, params object[] parameters)
            {
                return this.ExecuteReader(co, parameters);
            }
        }

        #region Overrides of InMemoryQueryEngine
        /// <summary>
        /// Constructs an instance of DKTQueryEngine
        /// </summary>
        public DKTQueryEngine()
            : base(QueryEngineCatalog.DKTCatalog, Constants.DKTQueryEngineID)
        { }

        /// <summary>
        /// Gets the name of DKT query engine
        /// </summary>
        public override string Name => Strings.GetString("STR_RC_DOCUMENTKNOWLEDGETRANSFER");

        /// <summary>
        /// Gets the help text of DKT query engine
        /// </summary>
        public override string HelpText => Strings.GetString("STR_RC_DKTDATAPROVIDERHELPTEXT");

        /// <summary>
        /// Gets the localized display name of the reading group column.
        /// </summary>
        /// <value>
        /// The localized display name of the reading group column
        /// </value>
        public string ReadingGroupString => Strings.GetString("STR_RC_READINGGROUP");

        /// <summary>
        /// Gets the localized display name of the approval group column.
        /// </summary>
        /// <value>
        /// The localized display name of the approval group column
        /// </value>
        public string ApprovalGroupString => Strings.GetString("STR_RC_APPROVALGROUP");

        /// <summary>
        /// Gets the localized display name of the document ID column.
        /// </summary>
        /// <value>
        /// The localized display name of the document ID column
        /// </value>
        public string DocumentIDString => Strings.GetString("STR_RC_DOCUMENTID");

        /// <summary>
        /// Gets the localized display name of the document name column.
        /// </summary>
        /// <value>
        /// The localized display name of the document name column
        /// </value>
        public string DocumentNameString => Strings.GetString("STR_RC_DOCUMENTNAME");

        /// <summary>
        /// Gets the localized display name of the document revision column.
        /// </summary>
        /// <value>
        /// The localized display name of the document revision column
        /// </value>
        public string RevisionString => Strings.GetString("STR_REVISION");

        /// <summary>
        /// Gets the localized display name of the user column.
        /// </summary>
        /// <value>
        /// The localized display name of the user column
        /// </value>
        public string UserString => Strings.GetString("STR_RC_USER");

        /// <summary>
        /// Gets the localized display name of the approver status column.
        /// </summary>
        /// <value>
        /// The localized display name of the approver status column
        /// </value>
        public string ApproverStatusString => Strings.GetString("STR_RC_APPROVER_STATUS");

        /// <summary>
        /// Gets the localized display name of the group status column.
        /// </summary>
        /// <value>
        /// The localized display name of the group status column
        /// </value>
        public string GroupStatusString => Strings.GetString("STR_RC_GROUP_STATUS");

        /// <summary>
        /// Gets the localized display name of the document administrator column.
        /// </summary>
        /// <value>
        /// The localized display name of the document administrator column
        /// </value>
        public string DocumentAdministratorString => Strings.GetString("STR_RC_DKTDOCUMENTADMINISTRATOR");

        /// <summary>
        /// Gets the localized display name of the date made available column.
        /// </summary>
        /// <value>
        /// The localized display name of the date made available column
        /// </value>
        public string DateMadeAvailableString => Strings.GetString("STR_RC_DATE_MADE_AVAIL");

        /// <summary>
        /// Gets the localized display name of the date approved column.
        /// </summary>
        /// <value>
        /// The localized display name of the date approved column
        /// </value>
        public string DateApprovedString => Strings.GetString("STR_RC_DATEAPPROVED");

        /// <summary>
        /// Gets the localized display name of the date decided column.
        /// </summary>
        /// <value>
        /// The localized display name of the date decided column
        /// </value>
        public string DateDecidedString => Strings.GetString("STR_RC_DATE_DECIDED");

        /// <summary>
        /// Gets the localized display name of the status column.
        /// </summary>
        /// <value>
        /// The localized display name of the status column
        /// </value>
        public string StatusString => Strings.GetString("STR_RC_STATUS");

        /// <summary>
        /// Gets the localized display name of the deadline date column.
        /// </summary>
        /// <value>
        /// The localized display name of the deadline date column
        /// </value>
        public string DeadlineDateString => Strings.GetString("STR_RC_DEADLINE_DATE");

        /// <summary>
        /// Gets the localized display name of the date added column.
        /// </summary>
        /// <value>
        /// The localized display name of the date added column
        /// </value>
        public string DateAddedString => Strings.GetString("STR_RC_DATEADDED");

        /// <summary>
        /// Gets the localized display name of the approval group type column.
        /// </summary>
        /// <value>
        /// The localized display name of the approval group type column
        /// </value>
        public string ApprovalGroupTypeString => Strings.GetString("STR_RC_APPROVALGROUPTYPE");

        /// <summary>
        /// Gets the localized display name of the test associated column.
        /// </summary>
        /// <value>
        /// The localized display name of the test associated column
        /// </value>
        public string TestAssociatedString => Strings.GetString("STR_RC_DKTTESTASSOCIATED");

        /// <summary>
        /// Gets the localized display name of the rejection reason column.
        /// </summary>
        /// <value>
        /// The localized display name of the rejection reason column
        /// </value>
        public string RejectionReasonString => Strings.GetString("STR_RC_REJECTIONREASON");

        /// <summary>
        /// These IDs are stored in saved configurations and matched as exact strings in every
        /// switch; renaming one breaks existing reports.
        /// </summary>
        private static class ColumnIds
        {
            public const string READINGGROUP = "ReadingGroup";
            public const string APPROVALGROUP = "ApprovalGroup";
            public const string DOCUMENTID = "DocumentID";
            public const string DOCUMENTNAME = "DocumentName";
            public const string REVISION = "Revision";
            public const string USER = "User";
            public const string APPROVERSTATUS = "ApproverStatus";
            public const string GROUPSTATUS = "GroupStatus";
            public const string DOCUMENTADMINISTRATOR = "DocumentAdministrator";
            public const string DATEADDED = "DateAdded";
            public const string DATEMADEAVAILABLE = "DateMadeAvailable";
            public const string DATEAPPROVED = "DateApproved";
            public const string DATEDECIDED = "DateDecided";
            public const string STATUS = "Status";
            public const string DEADLINEDATE = "Deadline";
            /// <summary>
            /// No switch in this class handles this ID, so putting it in a display or prompt list
            /// makes those switches throw.
            /// </summary>
            public const string ACKNOWLEDGEEXPIRATION = "AcknowledgeExpiration";
            public const string APPROVALGROUPTYPE = "ApprovalGroupType";
            public const string TESTASSOCIATED = "TestAssociated";
            public const string REJECTIONREASON = "RejectionReason";
        }

        /// <summary>
        /// The display text of these names is also the value stored as SelectedSourceType and
        /// compared with Equals, so it must not be localized or changed.
        /// </summary>
        private static class SourceTypes
        {
            public const string ACTIVEREADINGGROUPDOCUMENTS = "Active Reading Group Documents";
            public const string ACTIVEAPPROVALGROUPDOCUMENTS = "Active Approval Group Documents";
        }

        /// <summary>
        /// Handles configuration commands for DKT
        /// </summary>
        /// <param name="session">The logged-in session for this DataProvider's query engine</param>
        /// <param name="commandData">Optional, can be null</param>
        /// <param name="config">The <see cref="DataProviderConfiguration"/> for this data provider.  Config may be read,
        /// and may be updated with values, but it will not be saved by this call</param>
        /// <param name="response">The object to be returned to the caller.
        /// <para>
        /// Supports the following commands:
        /// <list type="table">
        /// <listheader>
        /// <term> Command      </term>
        /// <description>
        ///     Value                               | Return                           </description>
        /// </listheader>
        /// <item>
        /// <term> GetAvailableSourceTypes          </term>
        /// <description>bool                       | Determines whether selection for a source type is supported.
        ///                                           Equivalent to the return value for the method
        ///                                           <see cref="GetAvailableSourceTypes"/>                         </description>
        /// </item>
        /// <item>
        /// <term> GetMasterColumnInformation   </term>
        /// <description>none                       | Returns an <see cref="ElementList"/> of type
        ///                               <see cref="QueryColumn"/> for each valid input. Also returns an
        ///                               <see cref="ElementList"/> of type <see cref="QueryColumn"/> for each valid
        ///                               output, which are partitioned into sets of display and prompt columns   </description>
        /// </item>
        /// </list>
        /// </para>
        /// </param>
        public override void HandleConfigurationCommand(ISession session, Element commandData, DataProviderConfiguration config, out Element response)
        {
            var bag = config.Configuration;
            // The command must be present. A missing value converts to null and falls to the
            // default case, which throws.
            var command = Convert.ToString(commandData["Command"]);
            switch (command)
            {
                case "GetAvailableSourceTypes":
                    response = new Element("Response");
                    response["SupportsSourceTypeSelection"] = "true";
                    var sourceTypesResponse = new ElementList("SourceTypes");
                    foreach (string sourceType in this.GetAvailableSourceTypes())
                    {
                        var sourceTypeElement = new Element("type") { ["Name"] = sourceType };
                        sourceTypesResponse.Add(sourceTypeElement);

                    }
                    response["AvailableSourceTypes"] = sourceTypesResponse;
                    break;

                case "GetMasterColumnInformation":
                    response = new Element("Response");
                    // Both column lists depend on SelectedSourceType in the bag, so the source
                    // type must be set before this command is sent.
                    var displayColumns = this.CreateColumnsElementList(bag, "DisplayColumns", isDisplayColumns: true);
                    response["DisplayColumns"] = displayColumns;
                    var promptColumns = this.CreateColumnsElementList(bag, "PromptColumns", isDisplayColumns: false);
                    response["PromptColumns"] = promptColumns;
                    break;

                default:
                    throw new ArgumentException("Unknown configuration command: " + command);
            }
        }

        /// <summary>
        /// This method is called when a new configuration for this data provider is being setup,
        /// such as when a data provider is being added to a report
        /// </summary>
        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {
            // No-op
        }

        /// <summary>
        /// This method is currently not being used by Document Knowledge Transfer. 
        /// Called when the configuration for this data provider is being saved.  Allows
        /// for custom config population and value transformations - 
        /// can be used to save values into the XML config that are transformed from
        /// the UI configuration.  For example, the DataItems QueryEngine uses this call
        /// to serialize a dataitem item edit version into a dataitem ID.
        /// Can also be used to return the data provider setup to a saved state.  The
        /// Configuration API version is the version that will be restored when the
        /// setup API is saved.
        /// </summary>
        public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
        {
            // No-op
        }
        /// <summary>
        /// Checks the user's access to any of the DKT features
        /// </summary>
        /// <param name="session">The session to check</param>
        /// <param name="dataSource">The data source to check</param>
        /// <param name="access">The type of access to check</param>
        /// <param name="message">Message about the access check</param>
        /// <returns>Returns false if every access flag is requested. Otherwise, returns true.</returns>
        public override bool CheckUserAccess(ISession session,string dataSource, QueryEngineUserAccess access, out string message)
        {
            message = null;

            // Complementing the default value gives a value with every flag set. Access is refused
            // only when all flags are requested together; any narrower request passes.
            if (FlagUtility.IsFlagSet(access, ~default(QueryEngineUserAccess)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if the provided data source is licensed for Document Knowledge Transfer
        /// </summary>
        /// <param name="dataSource">The data source to check</param>
        /// <param name="message">The generated message</param>
        /// <returns>True if the data source is licensed for Document Knowledge Transfer; false otherwise.</returns>
        public override bool IsLicensed(string dataSource, out string message)
        {
            message = string.Empty;

            // The license is checked for each data source, so the same engine may be licensed on
            // one source and not on another.
            if (!LicenseManager.GetLicenseManager(dataSource).IsProductLicensePresent(ProductType.DocumentKnowledgeTransfer))
            {
                message = Strings.GetString("STR_RC_DKT_NOT_LICENSED_ON_DATASOURCE", dataSource);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Provides caching specification for this data provider.  Most implementations will use
        /// <see cref="DataProviderCachingOption.DataAge_15_Minutes"/>, but the specification can change
        /// based upon configuration or other criteria.  Some implementations may only support a
        /// few caching options, and thus would have to return specific options to work properly.
        /// </summary>
        /// <param name="session">The logged-in session for this priovider's query engine</param>
        /// <param name="config">The <see cref="DataProviderConfiguration"/> for this data provider</param>
        /// <returns>Returns the caching option</returns>
        public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config)
        {
            // Results are never cached, so every count, preview and execute call queries again.
            return DataProviderCachingOption.NoCaching;
        }

        /// <summary>
        /// Returns all valid domain values for the specified column ID.
        /// </summary>
        /// <param name="session">The logged-in session for this priovider's query engine</param>
        /// <param name="args">The arguments of this method</param>
        /// <returns>An <see cref="IEnumerable{LabeledValue}"/> containing all possible values for a given column</returns>
        public override IEnumerable<LabeledValue> GetColumnDomainValues(ISession session, GetColumnParams args)
        {
            List<LabeledValue> columnDomainValues = new List<LabeledValue>();
            switch (args.ColumnID)
            {
                case ColumnIds.APPROVALGROUP:
                    ApprovalGroupList approvalGroups = this.GetApprovalGroupList(session);
                    columnDomainValues.AddRange(approvalGroups.Select(ag => new LabeledValue($"ID: {ag.ID} Name: {ag.NameLocalized}", ag.ID)));
                    break;

                case ColumnIds.READINGGROUP:
                    ReadingGroupList readingGroups = this.GetReadingGroupList(session);
                    columnDomainValues.AddRange(readingGroups.Select(rg => new LabeledValue($"ID: {rg.ID} Name: {rg.NameLocalized}", rg.ID)));
                    break;

                default:
                    throw new ArgumentException("Unknown column ID when getting column domain values: " + args.ColumnID);
            }

            return columnDomainValues;
        }

        /// <summary>
        /// Attempts to generate and return a <see cref="QueryColumn"/> that has an ID matching the specified DKT ColumnID
        /// (and ColumnMode)
        /// </summary>
        /// <param name="session">The logged-in session</param>
        /// <param name="args">The arguments of this method</param>
        /// <param name="column">Tries to get a new column</param>
        /// <returns>True if a column was successfully generated, false otherwise</returns>
        public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
        {
            column = null;
            if (args.ColumnMode == DataProviderColumnMode.Display)
            {
                // Only the requested ID is converted, so an unknown ID throws ArgumentException in
                // the conversion, before First is reached.
                column = GetDisplayQueryColumns(new[] { args.ColumnID }).First(col => col.ColumnID.Equals(args.ColumnID));
            }
            else if (args.ColumnMode == DataProviderColumnMode.Prompt)
            {
                // First throws when the ID is not the single prompt column of the selected source
                // type. The method then never returns false for it.
                column = GetInputQueryColumns(args.Configuration).First(col => col.ColumnID.Equals(args.ColumnID));
            }

            // A mode other than Display or Prompt leaves the column null and returns false.
            return column != null;
        }

        /// <summary>
        /// Returns an enumeration of <see cref="IQueryColumn"/> for all valid columns that can be
        /// displayed in a report.  This is typically all of the columns the data provider supports.
        /// 
        /// This method is used to populate the "Output" tree for a given DataProvider within the
        /// Report Layout.
        /// </summary>
        /// <param name="session">The logged-in session for this priovider's query engine</param>
        /// <param name="config">The <see cref="DataProviderConfiguration"/> for this data provider</param>
        /// <returns>An <see cref="IEnumerable{QueryColumn}"/> containing all DKT Display columns</returns>
        public override IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
        {
            // Unknown IDs in the saved list throw during enumeration, not at this call, because
            // the conversion is lazy.
            var displayColumnIds = ConfigurationPropertyBagService.GetList<string>(config.Configuration, "DisplayColumns");
            return GetDisplayQueryColumns(displayColumnIds);
        }

        /// <summary>
        /// Returns an enumeration of valid Input definitions that can be used by callers
        /// of this DataProvider.  Callers can use these inputs to modify the filtering state of
        /// a report that uses this data provider.
        /// <para>
        /// When a caller uses an input when attempting to execute a report, this DataProvider's
        /// QueryEngine will be called with an IEnumerable of InputDefinition, the caller
        /// will have modified the InputValue property so it may contain a specific, non-default
        /// value for a given input.
        /// </para>
        /// <para>
        /// Typically, this method runs through all of the configured prompt columns,
        /// and generates and returns an InputDefinition for each valid input.
        /// </para>
        /// </summary>
        /// <param name="session">The logged-in session for the DataProvider query engine</param>
        /// <param name="config">The <see cref="DataProviderConfiguration"/> for the DataProvider</param>
        /// <returns>An <see cref="IEnumerable{InputDefinition}"/> containing all valid inputs</returns>
        public override IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            List<InputDefinition> inputDefinitions = new List<InputDefinition>();
            var promptColumnIds = ConfigurationPropertyBagService.GetList<string>(config.Configuration, "PromptColumns");
            foreach (var promptColumnId in promptColumnIds)
            {
                // Each prompt column becomes a required multi-select limited to the group domain,
                // so a report can only run for listed groups.
                var inputDefinition = new InputDefinition(promptColumnId, InputDataType.MultiSelectionList);
                switch (promptColumnId)
                {
                    case ColumnIds.APPROVALGROUP:
                        ApprovalGroupList approvalGroups = this.GetApprovalGroupList(session);
                        inputDefinition.Caption = this.ApprovalGroupString;
                        inputDefinition.AllowMultipleSelections = true;
                        inputDefinition.RestrictUserInputToDomain = true;
                        inputDefinition.InputRequired = true;
                        inputDefinition.ValuesDomain = approvalGroups.Select(ag => new LabeledValue($"ID: {ag.ID} Name: {ag.NameLocalized}", ag.ID));
                        break;

                    case ColumnIds.READINGGROUP:
                        ReadingGroupList readingGroups = this.GetReadingGroupList(session);
                        inputDefinition.Caption = this.ReadingGroupString;
                        inputDefinition.AllowMultipleSelections = true;
                        inputDefinition.RestrictUserInputToDomain = true;
                        inputDefinition.InputRequired = true;
                        inputDefinition.ValuesDomain = readingGroups.Select(rg => new LabeledValue($"ID: {rg.ID} Name: {rg.NameLocalized}", rg.ID));
                        break;

                    default:
                        throw new ArgumentException("Unknown column when getting input definitions: " + promptColumnId);
                }

                inputDefinitions.Add(inputDefinition);
            }

            return inputDefinitions;
        }

        /// <summary>
        /// Execute Query Count
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="args">ExecuteQueryParams</param>
        /// <returns>Count of query execution</returns>
        protected override long ExecuteQueryCountImpl(ISession session, ExecuteQueryParams args)
        {
            // Counting builds every row through the same path as execution, so the count costs as
            // much as a full run.
            return this.GetResults(session, args).Count();
        }

        /// <summary>
        /// Generates results for the ExecuteQuery method
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="args">ExecuteQueryParams</param>
        /// <returns>Collection of DataRows for executed query</returns>
        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
        {
            return this.GetResults(session, args);
        }

        /// <summary>
        /// Generates results for the ExecuteQuery method
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="args">ExecuteQueryParams</param>
        /// <returns>Collection of DataRows for executed query</returns>
        protected override IEnumerable<IRDDataRow> GeneratePreviewResults(ISession session, ExecuteQueryParams args)
        {
            return this.GetResults(session, args);
        }

        /// <summary>
        /// Helper method to the get results to return by ExecuteQueryCountImpl() and GenerateExecuteResults
        /// The source type specified by the user determines which the subsequent filtering logic, which dictates which rows of the above mentioned columns(DKT)/datasets are returned.
        /// The filtering logic only applies to the Inputs section. It is a method which retrieves results from the database and returns them in a format that the Display columns section can use.
        /// We get a list of documents and map it into a DataRow, and then get the Value for each column of the DataRow
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="args">ExecuteQueryParams</param>
        /// <returns>Collection of DataRows for executed query</returns>
        private IEnumerable<IRDDataRow> GetResults(ISession session, ExecuteQueryParams args)
        {
            string selectedSourceType = ConfigurationPropertyBagService.Get<string>(args.Configuration, "SelectedSourceType");
            // Equals is called on the configured value, so a missing source type throws
            // NullReferenceException before the NotSupportedException below can be reached.
            if (selectedSourceType.Equals(SourceTypes.ACTIVEREADINGGROUPDOCUMENTS))
            {
                return GetResultsForReadingGroupDocuments(session, args);
            }
            else if (selectedSourceType.Equals(SourceTypes.ACTIVEAPPROVALGROUPDOCUMENTS))
            {
                return GetResultsForApprovalGroupDocuments(session, args);
            }

            throw new NotSupportedException($"Get results has not been implemented for specified source type of {selectedSourceType}.");
        }

        /// <summary>
        /// Maps DKT DataToFlush (grouped document association properties) into a IRDDataRow for ReportingDashboards
        /// using the display column id's, and value into a datarow.
        /// To get the relevant values for columns that are the same (in name and type) in DKT as in ReportingDashboards,
        /// we fetch the value of that column from the document or DocumentUserAssociation object where it exists.
        /// In case a DataRow contains null value for a given column,(such as AcknowledgeExpiration date), we don't set the value in the datarow.
        /// </summary>
        /// <param name="results">List of DKT associations grouped by document, reading group, and user</param>
        /// <param name="session">The logged-in session for this priovider's query engine</param>
        /// <param name="args">The arguments of this ExecuteQuery method</param>
        /// <returns>An <see cref="IEnumerable{DataRow}"/> containing a DataRow for the reading group and specified columns</returns>
        private IEnumerable<IRDDataRow> GetDataRowsForReadingGroupDocuments(List<DktProviderDocumentAssociations> results, ISession session, ExecuteQueryParams args)
        {
            foreach (var value in results)
            {
                var docUserAssoc = value.Association;
                var doc = value.Document;
                // The cached user lookup is fetched again for every association, not once per
                // query.
                var cachedUserInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName);
                IRDDataRow row = this.NewDataRow(session, args);
                foreach (var displayColumn in args.DisplayColumns)
                {
                    switch (displayColumn.ColumnID)
                    {
                        case ColumnIds.DOCUMENTID:
                            // The document ID comes from the association here, while approval rows
                            // take it from the document. Both sides were matched on this ID, so
                            // either gives the same value.
                            row.TrySetColumnValue(ColumnIds.DOCUMENTID, docUserAssoc.OnbaseDocumentID);
                            break;

                        case ColumnIds.DOCUMENTNAME:
                            row.TrySetColumnValue(ColumnIds.DOCUMENTNAME, doc.NameLocalized);
                            break;

                        case ColumnIds.REVISION:
                            // Stored revisions are shown one higher, so a stored revision of 0
                            // appears as 1. The column is typed Int, so the sum must stay an
                            // integer.
                            row.TrySetColumnValue(ColumnIds.REVISION, docUserAssoc.DocumentRevision + 1);
                            break;

                        case ColumnIds.USER:
                            // The user is looked up in the cache by ID, and the row uses its
                            // display name directly, so the lookup is expected to find every
                            // associated user.
                            var user = cachedUserInfoProvider.Find(docUserAssoc.UserID);
                            row.TrySetColumnValue(ColumnIds.USER, user.DisplayName);
                            break;

                        case ColumnIds.DATEMADEAVAILABLE:
                            // Empty dates leave the cell unset instead of writing the empty-time
                            // value, so the report shows a blank rather than a placeholder date.
                            if (!BelviZaEmptyTime.IsBelviZaNull(docUserAssoc.DateAdded))
                            {
                                row.TrySetColumnValue(ColumnIds.DATEMADEAVAILABLE, docUserAssoc.DateAdded);
                            }
                            break;

                        case ColumnIds.DATEAPPROVED:
                            DateTime dateApproved = this.GetDocumentDateApproved(doc);
                            // GetDocumentDateApproved signals "no date" with the empty-time value
                            // itself, so the check compares against that value directly.
                            if (!dateApproved.Equals(BelviZaEmptyTime.Value))
                            {
                                row.TrySetColumnValue(ColumnIds.DATEAPPROVED, dateApproved);
                            }
                            break;

                        case ColumnIds.DATEADDED:
                            if (!BelviZaEmptyTime.IsBelviZaNull(doc.DateActivated))
                            {
                                row.TrySetColumnValue(ColumnIds.DATEADDED, doc.DateActivated);
                            }
                            break;

                        case ColumnIds.DATEDECIDED:
                            // The date decided column is filled from the date the user viewed the
                            // document.
                            if (!BelviZaEmptyTime.IsBelviZaNull(docUserAssoc.DateViewed))
                            {
                                row.TrySetColumnValue(ColumnIds.DATEDECIDED, docUserAssoc.DateViewed);
                            }
                            break;

                        case ColumnIds.STATUS:
                            var status = ServiceUtilities.GetTranslatedDocAdministrationUserStatus(doc, docUserAssoc);
                            row.TrySetColumnValue(ColumnIds.STATUS, status);
                            break;

                        case ColumnIds.DEADLINEDATE:
                            if (!BelviZaEmptyTime.IsBelviZaNull(doc.DeadlineDate))
                            {
                                row.TrySetColumnValue(ColumnIds.DEADLINEDATE, doc.DeadlineDate);
                            }
                            break;

                        case ColumnIds.READINGGROUP:
                            row.TrySetColumnValue(ColumnIds.READINGGROUP, doc.GetReadingGroup().NameLocalized);
                            break;

                        case ColumnIds.DOCUMENTADMINISTRATOR:
                            var docAdmin = cachedUserInfoProvider.Find(doc.SubmitUserID);
                            row.TrySetColumnValue(ColumnIds.DOCUMENTADMINISTRATOR, docAdmin.DisplayName);
                            break;

                        case ColumnIds.TESTASSOCIATED:
                            // Any test ID above zero counts as a linked test; zero or a negative
                            // ID shows the localized "No".
                            string testAssociated = doc.TestID > 0 ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO");
                            row.TrySetColumnValue(ColumnIds.TESTASSOCIATED, testAssociated);
                            break;
                        case ColumnIds.REJECTIONREASON:
                            // A rejection reason is written only for rejected associations; other
                            // users get a blank cell even if the document holds reasons.
                            if (docUserAssoc.Rejected)
                            {
                                row.TrySetColumnValue(ColumnIds.REJECTIONREASON, doc.RejectionReasonforUser(docUserAssoc.UserID));
                            }
                            break;
                        default:
                            // Only columns handled above may be chosen for this source type.
                            // Approval-only columns such as ApproverStatus throw here, so the
                            // configured display list must match the reading group column set.
                            throw new NotSupportedException($"Column ID of {displayColumn.ColumnID} is not supported.");
                    }
                }

                // Rows are yielded lazily, so any exception from a column is raised while the
                // caller enumerates the results, not when GetResults returns.
                yield return row;
            }
        }
        
        /// <summary>
        /// Maps DKT DataToFlush (grouped document approval properties) into a IRDDataRow for ReportingDashboards
        /// using the the display column id, and value into a datarow.
        /// To get the relevant values for columns that are the same (in name and type) in DKT as in ReportingDashboards,
        /// we fetch the value of that column from the document or DocumentApproval object where it exists.
        /// The ApprovalGroupType value are the constants, for ANY and Approval All, respectively.
        /// </summary>
        /// <param name="results">List of DKT DocumentApproval</param>
        /// <param name="session">The logged-in session for this priovider's query engine</param>
        /// <param name="args">The arguments of this ExecuteQuery method</param>
        /// <returns>An <see cref="IEnumerable{DataRow}"/> containing a DataRow for the approval group and specified columns</returns>
        private IEnumerable<IRDDataRow> GetDataRowsForApprovalGroupDocuments(DocumentApprovalList results, ISession session, ExecuteQueryParams args)
        {
            foreach (DocumentApproval docApproval in results)
            {
                var doc = docApproval.GetDocument();
                ApprovalGroup approvalGroup = null;
                // An approval with no document is skipped silently, so the row count can be lower
                // than the approval count.
                if (doc != null)
                {
                    CachedUserInfoProvider cachedUserInfoProvider = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName);
                    IRDDataRow row = this.NewDataRow(session, args);
                    foreach (var displayColumn in args.DisplayColumns)
                    {
                        switch (displayColumn.ColumnID)
                        {
                            case ColumnIds.READINGGROUP:
                                row.TrySetColumnValue(ColumnIds.READINGGROUP, doc.GetReadingGroup().NameLocalized);
                                break;

                            case ColumnIds.DOCUMENTID:
                                row.TrySetColumnValue(ColumnIds.DOCUMENTID, doc.OnbaseDocumentID);
                                break;

                            case ColumnIds.DOCUMENTNAME:
                                row.TrySetColumnValue(ColumnIds.DOCUMENTNAME, doc.NameLocalized);
                                break;

                            case ColumnIds.REVISION:
                                // Same one-higher display rule as the reading group rows, but read
                                // from the document here rather than from the association.
                                row.TrySetColumnValue(ColumnIds.REVISION, doc.DocumentRevision + 1);
                                break;

                            case ColumnIds.USER:
                                var user = cachedUserInfoProvider.Find(docApproval.UserID);
                                row.TrySetColumnValue(ColumnIds.USER, user.DisplayName);
                                break;

                            case ColumnIds.APPROVERSTATUS:
                                var approverStatus = ServiceUtilities.GetTranslatedApprovalUserStatus(docApproval.Status);
                                row.TrySetColumnValue(ColumnIds.APPROVERSTATUS, approverStatus);
                                break;

                            case ColumnIds.GROUPSTATUS:
                                var groupStatus = ServiceUtilities.GetTranslatedDocumentStatus(doc.DecisionStatus);
                                row.TrySetColumnValue(ColumnIds.GROUPSTATUS, groupStatus);
                                break;
                                
                            case ColumnIds.DATEADDED:
                                if (!BelviZaEmptyTime.IsBelviZaNull(doc.DateActivated))
                                {
                                    row.TrySetColumnValue(ColumnIds.DATEADDED, doc.DateActivated);
                                }
                                break;

                            case ColumnIds.DOCUMENTADMINISTRATOR:
                                var docAdmin = cachedUserInfoProvider.Find(doc.SubmitUserID);
                                row.TrySetColumnValue(ColumnIds.DOCUMENTADMINISTRATOR, docAdmin.DisplayName);
                                break;

                            case ColumnIds.DATEAPPROVED:
                                DateTime dateApproved = this.GetDocumentDateApproved(doc);
                                if (!dateApproved.Equals(BelviZaEmptyTime.Value))
                                {
                                    row.TrySetColumnValue(ColumnIds.DATEAPPROVED, dateApproved);
                                }
                                break;

                            case ColumnIds.DEADLINEDATE:
                                if (!BelviZaEmptyTime.IsBelviZaNull(doc.DeadlineDate))
                                {
                                    row.TrySetColumnValue(ColumnIds.DEADLINEDATE, doc.DeadlineDate);
                                }
                                break;

                            case ColumnIds.APPROVALGROUP:
                                // The group is fetched at most once per approval and shared by the
                                // group and group-type columns, whichever comes first in the
                                // display order.
                                approvalGroup = approvalGroup ?? docApproval.GetApprovalGroup();
                                if (approvalGroup != null)
                                {
                                    row.TrySetColumnValue(ColumnIds.APPROVALGROUP, approvalGroup.NameLocalized);
                                }
                                else
                                {
                                    // A missing approval group fails the query at enumeration time
                                    // instead of leaving the cell blank.
                                    throw new KTUnknownException("Approval Group was not found.");
                                }
                                break;

                            case ColumnIds.APPROVALGROUPTYPE:
                                approvalGroup = approvalGroup ?? docApproval.GetApprovalGroup();
                                if (approvalGroup != null)
                                {
                                    // AllowOne maps to the "any approver" label; otherwise the
                                    // "all approvers" label is used.
                                    string allOrAny = approvalGroup.AllowOne ? Strings.GetString("STR_RC_ANYTOAPPROVEDOCUMENT") : Strings.GetString("STR_RC_ALLTOAPPROVEDOCUMENT");
                                    row.TrySetColumnValue(ColumnIds.APPROVALGROUPTYPE, allOrAny);
                                }
                                else
                                {
                                    throw new KTUnknownException("Approval Group was not found.");
                                }
                                break;

                            default:
                                // Reading-group-only columns such as Status, DateDecided,
                                // TestAssociated and RejectionReason are not handled here and
                                // throw if configured.
                                throw new NotSupportedException($"Column ID of {displayColumn.ColumnID} is not supported.");
                        }
                    }

                    yield return row;
                }
            }
        }
        
        /// <summary>
        /// Helper method to get the correct display columns by source type
        /// </summary>
        /// <param name="config">Query configuration</param>
        /// <returns>An <see cref="IEnumerable{QueryColumnImpl}"/> containing the display columns for the correct source type.</returns>
        private IEnumerable<QueryColumnImpl> GetConfigurationDisplayColumns(IConfigurationPropertyBag config)
        {
            string selectedSourceType = ConfigurationPropertyBagService.Get<string>(config, "SelectedSourceType");
            // This is a lazy iterator, so an invalid source type throws only when the caller
            // starts enumerating.
            if (selectedSourceType.Equals(SourceTypes.ACTIVEREADINGGROUPDOCUMENTS))
            {
                yield return new QueryColumnImpl(ReportDataTypeCode.Int, ColumnIds.DOCUMENTID, this.DocumentIDString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.DOCUMENTNAME, this.DocumentNameString);
                yield return new QueryColumnImpl(ReportDataTypeCode.Int, ColumnIds.REVISION, this.RevisionString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.USER, this.UserString);
                yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.DATEMADEAVAILABLE, this.DateMadeAvailableString);
                yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.DATEAPPROVED, this.DateApprovedString);
                yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.DATEDECIDED, this.DateDecidedString);
                yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.DATEADDED, this.DateAddedString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.STATUS, this.StatusString);
                yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.DEADLINEDATE, this.DeadlineDateString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.READINGGROUP, this.ReadingGroupString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.DOCUMENTADMINISTRATOR, this.DocumentAdministratorString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.TESTASSOCIATED, this.TestAssociatedString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.REJECTIONREASON, this.RejectionReasonString);
            }
            else if (selectedSourceType.Equals(SourceTypes.ACTIVEAPPROVALGROUPDOCUMENTS))
            {
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.READINGGROUP, this.ReadingGroupString);
                yield return new QueryColumnImpl(ReportDataTypeCode.Int, ColumnIds.DOCUMENTID, this.DocumentIDString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.DOCUMENTNAME, this.DocumentNameString);
                yield return new QueryColumnImpl(ReportDataTypeCode.Int, ColumnIds.REVISION, this.RevisionString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.USER, this.UserString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.APPROVERSTATUS, this.ApproverStatusString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.GROUPSTATUS, this.GroupStatusString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.DOCUMENTADMINISTRATOR, this.DocumentAdministratorString);
                yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.DATEADDED, this.DateAddedString);
                yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.DATEAPPROVED, this.DateApprovedString);
                yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.DEADLINEDATE, this.DeadlineDateString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.APPROVALGROUP, this.ApprovalGroupString);
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.APPROVALGROUPTYPE, this.ApprovalGroupTypeString);
            }
            else
            {
                throw new InvalidConfigurationException("Invalid selected source type: " + selectedSourceType);
            }
        }
        
        /// <summary>
        /// Helper method to convert DKT display column ID's to ReportingDashboards IQueryColumns
        /// </summary>
        /// <param name="displayColumnIds">DKT display column IDs</param>
        /// <returns>An <see cref="IEnumerable{QueryColumnImpl}"/> containing query columns for the given list of DKT ids</returns>
        private IEnumerable<QueryColumnImpl> GetDisplayQueryColumns(IEnumerable<string> displayColumnIds)
        {
            foreach (string displayColumnId in displayColumnIds)
            {
                switch (displayColumnId)
                {
                    case ColumnIds.APPROVALGROUP:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.ApprovalGroupString);
                        break;

                    case ColumnIds.READINGGROUP:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.ReadingGroupString);
                        break;

                    case ColumnIds.DATEADDED:
                        yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, displayColumnId, this.DateAddedString);
                        break;

                    case ColumnIds.DATEDECIDED:
                        yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, displayColumnId, this.DateDecidedString);
                        break;

                    case ColumnIds.DATEMADEAVAILABLE:
                        yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, displayColumnId, this.DateMadeAvailableString);
                        break;

                    case ColumnIds.DATEAPPROVED:
                        yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, displayColumnId, this.DateApprovedString);
                        break;

                    case ColumnIds.DEADLINEDATE:
                        yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, displayColumnId, this.DeadlineDateString);
                        break;

                    case ColumnIds.DOCUMENTID:
                        yield return new QueryColumnImpl(ReportDataTypeCode.Int, displayColumnId, this.DocumentIDString);
                        break;

                    case ColumnIds.DOCUMENTNAME:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.DocumentNameString);
                        break;

                    case ColumnIds.REVISION:
                        yield return new QueryColumnImpl(ReportDataTypeCode.Int, displayColumnId, this.RevisionString);
                        break;

                    case ColumnIds.STATUS:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.StatusString);
                        break;

                    case ColumnIds.USER:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.UserString);
                        break;

                    case ColumnIds.APPROVERSTATUS:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.ApproverStatusString);
                        break;

                    case ColumnIds.GROUPSTATUS:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.GroupStatusString);
                        break;

                    case ColumnIds.DOCUMENTADMINISTRATOR:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.DocumentAdministratorString);
                        break;
                    case ColumnIds.APPROVALGROUPTYPE:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.ApprovalGroupTypeString);
                        break;
                    case ColumnIds.TESTASSOCIATED:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.TestAssociatedString);
                        break;
                    case ColumnIds.REJECTIONREASON:
                        yield return new QueryColumnImpl(ReportDataTypeCode.String, displayColumnId, this.RejectionReasonString);
                        break;

                    default:
                        throw new ArgumentException("Unknown column name when getting all display columns: " + displayColumnId);
                }
            }
        }

        /// <summary>
        /// Helper method to get the correct input columns by source type
        /// </summary>
        /// <param name="config">Query configuration</param>
        /// <returns>An <see cref="IEnumerable{QueryColumnImpl}"/> containing the input columns for the correct source type</returns>
        private IEnumerable<QueryColumnImpl> GetInputQueryColumns(IConfigurationPropertyBag config)
        {
            string selectedSourceType = ConfigurationPropertyBagService.Get<string>(config, "SelectedSourceType");
            if (selectedSourceType.Equals(SourceTypes.ACTIVEREADINGGROUPDOCUMENTS))
            {
                // The single group input is both selected and disabled, so it stays mandatory in
                // the UI for each source type.
                var inputDefinition = new InputDefinition(ColumnIds.READINGGROUP, InputDataType.MultiSelectionList) { IsDisabled = true, IsSelected = true };
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.READINGGROUP, this.ReadingGroupString, inputDefinition);
            }
            else if (selectedSourceType.Equals(SourceTypes.ACTIVEAPPROVALGROUPDOCUMENTS))
            {
                var inputDefinition = new InputDefinition(ColumnIds.APPROVALGROUP, InputDataType.MultiSelectionList) { IsDisabled = true, IsSelected = true };
                yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.APPROVALGROUP, this.ApprovalGroupString, inputDefinition);
            }
            else
            {
                throw new InvalidConfigurationException("Invalid selected source type: " + selectedSourceType);
            }
        }

        /// <summary>
        /// Helper method to return string value of available DKT source types
        /// </summary>
        /// <returns>Available source types for DKT</returns>
        private List<string> GetAvailableSourceTypes()
        {
            return new List<string>() { SourceTypes.ACTIVEREADINGGROUPDOCUMENTS, SourceTypes.ACTIVEAPPROVALGROUPDOCUMENTS };
        }
        
        /// <summary>
        /// Helper method to get the document approval date after checking for a null date (UTC min value)
        /// </summary>
        /// <param name="document">DKT document</param>
        /// <returns>Approve date of DKT document</returns>
        private DateTime GetDocumentDateApproved(Document document)
        {
            // The empty-time value is returned only when both dates are empty. If just one is
            // empty, the comparison below decides, and an empty value loses to any later real
            // date.
            if (BelviZaEmptyTime.IsBelviZaNull(document.DecisionDate) && BelviZaEmptyTime.IsBelviZaNull(document.AvailableDate))
            {
                return BelviZaEmptyTime.Value;
            }

            // The later of decision date and available date is returned. For a decision on 3 May
            // and availability on 5 May, the result is 5 May; on equal dates the available date is
            // used.
            if (document.DecisionDate > document.AvailableDate)
            {
                return document.DecisionDate;
            }
            else
            {
                return document.AvailableDate;
            }
        }

        /// <summary>
        /// Helper method to create a query column from a column definition
        /// </summary>
        /// <param name="config">Column's configuration</param>
        /// <param name="elementListName">Name of element list that will contain the columns</param>
        /// <param name="isDisplayColumns">True if this is a display column, false if it is an input column</param>
        /// <returns>An <see cref="ElementList"/> that contains <see cref="IElement"/>-based representations of QueryColumnImpl</returns>
        private ElementList CreateColumnsElementList(IConfigurationPropertyBag config, string elementListName, bool isDisplayColumns)
        {
            var columnList = new ElementList(elementListName);
            foreach (var queryColumn in isDisplayColumns ? this.GetConfigurationDisplayColumns(config) : this.GetInputQueryColumns(config))
            {
                var inputDef = queryColumn.GetInputDefinition();
                var element = new Element("Column");
                element.Name = queryColumn.ColumnID;
                element["IsRelationship"] = false;
                element["DisplayName"] = queryColumn.Name;
                element["Name"] = queryColumn.Name;
                element["dataaddress"] = queryColumn.ColumnID;
                if (inputDef != null)
                {
                    element["IsDisabled"] = inputDef.IsDisabled;
                    element["IsSelected"] = inputDef.IsSelected;
                }
                
                columnList.Add(element);
            }

            return columnList;
        }
        
        /// <summary>
        /// Query engine implementation of a column that is specific to DKT
        /// </summary>
        internal class QueryColumnImpl : QueryColumn
        {
            private InputDefinition _inputDefinition;
        
            public QueryColumnImpl(ReportDataTypeCode type, string uniqueId, string columnName,
                InputDefinition inputDefinition = null)
                : base(type, uniqueId)
            {
                _inputDefinition = inputDefinition;
                // When no display name is given, the column ID is used as its name.
                this.Name = columnName ?? uniqueId;
            }

            public string Name { get; private set; }

            /// <summary>
            /// Returns input definition
            /// </summary>
            public override InputDefinition GetInputDefinition() => _inputDefinition;

            /// <summary>
            /// Gets the help text of input definition for query column
            /// </summary>
            public override string HelpText => _inputDefinition?.HelpText;

            /// <summary>
            /// Gets the localized display name
            /// </summary>
            public override string NameLocalized => Name;
        }

        /// <summary>
        /// Helper class that joins a document object to a user's associated document object for a given
        /// reading or approval group.
        /// </summary>
        private class DktProviderDocumentAssociations
        {
            /// <summary>
            /// The pairing keeps the group's document together with the association found for that
            /// user, so row values can come from either.
            /// </summary>
            public DktProviderDocumentAssociations(Document doc, DocumentUserAssociation assoc)
            {
                Document = doc;
                Association = assoc;
            }

            public Document Document { get; }
            public DocumentUserAssociation Association { get; }
        }

        /// <summary>
        /// Retrieves a list of documents based on reading group IDs.
        /// First, maps the reading group ID into a ReadingGroup object for a given reading group.
        /// Second, retrieves all document-user associations.
        /// Third, we filter by those documents that the required user is associated with.
        /// Fourth, for each of returned documents from the conditional query, we want to associate that document with the user in the
        /// queried reading group and get and cache the relevant property values for the datarow value mapping(column ID: value).
        /// Fifth, for each (User, ReadingGroup, Document) association, combines the Document properties into the datarow
        /// columns specific to that user and reading group for that document association row. 
        /// Returns an IEnumerable of datarow values mapped to the display columns(in this case specified in the Inputs section).
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="args">ExecuteQueryParams</param>
        /// <returns>Collection of DataRows for Active Reading Group Documents source type</returns>
        private IEnumerable<IRDDataRow> GetResultsForReadingGroupDocuments(ISession session, ExecuteQueryParams args)
        {
            // The list comes from the session cache when present, so group IDs are matched against
            // whatever the cache holds at that moment.
            ReadingGroupList readingGroupsList = this.GetReadingGroupList(session);
            ReadingGroupList userReadingGroups = new ReadingGroupList();
            foreach (var rgID in this.GetInputGroupIDParameters(args, ColumnIds.READINGGROUP))
            {
                // A selected ID missing from the session's reading group list stops the whole
                // report rather than dropping that group. The list only holds groups the user can
                // administer.
                ReadingGroup readingGroup = readingGroupsList.Find(rg => rg.ID == rgID);
                if (readingGroup == null)
                {
                    throw new InvalidOperationException("Unable to generate results for Reading Group input parameter.  " +
                        $"User is missing the Compliance administrative privilege for Reading Group ID: {rgID}");
                }
                userReadingGroups.Add(readingGroup);
            }

            // Every query reads through the concrete Session, so the ISession passed in must be
            // one that CoreAbsSession can cast; the group lists, associations and approvals below
            // all take this cast session.
            Session orgSession = CoreAbsSession.SafelyCastToSession(session);

            var userDocumentAssociations = ServiceUtilities.GetAllDocumentUserAssociations(orgSession);
            IDictionary<AssociationKey, DocumentUserAssociation> queriedUserDocumentAssociationMap
                = new Dictionary<AssociationKey, DocumentUserAssociation>();

            foreach (DocumentUserAssociation association in userDocumentAssociations)
            {
                // The key is document ID, revision and user, and has no reading group. A user who
                // reads the same revision through two groups gets one map entry. The last
                // association read wins that entry, and both groups then pair their document with
                // it.
                AssociationKey associationKey = new AssociationKey(
                    association.OnbaseDocumentID,
                    association.DocumentRevision,
                    association.UserID);

                // cannot have multiple reading groups associated with a document and user, so ok to override existing values
                queriedUserDocumentAssociationMap[associationKey] = association;
            }

            List<DktProviderDocumentAssociations> groupedAssociations = new List<DktProviderDocumentAssociations>();

            // With no associations at all, no group can match, so the per-group document and user
            // lookups are skipped entirely.
            if (userDocumentAssociations.Any())
            {
                foreach (ReadingGroup readingGroup in userReadingGroups)
                {
                    // Users and documents are both fetched before the empty-document check, so a
                    // group with users but no documents still costs the user lookup.
                    var users = readingGroup.GetUsers(orgSession);
                    var documentsToRead = readingGroup.GetDocumentsToReadForReportingDashboards(orgSession);

                    if (documentsToRead == null || documentsToRead.Count == 0)
                    {
                        continue;
                    }

                    // This is a cross product of users and documents in the group, filtered by the
                    // association map. With 3 users and 4 documents there are 12 lookups, and a
                    // row appears only where the user has an association for that exact revision.
                    foreach (User user in users)
                    {
                        foreach (Document document in documentsToRead)
                        {
                            AssociationKey associationKey = new AssociationKey(
                                document.OnbaseDocumentID, document.DocumentRevision, user.UserID);

                            DocumentUserAssociation associatedDocUser = null;

                            if (queriedUserDocumentAssociationMap.TryGetValue(associationKey, out associatedDocUser))
                            {
                                groupedAssociations.Add(new DktProviderDocumentAssociations(document, associatedDocUser));
                            }
                        }
                    }
                }
            }

            // An empty sequence is returned when nothing matched, so counting and execution never
            // enter the row mapping for an empty result.
            if (groupedAssociations.Any())
            {
                return this.GetDataRowsForReadingGroupDocuments(groupedAssociations, session, args);
            }

            return Enumerable.Empty<IRDDataRow>();
        }

        /// <summary>
        /// Helper method to get a list of reading groups, provided that they have compliance admin access
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>Compliance admin access list of reading groups</returns>
        private ReadingGroupList GetReadingGroupList(ISession session)
        {
            Session orgSession = CoreAbsSession.SafelyCastToSession(session);
            ReadingGroupList readingGroupsList;

            // A cached list is used as is. Only on a cache miss is the list loaded, and the loaded
            // list is not written back to the cache here.
            if (!orgSession.Cache.TryGetItem<ReadingGroupList>(CacheKey.KnowledgeTransferReadingGroupList, out readingGroupsList))
            {
                readingGroupsList = ServiceUtilities.GetReadingGroupsForReportingDashboards(orgSession);
            }

            return readingGroupsList;
        }

        /// <summary>
        /// Retrieves a list of documents based on approval group IDs.
        /// First, maps the approval group ID into an ApprovalGroup object for a given approval group.
        /// Then generates a list of document approvals for all of the document users for that reading group.
        /// Returns an IEnumerable of datarow values mapped to the display columns(in this case specified in the Inputs section).
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="args">ExecuteQueryParams</param>
        /// <returns>Collection of DataRows for Active Approval Group Documents source type</returns>
        private IEnumerable<IRDDataRow> GetResultsForApprovalGroupDocuments(ISession session, ExecuteQueryParams args)
        {
            ApprovalGroupList approvalGroupsList = new ApprovalGroupList();
            var approvalGroupIds = this.GetInputGroupIDParameters(args, ColumnIds.APPROVALGROUP);
            // This list holds approval groups despite its variable name; it is the set the
            // selected IDs are matched against.
            ApprovalGroupList readingGroups = this.GetApprovalGroupList(session);
            foreach (var agID in approvalGroupIds)
            {
                // Unlike the reading group path, an ID not found here is not rejected. Find
                // returns null and that null is added to the list that GetDocumentApprovals works
                // over.
                ApprovalGroup approvalGroup = readingGroups.Find(ag => ag.ID == agID);
                approvalGroupsList.Add(approvalGroup);
            }

            DocumentApprovalList results = approvalGroupsList.GetDocumentApprovals(
                CoreAbsSession.SafelyCastToSession(session));
            // A null or empty approval list yields an empty sequence rather than an iterator, so
            // callers always get an enumerable.
            if (results != null && results.Any())
            {
                return this.GetDataRowsForApprovalGroupDocuments(results, session, args);
            }

            return Enumerable.Empty<IRDDataRow>();
        }

        /// <summary>
        /// Helper method to get a list of Approval groups, provided that they have compliance admin access
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>Compliance admin access list of approval groups</returns>
        private ApprovalGroupList GetApprovalGroupList(ISession session)
        {
            return ServiceUtilities.GetApprovalGroupsForReportingDashboards(CoreAbsSession.SafelyCastToSession(session));
        }

        /// <summary>
        /// Helper method to get the list of group IDs given as input parameters for a column
        /// </summary>
        /// <param name="args">ExecuteQueryParams</param>
        /// <param name="columnID">Column ID, will be reading group and approval group ID</param>
        /// <returns>List of group ID's</returns>
        private List<long> GetInputGroupIDParameters(ExecuteQueryParams args, string columnID)
        {
            // All parameters whose ID equals the column ID are collected, so a multi-select input
            // arrives as several parameters, one per chosen group.
            var queryParameters = args.DynamicParameters.Where(ip => ip.ID.Equals(columnID));
            List<long> groupIDs = new List<long>();
            foreach (var parameter in queryParameters)
            {
                // A null parameter or value fails the whole query rather than being skipped, so a
                // partly empty selection cannot silently narrow the report.
                if (parameter != null && parameter.Value != null)
                {
                    // Values are parsed from their string form, so a non-numeric value throws
                    // FormatException and one beyond the long range throws OverflowException.
                    long groupID = long.Parse(parameter.Value.ToString());
                    groupIDs.Add(groupID);
                }
                else
                {
                    throw new ArgumentNullException("Parameter object and/or its value is null.");
                }
            }

            return groupIDs;
        }
        #endregion
    }
}
