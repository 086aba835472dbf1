/*
 * Reports the property that the create-object action writes its object ID to as a dependency. It
 * yields nothing when the name is absent, null or whitespace, and otherwise exactly that one name.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument
{
    internal class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("ObjectIDPropertyName", out string propertyName)
                && !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
