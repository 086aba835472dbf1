/*
 * Writes a custom entry to the transaction log. The configured text is first expanded against the
 * work item, its life cycle, the queue and an optional property bag. Execute fetches the property
 * bag, looks up the life cycle by the ID in args and builds a text formatter from all of these. It
 * expands every mask, including encrypted keywords, and passes the text to the transaction log
 * service. The result is always None, and the last execution status is not changed.
 */
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CustomLogEntry;

namespace Meldanix.Workflow.Core.Tasks.Actions.CustomLogEntry
{
    /// <summary>
    /// Each instance keeps its four injected services for the lifetime of the action.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Each service is checked by Guard, so a null argument fails construction.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils,
                         ILifeCycleProvider lifeCycleProvider,
                         ITransactionLogService transactionLogService,
                         ITextFormatterProvider textFormatterProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            Guard.VerifyArgumentNotNull(transactionLogService, nameof(transactionLogService));
            Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _lifeCycleProvider = lifeCycleProvider;
            _transactionLogService = transactionLogService;
            _textFormatterProvider = textFormatterProvider;
        }

        /// <summary>
        /// The queue may be null because it is not verified. The log entry then records queue ID 0
        /// in place of a real queue.
        /// </summary>
        public override ExecutionResult Execute(Meldanix.ISession session,
                                                IWorkItem item,
                                                IQueue queue,
                                                TaskConfiguration configuration,
                                                ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Nothing below changes this value, so a successful write and every return both yield
            // None.
            ExecutionResult result = ExecutionResult.None;

            //Get property bag if one is being used
            Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag =
                                          _taskExecutionUtils.PropertyBags.GetPropertyBag(session,
                                                                                          configuration.PropertyBagType,
                                                                                          item,
                                                                                          args);

            // The life cycle comes from args.LifeCycleID within the session's data source; the
            // same ID is also written into the log entry.
            var lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, args.LifeCycleID);
            // The formatter needs the item, life cycle, queue and property bag together, because
            // the mask can refer to keywords and property bag values.
            var formatter = _textFormatterProvider.Create(session, item, lifeCycle, queue, propertyBag);

            //expand the keyword and property bag masks for the log text.
            var logText = formatter.ExpandTextMaskAllEncryptedKWs(configuration.CustomLogText);

            //write the log text to the transaction log
            _transactionLogService.CreateEntry(session,
                                               args.LifeCycleID,
                                               queue?.ID ?? 0,
                                               item,
                                               ObjectType.CustomLogEntryAction,
                                               args.TaskID,
                                               args.TaskName,
                                               0,
                                               param2: 0,
                                               flags: 0,
                                               message: logText);

            // The entry is created with ObjectType.CustomLogEntryAction, the task ID and name,
            // zeros for the remaining numeric parameters and flags, and the expanded text as its
            // message.
            return result;
        }

        /// <summary>
        /// Provides the property bag lookup used to resolve bag masks.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly ITransactionLogService _transactionLogService;
        private readonly ITextFormatterProvider _textFormatterProvider;
    }
}
