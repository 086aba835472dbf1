using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// INotificationContext. This interface is used to abstract OpenContext's notification data access layer down to a series of static queries.
    /// </summary>
    public interface INotificationContext
    {
        /// <summary>
        /// Returns the recipients for the notification.
        /// </summary>
        IEnumerable<notification> GetRecipients(long notificationID);

        /// <summary>
        /// The highest version found here feeds the document lookup for the notification's locale.
        /// </summary>
        notificationlist GetMaxNotificationVersionValue(long notificationID);

        notificationlocale GetDocumentIDFromNotificationID(long notificationID, long maxNotiVersion, long localeID);

        /// <summary>
        /// Returns the keyword mappings for a notification list entry.
        /// </summary>
        IEnumerable<notificationkw> GetKeywordMapping(long notilistnum);

        /// <summary>
        /// Filters notifications by both scope values.
        /// </summary>
        IEnumerable<notificationlist> GetNotifications(long pScope, long scope);

        AggregateDataObject GetNotification(long id);

        IEnumerable<notificationlist> GetNotificationList();

        IEnumerable<notificationlist> GetClientNotificationList(long pScope);

        /// <summary>
        /// Returns notifications for the transfer receive and send types.
        /// </summary>
        IEnumerable<notificationlist> GetDocumentTransferNotificationList(long documentTransferReceive, long documentTransferSend);
    }
}
