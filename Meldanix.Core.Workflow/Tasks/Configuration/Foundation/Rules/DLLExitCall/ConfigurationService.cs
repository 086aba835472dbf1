/*
 * Configuration service for the DLL exit call rule. It adds only a constructor, so its defaults
 * and property-bag support come from the base.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.DLLExitCall;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.DLLExitCall
{
	internal class ConfigurationService: ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService): base(module, taskTypeService)
		{
		}
	}
}
