/*
 * Supplies the configuration-screen service for the EndKeywordRecord action on top of
 * ConfigurationServiceBase with the action's own TaskConfiguration type; its only change from the
 * base is turning on support for property bags.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Workflow.Tasks.Actions.EndKeywordRecord;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.EndKeywordRecord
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
