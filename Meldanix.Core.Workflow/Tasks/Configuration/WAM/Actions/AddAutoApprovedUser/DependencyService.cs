/*
 * Yields the one property name a task configuration refers to through its PropertyName key, or
 * nothing.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.AddAutoApprovedUser;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AddAutoApprovedUser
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
            // A missing key and a blank or whitespace-only name both give an empty sequence, so at
            // most one name is ever yielded.
            if (configuration.TryGetValue("PropertyName", out propertyName) &&
                   !string.IsNullOrWhiteSpace(propertyName))
            {
                yield return propertyName;
            }
        }
    }
}
