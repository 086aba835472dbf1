/*
 * Reports the property names this rule depends on. It passes the "WorkItemProperty" key to the
 * base helper. The property-name source stores its value under that key.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.CheckValue
{
    internal class DependencyService : EntityDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            return GetPropertyNames(configuration, "WorkItemProperty");
        }
    }
}
