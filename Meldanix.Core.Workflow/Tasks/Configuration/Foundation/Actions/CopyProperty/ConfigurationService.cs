/*
 * Sets the defaults for the copy-property action: the copy type starts in copy-property mode and
 * overwriting an existing value starts off. It also reports that the action supports property
 * bags.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyProperty;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyProperty
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, global::Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags => true;

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// The enum is stored as a long because the dependency service reads this key as a long
			// and compares it against the same cast.
			args.Configuration.Set("CopyPropertyType", (long)global::Meldanix.Workflow.Tasks.Actions.CopyProperty.CopyPropertyType.CopyProperty);
			args.Configuration.Set("OverwriteIfExists", false);
		}
	}
}
