/*
 * Yields the property names that a Replace Keyword configuration refers to, old first and then
 * new. Missing, empty or whitespace-only names are skipped, and duplicates are not removed.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReplaceKeyword
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Each name is yielded whenever it is present, even if the matching Get…FromProperty
            // flag is off.
            if (configuration.TryGetValue("OldValueProperty", out string oldValueProperty))
            {
                if (!string.IsNullOrWhiteSpace(oldValueProperty))
                    yield return oldValueProperty;
            }
            if(configuration.TryGetValue("NewValueProperty", out string newValueProperty))
            {
                if (!string.IsNullOrWhiteSpace(newValueProperty))
                    yield return newValueProperty;
            }
        }
    }
}
