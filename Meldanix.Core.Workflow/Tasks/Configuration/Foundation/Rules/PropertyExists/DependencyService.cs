/*
 * Reports the property that the property-exists rule depends on. It yields at most one name, and
 * none when the key is absent or its value is null, empty or whitespace.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PropertyExists;

class DependencyService : DependencyServiceBase
{
    public DependencyService(ConfigurationModule module) : base(module) { }

    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
        if (configuration.TryGetValue("PropertyName", out string? properyName) && !string.IsNullOrWhiteSpace(properyName))
        {
            yield return properyName;
        }
    }
}
