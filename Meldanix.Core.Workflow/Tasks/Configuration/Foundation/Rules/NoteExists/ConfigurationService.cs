/*
 * Declares property-bag support for the note rule and seeds a new configuration with no note type
 * selected and the existence check rather than the absence check.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.NoteExists;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.NoteExists
{
  internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
  {
    public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
      : base(module, taskTypeService)
    {
    }

    public override bool SupportsPropertyBags
    {
      get { return true; }
    }

    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
      // Starting with ItemID.None leaves the note type unselected until one is configured.
      args.Configuration.Set("NoteType", Meldanix.Common.Core.Configuration.ItemID.None);
      args.Configuration.Set("IsNoteNotExists", false);
    }
  }
}
