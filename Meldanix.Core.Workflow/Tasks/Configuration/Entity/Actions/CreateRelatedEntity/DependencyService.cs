/*
 * Lists the work item properties that a create-related-entity configuration refers to, by passing
 * the configuration to the entity base class with a fixed setting key.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.CreateRelatedEntity
{
    internal class DependencyService : EntityDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // The base overload does the lookup; this override only supplies the
            // "WorkItemProperty" key.
            return GetPropertyNames(configuration, "WorkItemProperty");
        }
    }
}
