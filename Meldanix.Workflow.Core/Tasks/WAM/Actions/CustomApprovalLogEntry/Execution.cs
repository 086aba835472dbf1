/*
 * Writes a custom text entry to the approval audit log for a work item. Execute rejects a zero
 * process ID, gets a property bag for the item, and expands keywords in the configured text
 * through a formatter built from the session, item, life cycle, queue and property bag. It then
 * looks up the process and the item's current approval in it, and uses that to pick which
 * audit-log overload to call. The task holds no state beyond its injected services, returns
 * ExecutionResult.None unless an exception is thrown, and does not set LastExecutionStatus.
 */
namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.CustomApprovalLogEntry
{
    using System.Diagnostics.CodeAnalysis;

    using Meldanix.Types;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Providers;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.WAM.Actions.CustomApprovalLogEntry;
    using Meldanix.Workflow.WAM;
    using Meldanix.Workflow.WAM.Providers;

    [ExcludeFromCodeCoverage]
    internal class Execution : WAMExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IApprovalProcessProvider _apprProcessProvider;
        private readonly IApprovalAuditLogService _auditService;
        private readonly ITextFormatterProvider _textFormatterProvider;

        /// <summary>
        /// Every dependency is checked for null here, so a missing service fails when the object is
        /// built rather than during a workflow run.
        /// </summary>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IApprovalProcessProvider apprProcProvider,
            IApprovalAuditLogService auditService,
            ITextFormatterProvider textFormatterProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(apprProcProvider, nameof(apprProcProvider));
            Guard.VerifyArgumentNotNull(auditService, nameof(auditService));
            Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _apprProcessProvider = apprProcProvider;
            _auditService = auditService;
            _textFormatterProvider = textFormatterProvider;
        }

        /// <seealso cref="ITaskExecutionModule.Execute"/>
        public override ExecutionResult Execute(
            ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // The queue may be null and is passed unchanged to the text formatter.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // A zero ProcessID is rejected, but a non-zero ID of a process that cannot be found
            // still gets a log entry without path and level.
            if (configuration.ProcessID == 0)
            {
                throw new TaskTypeConfigurationException(
                    "Process has not been configured");
            }

            ILifeCycle lifeCycle = args.LifeCycle;
            // The bag type comes from the configuration and is passed to the formatter with the
            // life cycle and queue.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                session, configuration.PropertyBagType, item, args);
            // Keywords in the custom text are expanded with encrypted keyword values masked, so
            // they never reach the audit log in clear.
            string customTextToBeLogged =
                _textFormatterProvider.Create(session, item, lifeCycle, queue, propertyBag, false).ExpandTextMaskAllEncryptedKWs(configuration.CustomLogText);

            IWorkItemApproval approval = null;
            // An unknown process ID gives null here and is not treated as an error.
            IApprovalProcess process
                = _apprProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ProcessID);
            // Approval stays null both when the process is not found and when the item has no
            // approval in it, so both cases take the process-only branch below.
            if (process != null)
            {
                approval = process.GetWorkItemApproval(item);
            }

            // Without a current approval for the item, the entry is logged against the process
            // alone; with one, it also carries the item's current path and level.
            if (approval == null)
            {
                _auditService.CreateCustomLogEntry(session, item, configuration.ProcessID, customTextToBeLogged);
            }
            else
            {
                _auditService.CreateCustomLogEntry(
                    session,
                    item,
                    configuration.ProcessID,
                    approval.ApprovalPathID,
                    approval.ApprovalLevelID,
                    customTextToBeLogged);
            }

            // This task never suspends, so Resume is never needed for it.
            return ExecutionResult.None;
        }
    }
}
