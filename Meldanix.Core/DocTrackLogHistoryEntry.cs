/*
 * Wraps doctracklog rows as history entries whose action is turned into a string-resource key, and
 * fills each entry's display name as it is added to a result set. A static table maps each packed
 * DocTrackLogEvent value to its key, and ActionStringConstant packs the row's action and subaction
 * numbers the same way to look it up. DocTrackLogHistoryResults resolves the row's user number
 * against a cached user list for the entry's data source and stores the name on the entry, since
 * the entry itself only exposes the number.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core;
using System;
using Meldanix.Core.Audit;

namespace Meldanix.Core
{
    public class DocTrackLogHistoryEntry : CoreDataObjectContainerDataSourceBased<doctracklog>
    {
        private string _displayName;
        /// <summary>
        /// Keyed by the event value as a long; ActionStringConstant rebuilds that same key from a
        /// row, so an event that is missing from this table shows as unknown.
        /// </summary>
        private static readonly Dictionary<long, string> _docTrackActionCodes;

        /// <summary>
        /// Add throws on a repeated key, so two events with the same numeric value would make the
        /// type fail to initialize.
        /// </summary>
        static DocTrackLogHistoryEntry()
        {
            _docTrackActionCodes = new Dictionary<long, string>();
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.ParentFolderCreated), "STR_RC_LOG_DT_CREATED_FOLDER");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.ChildFolderCreated), "STR_RC_LOG_DT_CREATED_CHILD_FOLDER");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.ExceptionCreated), "STR_RC_LOG_DT_EXCEPTION_CREATED");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.ExceptionDeleted), "STR_RC_LOG_DT_EXCEPTION_DELETED");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.ExclusionCreated), "STR_RC_LOG_DT_EXCLUSION_CREATED");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.PermanentExclusionCreated), "STR_RC_LOG_DT_PERMANENT_EXCLUSION_CREATED");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.FolderInactivated), "STR_RC_LOG_DT_FOLDER_INACTIVATED");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.UserAssigned), "STR_RC_LOG_DT_USER_ASSIGNED");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.UserAssignmentRemoved), "STR_RC_LOG_DT_USER_ASSIGNMENT_REMOVED");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.FolderReactivated), "STR_RC_LOG_DT_FOLDER_REACTIVATED");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.ExpectedDateOverridden), "STR_RC_LOG_DT_EXPECTED_OVERRIDE");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.ExpectedDateOverrideRemoved), "STR_RC_LOG_DT_EXPECTED_REMOVE_OVERRIDE");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.ExpirationOverridden), "STR_RC_LOG_DT_EXPIRATION_OVERRIDE");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.ExpirationOverrideRemoved), "STR_RC_LOG_DT_EXPIRATION_REMOVE_OVERRIDE");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.FolderNoncompliantNotification), "STR_RC_LOG_DT_NONCOMPLIANT_NOTIF_SENT");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.DocumentLateNotification), "STR_RC_LOG_DT_LATE_NOTIF_SENT");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.DocumentExpiresSoonNotification), "STR_RC_LOG_DT_WARNING_NOTIF_SENT");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.DocumentExpiredNotification), "STR_RC_LOG_DT_EXPIRED_NOTIF_SENT");
            _docTrackActionCodes.Add(Convert.ToInt64(DocTrackLogAuditEntry.DocTrackLogEvent.NumTrackedOverridden), "STR_RC_LOG_DT_NUMTRACKED_CHANGED");
        }

        public DocTrackLogHistoryEntry()
            : base()
        {
        }

        #region Properties

        public DateTime LogDate
        {
            get
            {
                return dataObject.logdate;
            }
        }

        /// <summary>
        /// Null until set; DocTrackLogHistoryResults.allowInsert fills it from the cached user
        /// list, or with an empty string when the user is not found.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        public string ActionStringConstant
        {
            get
            {
                string actionStringConstant;
                // The action number goes in the upper bits and the subaction in the low 16: action
                // 3, subaction 2 gives 3 << 16 = 196608, then | 2 = 196610, the same layout that
                // DocTrackLogHistorySearchDetail splits apart.
                long actionNum = (dataObject.actionnum << 16);
                actionNum = actionNum | dataObject.subactionnum;

                // Rows whose packed value has no entry get the generic unknown-action key instead
                // of an exception.
                if (!_docTrackActionCodes.TryGetValue(actionNum, out actionStringConstant))
                {
                    actionStringConstant = "STR_RC_UNKNOWNACTION";
                }
                return actionStringConstant;
            }
        }

        /// <summary>
        /// Deprecated; use ActionStringConstant instead
        /// </summary>
        public string Message
        {
            get
            {
                return dataObject.messagetext;
            }
        }
        #endregion Properties

        // Used internally by DocTrackLogHistoryResults.allowInsert
        internal long UserID
        {
            get
            {
                return dataObject.usernum;
            }
        }
    }

    public class DocTrackLogHistoryResults : DataObjectResults<DocTrackLogHistoryEntry>
    {
        /// <summary>
        /// Runs per entry and returns true every time, so every entry is allowed and the only
        /// effect is setting DisplayName.
        /// </summary>
        protected override bool allowInsert(DocTrackLogHistoryEntry obj)
        {
            // The user list is cached per data source, so entries from different data sources
            // resolve against their own users.
            UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(obj.DataSourceName).Find(obj.UserID);
            if(userInfo != null)
            {
                obj.DisplayName = userInfo.DisplayName;
            }
            else
            {
                // Empty rather than null, so callers can show the name without a null check when
                // the user number does not resolve.
                obj.DisplayName = string.Empty;
            }

            return true;
        }
    }

    public class DocTrackLogHistoryEntryList : DataObjectList<DocTrackLogHistoryEntry>
    {
        public DocTrackLogHistoryEntryList()
            : base()
        {
        }
    }
}
