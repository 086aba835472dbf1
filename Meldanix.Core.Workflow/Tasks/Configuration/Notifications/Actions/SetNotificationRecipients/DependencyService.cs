/*
 * Lists the workflow property names that a set-recipients action's configuration refers to.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients
{
    class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// Yields RecipPropName and then PropertyNameKey, skipping any that is missing or
        /// whitespace. PropertyNameKey is yielded even when UsePropertyName is false.
        /// </summary>
        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue("RecipPropName", out string recipientPropName) && !string.IsNullOrWhiteSpace(recipientPropName))
            {
                yield return recipientPropName;
            }

            if (configuration.TryGetValue("PropertyNameKey", out string propNameKey) && !string.IsNullOrWhiteSpace(propNameKey))
            {
                yield return propNameKey;
            }
        }
    }
}
