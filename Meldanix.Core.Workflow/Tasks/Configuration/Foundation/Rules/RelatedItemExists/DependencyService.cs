/*
 * Reports the property that the related-item-exists rule depends on. It yields a name only when
 * the "Flags" value has UsesPropertyDatabase set and PropertyName holds a non-blank string, so at
 * most one name is returned.
 */
using System.Collections.Generic;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using DatabaseFlags = Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedItemExists;

class DependencyService : DependencyServiceBase
{
    public DependencyService(ConfigurationModule module) : base(module) { }

    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
        // The flag check comes first, so PropertyName is not read at all when the property
        // database is not in use.
        if (IsFlagSet(configuration, DatabaseFlags.RuleTableFlags.UsesPropertyDatabase, "Flags")
            && configuration.TryGetValue<string>("PropertyName", out var properyName)
            && !string.IsNullOrWhiteSpace(properyName))
        {
            yield return properyName;
        }
    }
}
