/*
 * Exposes the property named in the Display Object For Input configuration as a dependency,
 * because the object ID to display is read from it. At most one name is returned. Nothing is
 * returned when the key is absent or the name is empty or blank.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput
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
