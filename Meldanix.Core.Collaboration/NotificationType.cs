/*
 * Notification subject kinds; zero is Undefined, the enum's default value.
 */
namespace Meldanix.Core.Collaboration
{
    public enum NotificationType
    {
        Undefined = 0,
        DiscussionThread = 1,
        DiscussionGroup = 2
    }
}
