/*
 * Answers a workflow rule by checking whether an email work item has attachments, with an option
 * to invert the answer. After ValidateEmailContent passes, the message file on the first page of
 * the latest revision's default rendition is opened. MailFormatter then counts its attachments,
 * including embedded items if IncludeEmbedded is set. A count above zero gives True and zero gives
 * False, and IsNotAttachmentExists swaps the two. A document that fails validation returns None
 * with the status left at Failure.
 */
using Meldanix.Common;
using Meldanix.Core.Email.Formatting;
using Meldanix.Core.PlatterManagement;
using Meldanix.Integrations;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Email.Rules.AttachmentExists
{
    /// <summary>
    /// Provides an execution pathway for the Attachment Exists Rule task.
    /// </summary>
    /// <seealso cref="IbpmTaskTypeExecution{IWorkItem, Configuration}" />
    internal class Execution : EmailExecutionBase<
        Configuration.Email.Rules.AttachmentExists.Configuration,
        IWorkItem>
    {
        /// <summary>
        /// Used to fetch the work item as a document.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Initializes an instance of <see cref="Execution"/> class with the specified task execution utils.
        /// </summary>
        /// <param name="taskExecutionUtils">The task execution utilities.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
            : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(
                taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <param name="sessionIn">The session.</param>
        /// <param name="item">The item.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="configuration">The task configuration</param>
        /// <param name="args">The arguments.</param>
        /// <returns>
        /// Meldanix.Workflow.Tasks.ExecutionResult.True if the message has an attachment.
        /// Meldanix.Workflow.Tasks.ExecutionResult.False if message does not have an attachment.
        /// </returns>
        public override ExecutionResult Execute(ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Configuration.Email.Rules.AttachmentExists.Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            #region local variable declarations

            var session = (Session)sessionIn;
            // None is what a failed validation returns, since only the validated path assigns True
            // or False.
            var executionResult = ExecutionResult.None;
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            #endregion

            var sourceDocument = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            if (ValidateEmailContent(session, args.WorkflowTrace, sourceDocument, args))
            {
                using (session.Security.OverrideDocumentTypePrivilegeChecks(
                    DocumentPrivilege.ExpandedViewAnnotationHistory | DocumentPrivilege.ViewPages))
                {
                    // The retrieved page stream is disposed right after the count is taken.
                    using (var mailStream = Factory.GetRetrieval(session)
                        .GetDocStream(sourceDocument.DefaultRenditionOfLatestRevision.Pages[0]))
                    {
                        // Optional setting. It decides whether embedded items count as
                        // attachments.
                        configuration.TaskConfiguration.TryGetValue("IncludeEmbedded", out bool includeEmbedded);
                        long numAttachments = new MailFormatter().GetMailStreamAttachCount(mailStream, includeEmbedded);
                        // Any positive count means attachments exist. For example, a count of 3
                        // gives True and a count of 0 gives False.
                        if (numAttachments > 0)
                        {
                            executionResult = ExecutionResult.True;
                        }
                        else
                        {
                            executionResult = ExecutionResult.False;
                        }

                        configuration.TaskConfiguration.TryGetValue("IsNotAttachmentExists", out bool isNot);

                        // Inversion turns the rule into "no attachment exists". For example, 0
                        // attachments with IsNotAttachmentExists set returns True.
                        if (isNot == true)
                        {
                            executionResult = (executionResult == ExecutionResult.True) ? ExecutionResult.False : ExecutionResult.True;
                        }
                    }
                }

                // Success is recorded only after a result was computed on the validated path.
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return executionResult;
        }
    }
}
