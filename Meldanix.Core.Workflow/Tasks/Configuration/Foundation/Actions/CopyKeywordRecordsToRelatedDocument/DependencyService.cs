/*
 * Reports the document properties the copy-to-related action depends on: the stored configuration
 * is deserialized into a TaskConfiguration, and only its search criteria and keyword value
 * settings are passed to TasksUtils to produce the names.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsToRelatedDocument;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsToRelatedDocument
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Property names come only from the search criteria; the record type and destination
        /// settings add none.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // A fresh TaskConfiguration on each call keeps the result tied to the configuration
            // argument.
            var taskConfig = new TaskConfiguration();
            taskConfig.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, configuration);
            return TasksUtils.GetSearchCriteriaPropertyNames(taskConfig.SearchCriteria, taskConfig.KeywordValueSettings);
        }
    }
}
