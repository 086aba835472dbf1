/*
 * Reports which property names a copy-keyword-record action depends on. It turns the stored
 * configuration into a typed TaskConfiguration and hands only its search criteria and keyword
 * value settings to TasksUtils. Source, destination and keyword mappings play no part in the
 * result.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecord;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecord
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            var taskConfig = new TaskConfiguration();
            taskConfig.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);

            return TasksUtils.GetSearchCriteriaPropertyNames(taskConfig.SearchCriteria, taskConfig.KeywordValueSettings);
        }
    }
}
