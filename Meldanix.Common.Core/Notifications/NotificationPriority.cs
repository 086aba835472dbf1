/*
 * Notification priorities, numbered 0 to 4 in declaration order.
 */
namespace Meldanix.Common.Core.Notifications
{
    public enum NotificationPriority
    {
        High,
        Low,
        Normal,
        HighPriority,
        LowPriority,
    }
}
