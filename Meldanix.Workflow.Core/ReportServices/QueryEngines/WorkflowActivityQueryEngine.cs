/*
 * Runs report queries over workflow logs in memory: transition rows come from wflog, ad hoc task
 * rows from wftransactionlog, and a combined join of both is used when both ReportType bits are
 * set. Configuration hooks set defaults, filter and copy the "queue:task" ID list, enable task
 * logging on save, and remap stored IDs when ISupportConfigurationImportExport supplies modified
 * objects. Schema methods expose input and display columns that depend on ReportType and
 * FilterByTimeRanges. At run time ExecuteQuery gathers the date ranges and queue/task IDs, runs a
 * QueryImpls query, and GenerateResults turns each record into a row through the two column-value
 * switches. The count path reuses ExecuteQuery in count mode and reads one SQL count.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Core.ReportServices.QueryEngines.Implementations;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.ReportServices.QueryEngines
{
    /// <summary>
    /// ReportType is a long holding ActivityReportType bits: 1 selects transition reporting, 2
    /// selects ad hoc task reporting, and 3 selects the combined join. Most methods branch on these
    /// bits. Configuration keys live in ConfigPropName and column or parameter IDs live in
    /// ConfigColumnNames, both nested at the bottom of this class.
    /// </summary>
    public class WorkflowActivityQueryEngine : InMemoryQueryEngine, ISupportConfigurationImportExport
    {

        #region Constructors and Initialization

        /// <summary>
        /// The identifier handed to the base constructor together with the BAM catalog. Because it
        /// is static readonly, every instance reports the same engine ID.
        /// </summary>
        public static readonly Guid QUERY_ENGINE_ID = new Guid("A46BDCAC-9D54-4656-9D43-3E7D7885091E");

        /// <summary>
        /// Resolved once in the constructor and used by GenerateResults to look up the source and
        /// target queue for each row. CopyConfiguration and GetParameterQueuexTaskIDs resolve their
        /// own IQueueProvider from ServiceProvider on each call instead.
        /// </summary>
        private readonly IQueueProvider _queueProvider;

        public WorkflowActivityQueryEngine() : base(QueryEngineCatalog.BAMCatalog, QUERY_ENGINE_ID)
        {
            // Resolved at construction, so an IQueueProvider has to be obtainable when the engine
            // is created, not only when a query runs.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        public override string Name
        {
            // Looked up through Strings.GetString on every read rather than being stored in a
            // field.
            get { return Strings.GetString("STR_RC_RS_WORKFLOW_ACTIVITY"); }
        }

        public override string HelpText
        {
            get { return Strings.GetString("STR_RC_RS_WORKFLOW_ACTIVITY_HELPTEXT"); }
        }

        /// <summary>
        /// Licensing is checked per data source. A licensed source gives true with a null message.
        /// Otherwise the result is false with a localized message that embeds the data source name.
        /// </summary>
        public override bool IsLicensed(string dataSource, out string message)
        {
            Guard.DoNotVerify(dataSource);

            var licensed = WorkflowServerUtils.IsWorkflowLicensed(dataSource);

            if (licensed)
            {
                message = null;
                return true;
            }
            else
            {
                message = Strings.GetString("STR_RC_RS_WORKFLOW_NOT_LICENSED_ON_DATASOURCE", dataSource);
                return false;
            }
        }

        /// <summary>
        /// Neither the session nor the data source affects the result. The requested access is
        /// tested against every bit except Execute. When FlagUtility reports that mask as set, the
        /// method returns false. Otherwise it returns true. The message is null in both cases.
        /// </summary>
        public override bool CheckUserAccess(Meldanix.ISession session, string dataSource, QueryEngineUserAccess access, out string message)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dataSource);

            message = null;

            // user can always read and execute
            if (FlagUtility.IsFlagSet(access, ~QueryEngineUserAccess.Execute))
            {
                return false;
            }

            return true; // no further checks needed...
        }

        /// <summary>
        /// Returns AvoidCaching for every session and configuration, so this engine never asks its
        /// caller to cache results.
        /// </summary>
        public override DataProviderCachingOption GetCachingOption(Meldanix.ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            // avoid caching by default
            return DataProviderCachingOption.AvoidCaching;
        }
        #endregion

        #region Get Domain Value

        /// <summary>
        /// Domain values are produced only when the first dynamic parameter has ID "lcnum" and its
        /// value parses as Int64. In that case the queue column ("statenum") gets that lifecycle's
        /// queues and the task-list column ("tasklistnum") gets its ad hoc task lists. For example,
        /// lcnum "12" with column "statenum" returns the queues of lifecycle 12. Every other
        /// combination returns an empty sequence.
        /// </summary>
        public override IEnumerable<LabeledValue> GetColumnDomainValues(Meldanix.ISession session, GetColumnParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            // Only the first dynamic parameter is inspected, so an lcnum parameter that appears
            // later in the list is ignored.
            var input = args.DynamicParameters.FirstOrDefault();
            Int64 lcnum;
            // Convert.ToString turns a null value into an empty string. TryParse then fails, so a
            // null lcnum also ends in the empty result.
            if (input != null && input.ID == "lcnum" && Int64.TryParse(Convert.ToString(input.Value), out lcnum))
            {
                if (args.ColumnID == ConfigColumnNames.QueueNum)
                {
                    return Utilities.CreateQueueValuesDomainForLifeCycle(session, lcnum);
                }
                else if (args.ColumnID == ConfigColumnNames.TaskListNum)
                {
                    return Utilities.CreateAdHocTasksValuesDomainForLifeCycle(session, lcnum);
                }
            }

            return Enumerable.Empty<LabeledValue>();
        }
        #endregion

        #region Schema Modification

        /// <summary>
        /// Run-time inputs. With SelectLcItemsAtRuntime on, a lifecycle input comes first, then
        /// either an ad hoc task input or a queue input. The date inputs from the private overload
        /// follow, marked required. The ad hoc bit is tested on its own, so a combined ReportType
        /// of 3 gets the task input rather than the queue input.
        /// </summary>
        public override IEnumerable<InputDefinition> GetInputDefinitions(Meldanix.ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            var returnVal = new List<InputDefinition>();

            if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                returnVal.Add(Utilities.CreateLifeCycleInputDefinition(session));
                if (FlagUtility.IsFlagSet(
                    ConfigurationPropertyBagService.Get<long>(config.Configuration, ConfigPropName.ReportType),
                    ActivityReportType.AdHocTaskReporting))
                {
                    returnVal.Add(Utilities.CreateAdhocTaskInputDefinition(session));
                }
                else
                {
                    returnVal.Add(Utilities.CreateQueueInputDefinition(session));
                }
            }

            // These date inputs are required here. The configuration-time variant asks for the
            // same ones as optional.
            returnVal.AddRange(GetInputDefinitions(session, config.Configuration, true));

            return returnVal;
        }

        /// <summary>
        /// Returns the same date inputs as the run-time path, but with InputRequired false and
        /// without lifecycle, queue or task selectors.
        /// </summary>
        public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(Meldanix.ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            return GetInputDefinitions(session, config.Configuration, false);
        }

        /// <summary>
        /// Date inputs are derived from ReportType. Any value with the transition bit uses
        /// FilterByTimeRanges to add DateRange (entry time), ExitDateRange, or both. Only a value
        /// with the ad hoc bit and no transition bit gets a single DateRange captioned as log date.
        /// A ReportType of 0 yields no inputs. ExecuteQuery finds its parameters by these same IDs
        /// using First, so the IDs here must stay in line with ConfigPropName.
        /// </summary>
        private IEnumerable<InputDefinition> GetInputDefinitions(Meldanix.ISession session, IConfigurationPropertyBag config, bool requireInput)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            var returnVal = new List<InputDefinition>();

            if (FlagUtility.IsFlagSet(
                ConfigurationPropertyBagService.Get<long>(config, ConfigPropName.ReportType),
                ActivityReportType.TransitionReporting))
            {
                // The stored long is cast straight to the enum. A value outside 0 to 2 matches
                // neither test below, so no date inputs are added for it.
                var filterByTime = (FilterByTimeRanges)ConfigurationPropertyBagService.Get<long>(config, ConfigPropName.FilterByTimeRanges);
                if (filterByTime == FilterByTimeRanges.EntryTimeOnly || filterByTime == FilterByTimeRanges.EntryAndExitTime)
                {
                    returnVal.Add(new InputDefinition(ConfigPropName.DateRange, InputDataType.RelativeDateRange)
                    {
                        Caption = Strings.GetString("STR_RC_RS_WF_ENTRY_DATE"),
                        HelpText = Strings.GetString("STR_RC_RS_WF_ENTRY_DATE_HELPTEXT"),
                        AllowSelectibleLogicalOperator = false,
                        AllowMultipleInstanceBinaryOp = false,
                        EnableMultipleInstances = false,
                        InputRequired = requireInput
                    });
                }
                if (filterByTime == FilterByTimeRanges.ExitTimeOnly || filterByTime == FilterByTimeRanges.EntryAndExitTime)
                {
                    returnVal.Add(new InputDefinition(ConfigPropName.ExitDateRange, InputDataType.RelativeDateRange)
                    {
                        Caption = Strings.GetString("STR_RC_RS_WF_EXIT_DATE"),
                        HelpText = Strings.GetString("STR_RC_RS_WF_EXIT_DATE_HELPTEXT"),
                        AllowSelectibleLogicalOperator = false,
                        AllowMultipleInstanceBinaryOp = false,
                        EnableMultipleInstances = false,
                        InputRequired = requireInput
                    });
                }
            }
            else if (FlagUtility.IsFlagSet(
                ConfigurationPropertyBagService.Get<long>(config, ConfigPropName.ReportType),
                ActivityReportType.AdHocTaskReporting))
            {
                // Reached only without the transition bit. A combined report therefore takes entry
                // and exit inputs, and relates log dates to transitions inside the join instead.
                returnVal.Add(new InputDefinition(ConfigPropName.DateRange, InputDataType.RelativeDateRange)
                {
                    Caption = Strings.GetString("STR_RC_RS_WF_LOG_DATE"),
                    HelpText = Strings.GetString("STR_RC_RS_WF_LOG_DATE_HELPTEXT"),
                    AllowSelectibleLogicalOperator = false,
                    AllowMultipleInstanceBinaryOp = false,
                    EnableMultipleInstances = false,
                    InputRequired = requireInput
                });
            }

            return returnVal;
        }

        /// <summary>
        /// New configurations start with ReportType 0, which has no report bits. AllDisplayColumns
        /// throws for that value, so a type has to be chosen before display columns are requested.
        /// The other defaults are: business calendar ignored, log execution enabled, seconds as the
        /// time unit, and queues chosen statically rather than at run time.
        /// </summary>
        public override void OnInitNewConfiguration(Meldanix.ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            // default the "RespectBusinessCalendar" flag to false
            ConfigurationPropertyBagService.Set(config.Configuration, ConfigPropName.RespectBusinessCalendar, false);
            ConfigurationPropertyBagService.Set(config.Configuration, ConfigPropName.ReportType, 0);
            ConfigurationPropertyBagService.Set(config.Configuration, ConfigPropName.EnableLogExecution, true);
            // Stored as a long because every reader fetches it with Get<long> and casts it to
            // TimeInQueueUOM.
            ConfigurationPropertyBagService.Set(config.Configuration, ConfigPropName.TimeInQueueUOM, (long)TimeInQueueUOM.Seconds);
            ConfigurationPropertyBagService.Set(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime, false);
        }

        /// <summary>
        /// Copies every setting first, then keeps only the QueueIDs entries whose queue still
        /// resolves in this session. For ad hoc reports an entry also needs a second ID that names
        /// one of that queue's ad hoc tasks. With ad hoc reporting, "5:9" survives only if queue 5
        /// exists and its ad hoc tasks contain 9, and a bare "5" is dropped. For transition
        /// reports, "5" survives whenever queue 5 exists.
        /// </summary>
        public override void CopyConfiguration(Meldanix.ISession session, DataProviderConfiguration oldConfig, DataProviderConfiguration newConfig)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(oldConfig);
            Guard.DoNotVerify(newConfig);

            oldConfig.Configuration.CopyTo(newConfig.Configuration);

            var validValues = new List<string>();
            if (newConfig.Configuration.ContainsKey(ConfigPropName.QueueIDs))
            {
                var isAdhoc = FlagUtility.IsFlagSet(
                    ConfigurationPropertyBagService.Get<long>(newConfig.Configuration, ConfigPropName.ReportType),
                    ActivityReportType.AdHocTaskReporting);

                // The session is converted once so that the queue and task lookups in the loop can
                // use it.
                var conSession = Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core.CoreAbsSession.SafelyCastToSession(session);

                foreach (var queueID in ConfigurationPropertyBagService.GetList<string>(newConfig.Configuration, ConfigPropName.QueueIDs))
                {
                    // Every colon-separated part is converted with Convert.ToInt64. A non-numeric
                    // or empty part throws and stops the copy partway, after the full copy has
                    // already been written to newConfig.
                    var ids = queueID.Split(':').Select(str => Convert.ToInt64(str)).ToArray();
                    var queue = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(conSession, ids[0]);
                    var hasQueue = queue != null;
                    // For transition reports the left operand is true, so the task lookup is
                    // skipped and only the queue's existence matters.
                    var doesQueueContainSubTask = !isAdhoc || (hasQueue && ids.Length > 1 && queue.GetAdHocUserTasks(conSession).Find(ids[1]) != null);
                    if (hasQueue && doesQueueContainSubTask)
                    {
                        validValues.Add(queueID);
                    }
                }
                // The filtered list replaces the copied one. When the key was absent, nothing is
                // written and QueueIDs stays missing.
                ConfigurationPropertyBagService.SetList<string>(newConfig.Configuration, ConfigPropName.QueueIDs, validValues);
            }
        }

        /// <summary>
        /// Runs before a save, and only for static selections that have the ad hoc bit, including
        /// combined reports. It parses the "queue:task" entries and enables log execution on each
        /// referenced task list that is not already logging, when EnableLogExecution is set. It
        /// then rewrites TaskName as "taskListID:name" entries. Transition-only configurations and
        /// run-time selections return without changes.
        /// </summary>
        public override void OnSavingConfiguration(Meldanix.ISession session, DataProviderConfigurationEx config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                return;
            }

            if (FlagUtility.IsFlagSet(
                ConfigurationPropertyBagService.Get<long>(config.Configuration, ConfigPropName.ReportType),
                ActivityReportType.AdHocTaskReporting))
            {
                var queueIDs = ConfigurationPropertyBagService.GetList<string>(config.Configuration, ConfigPropName.QueueIDs);
                if (queueIDs == null || !queueIDs.Any())
                {
                    return; // nothing to update
                }

                var taskIDNameKVP = new Dictionary<long, string>();

                // A missing key counts as false, so logging is switched on only when the key
                // exists and holds true.
                var config2EnableExecution = config.Configuration.ContainsKey(ConfigPropName.EnableLogExecution) && ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.EnableLogExecution);

                Dictionary<long, List<long>> tasksXQueues = null;
                List<long> queueIDList = null;
                // ParseQueueXTaskIDs throws on any entry that is not exactly two colon-separated
                // numbers, so a malformed list aborts the save here. The keys of tasksXQueues are
                // task-list IDs.
                ParseQueueXTaskIDs(queueIDs, out queueIDList, out tasksXQueues);

                var taskListProvider = ServiceProvider.GetRequiredService<ITaskListProvider>();
                var configurationService = ServiceProvider.GetRequiredService<IConfigurationService>();
                foreach (var taskListID in tasksXQueues.Keys)
                {
                    var taskList = taskListProvider.GetTaskList(config.ReportingDataSource, taskListID);
                    // Logging is only ever switched on here, never off. A task list that already
                    // logs is left as it is.
                    if (!taskList.LogExecution && config2EnableExecution)
                    {
                        configurationService.EnableTaskListLogExecution(config.ReportingDataSource, taskList.ID);
                    }
                    if (!taskIDNameKVP.ContainsKey(taskList.ID))
                    {
                        taskIDNameKVP.Add(taskList.ID, taskList.Name);
                    }
                }

                // Example: task list 9 named Review is stored as "9:Review". TryMapAdHocTasks
                // later rejoins everything after the first colon, so names that contain colons
                // survive the round trip.
                ConfigurationPropertyBagService.SetList(config.Configuration, ConfigPropName.TaskName, taskIDNameKVP.Select(kvp => kvp.Key + ":" + kvp.Value));
            }
        }

        /// <summary>
        /// Handles two commands. "CheckUserAccess" on ad hoc reports returns the users without
        /// access to the configured tasks. For other report types it breaks out of the switch and
        /// falls through to the queue-access check at the end. "GetQueueList" returns the lifecycle
        /// configuration under "Lifecycles". Any other command throws ArgumentException.
        /// </summary>
        public override void HandleConfigurationCommand(Meldanix.ISession session, Element commandData, DataProviderConfiguration config, out Element response)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(commandData);
            Guard.DoNotVerify(config);

            var queueIDs = Enumerable.Empty<string>();
            // With run-time selection, queueIDs stays empty, so every check below runs over no
            // configured items.
            if (!ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                queueIDs = ConfigurationPropertyBagService.GetList<string>(config.Configuration, ConfigPropName.QueueIDs);
            }

            response = new Element();
            switch (Convert.ToString(commandData["Command"]))
            {
                case "CheckUserAccess":
                    if (FlagUtility.IsFlagSet(
                        ConfigurationPropertyBagService.Get<long>(config.Configuration, ConfigPropName.ReportType),
                        ActivityReportType.AdHocTaskReporting))
                    {
                        response["errors"] = Utilities.GetConfiguredUserWithNoAccessToTasks(commandData, Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core.CoreAbsSession.SafelyCastToSession(session), queueIDs);
                        return;
                    }
                    break;
                case "GetQueueList":
                    response["Lifecycles"] = Utilities.GetTaskListConfigruation(session, queueIDs, false);
                    return;
                default:
                    throw new ArgumentException(string.Format("Unknown configuration command: {0}", commandData["Command"]));
            }

            // Keeps only the queue part of each "queue[:task]" entry and removes duplicates. For
            // example, "5:9", "5:10" and "7" become "5" and "7".
            var queueID = queueIDs.Select(id => id.Split(':').FirstOrDefault()).Distinct();

            response["errors"] = Utilities.GetConfiguredUserWithNoAccessToQueues(commandData, Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core.CoreAbsSession.SafelyCastToSession(session), queueID);
        }

        /// <summary>
        /// Display mode searches the ReportType-dependent display columns. Input mode searches the
        /// configuration-time date inputs and wraps a match in a QueryColumnImpl whose report type
        /// code comes from the input's data type. The lifecycle, queue and task run-time inputs are
        /// not in that search. Any other mode leaves column null. The return value is simply
        /// whether a column was found.
        /// </summary>
        public override bool TryGetColumn(
            Meldanix.ISession session,
            GetColumnParams args,
            out QueryColumn column)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            column = null;

            switch (args.ColumnMode)
            {
                case DataProviderColumnMode.Display:
                    column = AllDisplayColumns(args.Configuration).FirstOrDefault(col => col.ColumnID == args.ColumnID);
                    break;

                case DataProviderColumnMode.Input:
                    // Uses the optional (requireInput false) definitions. Only the ID and data
                    // type of the match are used.
                    var id = GetInputDefinitions(session, args.Configuration, false).FirstOrDefault(def => def.ID == args.ColumnID);
                    if (id != null)
                    {
                        column = new QueryColumnImpl(ReportDataTypeCodeService.GetReportDataTypeCode(id.DataType), args.ColumnID, args.ColumnID, id);
                    }
                    break;
            }

            return column != null;
        }

        public override IEnumerable<QueryColumn> GetAllDisplayColumns(Meldanix.ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);

            return AllDisplayColumns(config.Configuration);
        }

        /// <summary>
        /// Both bits are tested first because each bit is also set in the combined value.
        /// ReportType 3 gets the combined set, 2 the ad hoc set, and 1 the transition set. A value
        /// with neither bit, including the default 0, throws ArgumentOutOfRangeException.
        /// </summary>
        private IEnumerable<QueryColumn> AllDisplayColumns(IConfigurationPropertyBag props)
        {
            Guard.DoNotVerify(props);

            var reportType = ConfigurationPropertyBagService.Get<long>(props, ConfigPropName.ReportType);
            if (FlagUtility.IsFlagSet(reportType, ActivityReportType.AdHocTaskReporting) && FlagUtility.IsFlagSet(reportType, ActivityReportType.TransitionReporting))
            {
                return GetTransitionWithAdHocColumns();
            }
            else if (FlagUtility.IsFlagSet(reportType, ActivityReportType.AdHocTaskReporting))
            {
                return GetAdHocColumns();
            }
            else if (FlagUtility.IsFlagSet(reportType, ActivityReportType.TransitionReporting))
            {
                return GetTransitionColumns();
            }
            else
            {
                throw new ArgumentOutOfRangeException("A valid report type must be set.");
            }
        }

        /// <summary>
        /// With adHocOnly true (pure ad hoc reports), the lifecycle, queue and content columns come
        /// first, giving nine columns. With false, only the four task-specific columns are yielded,
        /// because the transition set already supplies lifecycle, queue and content.
        /// </summary>
        private static IEnumerable<QueryColumnImpl> GetAdHocColumns(bool adHocOnly = true)
        {
            if (adHocOnly)
            {
                yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.LifecycleName, Strings.GetString("STR_RC_RS_WF_LIFE_CYCLE_NAME"));
                yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.LifecycleNum, Strings.GetString("STR_RC_RS_WF_LIFE_CYCLE_ID"));
                yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.QueueName, Strings.GetString("STR_RC_RS_WF_QUEUE_NAME"));
                yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.QueueNum, Strings.GetString("STR_RC_RS_WF_QUEUE_ID"));
                yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.ContentID, Strings.GetString("STR_RC_RS_WF_CONTENT_ID"));
            }
            yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.ObjectName, Strings.GetString("STR_RC_RS_WF_AD_HOC_TASK"));
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ConfigColumnNames.LogDate, Strings.GetString("STR_RC_RS_WF_LOG_DATE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.UserName, Strings.GetString("STR_RC_RS_WF_USER_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.UserNum, Strings.GetString("STR_RC_RS_WF_USER_ID"));
        }

        private static IEnumerable<QueryColumnImpl> GetTransitionColumns()
        {
            yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.LifecycleName, Strings.GetString("STR_RC_RS_WF_LIFE_CYCLE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.LifecycleNum, Strings.GetString("STR_RC_RS_WF_LIFE_CYCLE_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.QueueName, Strings.GetString("STR_RC_RS_WF_QUEUE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.QueueNum, Strings.GetString("STR_RC_RS_WF_QUEUE_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.ContentID, Strings.GetString("STR_RC_RS_WF_CONTENT_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.ContentType, Strings.GetString("STR_RC_RS_WF_CONTENT_TYPE"));
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ConfigColumnNames.EntryTime, Strings.GetString("STR_RC_RS_WF_ENTRY_TIME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.EntryUserName, Strings.GetString("STR_RC_RS_WF_ENTRY_USER_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.EntryUserNum, Strings.GetString("STR_RC_RS_WF_ENTRY_USER_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.DateTime, ConfigColumnNames.ExitTime, Strings.GetString("STR_RC_RS_WF_EXIT_TIME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.ExitUserName, Strings.GetString("STR_RC_RS_WF_EXIT_USER_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.ExitUserNum, Strings.GetString("STR_RC_RS_WF_EXIT_USER_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.ToQueueName, Strings.GetString("STR_RC_RS_WF_TO_QUEUE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.ToQueueNum, Strings.GetString("STR_RC_RS_WF_TO_QUEUE_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Text, ConfigColumnNames.ToLifecycleName, Strings.GetString("STR_RC_RS_WF_TO_LIFE_CYCLE_NAME"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Integer, ConfigColumnNames.ToLifecycleNum, Strings.GetString("STR_RC_RS_WF_TO_LIFE_CYCLE_ID"));
            yield return new QueryColumnImpl(ReportDataTypeCode.Double, ConfigColumnNames.TimeInQueue, Strings.GetString("STR_RC_RS_WF_TIME_IN_QUEUE"));
        }

        /// <summary>
        /// Materialized into a list: 17 transition columns plus 4 task columns makes 21, with no
        /// column ID repeated.
        /// </summary>
        private static IEnumerable<QueryColumnImpl> GetTransitionWithAdHocColumns()
        {
            var returnVal = new List<QueryColumnImpl>();
            returnVal.AddRange(GetTransitionColumns());
            returnVal.AddRange(GetAdHocColumns(false));
            return returnVal;
        }
        #endregion

        /// <summary>
        /// Runs ExecuteQuery in count mode and reads the SQL count from its record. A null result
        /// from ExecuteQuery (a required date value missing, or no queue IDs) gives 0.
        /// </summary>
        protected override long ExecuteQueryCountImpl(
            Meldanix.ISession session,
            ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            Dictionary<long, List<long>> taskXQueue;
            var results = ExecuteQuery(session, args, out taskXQueue, true);

            if (results == null)
            {
                return 0;
            }

            // A count query returns a single aggregate record, so only the first record is read.
            var result = results.First();

            // these are from different source tables, so we have to be aware of which one we query
            var reportType = ConfigurationPropertyBagService.Get<long>(args.Configuration, ConfigPropName.ReportType);
            // The transition bit is tested first, so ReportType 3 reads the wflog count. That
            // matches the combined count query, which counts wflog.ITEMNUM.
            if (WorkflowUtils.IsFlagSet(reportType, ActivityReportType.TransitionReporting))
            {
                return result.GetSqlCount(wflog.Columns.ITEMNUM).Value;
            }
            else if (WorkflowUtils.IsFlagSet(reportType, ActivityReportType.AdHocTaskReporting))
            {
                return result.GetSqlCount(wftransactionlog.Columns.ITEMNUM).Value;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Execution and preview both delegate to GenerateResults with the same arguments. At this
        /// level they produce the same rows.
        /// </summary>
        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(
            Meldanix.ISession session,
            ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            return GenerateResults(session, args);
        }

        protected override IEnumerable<IRDDataRow> GeneratePreviewResults(
            Meldanix.ISession session,
            ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            return GenerateResults(session, args);
        }

        /// <summary>
        /// Maps one ad hoc log record and its queue to a cell value. Lifecycle and queue values
        /// come from the queue object, and the rest come from the log. The user name is resolved
        /// through the cached user info for the data source and is null when the user is not found.
        /// Any column name not listed also yields null.
        /// </summary>
        private static object GetAdHocTaskColumnValue(string dataSourceName, string columnName, wftransactionlog log, IQueue queue)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(columnName);
            Guard.DoNotVerify(log);
            Guard.DoNotVerify(queue);

            switch (columnName)
            {
                case ConfigColumnNames.LifecycleNum:
                    return queue.LifeCycle.ID;
                case ConfigColumnNames.LifecycleName:
                    return queue.LifeCycle.NameLocalized;
                case ConfigColumnNames.LogDate:
                    return log.logdate;
                case ConfigColumnNames.ObjectName:
                    return log.objectname;
                case ConfigColumnNames.ContentID:
                    return log.itemnum;
                case ConfigColumnNames.QueueNum:
                    return queue.ID;
                case ConfigColumnNames.QueueName:
                    return queue.NameLocalized;
                case ConfigColumnNames.UserNum:
                    return log.usernum;
                case ConfigColumnNames.UserName:
                    var user = CachedUserInfoProvider.GetCachedUserInfo(dataSourceName).Find(log.usernum);
                    if (user != null)
                    {
                        return user.DisplayName;
                    }
                    break;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Maps one transition record to a cell value. For the To* columns the caller passes the
        /// target queue instead of the source queue, so those cases return the same queue
        /// properties as their plain counterparts, taken from whichever queue was supplied.
        /// TimeInQueue is computed rather than read from the log.
        /// </summary>
        private static object GetTransitionColumnValue(string columnName, wflog log, IQueue queue, Meldanix.ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(columnName);
            Guard.DoNotVerify(log);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            switch (columnName)
            {
                case ConfigColumnNames.LifecycleNum:
                    return queue.LifeCycleID; // since it was exited from we're assuming that it is part of the lifecycle
                case ConfigColumnNames.LifecycleName:
                    return queue.LifeCycle.NameLocalized;
                case ConfigColumnNames.QueueNum:
                    return queue.ID;
                case ConfigColumnNames.QueueName:
                    return queue.NameLocalized;
                case ConfigColumnNames.ContentID:
                    return log.itemnum;
                case ConfigColumnNames.ContentType:
                    // The stored content-type number is cast to WorkItemType and rendered as text
                    // through Utilities.GetAsString.
                    return Utilities.GetAsString((WorkItemType)log.wfcontenttype);
                case ConfigColumnNames.EntryTime:
                    return log.entrytime;
                case ConfigColumnNames.EntryUserNum:
                    return log.usernum;
                case ConfigColumnNames.EntryUserName:
                    // Entry user values come from the log's usernum. An unknown user falls out of
                    // the switch and yields null.
                    var user = CachedUserInfoProvider.GetCachedUserInfo(args.ReportingDataSource).Find(log.usernum);
                    if (user != null)
                    {
                        return user.DisplayName;
                    }
                    break;
                case ConfigColumnNames.TimeInQueue:
                    // Passes both log times. CalculateTimeInQueue substitutes the data source's
                    // current time when the exit time is unset.
                    return CalculateTimeInQueue(session, queue, log.entrytime, log.exittime, args.Configuration);
                case ConfigColumnNames.ExitTime:
                    // An exit time that IsBelviZaNull reports as unset is shown as an empty (null)
                    // cell instead of the stored value.
                    if (BelviZaEmptyTime.IsBelviZaNull(log.exittime))
                    {
                        return null;
                    }
                    return log.exittime;
                case ConfigColumnNames.ExitUserNum:
                    // Zero is treated as no exit user. The number cell becomes null here, while
                    // the name case below returns an empty string for the same input.
                    if (log.exitusernum == 0)
                    {
                        return null;
                    }
                    return log.exitusernum;
                case ConfigColumnNames.ExitUserName:
                    if (log.exitusernum == 0)
                    {
                        return String.Empty;
                    }
                    var user2 = CachedUserInfoProvider.GetCachedUserInfo(args.ReportingDataSource).Find(log.exitusernum);
                    if (user2 != null)
                    {
                        return user2.DisplayName;
                    }
                    break;
                case ConfigColumnNames.ToQueueNum:
                    return queue.ID;
                case ConfigColumnNames.ToQueueName:
                    return queue.NameLocalized;
                case ConfigColumnNames.ToLifecycleNum:
                    return queue.LifeCycleID;
                case ConfigColumnNames.ToLifecycleName:
                    return queue.LifeCycle.NameLocalized;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Builds the "queue[:task]" list that ExecuteQuery filters on. Static selections read
        /// QueueIDs from the configuration. Run-time transition selections take every "statenum"
        /// dynamic parameter as a bare queue ID. Run-time ad hoc selections take the "tasklistnum"
        /// parameters and walk every queue's ad hoc tasks, emitting "queue:task" for each match.
        /// For example, task list 9 attached to queues 5 and 7 gives "5:9" and "7:9".
        /// </summary>
        private static List<string> GetParameterQueuexTaskIDs(Meldanix.ISession session, ExecuteQueryParams args, long reportType)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);
            Guard.DoNotVerify(reportType);
            var service = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
            var queuexTaskIDs = new List<string>();
            if (!service.Get<bool>(args.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                queuexTaskIDs = service.GetList<string>(args.Configuration, ConfigPropName.QueueIDs).ToList();
            }
            else if (!FlagUtility.IsFlagSet(reportType, ActivityReportType.AdHocTaskReporting))
            {
                queuexTaskIDs.AddRange(args.DynamicParameters.Where(p => p.ID == ConfigColumnNames.QueueNum).Select(
                    p => Convert.ToString(p.Value)));
            }
            else
            {
                // The HashSet removes duplicate task-list IDs and gives constant-time lookups in
                // the nested loop. An empty set skips loading every queue.
                var taskListIDs = new HashSet<long>(args.DynamicParameters.Where(p => p.ID == ConfigColumnNames.TaskListNum).Select(p => Convert.ToInt64(p.Value)));
                if (taskListIDs.Any())
                {
                    var queues = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueues(session);
                    foreach (var queue in queues)
                    {
                        var tasklists = queue.GetAdHocUserTasks(session.DataSourceName);
                        foreach (var tasklist in tasklists)
                        {
                            if (taskListIDs.Contains(tasklist.ID))
                            {
                                queuexTaskIDs.Add(string.Format("{0}:{1}", queue.ID, tasklist.ID));
                            }
                        }
                    }
                }
            }

            return queuexTaskIDs;
        }

        /// <summary>
        /// Parses "queue:task" strings into two results: the distinct queue IDs in first-seen
        /// order, and a map from task-list ID to its distinct queue IDs. An entry that does not
        /// split into exactly two parts throws ArgumentOutOfRangeException, and a non-numeric part
        /// throws from Convert.ToInt64. For example, "5:9", "7:9" and "5:10" give queueIDs [5, 7]
        /// and map {9: [5, 7], 10: [5]}.
        /// </summary>
        private void ParseQueueXTaskIDs(IEnumerable<string> queuexTaskIDs, out List<long> queueIDs, out Dictionary<long, List<long>> queuexTask)
        {
            Guard.DoNotVerify(queuexTaskIDs);

            queuexTask = new Dictionary<long, List<long>>();
            queueIDs = new List<long>();

            // Splitting is deferred, so malformed entries are only discovered as the loop reaches
            // them.
            var idSepList = queuexTaskIDs.Select(id => id.Split(':'));

            foreach (var idSep in idSepList)
            {
                if (idSep.Count() != 2)
                {
                    throw new ArgumentOutOfRangeException("Incorrect syntax of task ids");
                }

                var queueID = Convert.ToInt64(idSep[0]);
                var taskID = Convert.ToInt64(idSep[1]);

                if (!queueIDs.Contains(queueID))
                {
                    queueIDs.Add(queueID);
                }

                List<long> qids;
                // The map is keyed by task-list ID, even though the out parameter is named
                // queuexTask. Each entry lists the queues that task list was configured with.
                if (queuexTask.TryGetValue(taskID, out qids))
                {
                    if (!qids.Contains(queueID))
                    {
                        qids.Add(queueID);
                    }
                }
                else
                {
                    queuexTask.Add(taskID, new List<long>(queueID.AsEnumerable()));
                }
            }
        }

        /// <summary>
        /// Calculates the uom time of time in queue given the data source.
        /// Streamlines all calls to calculate time in queue
        /// </summary>
        private static double CalculateTimeInQueue(Meldanix.ISession session, IQueue queue, DateTime fromDate, DateTime toDate, IConfigurationPropertyBag config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queue);
            Guard.DoNotVerify(config);

            // The unit and calendar settings are read from the configuration on every call, once
            // per row that shows TimeInQueue.
            var service = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();

            // An unset exit time is replaced by the data source's current time, so entries still
            // open measure the time elapsed so far.
            if (BelviZaEmptyTime.IsBelviZaNull(toDate))
            {
                toDate = Meldanix.Core.DataSource.GetDataSourceTime(session.DataSourceName);
            }

            // With RespectBusinessCalendar on, the lifecycle's calendar supplies business elapsed
            // time. When the lifecycle has no calendar, control falls through to the plain
            // wall-clock difference below.
            if (service.Get<bool>(config, ConfigPropName.RespectBusinessCalendar))
            {
                var cal = queue.LifeCycle.GetCalendar();
                if (cal != null)
                {
                    // The calendar is cast to BusinessCalendar, which throws InvalidCastException
                    // if GetCalendar returns another type.
                    var time = ((BusinessCalendar)cal).ElapsedBusinessTimeRespectingCalendar(fromDate, toDate);
                    // Unit conversion example: a 90-minute span gives 1.5 for Hours, 90 for
                    // Minutes and 5400 for Seconds. A stored value that matches no label falls
                    // through to Seconds through the shared default label.
                    switch ((TimeInQueueUOM)service.Get<long>(config, ConfigPropName.TimeInQueueUOM))
                    {
                        case TimeInQueueUOM.Hours:
                            return time.TotalHours;
                        case TimeInQueueUOM.Minutes:
                            return time.TotalMinutes;
                        default:
                        case TimeInQueueUOM.Seconds:
                            return time.TotalSeconds;
                    }
                }
            }

            // Same conversion as above, applied to the raw difference. A toDate earlier than
            // fromDate gives a negative result.
            switch ((TimeInQueueUOM)service.Get<long>(config, ConfigPropName.TimeInQueueUOM))
            {
                case TimeInQueueUOM.Hours:
                    return toDate.Subtract(fromDate).TotalHours;
                case TimeInQueueUOM.Minutes:
                    return toDate.Subtract(fromDate).TotalMinutes;
                default:
                case TimeInQueueUOM.Seconds:
                    return toDate.Subtract(fromDate).TotalSeconds;
            }
        }

        /// <summary>
        /// For each record, the ReportType bits decide which log objects are read: wflog for
        /// transition, wftransactionlog for ad hoc, and both for combined. Records with neither are
        /// skipped. Cells are then filled column by column from the matching log and queue, and one
        /// row is yielded per surviving record.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateResults(Meldanix.ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            Dictionary<long, List<long>> taskXQueue;
            // The out map is filled only for ad hoc and combined types, and it is what the pair
            // check below reads.
            var results = ExecuteQuery(session, args, out taskXQueue);

            if (results == null)
            {
                yield break;
            }

            var reportType = ConfigurationPropertyBagService.Get<long>(args.Configuration, ConfigPropName.ReportType);

            foreach (var result in results)
            {
                // these are from different source tables, so we have to be aware of which one we query
                var wfLog = WorkflowUtils.IsFlagSet(reportType, ActivityReportType.TransitionReporting) ? result.GetDataObject<wflog>() : null;
                var wfTaskLog = WorkflowUtils.IsFlagSet(reportType, ActivityReportType.AdHocTaskReporting) ? result.GetDataObject<wftransactionlog>() : null;

                if (wfLog == null && wfTaskLog == null)
                {
                    continue;    // can't deal with this at this level
                }

                // The source queue comes from the task log's state number when a task log exists,
                // and from wflog otherwise.
                var queue = _queueProvider.GetQueue(args.ReportingDataSource, wfTaskLog == null ? wfLog.statenum : wfTaskLog.statenum);
                // The target queue is looked up only when statenumto is nonzero. A zero leaves it
                // null, and the To* cells then stay unset.
                var toQueue = wfLog == null || wfLog.statenumto == 0 ? null : _queueProvider.GetQueue(args.ReportingDataSource, wfLog.statenumto);

                // The SQL filters queues and task lists with two independent IN lists, so
                // combinations that were never configured can come back. With "5:9" and "7:10"
                // configured, a row for queue 5 and task 10 passes the SQL but is dropped here.
                // Each returned objectnum is a key of taskXQueue, because the IN list is built
                // from those same keys.
                if (wfTaskLog != null && !taskXQueue[wfTaskLog.objectnum].Contains(wfTaskLog.statenum))
                {
                    continue;
                }

                // The row's columns come from the caller's selected columns in args, so only the
                // requested cells are filled.
                var row = NewDataRow(session, args);

                foreach (var col in row.Columns)
                {
                    switch (col.Name)
                    {
                        // These four columns exist only in the ad hoc set and always read from the
                        // task log, even in a combined report where wfLog is also present.
                        case ConfigColumnNames.LogDate:
                        case ConfigColumnNames.ObjectName:
                        case ConfigColumnNames.UserNum:
                        case ConfigColumnNames.UserName:
                            row.TrySetColumnValue(col.Name, GetAdHocTaskColumnValue(args.ReportingDataSource, col.Name, wfTaskLog, queue));
                            break;
                        case ConfigColumnNames.ToQueueNum:
                        case ConfigColumnNames.ToQueueName:
                        case ConfigColumnNames.ToLifecycleNum:
                        case ConfigColumnNames.ToLifecycleName:
                            if (toQueue == null)
                            {
                                // Inside the switch, continue moves on to the next column of the
                                // foreach, so the To* cells are left unset when there is no target
                                // queue.
                                continue;
                            }
                            row.TrySetColumnValue(col.Name, GetTransitionColumnValue(col.Name, wfLog, toQueue, session, args));
                            break;
                        default:
                            // Shared columns such as lifecycle, queue and content come from wflog
                            // whenever it is present. In combined reports they therefore reflect
                            // the transition record.
                            if (wfLog == null)
                            {
                                row.TrySetColumnValue(col.Name, GetAdHocTaskColumnValue(args.ReportingDataSource, col.Name, wfTaskLog, queue));
                            }
                            else
                            {
                                row.TrySetColumnValue(col.Name, GetTransitionColumnValue(col.Name, wfLog, queue, session, args));
                            }
                            break;
                    }
                }

                yield return row;
            }
        }

        /// <summary>
        /// Fetches task-list name and number for each lifecycle state, joining on tasklist scope
        /// equal to the state's lifecycle number. It is restricted by one IN list of state numbers
        /// supplied when it runs. The query is built once and shared by every instance, and
        /// TryMapAdHocTasks passes the new queue IDs as its only parameter.
        /// </summary>
        private static readonly IQuery _getUpdatedTaskList =
                     Select.Columns(
                         tasklist.Columns.TASKLISTNAME,
                         tasklist.Columns.TASKLISTNUM,
                         lcxstate.Columns.STATENUM)
                 .From<tasklist>()
                 .InnerJoin<lcxstate>()
                 .On
                 .Column(tasklist.Columns.SCOPE)
                 .Equals
                 .Column(lcxstate.Columns.LCNUM)
                 .Where
                 .Column(lcxstate.Columns.STATENUM)
                 .In
                 .Values
                .EndQuery;

        /// <summary>
        /// Collects the inputs and runs one of three queries. Required date ranges come from
        /// DateRange and ExitDateRange according to FilterByTimeRanges. A pure ad hoc report keeps
        /// entry-time mode, so only DateRange is used, as its log-date range. The method returns
        /// null, with taskXQueue null, when a required range has no value or no queue IDs resolve.
        /// Parameter arrays are positional and must follow the order of the Value placeholders in
        /// the chosen QueryImpls query.
        /// </summary>
        private IEnumerable<AggregateDataObject> ExecuteQuery(Meldanix.ISession session, ExecuteQueryParams args, out Dictionary<long, List<long>> taskXQueue, bool selectCount = false)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            var reportType = ConfigurationPropertyBagService.Get<long>(args.Configuration, ConfigPropName.ReportType);

            // Only transition and combined reports read FilterByTimeRanges. Other types stay in
            // entry-time mode.
            var queryByLogTime = FilterByTimeRanges.EntryTimeOnly;
            if (WorkflowUtils.IsFlagSet(reportType, ActivityReportType.TransitionReporting))
            {
                queryByLogTime = (FilterByTimeRanges)ConfigurationPropertyBagService.Get<long>(args.Configuration, ConfigPropName.FilterByTimeRanges);
            }

            // A range that the mode does not need keeps DateTime's default value and is never
            // passed to the query.
            var queryStartDate = new DateTime();
            var queryEndDate = new DateTime();
            var filterStartDate = new DateTime();
            var filterEndDate = new DateTime();

            if (queryByLogTime == FilterByTimeRanges.EntryTimeOnly || queryByLogTime == FilterByTimeRanges.EntryAndExitTime)
            {
                // First throws InvalidOperationException when the parameter is absent altogether.
                // Only a parameter that is present with a null Value leads to the null return.
                var dateRange = args.DynamicParameters.First(p => p.ID == ConfigPropName.DateRange);
                if (dateRange.Value == null)
                {
                    taskXQueue = null;
                    return null; // not enough information on which to operate
                }

                // The relative range is resolved through GetRange. Item1 is the lower bound and
                // Item2 the upper bound, and both are inclusive in the queries (>= and <=).
                var rangeRDT = (IRangeRelativeDateTime)dateRange.Value;
                queryStartDate = rangeRDT.GetRange().Item1;
                queryEndDate = rangeRDT.GetRange().Item2;
            }

            if (queryByLogTime == FilterByTimeRanges.ExitTimeOnly || queryByLogTime == FilterByTimeRanges.EntryAndExitTime)
            {
                // The same rules as the entry range apply, for the ExitDateRange parameter.
                var dateRange = args.DynamicParameters.First(p => p.ID == ConfigPropName.ExitDateRange);
                if (dateRange.Value == null)
                {
                    taskXQueue = null;
                    return null; // not enough information on which to operate
                }

                var rangeRDT = (IRangeRelativeDateTime)dateRange.Value;
                filterStartDate = rangeRDT.GetRange().Item1;
                filterEndDate = rangeRDT.GetRange().Item2;
            }

            var queuexTaskIDs = GetParameterQueuexTaskIDs(session, args, reportType);

            if (queuexTaskIDs.Count == 0)
            {
                taskXQueue = null;
                return null; // If an Empty list is added to the BINARY OP, results in "cN IN (NULL)"
            }

            var qEDal = new QueryEngineDataAccess(args.ReportingDataSource, session);

            // An out parameter has to be assigned on every path. Transition-only queries keep
            // null, and GenerateResults indexes the map only when a task log exists.
            taskXQueue = null;

            if (WorkflowUtils.IsFlagSet(reportType, ActivityReportType.AdHocTaskReporting) && WorkflowUtils.IsFlagSet(reportType, ActivityReportType.TransitionReporting))
            {
                List<long> queueIDs = null;
                ParseQueueXTaskIDs(queuexTaskIDs, out queueIDs, out taskXQueue); //taskXQueue is out param
                var inClauseList = new object[0];

                switch (queryByLogTime)
                {
                    case FilterByTimeRanges.EntryTimeOnly:
                        // The order is the queue IN list, the task IN list, then the entry bounds
                        // and the exit bounds as the mode requires. This matches the WHERE clause
                        // of createCombinedTransitionAdhocTaskReport.
                        inClauseList = new object[] { new InClauseList(queueIDs), new InClauseList(taskXQueue.Keys), queryStartDate, queryEndDate };
                        break;
                    case FilterByTimeRanges.ExitTimeOnly:
                        inClauseList = new object[] { new InClauseList(queueIDs), new InClauseList(taskXQueue.Keys), filterStartDate, filterEndDate };
                        break;
                    // The default label shares the EntryAndExitTime body, so an unrecognized mode
                    // passes all four bounds.
                    default:
                    case FilterByTimeRanges.EntryAndExitTime:
                        inClauseList = new object[] { new InClauseList(queueIDs), new InClauseList(taskXQueue.Keys), queryStartDate, queryEndDate, filterStartDate, filterEndDate };
                        break;
                }
                return selectCount ? qEDal.ExecuteReader(QueryImpls.CreateCombinedTransitionAndAdhocTaskReportCount(queryByLogTime), inClauseList)
                                : qEDal.ExecuteReader(QueryImpls.CreateCombinedTransitionAndAdhocTaskReport(queryByLogTime), inClauseList);
            }
            else if (WorkflowUtils.IsFlagSet(reportType, ActivityReportType.AdHocTaskReporting))
            {
                List<long> queueIDs = null;
                ParseQueueXTaskIDs(queuexTaskIDs, out queueIDs, out taskXQueue); //taskXQueue is out param
                // Pure ad hoc queries always take the log-date bounds from DateRange, because
                // queryByLogTime stayed EntryTimeOnly.
                var inClauseList = new object[] { new InClauseList(queueIDs), new InClauseList(taskXQueue.Keys), queryStartDate, queryEndDate };
                return selectCount ? qEDal.ExecuteReader(QueryImpls.CreateAdhocTaskReportCount(), inClauseList)
                                : qEDal.ExecuteReader(QueryImpls.CreateAdhocTaskReport(), inClauseList);
            }
            else if (WorkflowUtils.IsFlagSet(reportType, ActivityReportType.TransitionReporting))
            {
                // In transition-only mode each entry must be a bare queue number. long.Parse
                // throws on an entry like "5:9". For example, "5" and "7" give [5, 7].
                var queueIDs = new List<long>(queuexTaskIDs.Select(str => long.Parse(str)));
                var inClauseList = new object[0];

                switch (queryByLogTime)
                {
                    case FilterByTimeRanges.EntryTimeOnly:
                        inClauseList = new object[] { new InClauseList(queueIDs), queryStartDate, queryEndDate };
                        break;
                    case FilterByTimeRanges.ExitTimeOnly:
                        inClauseList = new object[] { new InClauseList(queueIDs), filterStartDate, filterEndDate };
                        break;
                    default:
                    case FilterByTimeRanges.EntryAndExitTime:
                        inClauseList = new object[] { new InClauseList(queueIDs), queryStartDate, queryEndDate, filterStartDate, filterEndDate };
                        break;
                }
                return selectCount ? qEDal.ExecuteReader(QueryImpls.CreateTransitionReportCount(queryByLogTime), inClauseList)
                                : qEDal.ExecuteReader(QueryImpls.CreateTransitionReport(queryByLogTime), inClauseList);
            }
            else
            {
                // Neither report bit is set, which includes the default ReportType of 0.
                throw new ArgumentOutOfRangeException("A valid report type must be set.");
            }
        }

        #region ISupportConfigurationImportExport

        /// <summary>
        /// For export, the distinct queue IDs in QueueIDs become lcstate STATENUM identifiers. For
        /// example, "5:9" and "5:10" yield one identifier for "5". Run-time selection yields
        /// nothing, because no queues are stored.
        /// </summary>
        IEnumerable<ObjectIdentifier> ISupportConfigurationImportExport.GetIdentifiersFromConfiguration(
            DataProviderConfiguration dpConfig)
        {
            Guard.DoNotVerify(dpConfig);

            if (!ConfigurationPropertyBagService.Get<bool>(dpConfig.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                var queueIDs = ConfigurationPropertyBagService.GetList<string>(dpConfig.Configuration, ConfigPropName.QueueIDs).Select(id => id.Split(':').FirstOrDefault()).Distinct();
                foreach (var queueID in queueIDs)
                {
                    yield return new ObjectIdentifier("lcstate", lcstate.Columns.STATENUM, queueID);
                }
            }
        }

        /// <summary>
        /// Applies import remaps to a copy of the property bag, so dpConfig itself is not altered.
        /// A new configuration is returned unless run-time selection is on, in which case config is
        /// null and the result is false. The return value is true only when a remap changed
        /// something.
        /// </summary>
        bool ISupportConfigurationImportExport.GetUpdatedConfiguration(
            Meldanix.ISession session,
            DataProviderConfigurationEx dpConfig,
            List<ObjectModifier> modifiedObjectList,
            out DataProviderConfigurationEx config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);

            var hasUpdate = false;
            var propBag = ConfigurationPropertyBagProvider.CreateConfigurationPropertyBag();
            dpConfig.Configuration.CopyTo(propBag);

            if (ConfigurationPropertyBagService.Get<bool>(propBag, ConfigPropName.SelectLcItemsAtRuntime))
            {
                config = null;
                return false;
            }

            // Ad hoc and combined reports remap both queues and task lists through
            // TryMapAdHocTasks. When it finds no lcstate change, the copied lists are kept
            // unchanged.
            if (FlagUtility.IsFlagSet(ConfigurationPropertyBagService.Get<long>(propBag, ConfigPropName.ReportType), ActivityReportType.AdHocTaskReporting))
            {
                IEnumerable<string> newTaskNameList, newQueueList;
                IEnumerable<KeyValuePair<long, string>> tasksNotMatchedList;
                if (TryMapAdHocTasks(propBag, dpConfig.ReportingDataSource, modifiedObjectList, out newTaskNameList, out newQueueList, out tasksNotMatchedList, session))
                {
                    ConfigurationPropertyBagService.SetList(propBag, ConfigPropName.QueueIDs, newQueueList);
                    ConfigurationPropertyBagService.SetList(propBag, ConfigPropName.TaskName, newTaskNameList);
                    hasUpdate = true;
                }
            }
            else
            {
                // Transition reports compare the stored queue strings directly with the modifier
                // values. For example, {"5", "7"} with a change from 5 to 12 becomes ["12", "7"].
                // Remapped IDs come first and untouched ones follow. Each matching modifier adds
                // its new value whether or not its old value was in the list.
                var existingQueues = new HashSet<string>(ConfigurationPropertyBagService.GetList<string>(propBag, ConfigPropName.QueueIDs));
                var newQueues = new List<string>();
                foreach (var modifier in modifiedObjectList)
                {
                    if (modifier.TableName == lcstate.TableName && modifier.ColumnName == lcstate.Columns.STATENUM)
                    {
                        existingQueues.Remove(modifier.ColumnValue);
                        newQueues.Add(modifier.UpdatedColumnValue);
                        hasUpdate = true;
                    }
                }
                newQueues.AddRange(existingQueues);
                ConfigurationPropertyBagService.SetList(propBag, ConfigPropName.QueueIDs, newQueues);
            }

            config = new DataProviderConfigurationEx(dpConfig.ReportingDataSource, dpConfig.DataProvider, propBag, dpConfig.DisplayColumns, dpConfig.InputColumns);
            return hasUpdate;
        }

        string ISupportConfigurationImportExport.GetUpdatedColumnID(
            Meldanix.ISession session,
            DataProviderConfigurationEx dpConfig,
            List<ObjectModifier> modifiedObjectList,
            string columnID)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            Guard.DoNotVerify(columnID);

            // Returns the column ID unchanged for every modification list.
            return columnID;
        }

        Tuple<string, string> ISupportConfigurationImportExport.GetUpdatedColumnIDAndDisplayName(
            Meldanix.ISession session,
            DataProviderConfigurationEx dpConfig,
            List<ObjectModifier> modifiedObjectList,
            string columnID,
            string displayName)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            Guard.DoNotVerify(columnID);
            Guard.DoNotVerify(displayName);

            // Returns null for every input, so callers receive no replacement pair.
            return null;
        }

        /// <summary>
        /// Remaps ad hoc "queue:task" entries after queue IDs change, matching task lists by their
        /// stored names. For each remapped queue, each task list configured for the old queue is
        /// looked up by name among the task lists scoped to the new queue's lifecycle. A match
        /// contributes the new task-list ID. Queues that were not remapped keep their task lists
        /// only if TaskName holds a name for them. With no lcstate STATENUM modifier the result is
        /// false and all outputs are empty.
        /// </summary>
        private bool TryMapAdHocTasks(IConfigurationPropertyBag propBag, string dataSourceName, IEnumerable<ObjectModifier> modifiedObjectList,
            out IEnumerable<string> newTaskNameList, out IEnumerable<string> newQueueList, out IEnumerable<KeyValuePair<long, string>> tasksNotMatchedList, Meldanix.ISession session)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(propBag);
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(modifiedObjectList);

            var hasUpdate = false;
            var existingTaskNameDict = new Dictionary<long, string>();
            var updatedTaskNameDict = new Dictionary<long, string>();
            var tasksNotMatched = new List<KeyValuePair<long, string>>();

            // TaskName entries have the form "id:name". The name is rejoined from every part after
            // the first, so "9:A:B" gives 9 mapped to "A:B". When an ID repeats, the first entry
            // wins.
            foreach (var taskNameSplit in ConfigurationPropertyBagService.GetList<string>(propBag, ConfigPropName.TaskName).Select(value => value.Split(':')))
            {
                var taskListID = Convert.ToInt64(taskNameSplit[0]);
                if (!existingTaskNameDict.ContainsKey(taskListID))
                {
                    var taskListName = string.Join(":", taskNameSplit, 1, taskNameSplit.Length - 1); //Delimiter is not saved.
                    existingTaskNameDict.Add(taskListID, taskListName);
                }
            }

            List<long> queueIDList = null;
            Dictionary<long, List<long>> tasksXQueues = null;
            var mappedTasksXQueues = new Dictionary<long, List<long>>();   //All keys don't yet exist in the dict, but will the moment we need them.
            var queueIDs = ConfigurationPropertyBagService.GetList<string>(propBag, ConfigPropName.QueueIDs);
            // Throws for any malformed "queue:task" entry, so a bad stored list stops the remap
            // here.
            ParseQueueXTaskIDs(queueIDs, out queueIDList, out tasksXQueues);

            // Holds old-to-new queue pairs in modifier order. Pairs whose new queue ends up with
            // no matched task list are removed later.
            var queueConversionMap = new List<KeyValuePair<long, long>>();

            foreach (var modifier in modifiedObjectList)
            {
                if (modifier.TableName == lcstate.TableName && modifier.ColumnName == lcstate.Columns.STATENUM)
                {
                    // Removing the old ID from queueIDList keeps the later pass over untouched
                    // queues from handling it a second time.
                    queueIDList.Remove(System.Convert.ToInt64(modifier.ColumnValue));
                    queueConversionMap.Add(new KeyValuePair<long, long>(System.Convert.ToInt64(modifier.ColumnValue), System.Convert.ToInt64(modifier.UpdatedColumnValue)));

                    // Each new queue ID gets an empty task list now. These keys also form the IN
                    // list for _getUpdatedTaskList.
                    if (!mappedTasksXQueues.ContainsKey(System.Convert.ToInt64(modifier.UpdatedColumnValue)))
                    {
                        mappedTasksXQueues.Add(System.Convert.ToInt64(modifier.UpdatedColumnValue), new List<long>());
                    }
                    hasUpdate = true;
                }
            }

            //gets task names, by task listID
            if (hasUpdate)
            {
                var updatedTaskListQueue = new Dictionary<long, List<KeyValuePair<long, string>>>();
                // The results are grouped by the state number under which each task list was
                // found, giving new queue to a list of (taskListID, name) pairs.
                foreach (var taskListQueue in ReportingDashboardsProvider.GetRequiredService<IDataProviderExecutionDataAccess>().ExecuteReader(dataSourceName, _getUpdatedTaskList, new object[] { new InClauseList(mappedTasksXQueues.Keys) }))
                {
                    var taskList = taskListQueue.GetDataObject<tasklist>();
                    var queue = taskListQueue.GetDataObject<lcxstate>();

                    List<KeyValuePair<long, string>> taskListKVP;
                    if (!updatedTaskListQueue.TryGetValue(queue.statenum, out taskListKVP))
                    {
                        taskListKVP = new List<KeyValuePair<long, string>>();
                        updatedTaskListQueue.Add(queue.statenum, taskListKVP);
                    }

                    taskListKVP.Add(new KeyValuePair<long, string>(taskList.tasklistnum, taskList.tasklistname));
                }
                // ToArray takes a snapshot, because queueConversionMap is modified by Remove
                // inside this loop. Enumerating the list directly while changing it would throw
                // InvalidOperationException.
                foreach (var queueKVP in queueConversionMap.ToArray())
                {
                    // A new queue with no task lists in the query result gets an empty list, so none of its tasks match.
                    var updatedTaskListList = updatedTaskListQueue.ContainsKey(queueKVP.Value) ? updatedTaskListQueue[queueKVP.Value] : new List<KeyValuePair<long, string>>();
                    // tasksXQueues is keyed by task list, so this selects the task lists whose
                    // queue list contains the old queue ID.
                    var taskListList = tasksXQueues.Where(kvp => kvp.Value.Contains(queueKVP.Key)).Select(kvp => kvp.Key);
                    var mappedTaskListIDList = mappedTasksXQueues[queueKVP.Value];

                    foreach (var taskListID in taskListList)
                    {
                        var taskName = string.Empty;
                        if (existingTaskNameDict.TryGetValue(taskListID, out taskName))
                        {
                            // The match is by exact name. FirstOrDefault returns the default pair
                            // (0, null) when nothing matches, and the Equals test detects that.
                            // For example, old task 9 named "Review", with the new queue offering
                            // (14, "Review"), maps to 14.
                            var updatedTaskListKVP = updatedTaskListList.FirstOrDefault(kvp => kvp.Value == taskName);
                            if (!updatedTaskListKVP.Equals(new KeyValuePair<long, string>()))
                            {
                                mappedTaskListIDList.Add(updatedTaskListKVP.Key);
                                if (!updatedTaskNameDict.ContainsKey(updatedTaskListKVP.Key))
                                {
                                    updatedTaskNameDict.Add(updatedTaskListKVP.Key, updatedTaskListKVP.Value);
                                }
                            }
                            else
                            {
                                // Unmatched tasks are recorded with their old ID and name and
                                // handed back through tasksNotMatchedList.
                                tasksNotMatched.Add(new KeyValuePair<long, string>(taskListID, taskName));
                            }
                        }
                    }
                    // A new queue with no matched task keeps its empty entry in
                    // mappedTasksXQueues. That entry emits no strings in the final loop, so the
                    // queue simply disappears from QueueIDs.
                    if (!mappedTaskListIDList.HasItems())
                    {
                        queueConversionMap.Remove(queueKVP);
                    }
                }
                // Each untouched queue keeps, under its own ID, those of its task lists that have
                // a stored name. For example, "7:10" is kept only when TaskName contains an entry
                // for 10.
                foreach (var queueID in queueIDList)
                {
                    var mappedTaskListIDList = tasksXQueues.Where(kvp => kvp.Value.Contains(queueID)).Select(kvp => kvp.Key);
                    var validMappedTaskListIDList = new List<long>();
                    foreach (var mappedTaskListID in mappedTaskListIDList)
                    {
                        var taskname = string.Empty;
                        if (existingTaskNameDict.TryGetValue(mappedTaskListID, out taskname))
                        {
                            validMappedTaskListIDList.Add(mappedTaskListID);
                            if (!updatedTaskNameDict.ContainsKey(mappedTaskListID))
                            {
                                updatedTaskNameDict.Add(mappedTaskListID, taskname);
                            }
                        }
                    }
                    if (validMappedTaskListIDList.HasItems())
                    {
                        queueConversionMap.Add(new KeyValuePair<long, long>(queueID, queueID));
                        mappedTasksXQueues.Add(queueID, validMappedTaskListIDList);
                    }
                }
            }

            // The outputs are built from the two dictionaries. Continuing the examples, queue 5
            // changed to 12 with task 9 mapped to 14, plus an untouched "7:10", gives QueueIDs
            // "12:14" and "7:10", and TaskName "14:Review" and "10:" followed by its stored name.
            newTaskNameList = updatedTaskNameDict.Select(kvp => kvp.Key + ":" + kvp.Value);
            var updatedQueueIDs = new List<string>();
            foreach (var updatedQueue in mappedTasksXQueues)
            {
                // Emits one "queue:task" string per mapped task list, so a queue with an empty
                // list contributes nothing.
                updatedQueueIDs.AddRange(updatedQueue.Value.Select(id => updatedQueue.Key + ":" + id));
            }
            newQueueList = updatedQueueIDs;
            tasksNotMatchedList = tasksNotMatched;

            return hasUpdate;
        }

        #endregion

        /// <summary>
        /// Static methods and query implementations to separate code from the query construction
        /// </summary>

        private static class QueryImpls
        {
            #region Create Transition Query Implementations

            /// <summary>
            /// Builds WHERE wflog.STATENUM IN (...) and adds entry bounds, exit bounds, or both,
            /// according to the mode. The exit filter also excludes rows whose exit time equals
            /// BelviZaEmptyTime, so open entries never match in the exit-time modes. The
            /// placeholder order is queue list, entry start, entry end, exit start, exit end,
            /// matching the arrays in ExecuteQuery.
            /// </summary>
            private static IQuery createTransitionReport(IWhere op, FilterByTimeRanges queryByLogTime)
            {
                Guard.DoNotVerify(op);

                //queryByLogTime determines which of three scenarios for dates is followed
                var dateClause = op.Where.Column(wflog.Columns.STATENUM).In.Values;
                if (queryByLogTime == FilterByTimeRanges.EntryTimeOnly || queryByLogTime == FilterByTimeRanges.EntryAndExitTime)
                {
                    dateClause = dateClause.And.Column(wflog.Columns.ENTRYTIME).GreaterThanEquals.Value
                             .And.Column(wflog.Columns.ENTRYTIME).LessThanEquals.Value;
                }
                if (queryByLogTime == FilterByTimeRanges.ExitTimeOnly || queryByLogTime == FilterByTimeRanges.EntryAndExitTime)
                {
                    // The NotEquals test runs in addition to the range bounds, so an unset exit
                    // time is excluded even when the range would include its value.
                    dateClause = dateClause.And.Column(wflog.Columns.EXITTIME).GreaterThanEquals.Value
                             .And.Column(wflog.Columns.EXITTIME).LessThanEquals.Value
                             .And.Column(wflog.Columns.EXITTIME).NotEquals.ConstantValue(BelviZaEmptyTime.Value);
                }
                return dateClause.EndQuery;
            }

            /// <summary>
            /// Selects the eight wflog fields that GenerateResults and GetTransitionColumnValue
            /// read.
            /// </summary>
            public static IQuery CreateTransitionReport(FilterByTimeRanges queryByLogTime)
            {
                return createTransitionReport(
                    Select.Columns(
                        wflog.Columns.ITEMNUM,
                        wflog.Columns.STATENUM,
                        wflog.Columns.STATENUMTO,
                        wflog.Columns.USERNUM,
                        wflog.Columns.WFCONTENTTYPE,
                        wflog.Columns.ENTRYTIME,
                        wflog.Columns.EXITTIME,
                        wflog.Columns.EXITUSERNUM)
                    .From<wflog>(), queryByLogTime);
            }

            /// <summary>
            /// Same filter as the row query, returning a SQL count of ITEMNUM that
            /// ExecuteQueryCountImpl reads back with GetSqlCount.
            /// </summary>
            public static IQuery CreateTransitionReportCount(FilterByTimeRanges queryByLogTime)
            {
                return createTransitionReport(
                    Select.Columns(wflog.Columns.ITEMNUM.SQLCountOf())
                    .From<wflog>(), queryByLogTime);
            }
            #endregion

            #region Create Adhoc Task Query Implementations

            /// <summary>
            /// Filters the ad hoc log on state IN list, object IN list, a fixed object type, and
            /// log date between two inclusive bounds. That makes four placeholders in this order,
            /// matching the pure ad hoc array in ExecuteQuery.
            /// </summary>
            private static IQuery createAdhocTaskReport(IWhere op)
            {
                Guard.DoNotVerify(op);

                return op.Where
                        .Column(wftransactionlog.Columns.STATENUM)
                        .In
                        .Values
                        .And
                        .Column(wftransactionlog.Columns.OBJECTNUM)
                        .In
                        .Values
                        .And
                        .Column(wftransactionlog.Columns.OBJECTTYPE)
                        .Equals
                        .ConstantValue(33)
                        .And
                        .Column(wftransactionlog.Columns.LOGDATE)
                        .GreaterThanEquals
                        .Value
                        .And
                        .Column(wftransactionlog.Columns.LOGDATE)
                        .LessThanEquals
                        .Value
                        .EndQuery;
            }

            /// <summary>
            /// Selects the six wftransactionlog fields used by GetAdHocTaskColumnValue and the pair
            /// check in GenerateResults.
            /// </summary>
            public static IQuery CreateAdhocTaskReport()
            {
                return createAdhocTaskReport(
                    Select.Columns(
                        wftransactionlog.Columns.ITEMNUM,
                        wftransactionlog.Columns.STATENUM,
                        wftransactionlog.Columns.OBJECTNUM,
                        wftransactionlog.Columns.LOGDATE,
                        wftransactionlog.Columns.OBJECTNAME,
                        wftransactionlog.Columns.USERNUM
                        ).From<wftransactionlog>());
            }

            public static IQuery CreateAdhocTaskReportCount()
            {
                return createAdhocTaskReport(
                    Select.Columns(wftransactionlog.Columns.ITEMNUM.SQLCountOf()).From<wftransactionlog>());
            }

            #endregion

            #region Create Combined Transition and Adhoc Query Implementations

            /// <summary>
            /// Left-joins wflog to wftransactionlog on the same state, lifecycle and item. The
            /// task's log date must fall inside the wflog visit: either entry &lt;= logdate &lt;=
            /// exit, or entry &lt;= logdate with the exit time unset. The WHERE clause then tests
            /// task-log state, object and object type, so only wflog rows with a matching task-log
            /// row are returned. The same entry and exit ranges as the transition query are added
            /// for wflog.
            /// </summary>
            private static IQuery createCombinedTransitionAdhocTaskReport(IJoinCondition join, FilterByTimeRanges queryByLogTime)
            {
                Guard.DoNotVerify(join);

                //queryByLogTime determines which of three scenarios for dates is followed
                var dateClause =
                        join.On.Column(wflog.Columns.STATENUM).Equals.Column(wftransactionlog.Columns.STATENUM)
                            .And
                            .Column(wflog.Columns.LCNUM).Equals.Column(wftransactionlog.Columns.LCNUM)
                            .And
                            .Column(wflog.Columns.ITEMNUM).Equals.Column(wftransactionlog.Columns.ITEMNUM)
                            .And
                            .BeginScope
                                .BeginScope
                                    .Column(wflog.Columns.ENTRYTIME).LessThanEquals.Column(wftransactionlog.Columns.LOGDATE)
                                    .And
                                    .Column(wflog.Columns.EXITTIME).GreaterThanEquals.Column(wftransactionlog.Columns.LOGDATE)
                                .EndScope
                            .Or
                                .BeginScope
                                    .Column(wflog.Columns.ENTRYTIME).LessThanEquals.Column(wftransactionlog.Columns.LOGDATE)
                                    .And
                                    .Column(wflog.Columns.EXITTIME).Equals.ConstantValue(BelviZaEmptyTime.Value)
                                .EndScope
                             .EndScope
                        .Where
                        .Column(wftransactionlog.Columns.STATENUM)
                        .In
                        .Values
                        .And
                        .Column(wftransactionlog.Columns.OBJECTNUM)
                        .In
                        .Values
                        .And
                        .Column(wftransactionlog.Columns.OBJECTTYPE)
                        .Equals
                        .ConstantValue(33);

                // These bounds follow the two IN lists, so their parameters come third and fourth
                // in ExecuteQuery's array.
                if (queryByLogTime == FilterByTimeRanges.EntryTimeOnly || queryByLogTime == FilterByTimeRanges.EntryAndExitTime)
                {
                    dateClause = dateClause.And.Column(wflog.Columns.ENTRYTIME).GreaterThanEquals.Value
                             .And.Column(wflog.Columns.ENTRYTIME).LessThanEquals.Value;
                }
                if (queryByLogTime == FilterByTimeRanges.ExitTimeOnly || queryByLogTime == FilterByTimeRanges.EntryAndExitTime)
                {
                    dateClause = dateClause.And.Column(wflog.Columns.EXITTIME).GreaterThanEquals.Value
                             .And.Column(wflog.Columns.EXITTIME).LessThanEquals.Value
                             .And.Column(wflog.Columns.EXITTIME).NotEquals.ConstantValue(BelviZaEmptyTime.Value);
                }

                return dateClause.EndQuery;
            }

            /// <summary>
            /// Selects 14 fields, the wflog ones first. GenerateResults reads each side of a record
            /// with GetDataObject.
            /// </summary>
            public static IQuery CreateCombinedTransitionAndAdhocTaskReport(FilterByTimeRanges queryByLogTime)
            {
                return createCombinedTransitionAdhocTaskReport(
                    Select.Columns(
                        wflog.Columns.ITEMNUM,
                        wflog.Columns.STATENUM,
                        wflog.Columns.STATENUMTO,
                        wflog.Columns.USERNUM,
                        wflog.Columns.WFCONTENTTYPE,
                        wflog.Columns.ENTRYTIME,
                        wflog.Columns.EXITTIME,
                        wflog.Columns.EXITUSERNUM,
                        wftransactionlog.Columns.ITEMNUM,
                        wftransactionlog.Columns.STATENUM,
                        wftransactionlog.Columns.OBJECTNUM,
                        wftransactionlog.Columns.LOGDATE,
                        wftransactionlog.Columns.OBJECTNAME,
                        wftransactionlog.Columns.USERNUM
                        ).From<wflog>()
                         .LeftOuterJoin<wftransactionlog>(),
                        queryByLogTime);
            }

            /// <summary>
            /// Counts wflog.ITEMNUM over the joined rows, so a visit with several matching task-log
            /// rows is counted once per match.
            /// </summary>
            public static IQuery CreateCombinedTransitionAndAdhocTaskReportCount(FilterByTimeRanges queryByLogTime)
            {
                return createCombinedTransitionAdhocTaskReport(
                    Select.Columns(wflog.Columns.ITEMNUM.SQLCountOf())
                          .From<wflog>()
                          .LeftOuterJoin<wftransactionlog>(),
                        queryByLogTime);
            }

            #endregion
        }

        /// <summary>
        /// These values serve as display column IDs and also as dynamic parameter IDs. "lcnum",
        /// "statenum" and "tasklistnum" are matched against parameter IDs in GetColumnDomainValues
        /// and GetParameterQueuexTaskIDs, so changing a value changes those lookups too.
        /// </summary>
        internal static class ConfigColumnNames
        {
            public const string LifecycleNum = "lcnum";
            public const string LifecycleName = "lifecyclename";
            public const string QueueNum = "statenum";
            public const string QueueName = "statename";
            public const string TaskListNum = "tasklistnum";
            public const string LogDate = "logdate";
            public const string ObjectName = "objectname";
            public const string UserNum = "usernum";
            public const string UserName = "username";
            public const string ContentID = "itemnum";
            public const string ContentType = "contenttype";
            public const string EntryTime = "entrytime";
            public const string EntryUserNum = "entryusernum";
            public const string EntryUserName = "entryusername";
            public const string ExitTime = "exittime";
            public const string ExitUserNum = "exitusernum";
            public const string ExitUserName = "exitusername";
            public const string ToQueueNum = "toqueuenum";
            public const string ToQueueName = "toqueuename";
            public const string ToLifecycleNum = "tolifecyclenum";
            public const string ToLifecycleName = "tolifecyclename";
            public const string TimeInQueue = "timeinqueue";
        }

        /// <summary>
        /// Every property-bag read and write in this class uses these keys. DateRange and
        /// ExitDateRange are also the input IDs that ExecuteQuery searches the dynamic parameters
        /// for.
        /// </summary>
        internal static class ConfigPropName
        {
            public const string RespectBusinessCalendar = "RespectBusinessCalendar";
            public const string ReportType = "ReportType";
            public const string QueueIDs = "QueueIDs";
            public const string DateRange = "DateRange";
            public const string ExitDateRange = "ExitDateRange";
            public const string EnableLogExecution = "EnableLogExecution";
            public const string TimeInQueueUOM = "TimeInQueueUOM";
            public const string TaskName = "TaskName";
            public const string SelectLcItemsAtRuntime = "SelectLcItemsAtRuntime";
            public const string FilterByTimeRanges = "FilterByTimeRanges";
        }

        /// <summary>
        /// Stored as a long under ReportType and tested bit by bit with IsFlagSet. The value 3 sets
        /// both bits and selects the combined columns and the combined query.
        /// </summary>
        internal enum ActivityReportType
        {
            TransitionReporting = 1,
            AdHocTaskReporting = 2
        }

        /// <summary>
        /// Stored as a long under TimeInQueueUOM, with Seconds as the default for new
        /// configurations. Values outside 0 to 2 are treated as seconds in CalculateTimeInQueue.
        /// </summary>
        internal enum TimeInQueueUOM
        {
            Hours = 0,
            Minutes,
            Seconds
        }

        /// <summary>
        /// Stored as a long under FilterByTimeRanges and read only for reports with the transition
        /// bit. It decides which date inputs exist and which ranges bound the query.
        /// </summary>
        internal enum FilterByTimeRanges
        {
            EntryTimeOnly = 0,
            ExitTimeOnly = 1,
            EntryAndExitTime = 2
        }
    }
}
