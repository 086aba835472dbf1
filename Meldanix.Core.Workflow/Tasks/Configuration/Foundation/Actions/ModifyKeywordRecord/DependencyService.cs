/*
 * Reports the property names a keyword-record modification task depends on, by converting the
 * studio configuration into the action's own TaskConfiguration and handing its search criteria and
 * keyword value settings to a shared TasksUtils helper.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ModifyKeywordRecord;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ModifyKeywordRecord
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Returns the property names used by the search criteria; the modification settings add no
        /// names here.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            TaskConfiguration config = new TaskConfiguration();
            // The converted object, not the raw studio configuration, supplies SearchCriteria and
            // KeywordValueSettings, so the conversion must run before the lookup below.
            config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);

            return TasksUtils.GetSearchCriteriaPropertyNames(config.SearchCriteria, config.KeywordValueSettings);
        }
    }
}
