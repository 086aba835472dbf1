/*
 * Writes a configured message to the workflow trace after expanding keyword and property bag masks
 * in it. Execute resolves the property bag and the life cycle from args. It builds a text
 * formatter over the item, life cycle, queue and bag, expands every mask including encrypted
 * keywords, and writes the result. Nothing else changes: the last execution status is untouched
 * and the result is None.
 */
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CustomWFTraceMessage;

namespace Meldanix.Workflow.Core.Tasks.Actions.CustomWFTraceMessage
{
    /// <summary>
    /// Holds three injected services used only to build the formatter.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Each service is checked by Guard, so a null argument fails construction.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils,
                         ILifeCycleProvider lifeCycleProvider,
                         ITextFormatterProvider textFormatterProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _lifeCycleProvider = lifeCycleProvider;
            _textFormatterProvider = textFormatterProvider;
        }

        /// <summary>
        /// The queue is not verified and may be null; it is passed to the formatter as it is.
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

            // The property bag type from the configuration selects which bag, if any, the mask can
            // read from.
            Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag =
                                          _taskExecutionUtils.PropertyBags.GetPropertyBag(session,
                                                                                          configuration.PropertyBagType,
                                                                                          item,
                                                                                          args);

            // The life cycle is looked up from args.LifeCycleID in the session's data source so
            // the formatter can resolve life cycle masks.
            var lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, args.LifeCycleID);
            // The formatter combines item, life cycle, queue and property bag, so one mask can mix
            // keyword and bag values.
            var formatter = _textFormatterProvider.Create(session, item, lifeCycle, queue, propertyBag);

            //expand the keyword and property bag masks for the message.
            var message = formatter.ExpandTextMaskAllEncryptedKWs(configuration.Message);

            //call the trace object to write the output
            args.WorkflowTrace.Write(message);

            //Task actions shouldn't return any special return value to manage the lifecycle token
            return ExecutionResult.None;
        }

        /// <summary>
        /// Provides the property bag lookup used by Execute.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly ITextFormatterProvider _textFormatterProvider;
    }
}
