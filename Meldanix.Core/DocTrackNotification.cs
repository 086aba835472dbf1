/*
 * Holds a document tracking notification setting, looked up by folder type, notification type and
 * institution. GetDocTrackNotification loads the setting. When the type is DocumentChecked, it
 * also loads that folder type's fragment notifications into _fragmentNotifications. For any other
 * type that list stays as initialised. The other static methods pass straight through to the
 * tracking data-access service.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Common.Core;
    using Meldanix.Core.Data;
    using Meldanix.Core.Notifications;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using System.Runtime.CompilerServices;

    public class DocTrackNotification : DataObjectContainer<doctracknotification>
    {
        /// <summary>
        /// Starts as an empty list, so notifications that are not of the DocumentChecked type still
        /// return a list rather than null.
        /// </summary>
        private DocTrackNotificationList _fragmentNotifications = new DocTrackNotificationList();

        public static DocTrackNotification GetDocTrackNotification(string datasourceName, Folder f, DocTrackNotificationType type)
        {
            IDocTrackDataAccess service = DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName);
            DocTrackNotification docTrackNotification = service.GetDocTrackNotification(f.FolderType, (int) type, f.Institution);
            // Fragment notifications are loaded only when a notification was found, because a null
            // result is returned unchanged.
            if ((docTrackNotification != null) && (type == DocTrackNotificationType.DocumentChecked))
            {
                docTrackNotification._fragmentNotifications = service.GetFragmentNotifications(f.FolderType, f.Institution);
            }
            return docTrackNotification;
        }

        public static DocTrackNotificationList GetAllDocTrackNotifications(string datasourceName) => 
            DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetAllDocTrackNotifications();

        /// <summary>
        /// Resolves a tracking notification into the general NotificationList that the service
        /// returns for it.
        /// </summary>
        public static NotificationList GetNotificationsFromDocTrackNotification(string datasourceName, DocTrackNotification dtn) => 
            DocTrackDataAccessRegistry.Instance.GetService().Create(datasourceName).GetNotificationsFromDocTrackNotification(dtn);

        public DocTrackNotificationList FragmentNotifications =>
            this._fragmentNotifications;

        public long FolderTypeID =>
            base.dataObject.foldertypenum;

        public long Institution =>
            base.dataObject.institution;

        public long NotificationID =>
            base.dataObject.notilistum;

        public DocTrackNotificationType NotificationType =>
            ((DocTrackNotificationType) base.dataObject.messagetype);

        public long RepeatFreq =>
            base.dataObject.repeatfrequency;

        /// <summary>
        /// Any nonzero stored value counts as true.
        /// </summary>
        public bool SendToAssignedUser =>
            (base.dataObject.sendtoassigneduser != 0L);
    }
}
