/*
 * Rule task that answers True when a document's default rendition already uses the text encoding
 * configured as a code page, and False otherwise. Execute resolves the work item as a document,
 * reads the TextEncoding entry and checks that it maps to an Encoding. It then traces both
 * encodings and compares them.
 */
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.Unicode.Rules.CheckTextEncoding;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Text;
using System.Collections.Immutable;
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.Infrastructure;
using Base = Meldanix.Core.Workflow.Tasks.Configuration.Unicode.Rules.CheckTextEncoding.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Unicode.Rules.CheckTextEncoding
{
    /// <summary>
    /// Contains the logic for the Check Text Encoding Rule.
    /// </summary>
    internal class Execution : ExecutionBase<Base, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Initializes a new instance of the Execution class.
        /// </summary>
        /// <param name="taskExecutionUtils">Utility object for optimizing Task Execution.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils), null);
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <inheritdoc />
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Base configuration, ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, nameof(item), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, nameof(configuration), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, nameof(args), null);

            Session session = (Session)sessionIn;

            Document workItem = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            long textEncoding;
            // A missing or unreadable TextEncoding entry is treated as a configuration error and
            // raised as an exception, not returned as a False rule result.
            if (!configuration.TaskConfiguration.TryGetValue("TextEncoding", out textEncoding))
            {
                throw new InvalidConfigurationException(string.Format("Unable to get Text Encoding from Configuration object. Text Encoding is either invalid or not configured"));
            }

            // GetEncoding is called here only to validate the code page. Any exception it throws
            // is replaced with InvalidConfigurationException, so an unknown code page is reported
            // as bad configuration rather than as a rule outcome.
            try
            {
                Encoding.GetEncoding((int)textEncoding);
            }
            catch
            {
                throw new InvalidConfigurationException(string.Format("Unable to resolve Encoding from Code Page.  Text Encoding is either invalid or not configured."));
            }

            args.WorkflowTrace.Write("Comparing Document Encoding: {0} against Configured Encoding: {1}", workItem.DefaultRenditionOfLatestRevision.TextEncoding, Encoding.GetEncoding((int)textEncoding));

            // The rendition's Encoding is compared with one freshly resolved from the configured
            // code page; a match yields True and anything else yields False.
            if (workItem.DefaultRenditionOfLatestRevision.TextEncoding == Encoding.GetEncoding((int)textEncoding))
            {
                return ExecutionResult.True;
            }

            return ExecutionResult.False;
        }
    }
}
