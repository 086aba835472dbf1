/*
 * Reports the property names this rule depends on. It passes the "WorkItemProperty" key to the
 * base helper. Property-based filter values are stored under that key.
 */
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists
{
    internal class DependencyService : EntityDependencyServiceBase
    {
        public DependencyService( ConfigurationModule module )
            : base( module )
        {
        }

        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            return GetPropertyNames( configuration, "WorkItemProperty" );
        }
    }
}
