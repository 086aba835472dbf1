using System.Collections.Generic;

namespace Meldanix.Common.Core.Notifications
{
    /// <summary>
    /// The stored versions of one notification, as the server hands them to the client.
    /// </summary>
    public class NotificationVersionList : List<NotificationVersion>
    {
    }
}
