/*
 * Four notification kinds, numbered 0 to 3; Undefined is last, at 3.
 */
namespace Meldanix.Common.Core
{
    public enum CaptureNotificationType
    {
        TimeBased,
        QuantityBased,
        IntervalActivity,
        Undefined,
    }
}
