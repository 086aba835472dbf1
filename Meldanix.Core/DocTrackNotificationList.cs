/*
 * A typed list of DocTrackNotification objects, used for all notifications and for fragment
 * notifications.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Data.Legacy;

    public class DocTrackNotificationList : DataObjectList<DocTrackNotification>
    {
    }
}
