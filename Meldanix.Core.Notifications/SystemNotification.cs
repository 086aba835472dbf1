/*
 * Wraps one mrsysnotification data row and exposes its columns as typed properties that read and
 * write the row directly. FromID loads a row through whichever data access factory the registry
 * currently supplies, using the session's data source name.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Notifications
{
    public class SystemNotification : DataObjectContainer<mrsysnotification>
    {
        public SystemNotification() : base() { }

        public SystemNotification(mrsysnotification mrsysnotification)
            : base(mrsysnotification)
        { }

        #region Properties

        public DateTime StartDate
        {
            get { return this.dataObject.startdate; }
            set { this.dataObject.startdate = value; }
        }

        public DateTime EndDate
        {
            get { return this.dataObject.enddate; }
            set { this.dataObject.enddate = value; }
        }

        /// <summary>
        /// Derived, not stored: a notification counts as permanent exactly when its EndDate passes
        /// IsBelviZaNull, and the module's active filters then skip the end date check.
        /// </summary>
        public bool Permanent
        {
            get { return EndDate.IsBelviZaNull(); }
        }

        public string NotificationName
        {
            get { return this.dataObject.mrsysnotifyname; }
            set { this.dataObject.mrsysnotifyname = value; }
        }

        /// <summary>
        /// Not visible outside the assembly;
        /// SystemNotificationModule.GetSystemNotificationTextLocalized returns this raw value only
        /// when no translation exists for the notification number.
        /// </summary>
        internal string NotificationText
        {
            get { return this.dataObject.notificationtext; }
            set { this.dataObject.notificationtext = value; }
        }

        public long NotificationType
        {
            get { return this.dataObject.notificationtype; }
            set { this.dataObject.notificationtype = value; }
        }

        public long Creator
        {
            get { return this.dataObject.creatorusernum; }
            set { this.dataObject.creatorusernum = value; }
        }

        /// <summary>
        /// Read-only view of the same creatorusernum column that Creator reads and writes.
        /// </summary>
        public long CreatorID
        {
            get { return this.dataObject.creatorusernum; }
        }

        public long NotificationNumber
        {
            get { return this.dataObject.mrsysnotifynum; }
            set { this.dataObject.mrsysnotifynum = value; }
        }

        public long ClientFlags
        {
            get { return this.dataObject.clientflags; }
            set { this.dataObject.clientflags = value; }
        }

        #endregion Properties

        public static SystemNotification FromID(Session session, long systemNotificationID)
        {
            return SystemNotificationDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).FromID(systemNotificationID);
        }
    }
}
