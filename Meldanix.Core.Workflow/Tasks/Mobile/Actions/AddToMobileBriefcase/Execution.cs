/*
 * Workflow action that performs no work: each call writes a fixed "not supported" message to the
 * workflow trace and the error viewer, then returns BreakAll.
 */
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Mobile.Actions.AddToMobileBriefcase
{
  using Meldanix.Core.Workflow.Tasks.Configuration.Mobile.Actions.AddToMobileBriefcase;

  internal class Execution : ExecutionBase<Configuration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IPropertyBagService _propertyBagService;

    public Execution(
        ITaskExecutionUtils taskExecutionUtils,
        IPropertyBagService propertyBagService)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

      _taskExecutionUtils = taskExecutionUtils;
      _propertyBagService = propertyBagService;
    }

    public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
    {
      // A null session, item, configuration or args throws before anything is written; the queue
      // is not checked.
      Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      string message = "The action 'Add to Mobile Briefcase' is not supported";

      args.WorkflowTrace.Write(message);
      ErrorViewerWriter.WriteMessage(message);

      // BreakAll is returned on every call, whatever the item or configuration holds.
      return ExecutionResult.BreakAll;
    }
  }
}
