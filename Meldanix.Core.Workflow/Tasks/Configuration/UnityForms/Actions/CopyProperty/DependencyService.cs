/*
 * Reports the one property name that copy-property depends on. Nothing is yielded when the key is
 * missing or the value is empty or whitespace, so a blank name never becomes a dependency.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CopyProperty
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Evaluated lazily: the configuration is read only when the caller enumerates the
            // result.
            if (configuration.TryGetValue(Configuration.PROPERTYNAME, out string propertyName) && !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
