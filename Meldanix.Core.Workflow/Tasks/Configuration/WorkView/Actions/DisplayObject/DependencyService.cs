/*
 * Reports the process property that the Display Object action takes its object ID from, so the
 * workflow can track that property as a dependency. At most one name is yielded, and none when the
 * property name key is missing, empty or only whitespace.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject
{
    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            //Get the name of the property so it can be used as a dependency
            if (configuration.TryGetValue(TaskTypeConfigurationKeys.PropertyName, out string propertyName) && 
                !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
