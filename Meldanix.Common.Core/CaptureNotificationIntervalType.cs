/*
 * Notification interval units; Undefined comes last, with value 3.
 */
namespace Meldanix.Common.Core
{
    public enum CaptureNotificationIntervalType
    {
        Minutes,
        Hours,
        Days,
        Undefined,
    }
}
