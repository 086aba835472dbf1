/*
 * Gives a new keyword-value check rule an empty compare-to list and operator 0. The empty list is
 * reported as an error by ValidationService until values are entered.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckKeywordValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckKeywordValue
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("KeywordValues", new string[0]);
			// The operator is stored as a long, with the literal 0L, to match how the value is
			// stored for this setting.
			args.Configuration.Set("Operator", 0L);
		}
	}
}
