/*
 * Reports how long users take to work through batches by pairing a start entry with a later end
 * entry for the same user and batch in the scanninglog table. During configuration the engine asks
 * for a report type, a user filter with its users or groups, a date range, and three boolean
 * runtime flags. At run time GetInputDefinitions prompts again only for the inputs whose flag is
 * true. GetResults reads the dynamic parameters, turns the report type into a pair of action
 * numbers, builds an MSSQL or Oracle statement, and runs it through the nested data-access class.
 * GetDataRows then builds report rows, deriving per-batch, per-page, per-document and per-hour
 * timings from the two dates, and the count, preview and execute paths all share that one query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Internal;
using  Meldanix.Core.ReportServices.Data;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Structs;
using Meldanix.Core.ReportServices.QueryEngines.Implementations;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.Data.Legacy;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal
{
    /// <summary>
    /// Query engine that gathers action time analysis related information from the SP machine DB
    /// </summary>
    ///
    public class SPActionTimeQueryEngine : InMemoryQueryEngine
    {
        #region Constant Definitions

        /// <summary>
        /// Column description handed to the report framework, for both the output columns from
        /// AllColumns and the input-definition columns built in TryGetColumn.
        /// </summary>
        internal class QueryColumnImpl : QueryColumn
        {
            /// <summary>
            /// Set only for input-definition columns; output columns leave it null, which makes
            /// both HelpText and GetInputDefinition return null.
            /// </summary>
            private InputDefinition _inputDefinition;
            /// <summary>
            /// Display name of the column, which NameLocalized returns unchanged; for the output
            /// columns it is already a localized string.
            /// </summary>
            public string Name { get; private set; }

            public QueryColumnImpl(ReportDataTypeCode type, string uniqueId, string columnName, InputDefinition inputDefinition = null)
                : base(type, uniqueId)
            {
                this._inputDefinition = inputDefinition;
                // When no column name is given, the unique id doubles as the display name; for
                // example, TryGetColumn passes inputDef.ID for both.
                this.Name = (columnName == null) ? uniqueId : columnName;
            }

            #region QueryColumn Members

            public override string HelpText
            {
                // Output columns are built without an input definition, so HelpText is null for
                // them.
                get { return this._inputDefinition == null ? null : this._inputDefinition.HelpText; }
            }

            /// <summary>
            /// No lookup happens here; the localized text has to be supplied through the
            /// constructor's columnName.
            /// </summary>
            public override string NameLocalized
            {
                get { return Name; }
            }

            public override InputDefinition GetInputDefinition()
            {
                // May be null; GetInputDefinitions casts the result and passes it to TryGetValue,
                // so that path relies on the column having been built from an input definition.
                return this._inputDefinition;
            }

            #endregion
        }
        /// <summary>
        /// Constants for SP query engine that users of the ART data provider can access.
        /// </summary>
        /// 
        public static class SPConstants
        {
            /// <summary>
            /// SP specific Report type enumerations.
            /// </summary>
            public enum ReportTypes : long
            {
                /// <summary>
                /// Value 0, which GetResults treats as "no report type chosen" and which leaves the
                /// action filter out of the query.
                /// </summary>
                None,
                /// <summary>
                /// Value 1; GetResults subtracts this member from the chosen value, so Scanning
                /// maps to switch case 0 and each later member to the next case, up to
                /// SecondaryIndex (10) at case 9.
                /// </summary>
                Scanning,
                Indexing,
                QAImageQuality,
                QAReview,
                QARescan,
                ManagerResolution,
                QAReindex,
                DocSeparation,
                ReIndex,
                SecondaryIndex
            }
            /// <summary>
            /// Report user filter enumerations.
            /// </summary>
            public enum UserFilter : long
            {
                /// <summary>
                /// Value 0, the default of the user filter dropdown; GetResults sends it to its
                /// default branch, which adds no user restriction.
                /// </summary>
                AllUsers,
                /// <summary>
                /// Value 1; GetResults subtracts this member from the filter value, so ByUser,
                /// ByUserGroup and CurrentUser become switch cases 0, 1 and 2.
                /// </summary>
                ByUser,
                ByUserGroup,
                CurrentUser
            }
            /// <summary>
            /// Constants of the input definitions' data for the SP action time query engine.
            /// </summary>
            public static class InputDefinitions
            {
                /// <summary>
                /// Report type dropdown option (limits results by type of SP report being run).
                /// </summary>
                public const string ReportTypesInpDef = "ReportTypes";
                /// <summary>
                /// Absolute date range option (limits results to logs in the date range supplied by the user).
                /// </summary>
                /// 
                public const string DateRangeInpDef = "DateRange";
                /// <summary>
                /// Runtime date range option (limits results to a date range to be determined at run time).
                /// </summary>
                public const string DateRangeRuntime = "DateRangeRuntime";
                /// <summary>
                /// Runtime report type option (limits results to a report type to be determined at run time).
                /// </summary>
                public const string ReportTypeRuntime = "ReportTypeRuntime";
                /// <summary>
                /// Currently unused.
                /// </summary>
                public const string RelDateNumInpDef = "RelativeDateRangeNumber";
                /// <summary>
                /// Currently unused.
                /// </summary>
                public const string RelDateUnitInpDef = "RelativeDateRangeUnit";
                /// <summary>
                /// Report user filter dropdown option (limits results to either all users, a specific user supplied by the user, or the current user running the report).
                /// </summary>
                public const string UserFilterInpDef = "UserFilter";
                /// <summary>
                /// User autocomplete option (limits results to the user supplied by the user).
                /// </summary>
                public const string UsersInpDef = "Users";
                /// <summary>
                /// Runtime user option (limits results to the user to be determined at run time).
                /// </summary>
                public const string UserRuntime = "UsersRuntime";
            }
        }
        /// <summary>
        /// This class provides an extension of the QueryEngineDataAccess class.
        /// This object is responsible for communicating with the database and managing the dashboard configuration in the database.
        /// </summary>
        /// 
        internal class SPQueryEngineDataAccess : QueryEngineDataAccess
        {
            /// <summary>
            /// Constructor for the SPQueryEgineDataAccess object.
            /// <param name="dataSourceName">The name of the DataSource associated with this dashboard.</param>
            /// <param name="session">The session for the authenticated user running the dashboard.</param>
            /// </summary>
            public SPQueryEngineDataAccess (string dataSourceName, ISession session) 
                : base(dataSourceName, session) 
            { 
            }

            /// <summary>
            /// Generate the report based on the supplied CompiledOperation. 
            /// <param name="co">The CompiledOperation to run.</param>
            /// <param name="parameters">Additional parameters for the query.</param>
            /// </summary>
            /// 
            internal System.Data.IDataReader GetQueryResults(CompiledOperation co, params object[] parameters)
            {
                // Hands the reader to the caller open; GetDataRows reads it to the end and then
                // disposes it.
                return ExecuteReader(co, parameters);
            }
        }

        /// <summary>
        /// Column identifiers shared by AllColumns, GetDataRows and the SQL aliases; the columns
        /// read straight from the reader must match an alias in the SELECT list, because
        /// GetDataRows looks them up with GetOrdinal(col.ColumnID).
        /// </summary>
        private static class ColumnIds
        {
            /// <summary>
            /// The identifier for the "User Number" column.
            /// </summary>
            public const string Usernum = "Usernum";
            /// <summary>
            /// The identifier for the "Username" column.
            /// </summary>
            public const string Username = "Username";
            /// <summary>
            /// The identifier for the "Batchnum" column.
            /// </summary>
            public const string Batchnum = "Batchnum";
            /// <summary>
            /// The identifier for the "QueueName" column.
            /// </summary>
            public const string QueueName = "QueueName";
            /// <summary>
            /// The identifier for the "NumDocuments" column.
            /// </summary>
            public const string NumDocuments = "NumDocuments";
            /// <summary>
            /// The identifier for the "NumPages" column.
            /// </summary>
            public const string NumPages = "NumPages";
            /// <summary>
            /// The identifier for the "StartDate" column.
            /// </summary>
            public const string StartDate = "StartDate";
            /// <summary>
            /// The identifier for the "EndDate" column.
            /// </summary>
            public const string EndDate = "EndDate";
            /// <summary>
            /// The identifier for the "SecondsPerBatch" column.
            /// </summary>
            public const string SecondsPerBatch = "SecondsPerBatch";
            /// <summary>
            /// The identifier for the "MinutesPerBatch" column.
            /// </summary>
            public const string MinutesPerBatch = "MinutesPerBatch";
            /// <summary>
            /// The identifier for the "SecondsPerPage" column.
            /// </summary>
            public const string SecondsPerPage = "SecondsPerPage";
            /// <summary>
            /// The identifier for the "MinutesPerPage" column.
            /// </summary>
            public const string MinutesPerPage = "MinutesPerPage";
            /// <summary>
            /// The identifier for the "SecondsPerDocument" column.
            /// </summary>
            public const string SecondsPerDocument = "SecondsPerDocument";
            /// <summary>
            /// The identifier for the "MinutesPerDocument" column.
            /// </summary>
            public const string MinutesPerDocument = "MinutesPerDocument";
            /// <summary>
            /// The identifier for the "PagesPerHour" column.
            /// </summary>
            public const string PagesPerHour = "PagesPerHour";
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Create an instance of this class with the specified parameters.
        /// </summary>
        public SPActionTimeQueryEngine()
            : base(QueryEngineCatalog.SPCatalog, Constants.SPActionTimeQueryEngineID)
        {
        }

        #endregion

        /// <summary>
        /// Localized help text for the whole engine, read fresh from the string table on each
        /// access.
        /// </summary>
        public override string HelpText
        {
            get { return Strings.GetString("STR_RS_DI_PROCESS_QUERY_HELPTEXT"); }
        }

        /// <summary>
        /// Localized caption of the engine, read fresh from the string table on each access.
        /// </summary>
        public override string Name
        {
            get { return Strings.GetString("STR_RS_DI_PROCESS_QUERY_CAPTION"); }
        }

        /// <summary>
        /// If this method is implemented to return a value of true then the Report Builder will
        /// always prompt the user to supply new inputs every time a user selects a DP.
        /// </summary>
        /// 
        public override bool AlwaysPromptForParameters(DataProviderConfiguration config)
        {
            // Returning true means the builder asks for inputs again on every selection, so
            // GetInputDefinitions runs each time.
            return true;
        }

        /// <summary>
        /// Grants every access request except the one in which the flag test on the all-bits-set
        /// value reports true; no session or data source check is made.
        /// </summary>
        public override bool CheckUserAccess(ISession session, string dataSource, QueryEngineUserAccess access, out string message)
        {
            // The out message is always null, for both a refusal and a grant.
            message = null;
            if (access.IsFlagSet((QueryEngineUserAccess)(-1)))
                return false;
            return true;
        }

        /// <summary>
        /// Determines whether the license file is valid.
        /// </summary>
        /// 
        /// <param name="dataSource">
        /// </param>
        /// <param name="message">
        /// An optional error message that can be shown to the user when they need customer support.
        /// </param>
        /// 
        /// <returns>
        /// Whether the license is valid.
        /// </returns>
        public override bool IsLicensed(string dataSource, out string message)
        {
            message = null;
            // No license check is made; the engine reports itself licensed for every data source.
            return true;
        }

        public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config)
        {
                // Caching is requested for every session and configuration, whatever the inputs
                // are.
                return DataProviderCachingOption.UseCaching;
        }

        /// <summary>
        /// Resolves a column ID in one of two modes: against the fixed output columns, or by
        /// building a column around a freshly made input definition.
        /// </summary>
        public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
        {
            column = null;
            if (args.ColumnMode == DataProviderColumnMode.DataProviderColumns)
            {
                // Looks the ID up in a new enumeration of AllColumns; the comparison is ordinal
                // and case-sensitive, so "username" finds nothing and the method returns false.
                column = AllColumns().FirstOrDefault(col => col.ColumnID.Equals(args.ColumnID));
            }
            else
            {
                // Gives null for any ID not handled in CreateInputDefinition, including the two
                // relative-date constants, so those IDs also return false.
                InputDefinition inputDef = CreateInputDefinition(args.ColumnID);
                if (inputDef != null)
                {
                    // The column's data type comes from the input definition's type, and its ID
                    // and display name are both the definition ID.
                    column = new QueryColumnImpl(ReportDataTypeCodeService.GetReportDataTypeCode(inputDef.DataType),
                                        inputDef.ID,
                                        inputDef.ID,
                                        inputDef);
                }
            }
            return column != null;
        }

        /// <summary>
        /// Maps each of the seven handled input IDs to a new definition on every call; no
        /// definitions are cached, so callers always get fresh localized captions and domains.
        /// </summary>
        private InputDefinition CreateInputDefinition(string columnID)
        {
            switch(columnID)
            {
                case SPConstants.InputDefinitions.ReportTypesInpDef:
                    return GetReportTypesInputDefinition();
                case SPConstants.InputDefinitions.DateRangeInpDef:
                    return GetDateRangeInputDefinition();
                case SPConstants.InputDefinitions.UserFilterInpDef:
                    return GetUserFilterInputDefinition();
                case SPConstants.InputDefinitions.UsersInpDef:
                    return GetUsersInputDefinition();
                case SPConstants.InputDefinitions.ReportTypeRuntime:
                    return GetReportTypesRuntimeInputDefinition();
                case SPConstants.InputDefinitions.DateRangeRuntime:
                    return GetDateRangeRuntimeInputDefinition();
                case SPConstants.InputDefinitions.UserRuntime:
                    return GetUsersRuntimeInputDefinition();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Ignores the configuration; every data provider of this engine shows the same fifteen
        /// output columns.
        /// </summary>
        public override IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
        {
            return AllColumns();
        }

        /// <summary>
        /// Built lazily with yield, so each enumeration makes new column objects; the order of
        /// these lines is the order the columns are offered in.
        /// </summary>
        private static IEnumerable<QueryColumnImpl> AllColumns()
        {
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ColumnIds.Usernum, Strings.GetString("STR_RS_USER_NUM"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.Username, Strings.GetString("STR_RS_USER_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ColumnIds.Batchnum, Strings.GetString("STR_RS_BATCH_NUMBER"));
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.StartDate, Strings.GetString("STR_RS_START_DATE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ColumnIds.EndDate, Strings.GetString("STR_RS_END_DATE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ColumnIds.QueueName, Strings.GetString("STR_RS_QUEUE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ColumnIds.NumDocuments, Strings.GetString("STR_RS_NUM_DOCUMENTS"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ColumnIds.NumPages, Strings.GetString("STR_RS_NUM_PAGES"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Double, ColumnIds.MinutesPerBatch, Strings.GetString("STR_RS_MIN_PER_BATCH") );
            yield return new QueryColumnImpl(ReportDataTypeCode.Double, ColumnIds.SecondsPerBatch, Strings.GetString("STR_RS_SEC_PER_BATCH") );
            yield return new QueryColumnImpl(ReportDataTypeCode.Double, ColumnIds.MinutesPerDocument, Strings.GetString("STR_RS_MIN_PER_DOCUMENT"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Double, ColumnIds.SecondsPerDocument, Strings.GetString("STR_RS_SEC_PER_DOCUMENT"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Double, ColumnIds.MinutesPerPage, Strings.GetString("STR_RS_MIN_PER_PAGE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Double, ColumnIds.SecondsPerPage, Strings.GetString("STR_RS_SEC_PER_PAGE"));
            // Declared as Integer, while GetDataRows fills this column with a double from pages
            // divided by hours.
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ColumnIds.PagesPerHour, Strings.GetString("STR_RS_PAGES_PER_HOUR"));
        }


        /// <summary>
        /// Builds the choices for the Users input from the current UserFilter value; any other
        /// column ID gets an empty list.
        /// </summary>
        public override IEnumerable<LabeledValue> GetColumnDomainValues(ISession session, GetColumnParams args)
        {
            List<LabeledValue> users = new List<LabeledValue>();
            if (args.ColumnID == SPConstants.InputDefinitions.UsersInpDef)
            {
                // Finds the first dynamic parameter with the UserFilter ID; if there is none, or
                // its value is null, the Users input gets no choices at all.
                IInputParameter filterParam =
                    args.DynamicParameters.FirstOrDefault(
                        ip => ip.ID.Equals(SPConstants.InputDefinitions.UserFilterInpDef));
                if (filterParam != null && filterParam.Value != null)
                {
                    // Parsed through ToString, so the value may arrive as any type whose text is a
                    // number; non-numeric text throws a FormatException.
                    long filter = long.Parse(filterParam.Value.ToString());
                    switch(filter){
                        case (long)SPConstants.UserFilter.AllUsers:
                            // A single entry whose value is 0; GetUserParam skips values for which
                            // Equals(0) holds, and a 0 that reaches the query builders as the
                            // first user adds no user clause.
                            users.Add(new LabeledValue(Strings.GetString("STR_RS_ALL_USERS"), 0));
                            break;
                        case (long)SPConstants.UserFilter.CurrentUser:
                            // Offers only the signed-in user, with the display name taken from the
                            // cached user info of the session's data source.
                            users.Add(new LabeledValue(GetUserNameFromID(session.UserID, session.DataSourceName), session.UserID));
                            break;
                        case (long)SPConstants.UserFilter.ByUser:
                            // Offers every user that the cached provider lets this session see, so
                            // the chosen values are user IDs.
                            users = GetUsers(CoreAbsSession.SafelyCastToSession(session), args.Configuration);
                            break;
                        case (long)SPConstants.UserFilter.ByUserGroup:
                            // Offers user groups instead, so the Users values are group IDs, and
                            // GetUserGroupParam expands them into member user IDs when the query
                            // runs.
                            users = GetUserGroups(CoreAbsSession.SafelyCastToSession(session));
                            break;
                        // A value outside the four filter members leaves the list empty.
                        default:
                            break;
                    }
                }
                else return Enumerable.Empty<LabeledValue>();
            }
            return users;
        }

        private string GetUserNameFromID(long userID, string dataSourceName)
        {
            // Find is called with the user ID, and its result is used at once to read the display
            // name.
            return CachedUserInfoProvider.GetCachedUserInfo(dataSourceName).Find(userID).DisplayName;
        }

        /// <summary>
        /// Get input definitions to display during report execution.
        /// Returns all the input definitions if the runtime options are not selected.
        /// Returns only the runtime options if the runtime options are selected (so report execution doesn't prompt the user for those input definitions.)
        /// </summary>
        /// <returns>InputDefinition to display during report execution.</returns>
        public override IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            // Only the runtime-flagged inputs are added, so when no flag is true the method
            // returns an empty list and the run asks for nothing.
            List<InputDefinition> defs = new List<InputDefinition>();

            IDataProviderDataAccess dp = Meldanix.Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            // The input columns saved with the data provider, each paired with the values entered
            // during configuration.
            IEnumerable<IDataProviderInputColumn> inputColumns = config.DataProvider.GetInputColumns(dp);
            GetColumnParams getColumnParams = new GetColumnParams
                                              {
                                                DataProviderID = config.DataProvider.ID,
                                                ReportingDataSource = config.ReportingDataSource,
                                                Configuration = config.Configuration,
                                                ColumnMode = DataProviderColumnMode.InputDefinitions
                                              };
            // The non-runtime inputs are passed over here; only the three boolean runtime flags
            // decide which prompts appear.
            foreach (var inputColumn in inputColumns)
            {
                if (inputColumn.ColumnID == SPConstants.InputDefinitions.ReportTypeRuntime ||
                    inputColumn.ColumnID == SPConstants.InputDefinitions.UserRuntime ||
                    inputColumn.ColumnID == SPConstants.InputDefinitions.DateRangeRuntime)
                {
                    QueryColumn column;
                    // The one GetColumnParams instance is reused, and its ColumnID is overwritten
                    // on each pass before TryGetColumn runs in InputDefinitions mode.
                    getColumnParams.ColumnID = inputColumn.ColumnID;
                    // Reads the saved value of the flag through the input definition built for
                    // that flag's ID.
                    if (TryGetColumn(session, getColumnParams, out column) && inputColumn.TryGetValue((IInputDefinition)column.GetInputDefinition(), out IInputParameter runtime))
                    {
                        // The type check runs first, because the bool cast of Value would throw
                        // for a non-boolean value.
                        if (runtime.DataType == InputDataType.Boolean &&
                            (bool)runtime.Value)
                        {
                            switch (inputColumn.ColumnID)
                            {
                                case SPConstants.InputDefinitions.ReportTypeRuntime:
                                    defs.Add(GetReportTypesInputDefinition());
                                    break;
                                // The users flag brings back two prompts, the filter dropdown and
                                // the Users list whose choices depend on it.
                                case SPConstants.InputDefinitions.UserRuntime:
                                    defs.Add(GetUserFilterInputDefinition());
                                    defs.Add(GetUsersInputDefinition());
                                    break;
                                case SPConstants.InputDefinitions.DateRangeRuntime:
                                    defs.Add(GetDateRangeInputDefinition());
                                    break;
                            }
                        }
                    }
                }
            }
            return defs;
        }

        /// <summary>
        /// Gets the input definitions to display during report configuration.
        /// These include all the user input options, including the runtime options.
        /// </summary>
        /// <returns>List of input definitions to display during report configuration. </returns>
        public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            // All seven inputs in the order the configuration screen shows them, each data input
            // followed by its runtime flag; the users flag follows both the filter and the Users
            // input.
            return new List<InputDefinition>()
                        {
                            GetReportTypesInputDefinition(),
                            GetReportTypesRuntimeInputDefinition(),
                            GetUserFilterInputDefinition(),
                            GetUsersInputDefinition(),
                            GetUsersRuntimeInputDefinition(),
                            GetDateRangeInputDefinition(),
                            GetDateRangeRuntimeInputDefinition()
                        };
        }

        private InputDefinition GetReportTypesInputDefinition()
        {
            // A required single choice restricted to GetReportTypes, so the value a user picks is
            // one of the listed ReportTypes numbers.
            return new InputDefinition(SPConstants.InputDefinitions.ReportTypesInpDef, InputDataType.Integer)
                       {
                           Caption = Strings.GetString("STR_RS_REPORT_TYPE_INP_DEF_CAPTION"),
                           HelpText = Strings.GetString("STR_RS_REPORT_TYPE_INP_DEF_HELP_TEXT"),
                           EnableMultipleInstances = false,
                           InputRequired = true,
                           ValuesDomain = GetReportTypes(),
                           RestrictUserInputToDomain = true,
                           AllowMultipleSelections = false,
                           AllowMultipleInstanceBinaryOp = false,
                       };
        }

        private InputDefinition GetReportTypesRuntimeInputDefinition()
        {
            // A boolean with no domain; when it is true, GetInputDefinitions asks for the report
            // type at run time.
            return new InputDefinition(SPConstants.InputDefinitions.ReportTypeRuntime, InputDataType.Boolean)
                       {
                           Caption = Strings.GetString("STR_RS_REPORT_TYPE_RUNTIME_INP_DEF_CAPTION"),
                           EnableMultipleInstances = false,
                           InputRequired = false,
                           RestrictUserInputToDomain = true,
                           AllowMultipleSelections = false,
                           AllowMultipleInstanceBinaryOp = false,
                       };
        }

        /// <summary>
        /// The dropdown order here differs from the enum order, and GetResults uses the numeric
        /// values only, so reordering these entries does not change the query.
        /// </summary>
        private List<LabeledValue> GetReportTypes()
        {
            return new List<LabeledValue>()
                       {
                           new LabeledValue(Strings.GetString("STR_RS_SCANNING"),
                                            (long) SPConstants.ReportTypes.Scanning),
                           new LabeledValue(Strings.GetString("STR_RS_INDEXING"),
                                            (long) SPConstants.ReportTypes.Indexing),
                           new LabeledValue(Strings.GetString("STR_RS_REINDEX"),
                                            (long) SPConstants.ReportTypes.ReIndex),
                           new LabeledValue(Strings.GetString("STR_RS_SECONDARY_INDEX"),
                                            (long) SPConstants.ReportTypes.SecondaryIndex),
                           new LabeledValue(Strings.GetString("STR_RS_QA_IMAGE_QUALITY"),
                                            (long) SPConstants.ReportTypes.QAImageQuality),
                           new LabeledValue(Strings.GetString("STR_RS_QA_RESCAN"),
                                            (long) SPConstants.ReportTypes.QARescan),
                           new LabeledValue(Strings.GetString("STR_RS_QA_REVIEW"),
                                            (long) SPConstants.ReportTypes.QAReview),
                           new LabeledValue(Strings.GetString("STR_RS_QA_REINDEX"),
                                            (long) SPConstants.ReportTypes.QAReindex),
                           new LabeledValue(Strings.GetString("STR_RS_MANAGER_RESOLUTION"),
                                            (long) SPConstants.ReportTypes.ManagerResolution),
                           new LabeledValue(Strings.GetString("STR_RS_DOCUMENT_SEPARATION"),
                                            (long) SPConstants.ReportTypes.DocSeparation),
                       };
        }

        private InputDefinition GetDateRangeInputDefinition()
        {
            // A leading newline is placed before the localized caption; the range is optional, and
            // a missing range means no date filter.
            return new InputDefinition(SPConstants.InputDefinitions.DateRangeInpDef, InputDataType.DateTimeRange)
                       {
                           Caption = string.Format("\n" + Strings.GetString("STR_RS_DATE_RANGE_INP_DEF_CAPTION")),
                           HelpText = Strings.GetString("STR_RS_DATE_RANGE_INP_DEF_HELP_TEXT"),
                           AllowMultipleSelections = false,
                           InputRequired = false
                       };
        }

        private InputDefinition GetDateRangeRuntimeInputDefinition()
        {
            // A boolean with no domain; when it is true, GetInputDefinitions asks for the date
            // range at run time.
            return new InputDefinition(SPConstants.InputDefinitions.DateRangeRuntime, InputDataType.Boolean)
                       {
                           Caption = Strings.GetString("STR_RS_DATE_RANGE_RUNTIME_INP_DEF_CAPTION"),
                           EnableMultipleInstances = false,
                           InputRequired = false,
                           RestrictUserInputToDomain = true,
                           AllowMultipleSelections = false,
                           AllowMultipleInstanceBinaryOp = false,
                       };
        }

        private InputDefinition GetUsersInputDefinition()
        {
            // Multi-select whose choices are fetched on demand through GetColumnDomainValues, so
            // the list changes with the UserFilter value.
            return new InputDefinition(SPConstants.InputDefinitions.UsersInpDef, InputDataType.MultipleChoice)
                       {
                           AllowMultipleSelections = true,
                           AllowMultipleInstanceBinaryOp = false,
                           PromptForValuesDomain = true,
                           Caption = Strings.GetString("STR_RS_USERS_INP_DEF_CAPTION"),
                           HelpText = Strings.GetString("STR_RS_USERS_INP_DEF_HELP_TEXT"),
                           InputRequired = false,
                           RestrictUserInputToDomain = true,
                           ReverseAutoFillSources = EnumerableUtils.AsEnumerable<string>(SPConstants.InputDefinitions.UserFilterInpDef),
                       };
        }

        /// <summary>
        /// The config argument is not read; the list depends only on the users the cached provider
        /// allows this session to see.
        /// </summary>
        private List<LabeledValue> GetUsers(Session session, IConfigurationPropertyBag config)
        {
            List<LabeledValue> users = new List<LabeledValue>();
            // Users come from the cache for the session's data source, filtered by what the
            // session may see.
            IEnumerable<UserInfo> allUsers = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).GetAllowedUsers(session);
            foreach (UserInfo ui in allUsers)
            {
                // Each entry shows the user's display name and carries the user ID, which
                // GetUserParam later parses into the query's user list.
                users.Add(new LabeledValue(ui.DisplayName, ui.ID));
            }
            return users;
        }

        /// <summary>
        /// Lists every group in the data source's cache, with no per-session filtering as GetUsers
        /// has.
        /// </summary>
        private List<LabeledValue> GetUserGroups(Session session)
        {
            List<LabeledValue> users = new List<LabeledValue>();
            foreach (UserGroupInfo ui in CachedUserGroupInfoProvider.GetCachedUserInfoGroups(session.DataSourceName).AllUserGroups)
            {
                // Each entry carries the group ID, which GetUserGroupParam later expands into
                // member user IDs.
                users.Add(new LabeledValue(ui.Name, ui.ID));
            }
            return users;
        }

        private InputDefinition GetUsersRuntimeInputDefinition()
        {
            // A boolean with no domain; when it is true, GetInputDefinitions asks for both the
            // user filter and the Users list at run time.
            return new InputDefinition(SPConstants.InputDefinitions.UserRuntime, InputDataType.Boolean)
                       {
                           Caption = Strings.GetString("STR_RS_USERS_RUNTIME_INP_DEF_CAPTION"),
                           EnableMultipleInstances = false,
                           InputRequired = false,
                           RestrictUserInputToDomain = true,
                           AllowMultipleSelections = false,
                           AllowMultipleInstanceBinaryOp = false,
                       };
        }

        private InputDefinition GetUserFilterInputDefinition()
        {
            // The dropdown lists the filters in this order, with all users last, even though All
            // Users is the default value.
            List<LabeledValue> users = new List<LabeledValue>(){new LabeledValue(Strings.GetString("STR_RS_BY_USER"), (long)SPConstants.UserFilter.ByUser),
                                                                new LabeledValue(Strings.GetString("STR_RS_BY_USER_GROUP"), (long)SPConstants.UserFilter.ByUserGroup),
                                                                new LabeledValue(Strings.GetString("STR_RS_CURRENT_USER"), (long)SPConstants.UserFilter.CurrentUser),
                                                                new LabeledValue(Strings.GetString("STR_RS_ALL_USERS"), (long)SPConstants.UserFilter.AllUsers)};
            // Single choice; its value decides both the Users choices and the user clause built in
            // GetResults.
            return new InputDefinition(SPConstants.InputDefinitions.UserFilterInpDef, InputDataType.MultipleChoice)
                       {
                           Caption = string.Format("\n" + Strings.GetString("STR_RS_USER_FILTER_INP_DEF_CAPTION")),
                           EnableMultipleInstances = false,
                           InputRequired = false,
                           RestrictUserInputToDomain = true,
                           AllowMultipleSelections = false,
                           AllowMultipleInstanceBinaryOp = false,
                           ValuesDomain = users,
                           DefaultValue = { Value = (long)SPConstants.UserFilter.AllUsers }
                       };
        }

        //-------------------------------------------------- Query functions --------------------------------------------------

        protected override long ExecuteQueryCountImpl(ISession session, ExecuteQueryParams args)
        {
            // Runs the full query and counts the materialized rows, so a count costs as much as a
            // full run and is capped by the same row limit.
            return GetResults(session, args).Count();
        }

        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
        {
            // Execute and preview share GetResults, so a preview runs the same query with the same
            // row limit.
            return GetResults(session, args);
        }

        protected override IEnumerable<IRDDataRow> GeneratePreviewResults(ISession session, ExecuteQueryParams args)
        {
            return GetResults(session, args);
        }

        /// <summary>
        /// Reads the report type, date range and users from the dynamic parameters, chooses the SQL
        /// dialect, runs the query, and returns rows already read into a list.
        /// </summary>
        private IEnumerable<IRDDataRow> GetResults(ISession session, ExecuteQueryParams args)
        {
            //temporary data holder
            SPQueryEngineDataAccess dataholder = new SPQueryEngineDataAccess(args.ReportingDataSource, session);
            // A start and end action number; 0 in either leaves the action filter out and lets the
            // end-entry subquery accept any action.
            long repTypeActNum1 = 0;
            long repTypeActNum2 = 0;
            // 0 when the report type input is missing or null, which skips the switch below.
            long rtNum = GetReportTypeParam(args);
            // Be sure to update the code below if the ReportTypes runtime dropdown changes order
            if (rtNum != (long)SPConstants.ReportTypes.None)
            {
                // The enum values are shifted so Scanning becomes 0; for example, ReIndex is 9, 9
                // - 1 gives case 8, and the query pairs action 213 with 274. A value outside 1 to
                // 10 matches no case and leaves both numbers 0.
                switch (rtNum - (long)SPConstants.ReportTypes.Scanning)
                {
                case 0: //Scanning
                    repTypeActNum1 = 200;
                    repTypeActNum2 = 260;
                    break;
                case 1: //Indexing
                    repTypeActNum1 = 202;
                    repTypeActNum2 = 266;
                    break;
                case 8: //ReIndex
                    repTypeActNum1 = 213;
                    repTypeActNum2 = 274;
                    break;
                case 9: //Secondary Index
                    repTypeActNum1 = 203;
                    repTypeActNum2 = 267;
                    break;
                case 2: //QA Image Quality
                    repTypeActNum1 = 217;
                    repTypeActNum2 = 268;
                    break;
                case 3: //QA Review
                    repTypeActNum1 = 218;
                    repTypeActNum2 = 269;
                    break;
                case 4: //QA Rescan
                    repTypeActNum1 = 219;
                    repTypeActNum2 = 270;
                    break;
                case 5: //Manager Resolution
                    repTypeActNum1 = 220;
                    repTypeActNum2 = 271;
                    break;
                case 6: //QA ReIndex
                    repTypeActNum1 = 221;
                    repTypeActNum2 = 272;
                    break;
                case 7: //DocSeparation
                    repTypeActNum1 = 227;
                    repTypeActNum2 = 273;
                    break;
                }
            }

            // Date Range
            IRangeRelativeDateTime dateRangeRuntime = null;
            // Starts as the widest range possible, which the query builders read as "no date
            // filter".
            Tuple<DateTime, DateTime> dateRange = new Tuple<DateTime, DateTime>(DateTime.MinValue, DateTime.MaxValue);
            // Only an input whose value is an IRangeRelativeDateTime counts; GetRange resolves it
            // to concrete start and end times.
            dateRangeRuntime = GetDateRangeParam(args);
            if (dateRangeRuntime != null)
                dateRange = dateRangeRuntime.GetRange();

            // Users
            List<long> userNums = new List<long>();
            long userFilter = GetUserFilterParam(args);
            // ByUser (1) becomes case 0, ByUserGroup (2) case 1 and CurrentUser (3) case 2;
            // AllUsers (0) becomes -1 and falls to the default, as does a missing filter, since
            // GetUserFilterParam returns 0.
            switch(userFilter-(long)SPConstants.UserFilter.ByUser){
                case 0: //ByUser
                    userNums.AddRange(GetUserParam(args));
                    break;
                case 1: //ByUserGroup
                    userNums.AddRange(GetUserGroupParam(session, args));
                    break;
                case 2: //CurrentUser
                    // The session's user ID is cast to int before being widened back to long for
                    // the list.
                    userNums.Add((int)session.UserID);
                    break;
                default:
                    userNums.Add((long)0);
                    break;
            }
            // If ByUser or ByUserGroup yields no IDs, 0 is added, so the query builders add no
            // user clause and the report covers all users rather than none.
            if (userNums.Count == 0)
                userNums.Add(0);
            
            // database type
            CompiledOperation co = null;
            // Only two dialects are built: Oracle when the flag is set, otherwise the T-SQL form.
            if (args.IsOracleDatabase)
            {
                co = OracleCreateQuery(args, repTypeActNum1, repTypeActNum2, dateRange, userNums);
            }
            else
            {
                co = MSSQLCreateQuery(args, repTypeActNum1, repTypeActNum2, dateRange, userNums);
            }

            // The reader returned here is closed by GetDataRows once every row has been read.
            var results = dataholder.GetQueryResults(co);
            return GetDataRows(results, session, args);
        }

        /// <summary>
        /// Builds the T-SQL form; it differs from OracleCreateQuery only in where the row limit
        /// goes and in the closing semicolon.
        /// </summary>
        private CompiledOperation MSSQLCreateQuery(ExecuteQueryParams args, long repTypeActNum1, long repTypeActNum2, Tuple<DateTime, DateTime> dateRange, List<long> userNums)
        {
            // Build the core query to be run
            StringBuilder query = new StringBuilder(2000);     //About 1500 characters the query is empty, so give ourselves a little cushion regardless
            // Filled only for the date range, in the same order as the two ? placeholders in the
            // SQL.
            List<ParameterInfo> parameters = new List<ParameterInfo>();

            // rowLimit
            if (args.QueryRowLimit > 0)
            {
                // TOP limits the rows the statement returns; for example, a limit of 500 gives
                // "SELECT TOP (500) ".
                query.AppendFormat("SELECT TOP ({0}) ", args.QueryRowLimit);
            }
            else
            {
                query.Append("SELECT ");
            }

            // Each alias must match a ColumnIds constant, because GetDataRows looks columns up by
            // those names.
            query.Append("sl1.usernum as Usernum, sl1.batchnum as Batchnum, ");
            query.Append("sl1.logdate as StartDate, sl2.logdate as EndDate, ");
            query.Append("sl2.extrainfo1 as NumDocuments, sl2.extrainfo2 as NumPages, ");
            query.Append("ua.username as Username, sq.queuename as QueueName ");

            // FROM
            query.Append("FROM dranerel.scanninglog sl1 ");
            // Outer join to get the 'end date' for each batch based on 'start date'
            query.Append("LEFT OUTER JOIN dranerel.scanninglog sl2 ");
            // Pairs each start row with every later entry for the same batch and user; the final
            // subquery filter reduces this to one end entry.
            query.Append("ON sl2.batchnum = sl1.batchnum ");
            query.Append("AND sl2.usernum = sl1.usernum ");
            query.Append("AND sl1.logdate < sl2.logdate ");
            // Join to get Username
            query.Append("LEFT OUTER JOIN dranerel.useraccount ua ON sl1.usernum = ua.usernum ");
            // Join to get the Queuename
            query.Append("LEFT OUTER JOIN dranerel.scanqueue sq ON sl1.queuenum = sq.queuenum ");

            // WHERE
            query.Append("WHERE 1 = 1 ");

            // If they report type is default, this should evaluate to false and nothing should be added
            if (repTypeActNum1 != 0 && repTypeActNum2 != 0)
            {
                // The start entry must have the first action number and the paired end entry the
                // second, so each report type measures one pair of actions.
                query.AppendFormat("AND sl1.actionnum = {0} AND sl2.actionnum = {1} ", repTypeActNum1, repTypeActNum2);
            }

            // With the action pairs set in GetResults this test is true for every report type, so
            // the page filter below is always added.
            if (!(repTypeActNum1 == 200 && repTypeActNum2 == 8))
            {
                // Drops pairs whose end entry has no positive page count; a start row that found
                // no end entry has a NULL here, and NULL > 0 is not true in SQL, so such rows are
                // dropped too.
                query.Append("AND sl2.extrainfo2 > 0 ");
            }

            // Logdate ranges
            if (dateRange != null && dateRange.Item1 != DateTime.MinValue && dateRange.Item2 != DateTime.MaxValue)
            {
                // Applied only when both ends were narrowed, and the range is inclusive on the
                // start entry's logdate; for example, a range of 1 to 7 March keeps batches
                // started on either of those days.
                query.AppendFormat("AND sl1.logdate >= ? AND sl1.logdate <= ? ");
                // Set the parameters in the parameter holder
                parameters.Add(new ParameterInfo(DataType.DateTime, 0, dateRange.Item1));
                parameters.Add(new ParameterInfo(DataType.DateTime, 0, dateRange.Item2));
            }

            // A 0 in first place means no user restriction, which is how AllUsers, the default
            // branch and an empty user list all reach this point.
            if (userNums.Count() > 0 && userNums.First() != 0)
            {
                // The IDs are written into the SQL text as numbers rather than bound as
                // parameters; for example, users 4, 9 and 12 give "IN ( 4 , 9 , 12 ) ".
                query.Append("AND ua.usernum IN ( ");
                int i = 0;
                foreach (var user in userNums)
                {
                    // The first ID is written without a leading comma and every later one with a
                    // comma, so the list stays well-formed for any count from one up.
                    if (i == 0)
                    {
                        query.AppendFormat("{0} ", user);
                    }
                    else
                    {
                        query.AppendFormat(", {0} ", user);
                    }
                    i++;
                }
                query.Append(") ");
            }

            // Final Filters
            query.Append("AND sl2.scanninglognum = ");
            // Keeps, for each start row, only the later entry with the lowest scanninglognum for
            // that user and batch; for example, with end entries 41 and 57 after a start, only
            // entry 41 is paired.
            query.Append("( SELECT MIN( sl3.scanninglognum ) ");
            query.Append("FROM dranerel.scanninglog sl3 ");
            query.Append("WHERE ");
            query.Append("sl1.usernum = sl3.usernum ");
            query.Append("AND sl1.batchnum = sl3.batchnum ");
            query.Append("AND sl1.logdate < sl3.logdate ");
            if (repTypeActNum2 != 0)
            {
                // With a report type, the subquery only looks at end entries of the matching
                // action, so an unrelated entry between start and end cannot take the place of the
                // real end entry.
                query.AppendFormat("AND sl3.actionnum = {0} ", repTypeActNum2);
            }
            query.Append(");");
            // The dates go in as parameters, while the action numbers, the user IDs and the row
            // limit are already in the SQL text.
            return new CompiledOperation(query.ToString(), parameters)
            {
                SuppressParameterization = true
            };
        }

        /// <summary>
        /// Builds the Oracle form of the same query; the row limit is added as a ROWNUM condition
        /// at the end rather than as TOP.
        /// </summary>
        private CompiledOperation OracleCreateQuery(ExecuteQueryParams args, long repTypeActNum1, long repTypeActNum2, Tuple<DateTime, DateTime> dateRange, List<long> userNums)
        {
            // Build the core query to be run
            StringBuilder query = new StringBuilder(2000);     //About 1500 characters the query is empty, so give ourselves a little cushion regardless
            // Filled only for the date range, in the same order as the two ? placeholders in the
            // SQL.
            List<ParameterInfo> parameters = new List<ParameterInfo>();

            // Each alias must match a ColumnIds constant, because GetDataRows looks columns up by
            // those names.
            query.Append("SELECT sl1.usernum as Usernum, sl1.batchnum as Batchnum, ");
            query.Append("sl1.logdate as StartDate, sl2.logdate as EndDate, ");
            query.Append("sl2.extrainfo1 as NumDocuments, sl2.extrainfo2 as NumPages, ");
            query.Append("ua.username as Username, sq.queuename as QueueName ");

            // FROM
            query.Append("FROM dranerel.scanninglog sl1 ");
            // Outer join to get the 'end date' for each batch based on 'start date'
            query.Append("LEFT OUTER JOIN dranerel.scanninglog sl2 ");
            // Pairs each start row with every later entry for the same batch and user; the final
            // subquery filter reduces this to one end entry.
            query.Append("ON sl2.batchnum = sl1.batchnum ");
            query.Append("AND sl2.usernum = sl1.usernum ");
            query.Append("AND sl1.logdate < sl2.logdate ");
            // Join to get Username
            query.Append("LEFT OUTER JOIN dranerel.useraccount ua ON sl1.usernum = ua.usernum ");
            // Join to get the Queuename
            query.Append("LEFT OUTER JOIN dranerel.scanqueue sq ON sl1.queuenum = sq.queuenum ");

            // WHERE
            query.Append("WHERE 1 = 1 ");

            // If they report type is default, this should evaluate to false and nothing should be added
            if (repTypeActNum1 != 0 && repTypeActNum2 != 0)
            {
                // The start entry must have the first action number and the paired end entry the
                // second, so each report type measures one pair of actions.
                query.AppendFormat("AND sl1.actionnum = {0} AND sl2.actionnum = {1} ", repTypeActNum1, repTypeActNum2);
            }

            // With the action pairs set in GetResults this test is true for every report type, so
            // the page filter below is always added.
            if (!(repTypeActNum1 == 200 && repTypeActNum2 == 8))
            {
                // Drops pairs whose end entry has no positive page count; a start row that found
                // no end entry has a NULL here, and NULL > 0 is not true in SQL, so such rows are
                // dropped too.
                query.Append("AND sl2.extrainfo2 > 0 ");
            }

            // Logdate ranges
            if (dateRange != null && dateRange.Item1 != DateTime.MinValue && dateRange.Item2 != DateTime.MaxValue)
            {
                // Applied only when both ends were narrowed; the two date values are bound in the
                // order of the ? placeholders.
                query.AppendFormat("AND sl1.logdate >= ? AND sl1.logdate <= ? ");
                // Set the parameters in the parameter holder
                parameters.Add(new ParameterInfo(DataType.DateTime, 0, dateRange.Item1));
                parameters.Add(new ParameterInfo(DataType.DateTime, 0, dateRange.Item2));
            }

            // A 0 in first place means no user restriction, which is how AllUsers, the default
            // branch and an empty user list all reach this point.
            if (userNums.Count() > 0 && userNums.First() != 0)
            {
                query.Append("AND ua.usernum IN ( ");
                int i = 0;
                foreach (var user in userNums)
                {
                    // The first ID is written without a leading comma and every later one with a
                    // comma, so the list stays well-formed for any count from one up.
                    if (i == 0)
                    {
                        query.AppendFormat("{0} ", user);
                    }
                    else
                    {
                        query.AppendFormat(", {0} ", user);
                    }
                    i++;
                }
                query.Append(") ");
            }

            // Final Filters
            query.Append("AND sl2.scanninglognum = ");
            // Keeps, for each start row, only the later entry with the lowest scanninglognum for
            // that user and batch.
            query.Append("( SELECT MIN( sl3.scanninglognum ) ");
            query.Append("FROM dranerel.scanninglog sl3 ");
            query.Append("WHERE ");
            query.Append("sl1.usernum = sl3.usernum ");
            query.Append("AND sl1.batchnum = sl3.batchnum ");
            query.Append("AND sl1.logdate < sl3.logdate ");
            if (repTypeActNum2 != 0)
            {
                query.AppendFormat("AND sl3.actionnum = {0} ", repTypeActNum2);
            }
            // Unlike the T-SQL form there is no semicolon here, because the ROWNUM condition may
            // still follow.
            query.Append(") ");
            if (args.QueryRowLimit > 0)
            {
                // Oracle applies ROWNUM as rows pass the WHERE clause, and there is no ORDER BY,
                // so which rows fall under the limit follows the order the rows are produced in.
                query.AppendFormat("AND ROWNUM <= ( {0} )", args.QueryRowLimit);
            }
            return new CompiledOperation(query.ToString(), parameters)
            {
                SuppressParameterization = true
            };
        }

        /// <summary>
        /// Returns 0, which GetResults treats as ReportTypes.None, when the input is missing or
        /// null; non-numeric text throws a FormatException.
        /// </summary>
        private long GetReportTypeParam(ExecuteQueryParams args)
        {
            long repTypeParam = 0;
            IInputParameter reportTypeParam =
                args.DynamicParameters.FirstOrDefault(
                    ip => ip.ID.Equals(SPConstants.InputDefinitions.ReportTypesInpDef));
            if (reportTypeParam != null && reportTypeParam.Value != null)
            {
                repTypeParam = long.Parse(reportTypeParam.Value.ToString());
            }
            return repTypeParam;
        }

        /// <summary>
        /// Collects every dynamic parameter with the Users ID, since a multi-select can arrive as
        /// several parameters with one value each.
        /// </summary>
        private IEnumerable<long> GetUserParam(ExecuteQueryParams args)
        {
            List<long> userNums = new List<long>();

            foreach (IInputParameter userParam in args.DynamicParameters)
            {
                // Values are parsed from their text, and a null value or one for which Equals(0)
                // holds is skipped.
                if (userParam.ID == SPConstants.InputDefinitions.UsersInpDef &&
                       userParam != null && userParam.Value != null && !userParam.Value.Equals(0))
                {
                    userNums.Add(long.Parse(userParam.Value.ToString()));
                }
            }

            return userNums;
        }

        /// <summary>
        /// Returns 0 when the filter is missing or null, and GetResults treats that the same as
        /// AllUsers.
        /// </summary>
        private long GetUserFilterParam(ExecuteQueryParams args)
        {
            IInputParameter userFilterParam =
                    args.DynamicParameters.FirstOrDefault(
                        ip => ip.ID.Equals(SPConstants.InputDefinitions.UserFilterInpDef));

            if (userFilterParam != null && userFilterParam.Value != null)
            {
                return long.Parse(userFilterParam.Value.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Expands each chosen group ID into its member user IDs; a user in two chosen groups
        /// appears twice, which only repeats an ID in the IN list.
        /// </summary>
        private IEnumerable<long> GetUserGroupParam(ISession session, ExecuteQueryParams args)
        {
            List<long> userNums = new List<long>();

            foreach (IInputParameter userParam in args.DynamicParameters)
            {
                if (userParam.ID == SPConstants.InputDefinitions.UsersInpDef &&
                       userParam != null && userParam.Value != null)
                {
                    // Each Users value is parsed as a group ID, since the ByUserGroup filter
                    // filled the Users domain with group IDs.
                    foreach (UserInfo user in CachedUserInfoProvider.GetUserInfoByUserGroup(CoreAbsSession.SafelyCastToSession(session), long.Parse(userParam.Value.ToString())))
                    {
                        userNums.Add(user.ID);
                    }
                }
            }
            return userNums;
        }

        /// <summary>
        /// Returns null when the input is missing or holds another type, which leaves the query
        /// without a date filter.
        /// </summary>
        private IRangeRelativeDateTime GetDateRangeParam(ExecuteQueryParams args)
        {
            IRangeRelativeDateTime dateRangeParam = null;
            IInputParameter dateRangeInput =
                args.DynamicParameters.FirstOrDefault(
                    ip => ip.ID.Equals(SPConstants.InputDefinitions.DateRangeInpDef));
            if (dateRangeInput != null && dateRangeInput.Value != null && dateRangeInput.Value is IRangeRelativeDateTime)
            {
                dateRangeParam = (IRangeRelativeDateTime)dateRangeInput.Value;
            }
            return dateRangeParam;
        }

        /// <summary>
        /// Reads every row into a list before returning, so the reader is disposed before the
        /// caller sees any rows.
        /// </summary>
        private IEnumerable<IRDDataRow> GetDataRows(System.Data.IDataReader results, ISession session, ExecuteQueryParams args)
        {
            List<IRDDataRow> dataRows = new List<IRDDataRow>();
            while (results.Read())
            {
                // New rows come from the engine base class, so the row layout follows the query
                // arguments.
                IRDDataRow row = this.NewDataRow(session, args);

                // The dates go through their string form and back; a NULL date would fail to
                // parse, but the page filter in both queries already drops rows with no end entry.
                DateTime start = DateTime.Parse(results.GetValue(results.GetOrdinal("StartDate")).ToString());
                DateTime end = DateTime.Parse(results.GetValue(results.GetOrdinal("EndDate")).ToString());
                // The page and document counts are parsed for every row, whatever columns are
                // shown, because several derived columns divide by them.
                int pages = int.Parse(results.GetValue(results.GetOrdinal("NumPages")).ToString());
                int docs = int.Parse(results.GetValue(results.GetOrdinal("NumDocuments")).ToString());

                // Only the columns the report asks for are filled; the seven derived ones are
                // computed, and the rest are read from the reader by their alias.
                foreach (var col in args.DisplayColumns)
                {
                    switch (col.ColumnID)
                    {
                        case ColumnIds.SecondsPerBatch:
                            // The whole span from start entry to end entry; for example, 09:00 to
                            // 09:10 gives 600 seconds.
                            Utilities.TrySetColumnValue(row, ColumnIds.SecondsPerBatch, (end - start).TotalSeconds );
                            break;
                        case ColumnIds.SecondsPerPage:
                            // Time divided by pages, with 0 when there are no pages; for example,
                            // 600 seconds over 30 pages gives 20.
                            Utilities.TrySetColumnValue(row, ColumnIds.SecondsPerPage, pages > 0 ? (end - start).TotalSeconds / pages : 0);
                            break;
                        case ColumnIds.MinutesPerPage:
                            Utilities.TrySetColumnValue(row, ColumnIds.MinutesPerPage, pages > 0 ? (end - start).TotalMinutes / pages: 0);
                            break;
                        case ColumnIds.SecondsPerDocument:
                            Utilities.TrySetColumnValue(row, ColumnIds.SecondsPerDocument, docs > 0 ? (end - start).TotalSeconds / docs: 0);
                            break;
                        case ColumnIds.PagesPerHour:
                            // Pages divided by the span in hours; for example, 30 pages in 10
                            // minutes (0.1667 hours) gives 180. A zero-length span with pages
                            // gives an infinite double.
                            Utilities.TrySetColumnValue(row, ColumnIds.PagesPerHour, pages > 0 ? pages / (end - start).TotalHours: 0);
                            break;
                        case ColumnIds.MinutesPerBatch:
                            Utilities.TrySetColumnValue(row, ColumnIds.MinutesPerBatch, (end - start).TotalMinutes);
                            break;
                        case ColumnIds.MinutesPerDocument:
                            Utilities.TrySetColumnValue(row, ColumnIds.MinutesPerDocument, docs > 0 ? (end - start).TotalMinutes / docs: 0);
                            break;
                        default:
                            // Any other displayed column must exist in the SELECT list; an ID
                            // without a matching alias makes GetOrdinal throw.
                            Utilities.TrySetColumnValue(row, col.ColumnID, results.GetValue(results.GetOrdinal(col.ColumnID)));
                            break;
                    }
                }
                // Rows are added in reader order, and no sorting is done in the query or here.
                dataRows.Add(row);
            }
            // Close up shop on the database
            results.Dispose();
            return dataRows;
        }

        /// <summary>
        /// No settings are put into a new configuration; defaults come from the input definitions
        /// themselves.
        /// </summary>
        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {
            
        }

        /// <summary>
        /// Nothing is checked or changed when a configuration is saved.
        /// </summary>
        public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
        {
            
        }

        public override void CopyConfiguration(ISession session, DataProviderConfiguration oldConfig, DataProviderConfiguration newConfig)
        {
            // Copying needs nothing beyond what the base class does, because the engine holds no
            // state of its own.
            base.CopyConfiguration(session, oldConfig, newConfig);
        }
    }
}
