/*
 * Reports the single item property, if any, that a task configuration names under its PropertyName
 * key.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.ApproveRejectItem;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ApproveRejectItem
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            string propertyName;
            // No key, or a blank or whitespace-only name, yields an empty sequence; otherwise
            // exactly one name is returned.
            if (configuration.TryGetValue("PropertyName", out propertyName) &&
                   !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
