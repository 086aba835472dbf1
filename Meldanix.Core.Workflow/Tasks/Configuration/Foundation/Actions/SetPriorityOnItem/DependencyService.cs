/*
 * Reports the single property name that a set-priority action depends on. A name is reported only
 * when the from-property flag is set and the stored name is not blank, so a name left stored under
 * another source setting is ignored.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPriorityOnItem
{
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.DatabaseFlags;
    using Meldanix.Workflow.Tasks;
    using System.Collections.Generic;

    class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // The checks run in order, so PropertyName is not read at all unless the flag is set;
            // otherwise the iterator yields nothing.
            if (IsFlagSet(configuration,ActionFlags.FROM_PROPERTY) &&
                configuration.TryGetValue("PropertyName", out string val) && (!string.IsNullOrWhiteSpace(val)))
                yield return val;
        }
    }
}
