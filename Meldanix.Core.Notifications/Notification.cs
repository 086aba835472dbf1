/*
 * Exposes one stored notification definition as read-only properties over its notificationlist
 * record, decoding bits of its flags field and casting stored numbers to enums. The static methods
 * get a data access object from NotificationDataAccessRegistry for a data source name and load
 * single notifications, lists or recipients through it. Two of the lists go through
 * CoreUtility.GetDatasourceCollection with a loader delegate and a cache key. Locking wraps a
 * notification ID in a NotificationLock, wraps that in a LockableItem, and hands it to a new
 * LockManager on each call. TryLock reports the lock holder and lock time through the nested
 * LockStatus.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Notifications;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using Schema = FenteLor;

namespace Meldanix.Core.Notifications
{
    /// <summary>
    /// Read-only view over one notification definition. Static members load notifications, their
    /// recipients and their locks for a data source.
    /// </summary>
    public class Notification : CoreDataObjectContainerDataSourceBased<Schema.notificationlist>, IDataIndexed, IDataIndexedById, IDataIndexedByName
    {
        /// <summary>
        /// The true argument makes any compiled call to this constructor an error; the message
        /// reserves it for the data layer.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Notification()
        {
        }

        /// <summary>
        /// Makes the underlying notificationlist record readable through this property; each
        /// property below reads one of its fields.
        /// </summary>
        public Schema.notificationlist dataObject
        {
            get
            {
                return base.dataObject;
            }
        }

        /// <summary>
        /// Reads one bit of the stored flags value. The same flags field also backs
        /// ArchiveAttachmentsOnSend, HasOutlookHeader and the three attachment-mode properties
        /// below.
        /// </summary>
        public bool ArchiveNotificationOnSend
        {
            get
            {
                return dataObject.flags.IsFlagSet<NotificationFlags>(NotificationFlags.ArchiveOnSend);
            }
        }

        public bool ArchiveAttachmentsOnSend
        {
            get
            {
                return dataObject.flags.IsFlagSet<NotificationFlags>(NotificationFlags.AttachmentsArchiveOnSend);
            }
        }

        /// <summary>
        /// Read straight from itemtypenum, with no check here that such a document type exists.
        /// </summary>
        public long ArchiveDocTypeID
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }

        /// <summary>
        /// NameLocalized and GetRecipientsFromNotification both look things up by this value, which
        /// is read from notilistnum.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.notilistnum;
            }
        }

        public String Name
        {
            get
            {
                return dataObject.notilistname;
            }
        }

        /// <summary>
        /// Falls back to the stored name when no translation exists for this notification ID.
        /// </summary>
        public String NameLocalized
        {
            get
            {
                LocalizedConfigItem locItem = LocalizedConfigItem.GetLocalizedName(DataSourceName, ConfigurationItemType.NotificationType, ID);
                if (locItem == null)
                {
                    return Name;
                }
                else
                {
                    // When a translation record exists, its TranslatedValue is returned as it
                    // stands, with no fallback to Name even if that value is empty.
                    return locItem.TranslatedValue;
                }
            }
        }

        /// <summary>
        /// The subject is read from notilisthelp, and the message body below from notilistlongtext.
        /// </summary>
        public String Subject
        {
            get
            {
                return dataObject.notilisthelp;
            }
        }

        public String MessageText
        {
            get
            {
                return dataObject.notilistlongtext;
            }
        }

        /// <summary>
        /// Both separators are returned as stored, with no default applied when the field is empty.
        /// </summary>
        public String KeywordSeparator
        {
            get
            {
                return dataObject.noteseparator;
            }
        }

        public String LastKeywordSeparator
        {
            get
            {
                return dataObject.notelastseparator;
            }
        }

        public bool HasOutlookHeader
        {
            get
            {
                return dataObject.flags.IsFlagSet<NotificationFlags>(NotificationFlags.OutlookHeader);
            }
        }
        /// <summary>
        /// The stored number is cast without a range check, so a value with no named
        /// NotificationType member still comes back as that number; ProcessScope below is cast the
        /// same way.
        /// </summary>
        public NotificationType NotiType
        {
            get
            {
                return (NotificationType)dataObject.notitype;
            }
        }

        public bool SendAttachmentsAsUpop
        {
            get
            {
                return dataObject.flags.IsFlagSet<NotificationFlags>(NotificationFlags.AttachmentsAsUpop);
            }
        }

        public bool SendAttachmentsAsWorkflowUpop
        {
            get
            {
                return dataObject.flags.IsFlagSet<NotificationFlags>(NotificationFlags.AttachmentsAsWorkflowUpop);
            }
        }

        public bool SendAttachmensAsSecurePackage
        {
            get
            {
                return dataObject.flags.IsFlagSet<NotificationFlags>(NotificationFlags.AttachmentsAsUserSecurePackage);
            }
        }

        public NotificationProcessScope ProcessScope
        {
            get
            {
                return (NotificationProcessScope)dataObject.processscope;
            }
        }

        /// <summary>
        /// The notifier-based lookup below takes a ProcessScope and Scope pair from the notifier,
        /// the same two values this class exposes.
        /// </summary>
        public long Scope
        {
            get
            {
                return dataObject.scope;
            }
        }

        public long MaxNotificationVersion
        {
            get
            {
                return dataObject.maxnotiversion;
            }
        }

        /// <summary>
        /// Each static loader resolves the data access service from the registry and creates an
        /// accessor for the data source on every call, so nothing in these methods is cached.
        /// </summary>
        public static Notification FromID(String dataSourceName, long id)
        {
            return NotificationDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetNotification(id);
        }

        public static NotificationList GetNotifications(String dataSourceName)
        {
            return NotificationDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetNotificationList();
        }

        public static NotificationList GetNotificationsFromNotifier(String dataSourceName, INotifier notifier)
        {
            return NotificationDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetNotifications(notifier.ProcessScope, notifier.Scope);
        }

        /// <summary>
        /// Only notif.ID is passed on, so recipients are loaded by the notification's ID and not
        /// from any other state of the object.
        /// </summary>
        public static RecipientList GetRecipientsFromNotification(String dataSourceName, Notification notif)
        {
            return NotificationDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetRecipients(notif.ID);
        }

        /// <summary>
        /// Serialises client notification loading so concurrent callers do not each build and cache
        /// the sorted list.
        /// </summary>
        private static object _lock = new object();
        /// <summary>
        /// The lock is held for the whole call, including any load and sort through
        /// clientNotificationLoader. Because the lock object is static, callers for every data
        /// source wait on the same one.
        /// </summary>
        public static NotificationList GetClientNotifications(string dataSourceName)
        {
            lock (_lock)
            {
                return CoreUtility.GetDatasourceCollection<NotificationList>(dataSourceName,
                                                                          clientNotificationLoader,
                                                                          CacheKey.ClientNotificationList);
            }
        }

        /// <summary>
        /// Unlike the client list, this cached load runs without the lock.
        /// </summary>
        public static NotificationList GetDocumentTransferNotifications(string dataSourceName)
        {
            return CoreUtility.GetDatasourceCollection<NotificationList>(dataSourceName,
                                                                         documentTransferNotificationLoader,
                                                                         CacheKey.DocTransferNotificationList);
        }

        /// <summary>
        /// The loader delegates are static fields, created with the class. Each is passed into
        /// GetDatasourceCollection along with its own cache key.
        /// </summary>
        private static DatasourceLoader<NotificationList> documentTransferNotificationLoader = 
            new DatasourceLoader<NotificationList>(loadDocumentTransferNotifications);
        private static NotificationList loadDocumentTransferNotifications(string dataSourceName)
        {
            return NotificationDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetDocumentTransferNotificationList();
        }

        private static DatasourceLoader<NotificationList> clientNotificationLoader = 
            new DatasourceLoader<NotificationList>(loadClientNotifications);
        private static NotificationList loadClientNotifications(string dataSourceName)
        {
            var notifications = NotificationDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetClientNotificationList();
            // Sorted once while loading, so the cached list is already in localized name order.
            notifications.SortByNameLocalized();
            return notifications;
        }

        /// <summary>
        /// Builds a LockManager for the session and asks about the NotificationLock for this ID;
        /// when the manager reports no lock, the method returns false.
        /// </summary>
        public static bool IsLocked(Session session, Int64 notiID)
        {
            LockManager lockMgr = new LockManager(session);

            LockableItem tmpItem;
            if (lockMgr.IsLocked(new LockableItem(session, new NotificationLock(notiID)), out tmpItem))
            {
                // Only a system lock counts as locked here; a lock with any other status returns
                // false.
                return tmpItem.LockStatus == Meldanix.Common.Core.LockStatus.SystemLock;
            }

            return false;
        }

        /// <summary>
        /// When the lock is taken, lockStatus names the holder, found by the item's UserID among
        /// the data source's cached users, and gives the lock time.
        /// </summary>
        public static bool TryLock(Session session, Int64 notiID, out LockStatus lockStatus)
        {
            LockManager lockMgr = new LockManager(session);

            LockableItem tmpItem;
            if (lockMgr.TryLock(new LockableItem(session, new NotificationLock(notiID)), out tmpItem))
            {
                // The lock counts as held only when its status is Exclusive or SystemLock; any
                // other status makes this return false.
                if (tmpItem.LockStatus == Meldanix.Common.Core.LockStatus.Exclusive || tmpItem.LockStatus == Meldanix.Common.Core.LockStatus.SystemLock)
                {
                    lockStatus = new LockStatus();
                    lockStatus.UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(tmpItem.UserID);
                    lockStatus.LockTime = tmpItem.LockTime;
                    return true;
                }
            }
            // On failure the holder and lock time are still reported from the item returned by
            // TryLock.
            lockStatus = new LockStatus();
            // This is the same lookup as the success path, so a refused caller learns who holds
            // the lock and since when.
            lockStatus.UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(tmpItem.UserID);
            lockStatus.LockTime = tmpItem.LockTime;
            return false;
        }

        /// <summary>
        /// A new LockableItem built from the session and ID is passed to Unlock; nothing from an
        /// earlier TryLock is kept or needed here.
        /// </summary>
        public static void Unlock(Session session, Int64 notiID)
        {
            LockManager lockMgr = new LockManager(session);

            lockMgr.Unlock(new LockableItem(session,new NotificationLock(notiID)));
        }

        /// <summary>
        /// Carries the holder and lock time out of TryLock, and is filled whether the lock was
        /// taken or refused.
        /// </summary>
        public class LockStatus
        {
            public UserInfo UserWithLock { get; set; }
            public DateTime LockTime { get; set; }
        }
    }

    /// <summary>
    /// This is the list type returned by the loaders above, and the one that
    /// loadClientNotifications sorts before it is cached.
    /// </summary>
    public class NotificationList : DataObjectList<Notification>
    {
    }

    /// <summary>
    /// Adapts a notification ID to ILockable. LockKeyID carries the ID, and LockType marks the item
    /// as a notification lock.
    /// </summary>
    public class NotificationLock : ILockable
    {
        public NotificationLock(Int64 id)
        {
            LockKeyID = id;
        }

        public Int64 LockKeyID { get; set; }
        public DateTime LockTime
        {
            get
            {
                // Always returns the current time, so the lock time is taken at each read rather
                // than stored.
                return DateTime.Now;
            }
        }

        public LockType LockType
        {
            get
            {
                return LockType.Notification;
            }
        }
    }
}
