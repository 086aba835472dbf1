/*
 * Builds a document-tracking audit record over a FenteLor.doctracklog data object. Most base audit
 * fields go straight into its columns, but the workstation value is discarded. Document type and
 * the two extra values wait in fields that derived classes can set but not read. LogAction holds
 * an action (upper bits) and sub-action (low 16 bits) as one DocTrackLogEvent, and OnBeforeSave
 * pushes that event and any non-zero extra values into the record.
 */
using System;
using Meldanix.Common;
using Meldanix.Localization;

namespace Meldanix.Core.Audit
{
    [Serializable]
    public class DocTrackLogAuditEntry : DBAuditBase<FenteLor.doctracklog>
    {
        #region Private Variables
        /// <summary>
        /// Event groups: values built on EventAction split into actionnum 1 and those on
        /// NotificationAction into actionnum 2, each with its offset as subactionnum.
        /// </summary>
        private const long EventAction = 0x10000;
        private const long NotificationAction = 0x20000;
        private long _docTypeID;
        private long _extraInfo1;
        private long _extraInfo2;
        #endregion

        #region AuditEntry Overrides

        protected sealed override long UserId
        {
            set { DataObject.usernum = value; }
        }
        protected sealed override long WorkstationId
        {
            // The assigned value is dropped, so nothing is written for the workstation.
            set {  }
        }
        protected sealed override DateTime LogTime
        {
            set { DataObject.logdate = value; }
        }
        protected sealed override long SeverityFlag
        {
            set { DataObject.severityflag = value; }
        }
        protected sealed override long TraceLvl
        {
            set { DataObject.tracelvl = value; }
        }

        protected sealed override long Action
        {
            get { return DataObject.actionnum; }
            set { DataObject.actionnum = value; }
        }
        protected sealed override long SubAction
        {
            get { return DataObject.subactionnum; }
            set { DataObject.subactionnum = value; }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Property that allows you to get or set the itemtypenum column of the DataObject for this audit entry.
        /// This is preferred over setting DataObject.itemtypenum directly.
        /// </summary>
        protected long DocTypeID
        {
            // The private getter lets derived classes assign this value but not read it back; only
            // OnBeforeSave here reads it.
            private get { return _docTypeID; }
            set { _docTypeID = value; }
        }
        protected long ExtraInfo1
        {
            private get { return _extraInfo1; }
            set { _extraInfo1 = value; }
        }
        protected long ExtraInfo2
        {
            private get { return _extraInfo2; }
            set { _extraInfo2 = value; }
        }
        #endregion

        public enum DocTrackLogEvent : long
        {
            ParentFolderCreated = EventAction + 1,
            ChildFolderCreated = EventAction + 2,
            ExceptionCreated = EventAction + 3,
            ExceptionDeleted = EventAction + 4,
            ExclusionCreated = EventAction + 5,
            PermanentExclusionCreated = EventAction + 6,
            FolderInactivated = EventAction + 7,
            UserAssigned = EventAction + 8,
            UserAssignmentRemoved = EventAction + 9,
            FolderReactivated = EventAction + 10,
            ExpectedDateOverridden = EventAction + 11,
            ExpectedDateOverrideRemoved = EventAction + 12,
            ExpirationOverridden = EventAction + 13,
            ExpirationOverrideRemoved = EventAction + 14,
            NumTrackedOverridden = EventAction + 15,
            FolderNoncompliantNotification = NotificationAction + 1,
            DocumentLateNotification = NotificationAction + 2,
            DocumentExpiresSoonNotification = NotificationAction + 3,
            DocumentExpiredNotification = NotificationAction + 4,
        }

        /// <summary>
        /// For example, DocumentLateNotification is 0x20002: the setter stores actionnum 2 and
        /// subactionnum 2, and the getter rebuilds 0x20002 from them.
        /// </summary>
        public virtual DocTrackLogEvent LogAction
        {
            get { return ((DocTrackLogEvent)((Action << 16) | SubAction)); }
            set
            {
                Int64 action = (Convert.ToInt64(value) >> 16);
                Int64 subAction = (Convert.ToInt64(value) & 0xFFFF);
                Action = action;
                SubAction = subAction;
            }
        }

        protected override void OnBeforeSave()
        {
            // Self-assignment runs the virtual getter and then the setter, so an event supplied by
            // a derived override is written into the action columns before the record is saved.
            LogAction = LogAction;
            // Each zero value counts as unset and leaves its column unchanged.
            if (DocTypeID != 0)
            {
                DataObject.itemtypenum = DocTypeID;
            }
            if (ExtraInfo1 != 0)
            {
                DataObject.extrainfo1 = ExtraInfo1;
            }
            if (ExtraInfo2 != 0)
            {
                DataObject.extrainfo2 = ExtraInfo2;
            }
        }
    }
}
