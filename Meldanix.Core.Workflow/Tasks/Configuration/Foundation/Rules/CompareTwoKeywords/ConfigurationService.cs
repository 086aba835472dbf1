/*
 * Sets the defaults for the two-keyword comparison rule and declares that its configuration can
 * use property bags.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CompareTwoKeywords;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoKeywords
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags
		{
			get
			{
				return true;
			}
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// The base defaults are applied first. IgnoreCase then starts off and Operator starts
			// at 0 as a long, and both replace any value the base set for those keys.
			base.SetDefaultConfiguration(args);
			args.Configuration.Set("IgnoreCase", false);
			args.Configuration.Set("Operator", 0L);
		}
	}
}
