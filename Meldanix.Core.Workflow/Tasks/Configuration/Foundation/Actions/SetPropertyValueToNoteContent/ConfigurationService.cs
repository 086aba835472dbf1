/*
 * Configuration service for the note-content task; its only change from the base is reporting
 * support for property bags.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueToNoteContent;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValueToNoteContent
{
  internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
  {
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
    {
    }

    public override bool SupportsPropertyBags => true;
  }
}
