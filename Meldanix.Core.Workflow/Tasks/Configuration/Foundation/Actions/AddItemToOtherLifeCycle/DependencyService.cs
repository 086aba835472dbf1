/*
 * Reports which work item properties an add-to-other-life-cycle configuration depends on. It
 * checks the life cycle property name first and then the queue property name.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddItemToOtherLifeCycle
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// Runs lazily, so the configuration is read only when the result is enumerated. It yields
        /// zero, one or two names, and null, empty or whitespace-only names such as " " are
        /// skipped.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("LifeCyclePropertyName", out string lifeCyclePropertyName) && !string.IsNullOrWhiteSpace(lifeCyclePropertyName))
            {
                yield return lifeCyclePropertyName;
            }
            if (configuration.TryGetValue("QueuePropertyName", out string queuePropertyName) && !string.IsNullOrWhiteSpace(queuePropertyName))
            {
                yield return queuePropertyName;
            }
        }
    }
}
