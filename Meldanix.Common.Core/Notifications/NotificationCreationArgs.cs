namespace Meldanix.Common.Core.Notifications
{
    public class NotificationCreationArgs
    {
        public object AutomaticallyGenerated { get; set; }
        public long NotiType { get; set; }
        public string NotificationName { get; set; }
        public Meldanix.Common.Core.Notifications.NotificationProcessScope ProcessScope { get; set; }
    }
}
