/*
 * Defaults DesiredResult to 0 for a new last-execution-result rule, and the report displays 0 as
 * true.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckLastExecutionResult;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckLastExecutionResult
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("DesiredResult", 0L);
		}
	}
}
