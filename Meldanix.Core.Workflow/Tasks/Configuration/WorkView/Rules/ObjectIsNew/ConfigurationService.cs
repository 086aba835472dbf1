/*
 * Configuration service for the object-is-new rule. It reports that the rule supports property
 * bags and offers no configuration pages, returning a new empty list on each GetPages call.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.ObjectIsNew
{
	internal class ConfigurationService
		: WorkviewConfigurationServiceBase<Configuration>
	{
		#region Construction

		public ConfigurationService(
            ConfigurationModule module,
			ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}
		#endregion // Construction
		public override bool SupportsPropertyBags
		{
			get
			{
				return true;
			}
		}

		public override IEnumerable<ITaskTypeConfigurationPage> GetPages(
			ConfigurationArgs args)
		{
			return new List<ITaskTypeConfigurationPage>();
		}
	}
}
