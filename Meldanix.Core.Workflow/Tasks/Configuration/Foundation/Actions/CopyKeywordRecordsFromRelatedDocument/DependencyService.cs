/*
 * Reports the document properties the copy-from-related action depends on, by deserializing its
 * stored configuration and handing the search criteria and their keyword value settings to a
 * shared TasksUtils helper.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsFromRelatedDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsFromRelatedDocument
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Only property names from the search criteria count; the group IDs name no properties.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // A new TaskConfiguration is built on each call, so the result reflects only the
            // configuration passed in and nothing is kept between calls.
            TaskConfiguration config = new();
            config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);

            return TasksUtils.GetSearchCriteriaPropertyNames(config.SearchCriteria, config.KeywordValueSettings);
        }
    }
}
