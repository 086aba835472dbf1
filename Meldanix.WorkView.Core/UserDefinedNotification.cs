/*
 * Wraps one stored user notification row, exposing its columns as getters and translating them
 * into the INotification view of an attribute notification. The INotification members cast stored
 * numeric codes to enums, parse the source data address as a number, and resolve the recipient
 * through the user provider each time it is read. The data source name given at construction is
 * used for that lookup.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;
using Meldanix.Providers;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Read-only wrapper over a user notification row, exposed as an INotification about an
    /// attribute.
    /// </summary>
    class UserDefinedNotification : BasicDataObjectContainer<rmusernotification>, IUserDefinedNotification
    {
        /// <summary>
        /// Kept so Recipients can turn UserNum into an email address at read time instead of at
        /// construction.
        /// </summary>
        private readonly Meldanix.Providers.IUserProvider _userProvider;

        internal UserDefinedNotification(string dataSourceName, rmusernotification dataObject, Meldanix.Providers.IUserProvider userProvider)
                : base(dataObject)
        {
            // The base constructor has already run, but a blank name or null provider still makes
            // construction throw before either field is set.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(userProvider, "userProvider");
            DataSourceName = dataSourceName;
            _userProvider = userProvider;
        }

        public string DataSourceName { get; private set; }

        #region Dataobject wrappers

        public Int64 ID
        {
            get { return DataObject.usernotificationnum; }
        }

        public Int64 NotificationID
        {
            get { return DataObject.notificationid; }
        }

        public Int64 ObjectID
        {
            get { return DataObject.objectid; }
        }
        
        public Int64 UserNum
        {
            get { return DataObject.usernum; }
        }

        public Int64 OptType
        {
            get { return DataObject.opttype; }
        }

        public Int64 UserNotifyType
        {
            get { return DataObject.usernotiftype; }
        }

        public String SourceDataAddress
        {
            get { return DataObject.sourcedataaddress; }
        }

        public Int64 SourceOp
        {
            get { return DataObject.sourceop; }
        }

        public String SourceValue
        {
            get { return DataObject.sourcevalue; }
        }

        public String PrevValue
        {
            get { return DataObject.prevvalue; }
        }

        public Int64 SourceFilterID
        {
            get { return DataObject.sourcefilterid; }
        }

        public Int64 PrevFilterID
        {
            get { return DataObject.prevfilterid; }
        }

        public Int64 Flags
        {
            get { return DataObject.flags; }
        }

        #endregion

        //
        // Translation of Dataobject members into their INotification counterparts.
        //
        #region INotification Members

        Int64 INotification.ID
        {
            // Explicit members forward to the public wrappers, so both views of the ID always
            // agree.
            get { return ID; }
        }

        NotificationTestType INotification.TestType
        {
            // The stored code is cast straight to the enum with no range check, so an unknown
            // number gives an unnamed enum value instead of an error.
            get { return (NotificationTestType)UserNotifyType; }
        }

        wvOperator INotification.AttributeOperator
        {
            // Same unchecked cast as TestType; the operator code is taken as stored.
            get { return (wvOperator)SourceOp; }
        }

        string INotification.Value
        {
            get { return SourceValue; }
        }

        /// <summary>
        /// Throws if the stored source data address is not numeric.
        /// </summary>
        Int64 INotification.AttributeDataAddress
        {
            get { return Convert.ToInt64(SourceDataAddress); }
        }

        NotificationTypes INotification.NotificationType
        {
            // Every row is reported as an attribute notification, which is why
            // AttributeDataAddress parses the source address as a number.
            get { return NotificationTypes.Attribute; }
        }

        string INotification.Name
        {
            get
            {
                // The name is built from the row key, so ID 42 gives "UserDefinedNotification 42".
                return string.Format("UserDefinedNotification {0}", this.ID);
            }
        }

        /// <summary>
        /// Looks up the user on every read. It returns an empty string when the user is not found.
        /// </summary>
        string INotification.Recipients
        {
            get
            {
                // The lookup pairs the data source from construction with the user number from the
                // row.
                IUser targetUser = _userProvider.GetUser(DataSourceName, UserNum);
                if (targetUser != null)
                {
                    return targetUser.EmailAddress;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// User notifications have no owner object, so this reports NoObject and ID 0.
        /// </summary>
        ObjectType INotification.OwnerObjectType
        {
            get { return ObjectType.NoObject; }
        }

        Int64 INotification.OwnerObjectID
        {
            get { return 0; }
        }

        /// <summary>
        /// Any read throws NotSupportedException, so generic INotification code must not touch this
        /// member for these objects.
        /// </summary>
        NotificationIterationType INotification.IterationFlags
        {
            get 
            { 
                // not used by Notify - the core thinks UserNotifyType contains iteration type
                throw new NotSupportedException();
            }
        }

        DeliveryFlags INotification.DeliveryFlags
        {
            // Always None, whatever the row's flags column holds; that column is reached only
            // through the Flags property.
            get { return DeliveryFlags.None; }
        }

        #endregion
    }
}
