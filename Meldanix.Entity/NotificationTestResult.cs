/*
 * Three outcomes of a notification test, numbered one to three.
 */
namespace Meldanix.Entity
{
    public enum NotificationTestResult
    {
        SendOK  = 1,
        SendNOW = 2,
        DoNotSend = 3,
    }
}
