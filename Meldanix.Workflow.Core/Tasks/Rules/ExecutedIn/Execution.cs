/*
 * Reports whether workflow is running on the platform named in the configuration by comparing the
 * configured platform with the Platform value in the injected WorkflowOptions.
 */
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.ExecutedIn;
using Microsoft.Extensions.Options;

namespace Meldanix.Workflow.Core.Tasks.Rules.ExecutedIn
{
    /// <summary>
    /// Checks the platform Iw_Execute is running under
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Fields (1)

        private readonly IOptions<WorkflowOptions> _workflowOptions;

        #endregion Fields

        #region Constructors (1)

        public Execution(IOptions<WorkflowOptions> workflowOptions)
        {
            Guard.VerifyArgumentNotNull(workflowOptions, "workflowOptions");

            _workflowOptions = workflowOptions;
        }

        #endregion Constructors

        #region Overrides of ExecutionBase<IWorkItem>

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            ExecutionResult result = ExecutionResult.False;

            // The Server setting matches any runtime platform other than Client, while the Client
            // setting matches only Client. A runtime platform of Server therefore passes the
            // Server check and fails the Client check. A configured platform other than these two
            // falls through the switch and yields False.
            switch (configuration.Platform)
            {
                case Platforms.Server:
                    // The options are read through Value on each call rather than being copied
                    // into a field.
                    if (_workflowOptions.Value.Platform != Platforms.Client)
                    {
                        result = ExecutionResult.True;
                    }
                    break;

                case Platforms.Client:
                    if (_workflowOptions.Value.Platform == Platforms.Client)
                    {
                        result = ExecutionResult.True;
                    }
                    break;
            }

            return result;
        }

        #endregion Overrides of ExecutionBase<IWorkItem>
    }
}
