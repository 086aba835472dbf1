/*
 * Reports the property the delete-object action reads its object ID from as a dependency: one name
 * when PropertyName is set and not blank, and none otherwise, whatever the delete source.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject
{
    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("PropertyName", out string propertyName)
                && !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
