/*
 * Kinds of system notification message, numbered from 0 in declaration order because no values are
 * given.
 */
namespace Meldanix.Common.Core
{
    public enum NotificationSystemMessageType
    {

        QuantityBasedNotificationSpecificRangeAbove,
        QuantityBasedNotificationSpecificRangeBelow,
        QuantityBasedNotificationNotEmptyStep,
        QuantityBasedNotificationEmptyStep,
        TimeBasedNotification,
        IntervalActivity,
    }
}
