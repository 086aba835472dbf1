/*
 * Provides the delete-keyword configuration service with property bags enabled. New configurations
 * start with wildcards disabled and the use-property-name flag false, so the report and validation
 * services take the literal keyword value path by default.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeyword
{
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.DeleteKeyword.TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule? module, Meldanix.Workflow.Tasks.ITaskTypeService? taskTypeService)
			: base(module, taskTypeService)
		{ }

		public override bool SupportsPropertyBags => true;

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set(Meldanix.Workflow.Tasks.Actions.DeleteKeyword.TaskConfiguration.ConfigAllowWildcards, false);
			args.Configuration.Set(Meldanix.Workflow.Tasks.Actions.DeleteKeyword.TaskConfiguration.ConfigUsePropertyName, false);

		}
	}
}
