/*
 * Contract for notification server calls: publish, lock and unlock, template download by version,
 * version listing and test sends.
 */
using System.IO;
using Meldanix.Common.Core.Notifications;

namespace Meldanix.Configuration.Repository.ServerMethods
{
    public interface INotificationsServerMethods
    {
        bool PublishNotification(long notificationnum, string publishComments);
        /// <summary>
        /// Returns a bool plus out values giving a user name and a time.
        /// </summary>
        bool TryLockNotification(long notiID, out string lockedByUser, out System.DateTime lockedTime);
        void ReleaseNotificationLock(long notiID);
        Stream DownloadNotificationTemplate(long itemnum, long version);
        NotificationVersionList GetAllVersions(long notificationID);
        bool GenerateTestNotification(string destAddress, long notiID, long versionID, bool sendPublished);
    }
}
