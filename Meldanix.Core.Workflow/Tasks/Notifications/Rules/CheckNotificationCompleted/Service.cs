/*
 * Makes the configuration-side CheckNotificationCompleted service available in this namespace,
 * handing the configuration module unchanged to its base.
 */
namespace Meldanix.Core.Workflow.Tasks.Notifications.Rules.CheckNotificationCompleted
{
    using Meldanix.Core.Workflow.Tasks.Configuration;

    internal class Service : Configuration.Notifications.Rules.CheckNotificationCompleted.Service
    {
        public Service(ConfigurationModule module)
            : base(module)
        {
        }
    }
}
