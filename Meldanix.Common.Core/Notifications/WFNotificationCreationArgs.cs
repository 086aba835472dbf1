using Meldanix.Common.Core.Configuration;

namespace Meldanix.Common.Core.Notifications
{
    /// <summary>
    /// A workflow notification's creation arguments: the notification type and the life cycle it
    /// belongs to (ItemID.None or null for a notification shared by all life cycles).
    /// </summary>
    public class WFNotificationCreationArgs : NotificationCreationArgs
    {
        public WFNotificationCreationArgs()
        {
            ProcessScope = NotificationProcessScope.Workflow;
            LifeCycle = ItemID.None;
        }

        public WFNotificationCreationArgs(NotificationType notificationType, ItemID lifeCycle)
            : this()
        {
            NotiType = (long)notificationType;
            LifeCycle = lifeCycle ?? ItemID.None;
        }

        public ItemID LifeCycle { get; set; }
    }
}
