/*
 * Builds in-memory report rows that describe workflow life-cycle queues, using a configuration
 * property bag that drives both the column set and the row generation. ReportType chooses between
 * the standard and load-balance column sets and their matching row generators. IncludeTaskList
 * adds task-list columns and switches standard reporting to one row per ad hoc task.
 * SelectLcItemsAtRuntime decides whether queues come from runtime dynamic parameters or from the
 * stored QueueIDs list. Column definitions and value lookups share the ConfigColumnNames strings,
 * so every row is filled by matching column names. The import/export members expose the stored
 * queue IDs as "lcstate" identifiers and rewrite them after an import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Core.ReportServices.QueryEngines.Implementations;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Common.Core.ChangeControl;
using FenteLor;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.ReportServices.QueryEngines
{
    using static Meldanix.Workflow.Shared.FlagUtility;
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
    /// <summary>
    /// In-memory query engine: the base class asks for rows through the overridden Generate and
    /// ExecuteQueryCount members, and this class produces those rows lazily as iterators.
    /// </summary>
    public class ConfigurationQueryEngine : InMemoryQueryEngine, ISupportConfigurationImportExport
    {

        /// <summary>
        /// Fixed identifier handed to the base constructor together with the catalog, so every
        /// instance reports the same engine ID.
        /// </summary>
        public static readonly Guid QUERY_ENGINE_ID = new Guid("14902C3A-0C73-4830-8FDA-61757268BCB5");

        public ConfigurationQueryEngine()
            : base(QueryEngineCatalog.BAMCatalog, QUERY_ENGINE_ID) { }

        #region Column Names

        /// <summary>
        /// Defines the column names returned by this query engine.
        /// </summary>
        internal static class ConfigColumnNames
        {
            /// <summary>
            /// Besides naming a column, "lcnum" is the ID that GetColumnDomainValues expects on the
            /// first dynamic parameter before it lists queues for a life cycle.
            /// </summary>
            public const string LifecycleNum = "lcnum";
            public const string LifecycleName = "lifecyclename";
            /// <summary>
            /// Also the ID of the runtime queue parameters that GetParameterQueues reads, and the
            /// only column for which GetColumnDomainValues returns values.
            /// </summary>
            public const string QueueNum = "statenum";
            public const string QueueName = "statename";
            public const string ContentType = "contenttype";
            /// <summary>
            /// Filled from the life cycle's UseUnityContainer flag in GetStandardColumnValue.
            /// </summary>
            public const string IsUnityLifeCycle = "isunitylifecycle";
            /// <summary>
            /// The string is used as written both when the column is defined and when its value is
            /// looked up, so the two always stay in step.
            /// </summary>
            public const string IsInitialQueue = "isintialqueue";
            public const string IsAvailableInOutlook = "isavailableinoutlook";
            public const string IsAvailableForMobile = "isavailableformobile";
            public const string IsPasswordProtected = "ispasswordprotected";
            public const string SupportsOwnership = "supportsownership";
            /// <summary>
            /// Appears in both the standard and the load-balance column sets, and
            /// GetStandardColumnValue fills it for either report type.
            /// </summary>
            public const string LoadBalanceType = "loadbalancetype";
            public const string LoadBalanceMemberType = "loadbalancemembertype";
            /// <summary>
            /// KeywordForAssignee, MemberId and MemberName exist only in the load-balance column
            /// set and are filled directly by GenerateResults_LoadBalanceReporting, not by
            /// GetStandardColumnValue.
            /// </summary>
            public const string KeywordForAssignee = "keywordforassignee";
            public const string MemberId = "memberid";
            public const string MemberName = "membername";
            /// <summary>
            /// The task-list columns are added only for standard reporting with IncludeTaskList on,
            /// and GetTaskColumnValue fills them.
            /// </summary>
            public const string TaskListNum = "tasklistnum";
            public const string TaskListName = "tasklistname";
        }

        #endregion

        #region Configuration Properties

        /// <summary>
        /// Represents the property name.
        /// </summary>
        public static class ConfigPropName
        {
            /// <summary>
            /// Read only on the StandardReporting path; load-balance reporting ignores it.
            /// </summary>
            public const string IncludeTaskList = "IncludeTaskList";
            /// <summary>
            /// Stored as a long and cast to ConfigReportType on every read.
            /// </summary>
            public const string ReportType = "ReportType";
            /// <summary>
            /// A list of queue IDs held as strings, each converted with Convert.ToInt64 before
            /// lookup. It is ignored by results, import/export and configuration commands whenever
            /// SelectLcItemsAtRuntime is true.
            /// </summary>
            public const string QueueIDs = "QueueIDs";
            /// <summary>
            /// When true, queues come from runtime "statenum" parameters and the engine publishes
            /// life-cycle and queue inputs instead of using QueueIDs.
            /// </summary>
            public const string SelectLcItemsAtRuntime = "SelectLcItemsAtRuntime";
        }

        /// <summary>
        /// Defines report types.
        /// </summary>
        public enum ConfigReportType
        {
            /// <summary>
            /// Default set by OnInitNewConfiguration. Any stored value other than 1 or 2 makes the
            /// column and result methods throw ArgumentOutOfRangeException.
            /// </summary>
            StandardReporting = 1,
            LoadBalanceReporting = 2
        }

        #endregion

        #region QueryEngine Methods

        /// <summary>
        /// Display name of the engine, resolved from localized resources each time it is read.
        /// </summary>
        public override string Name
        {
            get
            {
                return Strings.GetString("STR_RC_RS_WF_WORKFLOW_CONFIGURATION");
            }
        }

        public override string HelpText
        {
            get
            {
                return Strings.GetString("STR_RC_RS_WF_WORKFLOW_CONFIGURATION_HELPTEXT");
            }
        }

        /// <summary>
        /// Licensing is decided per data source by WorkflowServerUtils. On success message is null;
        /// on failure it is a localized text that includes the data source name.
        /// </summary>
        public override bool IsLicensed(string dataSource, out string message)
        {
            Guard.DoNotVerify(dataSource);

            if (WorkflowServerUtils.IsWorkflowLicensed(dataSource))
            {
                message = null;
                return true;
            }

            message = Strings.GetString("STR_RC_RS_WORKFLOW_NOT_LICENSED_ON_DATASOURCE", dataSource);
            return false;
        }

        /// <summary>
        /// The result depends only on the requested access value. It returns true when IsFlagSet
        /// reports QueryEngineUserAccess.All as not set on it, and message is null in every case.
        /// </summary>
        public override bool CheckUserAccess(ISession session, string dataSource, QueryEngineUserAccess access, out string message)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dataSource);

            message = null;
            return access.IsFlagSet(QueryEngineUserAccess.All) == false;
        }

        /// <summary>
        /// Caching is input driven for every configuration and session.
        /// </summary>
        public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            return DataProviderCachingOption.InputDriven;
        }

        /// <summary>
        /// Supplies a value list only for the queue number column, and only when the first dynamic
        /// parameter is the life-cycle number. For example, a first parameter "lcnum" with value
        /// "12" returns the queues of life cycle 12. A value of "abc", a different first parameter,
        /// or any other column returns an empty sequence.
        /// </summary>
        public override IEnumerable<LabeledValue> GetColumnDomainValues(ISession session, GetColumnParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            if (args.ColumnID == ConfigColumnNames.QueueNum)
            {
                IInputParameter lcParameter = args.DynamicParameters.FirstOrDefault();
                // Convert.ToString turns a null value into an empty string, so a missing value
                // fails TryParse and falls through to the empty result rather than throwing.
                if (lcParameter != null && lcParameter.ID == ConfigColumnNames.LifecycleNum && long.TryParse(Convert.ToString(lcParameter.Value), out long lcNum))
                {
                    return Utilities.CreateQueueValuesDomainForLifeCycle(session, lcNum);
                }
            }

            return Enumerable.Empty<LabeledValue>();
        }

        /// <summary>
        /// Iterator method, so the guard calls and the property read run only when the caller
        /// enumerates. With runtime selection on, it yields the life-cycle input and then the queue
        /// input in that order; otherwise it yields nothing.
        /// </summary>
        public override IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                yield return Utilities.CreateLifeCycleInputDefinition(session);
                yield return Utilities.CreateQueueInputDefinition(session);
            }
        }

        /// <summary>
        /// The engine offers no inputs at configuration time.
        /// </summary>
        public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            return Enumerable.Empty<InputDefinition>();
        }

        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            // initialize defaults
            ConfigurationPropertyBagService.Set(config.Configuration, ConfigPropName.IncludeTaskList, false);
            // Stored as a long to match the Get<long> reads in AllDisplayColumns, GenerateResults
            // and ExecuteQueryCountImpl, which cast the value back to ConfigReportType.
            ConfigurationPropertyBagService.Set(config.Configuration, ConfigPropName.ReportType, (long)ConfigReportType.StandardReporting);
            ConfigurationPropertyBagService.Set(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime, false);
        }

        /// <summary>
        /// Copies every setting and then prunes QueueIDs to queues that still resolve through the
        /// queue provider. For example, stored IDs ["5","9"] where queue 9 no longer exists become
        /// ["5"]; order is kept.
        /// </summary>
        public override void CopyConfiguration(ISession session, DataProviderConfiguration oldConfig, DataProviderConfiguration newConfig)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(oldConfig);
            Guard.DoNotVerify(newConfig);

            // The full copy runs first so that settings other than QueueIDs reach the new
            // configuration unchanged.
            oldConfig.Configuration.CopyTo(newConfig.Configuration);

            var validQueueIDs = new List<string>();
            // When the key is absent the new configuration is left exactly as copied, and no
            // QueueIDs entry is added.
            if (newConfig.Configuration.ContainsKey(ConfigPropName.QueueIDs))
            {
                // The session is cast once and reused for every queue lookup in the loop.
                Session sessionInst = session.SafelyCastToSession();

                foreach (string queueIDString in ConfigurationPropertyBagService.GetList<string>(newConfig.Configuration, ConfigPropName.QueueIDs))
                {
                    string qID = Convert.ToString(queueIDString);
                    // Fetch queue from worklist using queueID one at a time and return a queue if found else null queue is returned
                    var queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
                    // Convert.ToInt64 throws FormatException for a non-numeric ID, which ends the
                    // copy before QueueIDs is rewritten.
                    var selectedQueue = queueProvider.GetQueue(sessionInst, Convert.ToInt64(qID));

                    if (selectedQueue != null)
                    {
                        // Only keep the Queue if present
                        validQueueIDs.Add(qID);
                    }
                }

                // Update the Queue setting with only valid queue IDs
                ConfigurationPropertyBagService.SetList(newConfig.Configuration, ConfigPropName.QueueIDs, validQueueIDs);
            }
        }

        /// <summary>
        /// Saving needs no extra work from this engine beyond the guard calls.
        /// </summary>
        public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
        }

        /// <summary>
        /// Answers two commands from the configuration UI and writes the result into a fresh
        /// response element.
        /// </summary>
        public override void HandleConfigurationCommand(ISession session, Element commandData, DataProviderConfiguration config, out Element response)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(commandData);
            Guard.DoNotVerify(config);

            IEnumerable<string> selectedQueueIDs = Enumerable.Empty<string>();
            // With runtime selection on, the stored list is not consulted, so both commands
            // receive an empty queue list.
            if (!ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                selectedQueueIDs = ConfigurationPropertyBagService.GetList<string>(config.Configuration, ConfigPropName.QueueIDs);
            }

            response = new Element();

            // The command name is read from the "Command" entry of the request element.
            switch (Convert.ToString(commandData["Command"]))
            {
                case "CheckUserAccess":
                    // Result goes under "errors"; the helper receives the whole command element
                    // together with the concrete session.
                    response["errors"] = Utilities.GetConfiguredUserWithNoAccessToQueues(commandData, session.SafelyCastToSession(), selectedQueueIDs);
                    break;
                case "GetQueueList":
                    // Result goes under "Lifecycles"; load-balance details are explicitly left out
                    // of this list.
                    response["Lifecycles"] = Utilities.GetQueueConfiguration(session, selectedQueueIDs, includeLoadBalanceInfo: false);
                    break;
                default:
                    // Any other command name, including a missing one, throws and leaves nothing
                    // for the caller to use.
                    throw new ArgumentException($"Unknown configuration command: {commandData["Command"]}");
            }
        }

        /// <summary>
        /// Looks the column up in the set valid for the current configuration. For example,
        /// "tasklistnum" is found only when ReportType is StandardReporting and IncludeTaskList is
        /// true; otherwise column is null and the method returns false.
        /// </summary>
        public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            column = AllDisplayColumns(args.Configuration).FirstOrDefault(col => col.ColumnID == args.ColumnID);

            return column != null;
        }

        public override IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            return AllDisplayColumns(config.Configuration);
        }

        /// <summary>
        /// Chooses the column set from the property bag: 10 standard columns, those plus 5
        /// task-list columns, or 12 load-balance columns. Yield order is the column order.
        /// </summary>
        private IEnumerable<QueryColumn> AllDisplayColumns(IConfigurationPropertyBag props)
        {
            Guard.DoNotVerify(props);

            switch ((ConfigReportType)ConfigurationPropertyBagService.Get<long>(props, ConfigPropName.ReportType))
            {
                case ConfigReportType.StandardReporting:
                    if (ConfigurationPropertyBagService.Get<bool>(props, ConfigPropName.IncludeTaskList))
                    {
                        // Task-list columns follow the standard ones, so with IncludeTaskList on
                        // the standard set is extended to 15 columns.
                        return GetStandardColumns().Concat(GetTaskListColumns());
                    }

                    return GetStandardColumns();
                case ConfigReportType.LoadBalanceReporting:
                    return GetLoadBalanceColumns();
                default:
                    throw new ArgumentOutOfRangeException("A valid report type must be set.");
            }
        }

        /// <summary>
        /// Iterator, so the localized captions are looked up again on every enumeration.
        /// IsInitialQueue is present here but absent from the load-balance set.
        /// </summary>
        private static IEnumerable<QueryColumnImpl> GetStandardColumns()
        {
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.LifecycleName, Strings.GetString("STR_RC_RS_WF_LIFE_CYCLE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Int, ConfigColumnNames.LifecycleNum, Strings.GetString("STR_RC_RS_WF_LIFE_CYCLE_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.QueueName, Strings.GetString("STR_RC_RS_WF_QUEUE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Int, ConfigColumnNames.QueueNum, Strings.GetString("STR_RC_RS_WF_QUEUE_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Boolean, ConfigColumnNames.IsInitialQueue, Strings.GetString("STR_RC_RS_WF_IS_INITIAL_QUEUE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.LoadBalanceType, Strings.GetString("STR_RC_RS_WF_LOAD_BALANCED_TYPE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.LoadBalanceMemberType, Strings.GetString("STR_RC_RS_WF_LOAD_BALANCED_MEMBER_TYPE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.ContentType, Strings.GetString("STR_RC_RS_WF_CONTENT_TYPE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Boolean, ConfigColumnNames.IsUnityLifeCycle, Strings.GetString("STR_RC_RS_WF_IS_UNITY_LIFE_CYCLE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Boolean, ConfigColumnNames.SupportsOwnership, Strings.GetString("STR_RC_RS_WF_SUPPORTS_OWNERSHIP"));
        }

        /// <summary>
        /// These five columns are filled per task by GetTaskColumnValue, while the queue columns in
        /// the same row come from GetStandardColumnValue.
        /// </summary>
        private static IEnumerable<QueryColumnImpl> GetTaskListColumns()
        {
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.TaskListName, Strings.GetString("STR_RC_RS_WF_AD_HOC_TASK_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Int, ConfigColumnNames.TaskListNum, Strings.GetString("STR_RC_RS_WF_AD_HOC_TASK_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Boolean, ConfigColumnNames.IsAvailableInOutlook, Strings.GetString("STR_RC_RS_WF_IS_AVAILABLE_IN_OUTLOOK"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Boolean, ConfigColumnNames.IsAvailableForMobile, Strings.GetString("STR_RC_RS_WF_IS_AVAILABLE_FOR_MOBILE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Boolean, ConfigColumnNames.IsPasswordProtected, Strings.GetString("STR_RC_RS_WF_IS_PASSWORD_PROTECTED"));
        }

        /// <summary>
        /// Repeats the standard queue columns except IsInitialQueue, then adds the assignee keyword
        /// and the member name and ID filled per load-balance member.
        /// </summary>
        private static IEnumerable<QueryColumnImpl> GetLoadBalanceColumns()
        {
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.LifecycleName, Strings.GetString("STR_RC_RS_WF_LIFE_CYCLE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Int, ConfigColumnNames.LifecycleNum, Strings.GetString("STR_RC_RS_WF_LIFE_CYCLE_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.QueueName, Strings.GetString("STR_RC_RS_WF_QUEUE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Int, ConfigColumnNames.QueueNum, Strings.GetString("STR_RC_RS_WF_QUEUE_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.LoadBalanceType, Strings.GetString("STR_RC_RS_WF_LOAD_BALANCED_TYPE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.LoadBalanceMemberType, Strings.GetString("STR_RC_RS_WF_LOAD_BALANCED_MEMBER_TYPE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.ContentType, Strings.GetString("STR_RC_RS_WF_CONTENT_TYPE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Boolean, ConfigColumnNames.IsUnityLifeCycle, Strings.GetString("STR_RC_RS_WF_IS_UNITY_LIFE_CYCLE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Boolean, ConfigColumnNames.SupportsOwnership, Strings.GetString("STR_RC_RS_WF_SUPPORTS_OWNERSHIP"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.KeywordForAssignee, Strings.GetString("STR_RC_RS_WF_KEYWORD_FOR_ASSIGNEE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.String, ConfigColumnNames.MemberName, Strings.GetString("STR_RC_RS_WF_MEMBER_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Int, ConfigColumnNames.MemberId, Strings.GetString("STR_RC_RS_WF_MEMBER_ID"));
        }

        #endregion

        #region Data Processing

        /// <summary>
        /// The count is obtained by generating every row and counting it, so it costs as much as a
        /// full run, queue and task lookups included. It follows the same row rules; for instance,
        /// with IncludeTaskList on, a queue with no tasks adds 0 to the count.
        /// </summary>
        protected override long ExecuteQueryCountImpl(
            ISession session,
            ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);


            switch ((ConfigReportType)ConfigurationPropertyBagService.Get<long>(args.Configuration, ConfigPropName.ReportType))
            {
                case ConfigReportType.StandardReporting:
                    return GenerateResults_StandardReporting(session, args).Count();
                case ConfigReportType.LoadBalanceReporting:
                    return GenerateResults_LoadBalanceReporting(session, args).Count();
                default:
                    throw new ArgumentOutOfRangeException("A valid report type must be set.");
            }
        }

        /// <summary>
        /// Execution and preview return the same rows, and no row limit is applied here.
        /// </summary>
        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(
            ISession session,
            ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            return GenerateResults(session, args);
        }

        protected override IEnumerable<IRDDataRow> GeneratePreviewResults(ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            return GenerateResults(session, args);
        }

        /// <summary>
        /// Dispatches on ReportType in the same way as ExecuteQueryCountImpl, so counts and rows
        /// stay consistent.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateResults(ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            switch ((ConfigReportType)ConfigurationPropertyBagService.Get<long>(args.Configuration, ConfigPropName.ReportType))
            {
                case ConfigReportType.StandardReporting:
                    return GenerateResults_StandardReporting(session, args);
                case ConfigReportType.LoadBalanceReporting:
                    return GenerateResults_LoadBalanceReporting(session, args);
                default:
                    throw new ArgumentOutOfRangeException("A valid report type must be set.");
            }
        }

        /// <summary>
        /// Standard rows: one per queue, or one per ad hoc task of each queue when IncludeTaskList
        /// is on.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateResults_StandardReporting(ISession session,
            ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            foreach (var queue in GetParameterQueues(args))
            {

                // The flag is read again for every queue, but it comes from the same
                // configuration, so all queues in a run take the same branch.
                if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, ConfigPropName.IncludeTaskList))
                {

                    // A queue without ad hoc tasks produces no row at all on this branch.
                    foreach (ITaskList task in queue.GetAdHocUserTasks(args.ReportingDataSource))
                    {

                        // The row's column list comes from the base class for these args, so only
                        // the columns actually requested are filled.
                        IRDDataRow row = NewDataRow(session, args);

                        foreach (IRDColumn column in row.Columns)
                        {
                            var columnName = column.Name;

                            // The five task-list names are routed to the task; every other name
                            // goes to the queue, which returns null for any name it does not map.
                            if (columnName == ConfigColumnNames.TaskListNum ||
                                columnName == ConfigColumnNames.TaskListName ||
                                columnName == ConfigColumnNames.IsAvailableInOutlook ||
                                columnName == ConfigColumnNames.IsAvailableForMobile ||
                                columnName == ConfigColumnNames.IsPasswordProtected)
                            {
                                row.TrySetColumnValue(column.Name, GetTaskColumnValue(column.Name, task));
                            }
                            else
                            {
                                row.TrySetColumnValue(column.Name, GetStandardColumnValue(column.Name, queue));
                            }
                        }

                        yield return row;
                    }
                }
                else
                {
                    // Without task lists each queue yields exactly one row.
                    IRDDataRow row = NewDataRow(session, args);
                    foreach (IRDColumn column in row.Columns)
                    {
                        row.TrySetColumnValue(column.Name, GetStandardColumnValue(column.Name, queue));
                    }
                    yield return row;
                }

            }
        }

        /// <summary>
        /// Load-balance rows: one per member of a load-balanced queue, a single member-less row
        /// when it has no members, and a single row for a queue that is not load balanced.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateResults_LoadBalanceReporting(ISession session,
            ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            foreach (var queue in GetParameterQueues(args))
            {
                if (queue.IsLoadBalanced)
                {
                    // generate one row for each load balance member
                    bool hasMembersConfigured = false;
                    // A keyword type ID of 0 means no assignee keyword, so an empty string is used
                    // and no lookup is made. The name is resolved once per queue and shared by all
                    // of that queue's member rows.
                    string keywordForAssignee = queue.LoadBalanceAssignedToKeywordTypeID == 0 ?
                        string.Empty :
                        KeywordType.FromID(args.ReportingDataSource, queue.LoadBalanceAssignedToKeywordTypeID).NameLocalized;
                    // Each member is a key/value pair: Key fills MemberId and Value fills
                    // MemberName. For example, a queue with 3 members yields 3 rows that repeat
                    // the same queue values.
                    foreach (var member in Utilities.GetLoadBalanceMembers(session, queue))
                    {
                        IRDDataRow row = NewDataRow(session, args);

                        foreach (IRDColumn column in row.Columns)
                        {
                            switch (column.Name)
                            {
                                case ConfigColumnNames.KeywordForAssignee:
                                    row.TrySetColumnValue(column.Name, keywordForAssignee);
                                    break;
                                case ConfigColumnNames.MemberId:
                                    row.TrySetColumnValue(column.Name, member.Key);
                                    break;
                                case ConfigColumnNames.MemberName:
                                    row.TrySetColumnValue(column.Name, member.Value);
                                    break;
                                default:
                                    row.TrySetColumnValue(column.Name, GetStandardColumnValue(column.Name, queue));
                                    break;
                            }
                        }

                        // Set before the yield, so the flag is already true once the caller
                        // resumes the iterator after the first member row.
                        hasMembersConfigured = true;
                        yield return row;
                    }

                    // With 0 members, one row still represents the queue: the keyword is filled
                    // and the member columns stay null.
                    if (!hasMembersConfigured)
                    {
                        // generate single row with no load balanced members
                        IRDDataRow row = NewDataRow(session, args);

                        foreach (IRDColumn column in row.Columns)
                        {
                            if (column.Name == ConfigColumnNames.KeywordForAssignee)
                            {
                                row.TrySetColumnValue(column.Name, keywordForAssignee);
                            }
                            else
                            {
                                row.TrySetColumnValue(column.Name, GetStandardColumnValue(column.Name, queue));
                            }
                        }

                        yield return row;
                    }
                }
                else
                {
                    // generate single row for non load balanced queue
                    IRDDataRow row = NewDataRow(session, args);

                    foreach (IRDColumn column in row.Columns)
                    {
                        row.TrySetColumnValue(column.Name, GetStandardColumnValue(column.Name, queue));
                    }

                    yield return row;
                }
            }
        }

        /// <summary>
        /// Gets the desired queues from the parameters.
        /// </summary>
        /// <param name="args">The execute query params.</param>
        /// <returns>An enumeration of desired <see cref="IQueue"/>s.</returns>
        private static IEnumerable<IQueue> GetParameterQueues(ExecuteQueryParams args)
        {
            // Returns queues lazily, so the provider lookups happen on each enumeration; the count
            // and the rows therefore look queues up separately. IDs that resolve to no queue are
            // dropped. Duplicate IDs are kept, so ["3","3"] yields queue 3 twice and doubles its
            // rows.
            Guard.DoNotVerify(args);

            var queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            var bagService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();

            // Runtime mode uses every dynamic parameter whose ID is "statenum", so several such
            // parameters select several queues.
            if (bagService.Get<bool>(args.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                return args.DynamicParameters.Where(p => p.ID == ConfigColumnNames.QueueNum)
                    .Select(p => new { p, q = queueProvider.GetQueue(args.ReportingDataSource, Convert.ToInt64(p.Value)) })
                    .Where(b => b.q != null)
                    .Select(b => b.q);
            }

            // Stored mode uses QueueIDs in list order, converting each string with
            // Convert.ToInt64, which throws for non-numeric text.
            return bagService.GetList<string>(args.Configuration, ConfigPropName.QueueIDs)
                .Select(id => new { id, q = queueProvider.GetQueue(args.ReportingDataSource, Convert.ToInt64(id)) })
                .Where(b => b.q != null)
                .Select(b => b.q);
        }

        /// <summary>
        /// Gets a value for a column of standard reporting.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="queue">The queue.</param>
        /// <returns>The value of the column, if it can be determined; otherwise null.</returns>
        private static object GetStandardColumnValue(
            string columnName,
            IQueue queue)
        {
            // Maps queue-level column names to queue properties. Names it does not know, including
            // the task and member columns, give null, which TrySetColumnValue receives as the
            // column value.
            Guard.DoNotVerify(columnName);
            Guard.DoNotVerify(queue);

            switch (columnName)
            {
                case ConfigColumnNames.LifecycleNum:
                    return queue.LifeCycleID;
                case ConfigColumnNames.LifecycleName:
                    return queue.LifeCycle.NameLocalized;
                case ConfigColumnNames.QueueNum:
                    return queue.ID;
                case ConfigColumnNames.QueueName:
                    return queue.NameLocalized;
                case ConfigColumnNames.LoadBalanceType:
                    // Enum-like settings are written as strings through GetAsString, matching the
                    // String type these columns are declared with.
                    return queue.LoadBalanceType.GetAsString();
                case ConfigColumnNames.ContentType:
                    return queue.WorkItemType.GetAsString();
                case ConfigColumnNames.IsUnityLifeCycle:
                    // True when the life cycle's flags include UseUnityContainer.
                    return queue.LifeCycle.Flags.IsFlagSet(Workflow.DatabaseFlags.LifeCycleFlags.UseUnityContainer);
                case ConfigColumnNames.SupportsOwnership:
                    return queue.SupportsOwnership;
                case ConfigColumnNames.LoadBalanceMemberType:
                    return queue.LoadBalanceMemberType.GetAsString();
                case ConfigColumnNames.IsInitialQueue:
                    // The comparison uses == on the interface type, so it is true only when
                    // InitialQueue returns the same object instance as queue.
                    return queue.LifeCycle.InitialQueue == queue;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets a value for a column of task reporting.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="task">The task.</param>
        /// <returns>The value of the column, if it can be determined; otherwise null.</returns>
        private static object GetTaskColumnValue(
            string columnName,
            ITaskList task)
        {
            // Maps the five task-list column names to task properties; any other name gives null.
            Guard.DoNotVerify(columnName);
            Guard.DoNotVerify(task);

            switch (columnName)
            {
                case ConfigColumnNames.TaskListNum:
                    return task.ID;
                case ConfigColumnNames.TaskListName:
                    return task.NameLocalized;
                case ConfigColumnNames.IsAvailableInOutlook:
                    return task.IsAvailableInOutlook;
                case ConfigColumnNames.IsAvailableForMobile:
                    // IsAvailableForMobile is filled from IsMobileTask, and IsPasswordProtected
                    // from IsPasswordTaskList.
                    return task.IsMobileTask;
                case ConfigColumnNames.IsPasswordProtected:
                    return task.IsPasswordTaskList;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets a value for a column of load balance reporting.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="task">The task.</param>
        /// <returns>The value of the column, if it can be determined; otherwise null.</returns>
        private static object GetLoadBalanceColumnValue(
            string columnName,
            ITaskList task)
        {
            // Maps the same five task-list column names to the same task properties as
            // GetTaskColumnValue, with null for any other name.
            Guard.DoNotVerify(columnName);
            Guard.DoNotVerify(task);

            switch (columnName)
            {
                case ConfigColumnNames.TaskListNum:
                    return task.ID;
                case ConfigColumnNames.TaskListName:
                    return task.NameLocalized;
                case ConfigColumnNames.IsAvailableInOutlook:
                    return task.IsAvailableInOutlook;
                case ConfigColumnNames.IsAvailableForMobile:
                    return task.IsMobileTask;
                case ConfigColumnNames.IsPasswordProtected:
                    return task.IsPasswordTaskList;
                default:
                    return null;
            }
        }

        #endregion

        #region Configuration Import Export

        /// <summary>
        /// Gets the <see cref="ObjectIdentifier" /> for the objects referenced in a QueryEngine's configuration that needs to be
        /// tracked in the mapping table.
        /// </summary>
        /// <param name="dpConfig">The full data provider configuration being saved.</param>
        /// <returns>All object identifiers found in the configuration.</returns>
        IEnumerable<ObjectIdentifier> ISupportConfigurationImportExport.GetIdentifiersFromConfiguration(DataProviderConfiguration dpConfig)
        {
            // Iterator, so nothing runs until enumeration. With stored queues, each ID becomes one
            // identifier for table "lcstate", column STATENUM; with runtime selection none are
            // yielded.
            Guard.DoNotVerify(dpConfig);

            if (!ConfigurationPropertyBagService.Get<bool>(dpConfig.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                foreach (string stateID in ConfigurationPropertyBagService.GetList<string>(dpConfig.Configuration, ConfigPropName.QueueIDs))
                {
                    yield return new ObjectIdentifier("lcstate", (string)lcstate.Columns.STATENUM, stateID);
                }
            }
        }

        /// <summary>
        /// Applies any record modifications to the configuration and returns a boolean indicating if the configuration was updated.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="dpConfig">The full data provider configuration being saved.</param>
        /// <param name="modifiedObjectList">The list of objects that are known to have been imported.</param>
        /// <param name="config">If changes are needed this is the updated configuration.</param>
        /// <returns><c>True</c> if the configuration was updated and needs to be re-saved; otherwise <c>false</c>.</returns>
        bool ISupportConfigurationImportExport.GetUpdatedConfiguration(ISession session,
            DataProviderConfigurationEx dpConfig,
            List<ObjectModifier> modifiedObjectList,
            out DataProviderConfigurationEx config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);

            var changesWereMade = false;
            // Works on a fresh bag filled by CopyTo and returns it in a new configuration object
            // instead of writing into dpConfig.Configuration.
            var configurationPropertyBag = this.ConfigurationPropertyBagProvider.CreateConfigurationPropertyBag();
            dpConfig.Configuration.CopyTo(configurationPropertyBag);

            // The set collapses duplicate stored IDs, so each old ID can be remapped at most once.
            var queueIDs = new HashSet<string>();
            // With runtime selection on the set stays empty, so the QueueIDs written below is an
            // empty list and the method returns false.
            if (!ConfigurationPropertyBagService.Get<bool>(configurationPropertyBag, ConfigPropName.SelectLcItemsAtRuntime))
            {
                queueIDs.AddRange(ConfigurationPropertyBagService.GetList<string>(configurationPropertyBag, ConfigPropName.QueueIDs));
            }

            var updatedQueueIDs = new List<string>();
            foreach (var modifiedObject in modifiedObjectList)
            {
                // Only modifiers for lcstate.STATENUM matter; modifiers for other tables or
                // columns are skipped.
                if (modifiedObject.TableName == "lcstate" && modifiedObject.ColumnName == (string)lcstate.Columns.STATENUM)
                {
                    // Remove succeeds only for an ID this configuration stores, so imports of
                    // unrelated queues do not count as changes.
                    if (queueIDs.Remove(modifiedObject.ColumnValue))
                    {
                        updatedQueueIDs.Add(modifiedObject.UpdatedColumnValue);
                        changesWereMade = true;
                    }
                }
            }

            // Remapped IDs come first, followed by the untouched ones. For example, stored
            // ["4","7"] with modifier 7→70 becomes ["70","4"] and returns true.
            updatedQueueIDs.AddRange(queueIDs);
            ConfigurationPropertyBagService.SetList(configurationPropertyBag, ConfigPropName.QueueIDs, updatedQueueIDs);
            // config is always assigned, even when nothing changed; only the return value tells
            // whether it differs.
            config = new DataProviderConfigurationEx(
                dpConfig.ReportingDataSource,
                dpConfig.DataProvider,
                configurationPropertyBag,
                dpConfig.DisplayColumns,
                dpConfig.InputColumns);
            // The caller uses this flag to decide whether to re-save. It is true whenever a
            // stage id stored here was in the modified list.
            return changesWereMade;
        }

        /// <summary>
        /// Returns the updated broken column ID if possible and modifies the display name if needed.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="dpConfig">The full data provider configuration being saved.</param>
        /// <param name="modifiedObjectList">The list of objects that are known to have been imported.</param>
        /// <param name="columnID">The current column ID.</param>
        /// <returns>The updated column ID if it can be determined.</returns>
        string ISupportConfigurationImportExport.GetUpdatedColumnID(ISession session,
            DataProviderConfigurationEx dpConfig,
            List<ObjectModifier> modifiedObjectList,
            string columnID)
        {
            // Column IDs here are fixed names that do not depend on imported objects, so the ID is
            // returned unchanged.
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            Guard.DoNotVerify(columnID);

            return columnID;
        }

        /// <summary>
        /// Returns the updated broken column ID and internal name if possible.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="dpConfig">The full data provider configuration being saved.</param>
        /// <param name="modifiedObjectList">The list of objects that are known to have been imported.</param>
        /// <param name="columnID">The current column ID.</param>
        /// <param name="displayName">The current display name.</param>
        /// <returns>The updated column ID if it can be determined.</returns>
        Tuple<string, string> ISupportConfigurationImportExport.GetUpdatedColumnIDAndDisplayName(ISession session,
            DataProviderConfigurationEx dpConfig,
            List<ObjectModifier> modifiedObjectList,
            string columnID,
            string displayName)
        {
            // Returns null for every input and never proposes a new ID or display name.
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            Guard.DoNotVerify(columnID);
            Guard.DoNotVerify(displayName);

            return null;
        }

        #endregion
    }
}
