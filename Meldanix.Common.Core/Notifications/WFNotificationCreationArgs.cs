namespace Meldanix.Common.Core.Notifications
{
    public class WFNotificationCreationArgs
    {
        public WFNotificationCreationArgs()
        {
        }
        public object LifeCycle { get; set; }
        public WFNotificationCreationArgs(object notificationType, object arg1)
        {
        }
    }
}
