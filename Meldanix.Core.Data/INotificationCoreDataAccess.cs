/*
 * Reads notifications and their parts: recipients and keyword mappings by ID, the latest published
 * item number per notification and locale ID, and single notifications. It also reads notification
 * lists, either scoped by a NotificationProcessScope with a long scope value or returned as
 * general, client or document transfer lists.
 */
using Meldanix.Common.Core.Notifications;

namespace Meldanix.Core.Data {
    public interface INotificationCoreDataAccess {
        Meldanix.Core.Notifications.RecipientList GetRecipients(long notificationID);

        long GetLatestPublishedItemNum(long notificationID, long localeID);

        Meldanix.Core.Notifications.KeywordMappingList GetKeywordMapping(long notilistnum);

        Meldanix.Core.Notifications.NotificationList GetNotifications(NotificationProcessScope pScope, long scope);

        Meldanix.Core.Notifications.Notification GetNotification(long id);

        Meldanix.Core.Notifications.NotificationList GetNotificationList();

        Meldanix.Core.Notifications.NotificationList GetClientNotificationList();

        Meldanix.Core.Notifications.NotificationList GetDocumentTransferNotificationList();
    }
}
