/*
 * Settings holder for the check-notification-completed rule, adding nothing to its base.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Notifications;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Rules.CheckNotificationCompleted
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
