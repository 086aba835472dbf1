/*
 * Reports the property names that a set-entity-value task writes.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue
{
    internal class DependencyService : EntityDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // The names are read from the WorkItemProperty key.
            return GetPropertyNames(configuration, "WorkItemProperty");
        }
    }
}
