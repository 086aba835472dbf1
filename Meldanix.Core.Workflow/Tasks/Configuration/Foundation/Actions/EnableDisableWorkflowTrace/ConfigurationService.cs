using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Workflow.Tasks.Actions.EnableDisableWorkflowTrace;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.EnableDisableWorkflowTrace
{
  /// <summary>
  /// Handles configuration screen interactions.
  /// </summary>
  internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
  {
    public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
      : base( module, taskTypeService )
    {
    }

    /// <summary>
    /// New configurations start enabled. When used as a timed event, the most likely intent is to
    /// turn tracing on.
    /// </summary>
    public override void SetDefaultConfiguration( ConfigurationArgs args )
    {
      // if this is used as a timed event, it makes most sense to assume
      // the modifier was just hoping to turn workflow trace on.
      args.Configuration.Set( TaskConfiguration.TaskConfigurationConstants.Enabled, true );
    }
  }
}
