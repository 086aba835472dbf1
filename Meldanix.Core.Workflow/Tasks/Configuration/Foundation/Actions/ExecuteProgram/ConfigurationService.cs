/*
 * Supplies the configuration service for the ExecuteProgram action; it uses
 * ConfigurationServiceBase with the action's TaskConfiguration unchanged, except that it turns on
 * support for property bags through SupportsPropertyBags.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Workflow.Tasks.Actions.ExecuteProgram;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExecuteProgram
{
  internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
  {
    public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
      : base( module, taskTypeService )
    {
    }

    public override bool SupportsPropertyBags => true;
  }
}
