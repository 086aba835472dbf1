/*
 * Serves notification data by sending each query to an INotificationContext and converting the
 * returned rows into Core list and object types. The factory builds the context from a Session's
 * data source name or a plain name, or accepts one from the caller. The adapter stores the name
 * and, when given, the session, and hands both to every conversion. Most methods are one query
 * followed by ConvertTo; GetLatestPublishedItemNum instead chains two queries and returns an item
 * number.
 */
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Notifications;
using Meldanix.Core.Security.CryptoFactory;
using static Meldanix.CryptoContext;
using FenteLor;
using Meldanix.Common.Core.Notifications;

namespace Meldanix.Core.DataAccessAdapter
{
    // This class provides an implementation of the interface provided in the Core library 
    // using the host data session settings
    public class NotificationDataAccessAdapterFactory : INotificationDataAccessFactory
    {
        public INotificationCoreDataAccess Create(Session session)
        {
            return Create(session, NotificationContext.Create(session.DataSourceName));
        }
        public INotificationCoreDataAccess Create(Session session, INotificationContext context)
        {
            return new NotificationDataAccessAdapter(session, context);
        }

        public INotificationCoreDataAccess Create(string dataSource)
        {
            return Create(dataSource, NotificationContext.Create(dataSource));
        }

        public INotificationCoreDataAccess Create(string dataSource, INotificationContext context)
        {
            return new NotificationDataAccessAdapter(dataSource, context);
        }
    }

    internal class NotificationDataAccessAdapter : INotificationCoreDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private INotificationContext _context;
        internal NotificationDataAccessAdapter(Session session, INotificationContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        internal NotificationDataAccessAdapter(string dataSource, INotificationContext context)
        {
            _dataSourceName = dataSource;
            _context = context;
        }

        #region INotificationCoreDataAccess Members

        public RecipientList GetRecipients(long notificationID)
        {
            var recipients = _context.GetRecipients(notificationID);
            return recipients.ConvertTo<notification, RecipientList>(_dataSourceName, _session);
        }

        /// <summary>
        /// Finds the highest version for the notification, derives the published version from it,
        /// then looks up the locale row for that version and locale and returns its item number. It
        /// returns 0 when no version row exists, when the derived version is not positive, or when
        /// no locale row matches.
        /// </summary>
        public long GetLatestPublishedItemNum(long notificationID, long localeID)
        {
            try
            {
                //Notification versions that are published actually have 1 subtracted from their version num
                notificationlist list = _context.GetMaxNotificationVersionValue(notificationID);
                if (list != null)
                {
                    // Example: a maxnotiversion of 5 gives version 4, which is then queried for
                    // the given locale; a maximum of 1 gives 0, so the locale query is skipped and
                    // 0 is returned.
                    long version = list.maxnotiversion - 1;

                    if (version > 0)
                    {
                        notificationlocale locale = _context.GetDocumentIDFromNotificationID(notificationID, version, localeID);
                        if (locale != null)
                        {
                            return locale.itemnum;
                        }
                    }
                }
                return 0;
            }
            catch
            {
                // Any exception from either query is caught and also reported as 0, so a failed
                // query and a missing item return the same value.
                return 0;
            }
        }

        public KeywordMappingList GetKeywordMapping(long notilistnum)
        {
            var mapping = _context.GetKeywordMapping(notilistnum);
            return mapping.ConvertTo<notificationkw, KeywordMappingList>(_dataSourceName, _session);
        }

        public NotificationList GetNotifications(NotificationProcessScope pScope, long scope)
        {
            // The enum is passed to the context as its underlying long value, alongside the
            // separate numeric scope.
            var notificationList = _context.GetNotifications((long)pScope, scope);
            return notificationList.ConvertTo<notificationlist, NotificationList>(_dataSourceName, _session);
        }

        public Notification GetNotification(long id)
        {
            var notification = _context.GetNotification(id);
            // A missing notification returns null rather than a converted object; otherwise the
            // single-object ConvertTo overload is used.
            if (notification == null)
            {
                return null;
            }

            return notification.ConvertTo<Notification>(_dataSourceName, _session);
        }

        public NotificationList GetNotificationList()
        {
            var notificationList = _context.GetNotificationList();
            return notificationList.ConvertTo<notificationlist, NotificationList>(_dataSourceName, _session);
        }
        
        public NotificationList GetClientNotificationList()
        {
            var notificationList = _context.GetClientNotificationList(7);
            return notificationList.ConvertTo<notificationlist, NotificationList>(_dataSourceName, _session);
        }

        public NotificationList GetDocumentTransferNotificationList()
        {
            // The scope and process type are fixed values here, so callers of this method cannot
            // choose them.
            long scope = 5;
            long procType = 6;

            var notificationList = _context.GetDocumentTransferNotificationList(scope, procType);
            return notificationList.ConvertTo<notificationlist, NotificationList>(_dataSourceName, _session);
        }

        #endregion INotificationCoreDataAccess Members
    }
}
