/*
 * Lists the property names a keyword-copy configuration depends on: the source and then the
 * destination keyword-type property name, each returned only when it is present and not blank.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordFromRelatedItems;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordFromRelatedDocument
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Because this is an iterator, the configuration is read only when the caller enumerates,
        /// and zero, one or two names come back, source first.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.SourceKwtPropertyName, out string sourcePropName) &&
                !string.IsNullOrWhiteSpace(sourcePropName))
            {
                yield return sourcePropName;
            }

            if (configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DestKwtPropertyName, out string destPropName) &&
                !string.IsNullOrWhiteSpace(destPropName))
            {
                yield return destPropName;
            }
        }
    }
}
