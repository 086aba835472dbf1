using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Session = Meldanix.Core.Session;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Represents an Action or Rule within the database
    /// </summary>
    internal abstract class ActionAndRuleBase<Tdataobject> : WFCoreDataObjectContainer<Tdataobject>
        , IActionOrRule
        where Tdataobject : DataObject, new()
    {
        /// <summary>
        /// Shared by every call on this instance; the task type, configuration and execution
        /// service are resolved once by EnsureInitialized and then reused.
        /// </summary>
        private readonly ITaskManagerService _taskManagerService;
        private readonly IServiceProvider _serviceProvider;
        private readonly IChildWorkItemService _childWorkItemService;
        private readonly ITransactionLogService _transactionLogService;
        private readonly IOptions<WorkflowOptions> _workflowOptions;
        private readonly ITaskConfigurationProvider _taskConfigurationProvider;
        private readonly string _actionOrRuleText;
        //mutable state
        private ITaskTypeService _taskTypeService;
        private ITaskTypeExecution _taskExecution;
        private ITaskTypeConfiguration _taskConfiguration;
        /// <summary>
        /// Kept so that a later Execute call can report why the configuration is missing, since
        /// EnsureConfigurationLoaded swallows the load failure.
        /// </summary>
        private Exception _loadConfigException;
        /// <summary>
        /// Set to true even when the task type or configuration could not be resolved, so a failed
        /// load is not retried on later calls.
        /// </summary>
        private bool _isInitialized = false;

        private readonly object _lock = new object();

        /// <summary>
        /// A string which identifies this task for tracking purposes.  This is a short
        /// version which should be reserved for file logging and exception messages
        /// </summary>
        public abstract long ID { get; }

        /// <summary>
        /// A friendly name for this action or rule. Results may be cached
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the type of the task
        /// </summary>
        public abstract Guid Type { get; }

        /// <summary>
        /// Gets the type of the task as an enum
        /// </summary>
        public abstract TaskType TaskType { get; }

        /// <summary>
        /// Returns true if this action is disabled
        /// </summary>
        public abstract bool IsDisabled { get; }

        /// <summary>
        /// Returns true if this action has a breakpoint
        /// </summary>
        public abstract bool Breakpoint { get; }

        /// <summary>
        /// The lifecycle that owns this action/rule
        /// </summary>
        public abstract long LifeCycleID { get; }

        /// <summary>
        /// Returns true if execution of this task should be stored
        /// </summary>
        public abstract bool LogExecution { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionAndRuleBase{Tdataobject}"/> class.
        /// </summary>
        /// <param name="dataSourceName">Name of the corresponding data source</param>
        /// <param name="dataObject">An instance of the specific type of Meldanix.Data.DataObject
        /// that represents this type of Action or rule.  This type must have a constructor that
        /// takes an integer id as its only argument</param>
        /// <param name="workflowOptions">An instance of <see cref="IOptions{WorkflowOptions}" /></param>
        /// <param name="serviceProvider">An instance of <see cref="IServiceProvider" /></param>
        /// <param name="taskManagerService">An instance of <see cref="ITaskManagerService" /></param>
        /// <param name="childWorkItemService">An instance of <see cref="IChildWorkItemService" /></param>
        /// <param name="transactionLogService">An instance of <see cref="ITransactionLogService" /></param>
        /// <param name="taskConfigurationProvider">An instance of <see cref="ITaskConfigurationProvider" /></param>
        protected ActionAndRuleBase(
            string dataSourceName,
            Tdataobject dataObject,
            IServiceProvider serviceProvider,
            ITaskManagerService taskManagerService,
            IChildWorkItemService childWorkItemService,
            ITransactionLogService transactionLogService,
            IOptions<WorkflowOptions> workflowOptions,
            ITaskConfigurationProvider taskConfigurationProvider
            )
            : base(dataSourceName, dataObject)
        {
            // The base constructor has already run with these arguments by the time these checks
            // execute.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
            Guard.VerifyArgumentNotNull(serviceProvider, "serviceProvider");
            Guard.VerifyArgumentNotNull(taskManagerService, "taskManagerService");
            Guard.VerifyArgumentNotNull(childWorkItemService, "childWorkItemService");
            Guard.VerifyArgumentNotNull(transactionLogService, "transactionLogService");
            Guard.VerifyArgumentNotNull(workflowOptions, "workflowOptions");
            Guard.VerifyArgumentNotNull(taskConfigurationProvider, "taskConfigurationProvider");

            _serviceProvider = serviceProvider;
            _taskManagerService = taskManagerService;
            _childWorkItemService = childWorkItemService;
            _transactionLogService = transactionLogService;
            _workflowOptions = workflowOptions;
            _taskConfigurationProvider = taskConfigurationProvider;

            // Computed once because the data object type never changes; used in trace text,
            // exception messages and ToString.
            _actionOrRuleText = IsAction ? "Action" : "Rule";
        }

        /// <summary>
        /// Gets a value indicating if this <see cref="ActionAndRuleBase{Tdataobject}" /> is an action
        /// </summary>
        private bool IsAction => dataObject is FenteLor.action;

        /// <summary>
        /// Executes the task
        /// </summary>
        /// <param name="session">A session</param>
        /// <param name="item">The work item</param>
        /// <param name="executionArgs">The args for executing the task.</param>
        /// <returns>The result code returned by the task.</returns>
        public ExecutionResult Execute(ISession session, IWorkItem item, ITaskExecutionArgs executionArgs)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(executionArgs, "executionArgs");

            ExecutionResult taskResult = ExecutionResult.None;
            // Started before the trace scope so the finishing message reports the elapsed time of
            // the whole call, including logging and initialization.
            var sw = Stopwatch.StartNew();

            // The finish message is a lambda evaluated when the scope closes, so it shows the
            // final taskResult, or None if a check threw or the task is disabled.
            using (executionArgs.WorkflowTrace.WriteScoped(
                WorkflowTraceLevel.info,
                () => string.Format("Start executing {0} on Primary Work Item {1}", this, item.IdentificationStringLong),
                () => string.Format("Finish executing {0} on Primary Work Item {1} Result {2} ({3}ms)", this, item.IdentificationStringLong, taskResult.Type, sw.ElapsedMilliseconds)
            ))
            {
                // Logging happens before the disabled check, so a disabled task still gets a
                // transaction log entry, marked with the disabled message.
                if (LogExecution)
                {
                    LogTaskExecution(session, item, executionArgs.WorkflowTrace, executionArgs.Queue);
                }

                // A disabled task returns before initialization, so its type, licence and
                // configuration are never checked.
                if (IsDisabled)
                {
                    return ExecutionResult.TaskIsDisabled;
                }

                try
                {
                    // The checks that follow run in a fixed order: type known, licence, work item
                    // type, configuration loaded, execution service found.
                    EnsureInitialized();

                    // Null here means the task manager did not recognise the task type Guid.
                    if (_taskTypeService == null)
                    {
                        throw new NotSupportedException(string.Format("Unknown {0} type for [{1}] {2}", _actionOrRuleText, ID, Name));
                    }

                    // Runs before UpdateTaskInfo so an unlicensed task never gets its status
                    // reported as running.
                    VerifyTaskIsLicensed(session);

                    WorkflowUtils.VerifyWorkItemTypeIsSupported(_taskTypeService, item);

                    // Null when loading failed or the provider returned no configuration; in
                    // either case no execution service was resolved.
                    if (_taskConfiguration == null)
                    {
                        var error = new StringBuilder();
                        error.Append(string.Format("Failed to execute {0}. {1} configuration was not loaded.", this, _actionOrRuleText));

                        if (_loadConfigException != null)
                        {
                            // The inner exception text is appended to the message rather than
                            // passed as the inner exception.
                            error.Append(string.Format("  The exception was {0}", _loadConfigException));
                        }

                        throw new Exception(error.ToString());
                    }

                    // Null when no service is registered for the execution interface that matches
                    // the configuration type.
                    if (_taskExecution == null)
                    {
                        throw new NotSupportedException(_actionOrRuleText + " type " + _taskTypeService.Name + " is not supported");
                    }

                    //update the execution args (this-action, actionType, etc.) - DO IT AFTER THE LICENSE CHECK OR STATUS WILL SAY RUNNING FOR UNLICENSED/INCORRECT WORKITEM TYPES
                    executionArgs.UpdateTaskInfo(this, _taskTypeService, _taskConfiguration, null);

                    //  Ensure the association between the parent and child work items has been configured correctly if the task is 
                    //  configured to create child work items. Another add-in might override this.
                    VerifyChildWorkItemAssociations(session, item, executionArgs.Queue);

                    // Execute the task and get the result
                    taskResult = _taskExecution.Execute(session, executionArgs.WorkItem, executionArgs.Queue, _taskConfiguration, executionArgs);

                    // Process the result and handle child work items accordingly
                    taskResult = HandleChildWorkItemResult(taskResult, session, item, executionArgs);

                    // Checked after the child work item handling, which replaces a create-child
                    // result with None, so only a real suspended task is tested.
                    VerifySuspendedTaskCanBeReturned(taskResult, executionArgs);

                    // Derived types see the result only after every check has passed.
                    taskResult = OnPostTaskExecuteAndResume(executionArgs, taskResult);

                    return taskResult;
                }
                catch (Exception e)
                {
                    // This call rethrows a wrapped TaskException for most errors; the bare throw
                    // below is reached only for TaskTypeConfigurationException.
                    HandleTaskExecutionException(executionArgs.WorkflowTrace, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Resumes the task
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="item">The work item</param>
        /// <param name="resumedTask">A task state object</param>
        /// <param name="resumedTaskState">A state value to pass the the resumed task</param>
        /// <param name="executionArgs">The execution args.</param>
        /// <returns>The result code returned by the task.</returns>
        public ExecutionResult Resume(ISession session, IWorkItem item, ISuspendedTask resumedTask, string resumedTaskState, ITaskExecutionArgs executionArgs)
        {
            // Resume initializes the task if no earlier call has, then uses the cached type
            // service, configuration and execution service directly.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");
            // A null or empty state is passed on to the resumed task unchanged.
            Guard.DoNotVerify(resumedTaskState);
            Guard.VerifyArgumentNotNull(executionArgs, "executionArgs");

            ExecutionResult taskResult = ExecutionResult.None;
            var sw = Stopwatch.StartNew();

            using (executionArgs.WorkflowTrace.WriteScoped(
                WorkflowTraceLevel.info,
                () => string.Format("Start resuming {0} on Primary Work Item {1}", this, item.IdentificationStringLong),
                () => string.Format("Finish resuming {0} on Primary Work Item {1} ({2}ms)", this, item.IdentificationStringLong, sw.ElapsedMilliseconds)
            ))
            {
                // Unlike Execute, resuming skips the disabled, licence and child work item steps
                // and the transaction log entry.
                try
                {
                    EnsureInitialized();

                    //update the execution args (this-action, actionType, etc.)
                    executionArgs.UpdateTaskInfo(this, _taskTypeService, _taskConfiguration, resumedTaskState);

                    //normally we would not have a suspendedTaskResult from a call to Execute outside of
                    //of tests, but we need to pass param along anyway to test that Resume throws the
                    //correct exception in that case
                    taskResult = _taskExecution.Resume(session, executionArgs.WorkItem, executionArgs.Queue, _taskConfiguration, executionArgs, resumedTask);

                    // A resumed task may itself suspend again, so the same client check applies.
                    VerifySuspendedTaskCanBeReturned(taskResult, executionArgs);

                    taskResult = OnPostTaskExecuteAndResume(executionArgs, taskResult);

                    return taskResult;
                }
                catch (Exception e)
                {
                    // Errors are traced and wrapped in the same way as for Execute.
                    HandleTaskExecutionException(executionArgs.WorkflowTrace, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// A hook so derived types can inspect the result of executing Resume, in case they need
        /// to modify the resume result and then return it as another interface type
        /// </summary>
        /// <param name="args">The args used to execute</param>
        /// <param name="taskResult">The result of the execution</param>
        /// <returns>The result of the execution, possibly a modified result</returns>
        protected virtual ExecutionResult OnPostTaskExecuteAndResume(ITaskExecutionArgs args, ExecutionResult taskResult)
        {
            // The default implementation returns the result unchanged.
            Guard.DoNotVerify(args);
            Guard.DoNotVerify(taskResult);

            return taskResult;
        }

        /// <summary>
        /// Handles an exception thrown during task execution
        /// </summary>
        /// <param name="trace">An instance of IWorkflowTrace</param>
        /// <param name="e">The exception</param>
        private void HandleTaskExecutionException(IWorkflowTrace trace, Exception e)
        {
            Guard.VerifyArgumentNotNull(trace, "trace");
            Guard.VerifyArgumentNotNull(e, "e");

            // Configuration errors are rethrown as they are by the caller, keeping their type for
            // whoever catches them.
            if (e is TaskTypeConfigurationException)
            {
                //just write to trace and allow exception to bubble up - don't wrap it
                trace.Write(WorkflowTraceLevel.error, string.Format("{0}\n{1}", e.Message, this));
                return;
            }

            // The message includes this task's description so a wrapped error identifies which
            // action or rule failed.
            var msg = string.Format("Exception Type {0}: {1}\n{2}", e.GetType().ToString(), e.Message, this);

            trace.Write(WorkflowTraceLevel.error, msg);

            ErrorViewerWriter.Write(e, null, LogLevel.Error);

            // Throwing here replaces the original exception; it is kept as the inner exception of
            // the TaskException.
            throw new TaskException(this, msg, e);
        }

        /// <summary>
        /// Verifies that the current execution client supports receiving a suspended task result
        /// </summary>
        /// <param name="taskResult">The result of the task exeuction</param>
        /// <param name="executionArgs">The execution args.</param>
        private void VerifySuspendedTaskCanBeReturned(ExecutionResult taskResult, ITaskExecutionArgs executionArgs)
        {
            Guard.VerifyArgumentNotNull(taskResult, "taskResult");
            Guard.VerifyArgumentNotNull(executionArgs, "executionArgs");

            //verify that we aren't returning a suspended task from a server context that
            //doesn't support it, i.e. receiving web or workflow client
            if (taskResult.Type == ExecutionResultType.SuspendedTask
                && !WorkflowUtils.DoesClientSupportSuspendedTask(taskResult.SuspendedTask.Type, executionArgs))
            {
                throw new InvalidOperationException(string.Format("{0} returned a suspended task which is not allowed in this context", this));
            }
        }

        /// <summary>
        /// Validates that the parent work item can be properly associated with a child work item or items.
        /// </summary>
        /// <param name="session">The Meldanix <see cref="Session" />.</param>
        /// <param name="item">The primary work item.</param>
        /// <param name="queue">The queue state of the primary work item.</param>
        private void VerifyChildWorkItemAssociations(ISession session, IWorkItem item, IQueue queue)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);

            // Only configurations that create child work items are validated; any other
            // configuration is left alone.
            if (_taskConfiguration is IChildWorkItemConfiguration childWorkItemConfig)
            {
                var associationSettings = new AssociateChildWorkItemsSettings();

                // Zero is used for both lifecycle and queue when the work item has no current
                // queue.
                var parentLifecycleId = queue != null ? queue.LifeCycleID : 0;

                associationSettings.ParentLifeCycleID = parentLifecycleId;
                associationSettings.ParentQueueID = queue != null ? queue.ID : 0;
                associationSettings.ParentCompletionQueueID = childWorkItemConfig.TransitionParentToQueueID;
                // If the child lifecycle has not been configured, use the parent lifecycle.
                associationSettings.ChildLifeCycleID = childWorkItemConfig.ChildLifeCycleID == 0
                    ? parentLifecycleId
                    : childWorkItemConfig.ChildLifeCycleID;
                associationSettings.ChildQueueID = childWorkItemConfig.ChildQueueID;
                associationSettings.DeleteExistingChildWorkItems = childWorkItemConfig.DeleteExistingChildWorkItems;

                // This validates the settings before the task runs, so an invalid association
                // fails before any child work item is created.
                _childWorkItemService.AssociateChildWorkItemsPreValidation(session, item, associationSettings);
            }
        }

        /// <summary>
        /// Creates associations between the parent work item (<see cref="item" />) and the work item or items in <see cref="result" />.
        /// </summary>
        /// <param name="result">The <see cref="ExecutionResult" /> from executing the task.</param>
        /// <param name="session">The Meldanix <see cref="Session" />.</param>
        /// <param name="item">The primary work item.</param>
        /// <param name="args">The <see cref="ITaskExecutionArgs" />.</param>
        /// <returns>The <see cref="ExecutionResult" />, which may be updated.</returns>
        private ExecutionResult HandleChildWorkItemResult(ExecutionResult result, ISession session, IWorkItem item, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(result, "result");
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(args, "args");

            // A create-child result from a configuration without child settings is returned
            // unchanged.
            if (_taskConfiguration is IChildWorkItemConfiguration childWorkItemConfig
                && result.Type == ExecutionResultType.CreateChildWorkItemAndContinue)
            {
                // The query is lazy, so ChildWorkItems is enumerated again by Any and by the
                // association call.
                var childWorkItems = result.ChildWorkItems.Cast<IWorkItem>();

                // With no child work items nothing is associated and the status is left alone, but
                // the result is still reset to None.
                if (childWorkItems.Any())
                {
                    // The parent lifecycle must be set because the execution result only has queues.
                    var parentLifecycleId = args.Queue?.LifeCycleID ?? 0;

                    var associationSettings = new AssociateChildWorkItemsSettings()
                    {
                        CreateActionID = args.TaskID,
                        ParentLifeCycleID = parentLifecycleId,
                        ParentQueueID = args.Queue?.ID ?? 0,
                        ParentCompletionQueueID = childWorkItemConfig.TransitionParentToQueueID,
                        // If the child lifecycle has not been configured, use the parent lifecycle.
                        ChildLifeCycleID = childWorkItemConfig.ChildLifeCycleID == 0
                            ? parentLifecycleId
                            : childWorkItemConfig.ChildLifeCycleID,
                        ChildQueueID = childWorkItemConfig.ChildQueueID,
                        DeleteExistingChildWorkItems = childWorkItemConfig.DeleteExistingChildWorkItems,
                        CopyPersistPropBagToChildWorkItems = childWorkItemConfig.CopyPersistPropBagToChildWorkItems,
                    };

                    _childWorkItemService.AssociateChildWorkItems(session, item, childWorkItems, associationSettings);

                    // The parent is marked running after its children are linked.
                    args.LastExecutionStatus = LastExecutionStatus.Running;
                }

                // The create-child result is consumed here, so callers and the suspended task
                // check never see it.
                result = ExecutionResult.None;
            }

            return result;
        }

        /// <summary>
        /// Logs the task to the TransactLogExecution if it requires it.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="item">The item.</param>
        /// <param name="workflowTrace">The trace.</param>
        /// <param name="queue">The current queue for the item.</param>
        public void LogTaskExecution(ISession session, IWorkItem item, IWorkflowTrace workflowTrace, IQueue queue)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(workflowTrace, "workflowTrace");
            Guard.DoNotVerify(queue);

            string message = string.Empty;

            if (IsDisabled)
            {
                workflowTrace.Write(WorkflowTraceLevel.info, string.Format("{0} is disabled", this));
                // These are resource keys, not display text; an enabled task is logged with an
                // empty message.
                message = IsAction ? "STR_RC_ACTIONISDISABLED" : "STR_RC_RULEISDISABLED";
            }

            // Queue is dereferenced only when present; a missing queue logs zero for both
            // lifecycle and queue.
            CreateLogExecutionActionOrRuleEntry(session, queue == null ? 0 : queue.LifeCycle.ID, queue == null ? 0 : queue.ID, item, IsAction ? ObjectType.Action : ObjectType.Rule, IsDisabled ? message : string.Empty);
        }

        /// <summary>
        /// Calls LogTransactionEvent with the specified parameters
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="lifeCycleID">LifeCycleID</param>
        /// <param name="queueID">QueueID</param>
        /// <param name="item">Work Item</param>
        /// <param name="objectType">objectType</param>
        /// <param name="message">message</param>
        private void CreateLogExecutionActionOrRuleEntry(ISession session, long lifeCycleID, long queueID, IWorkItem item, ObjectType objectType, string message)
        {
            // The cast requires the session to be the concrete Session type and throws
            // InvalidCastException otherwise.
            _transactionLogService.CreateEntry(
                (Meldanix.Core.Session)session,
                lifeCycleID,
                queueID,
                item,
                objectType,
                ID,
                Name,
                0,
                0,
                0,
                message: message);
        }

        /// <summary>
        /// Ensures the task type service and configuration is loaded.
        /// If the configuration fails to load, there will be no _taskExecution
        /// </summary>
        public void EnsureInitialized()
        {
            // Double-checked locking; the first test avoids taking the lock on every call after
            // initialization.
            if (!_isInitialized) //don't bother locking if we don't need to
            {
                lock (_lock)
                {
                    if (!_isInitialized) //try again now that we have the lock
                    {
                        // The out parameter may hold a value even when the lookup fails, so it is
                        // cleared explicitly.
                        if (!_taskManagerService.TryGetTaskTypeService(Type, out _taskTypeService))
                        {
                            _taskTypeService = null;
                        }
                        else
                        {
                            // Configuration is loaded only for a known task type; with an unknown
                            // type _taskConfiguration stays null.
                            EnsureConfigurationLoaded();

                            if (_taskConfiguration != null)
                            {
                                // Use the AddIn model to get the service. This means that add-ins can register their own type with DI
                                var iface = Tasks.TaskTypeExecutionTypedConfigurationHelper.GetITaskExecutionIface(_taskConfiguration.GetType());
                                // GetService returns null when nothing is registered for the
                                // interface, leaving _taskExecution null for Execute to report.
                                _taskExecution = (ITaskTypeExecution)_serviceProvider.GetService(iface);
                            }
                        }

                        _isInitialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Ensures the task type configuration is loaded.
        /// </summary>
        private void EnsureConfigurationLoaded()
        {
            try
            {
                // The schema type chosen here selects which table the configuration is read from
                // for this ID.
                if (IsAction)
                {
                    _taskConfiguration = _taskConfigurationProvider.GetTaskConfiguration<FenteLor.action>(DataSourceName, ID);
                }
                else
                {
                    _taskConfiguration = _taskConfigurationProvider.GetTaskConfiguration<ruletable>(DataSourceName, ID);
                }
            }
            catch (Exception ex)
            {
                _taskConfiguration = null;
                _loadConfigException = ex;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="ITask"/> is equal to the current task.
        /// </summary>
        /// <param name="other">The TaskSettings object to compare with the current TaskSettings object.</param>
        /// <returns>
        ///   <c>True</c> if the specified <see cref="ITask"/> is equal to this <see cref="ITask"/>; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool Equals(ITask other)
        {
            Guard.DoNotVerify(other);

            if (other == null)
            {
                return false;
            }

            // The base comparison matches only the data source name, using an ordinal
            // case-sensitive comparison; derived types add the ID check.
            if (!string.Equals(DataSourceName, other.DataSourceName, StringComparison.InvariantCulture))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies the task type is licensed.
        /// </summary>
        /// <param name="session">The session.</param>
        private void VerifyTaskIsLicensed(ISession session)
        {
            // License
            ITaskTypeLicenseService licensedService;
            // A task type with no licence service is treated as not needing a licence.
            if (Meldanix.Common.Core.ServiceProvider.GetRequiredService<ITaskManagerService>().TryGetServiceForTaskType(Type, out licensedService))
            {
                if (!licensedService.IsSessionLicensed(session, new Services.Implementation.AddInLicenseServiceImpl(DataSourceName)))
                {
                    // The licence name is added to the message only when it has text.
                    if (string.IsNullOrWhiteSpace(licensedService.LicenseFriendlyName))
                    {
                        throw new InvalidLicensingException(string.Format("A license is required to execute the task type {0} ({1})", _taskTypeService.Name, _taskTypeService.ID));
                    }
                    throw new InvalidLicensingException(string.Format("A license is required to execute the task type {0} ({1}).  The required license is: {2}", _taskTypeService.Name, _taskTypeService.ID, licensedService.LicenseFriendlyName));
                }
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Before initialization, or for an unknown type, the task type Guid is shown instead
            // of its service name.
            var taskType = _taskTypeService == null ? Type.ToString() : _taskTypeService.Name;
            return string.Format("{0}: [{1}] {2} ({3})", _actionOrRuleText, ID, Name, taskType);
        }
    }
}
