using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Notifications;
using Meldanix.Core.Notifications;
using Meldanix.Core.Applications.Marketplace.Notifier;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Applications.Marketplace.Notifier
{
    internal class NotificationsDataAccess : DataAccessBase
    {
        #region Static Queries

        static IQuery _getNotificationByID 
            = Select.From<notificationlist>()
            .Where.Column(notificationlist.Columns.NOTILISTNUM).Equals.Value
            .EndQuery;

        #endregion

        public NotificationsDataAccess(string datasource) : base(datasource) { }

        /// <summary>
        /// Update a notification that currently exists
        /// </summary>
        /// <param name="ID">The notification ID</param>
        /// <param name="name">The notification's name</param>
        /// <param name="subject">The notification's subject</param>
        /// <param name="message">Formatted string with Tokens</param>
        public void UpdateNotification(long ID, string name, string subject, string message)
        {
            // The ID must be positive, the name and subject must not be blank, and length limits
            // of 50 for the name and 250 for the subject apply.
            Guard.VerifyArgumentGreaterThanZero(ID, "ID");
            Guard.StringIsNotNullOrWhitespace(name, "name");
            Guard.StringIsNotNullOrWhitespace(subject, "subject");
            Guard.IsStringLengthUnderMaximum(name, 50);
            Guard.IsStringLengthUnderMaximum(subject, 250);

            var dataOp = NewDataOperation();

            // The stored row is loaded first, so only the name, subject and message fields change.
            var record = _getNotificationByID.Execute<notificationlist>(dataOp, ID);

            record.notilistname = name;
            // The subject is stored in the notilisthelp column.
            record.notilisthelp = subject;
            record.notilistlongtext = message;

            dataOp.Update(record);
        }

        

        /// <summary>
        /// Creates a new Notification, defines it as a email notification, and returns its "ID"
        /// </summary>
        /// <param name="name">The notification's name</param>
        /// <param name="subject">The notification's subject</param>
        /// <param name="message">Formatted string with tokens</param>
        /// <returns>An Int64 "ID" representing the newly created Notification</returns>
        public long CreateNotification(string name, string subject, string message)
        {
            Guard.StringIsNotNullOrWhitespace(name, "name");
            Guard.StringIsNotNullOrWhitespace(subject, "subject");
            Guard.IsStringLengthUnderMaximum(name, 50);
            Guard.IsStringLengthUnderMaximum(subject, 250);

            notificationlist record = new notificationlist();
            record.notilistname = name;
            record.notilisthelp = subject;
            record.notilistlongtext = message;
            // The remaining columns get fixed defaults so that the row is an email-scope
            // notification.
            record.noteseparator = "-";
            record.notelastseparator = "-";
            record.processscope = (long)NotificationProcessScope.Email;
            record.flags = 0;
            record.itemnum = 0;
            record.notitype = 0;
            record.maxnotiversion = 0;

            var dr = NewDataOperation();
            dr.Insert(record);

            // The new key is read from the record after the insert has filled it in.
            return record.notilistnum;
        }

        /// <summary>
        /// Get a complete NotificationList from the notifier class
        /// </summary>
        /// <returns>A NotificationList with the current notifier type</returns>
        public NotificationList GetNotifications()
        {
            // An empty notifier supplies only the email process scope used to list notifications.
            return Notification.GetNotificationsFromNotifier(DataSourceName, new MarketplaceNotifier());
        }
    }
}
