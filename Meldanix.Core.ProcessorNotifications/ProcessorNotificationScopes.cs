/*
 * Notification scopes numbered 0 to 4 in declaration order, with NoQueue set apart at 99.
 */
namespace Meldanix.Core.ProcessorNotifications
{
    public enum ProcessorNotificationScopes
    {
        BatchSuccess,
        BatchFail,
        ProcessorStarted,
        ProcessorCompleted,
        Committed,
        NoQueue = 99
    }
}
