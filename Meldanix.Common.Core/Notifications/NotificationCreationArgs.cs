namespace Meldanix.Common.Core.Notifications
{
    /// <summary>
    /// What a new notification is created from: its type, name and process scope; the scope
    /// decides which of the derived argument kinds (workflow, document tracking) it is.
    /// </summary>
    public class NotificationCreationArgs
    {
        public bool AutomaticallyGenerated { get; set; }
        public long NotiType { get; set; }
        public string NotificationName { get; set; }
        public Meldanix.Common.Core.Notifications.NotificationProcessScope ProcessScope { get; set; }
    }
}
