/*
 * Declares that the keyword-value rule supports property bags and seeds a new configuration to
 * test that the keyword exists, with the all-instances option off.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.KeywordValueExists;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordValueExists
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
      args.Configuration.Set("AllMIKSInstances", false);
      // With Exists true by default, the configuration report also shows the all-instances check
      // box.
      args.Configuration.Set("Exists", true);
    }
  }
}
