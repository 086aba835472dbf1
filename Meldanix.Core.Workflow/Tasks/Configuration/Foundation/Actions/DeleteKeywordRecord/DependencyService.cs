/*
 * Lists the workflow property names the delete-keyword-record action depends on. It converts the
 * studio configuration to the typed task configuration and returns whatever names the shared
 * search-criteria helper derives from its search criteria and keyword value settings.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeywordRecord
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule? module)
			: base(module) 
		{}

		public override IEnumerable<string> GetPropertyNames(Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
		{
			var config = new TaskConfiguration();
			config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, configuration);
			return TasksUtils.GetSearchCriteriaPropertyNames(config.SearchCriteria, config.KeywordValueSettings);
		}
	}
}
