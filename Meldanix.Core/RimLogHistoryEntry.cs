/*
 * Wraps rimlog rows as history entries whose action is shown through a string-resource key. A
 * static table, filled once when the type is first used, maps each RimLogEvent value to its key.
 * ActionStringConstant rebuilds that value from the row's action and subaction numbers to look it
 * up. DisplayName is plain storage that nothing in the class fills, and UserID exposes the row's
 * user number within the assembly.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    public class RimLogHistoryEntry : CoreDataObjectContainerDataSourceBased<rimlog>
    {
        private string _displayName;

        #region static keyword codes & strings
        /// <summary>
        /// Keyed by the event value as a long, the same packed form ActionStringConstant builds
        /// from a row; events absent from this table show as unknown.
        /// </summary>
        private static readonly Dictionary<long, string> _rimActionCodes;

        /// <summary>
        /// Runs once before first use; Add throws on a repeated key, so two events sharing a
        /// numeric value would make the type fail to initialize and every later use of it throw.
        /// </summary>
        static RimLogHistoryEntry()
        {
            _rimActionCodes = new Dictionary<long, string>();
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.PostOpen), "STR_RC_LOG_RIM_POST_OPEN");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.PostClose), "STR_RC_LOG_RIM_POST_CLOSE");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.PostCutOff), "STR_RC_LOG_RIM_POST_CUTOFF");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderCreated), "STR_RC_LOG_RIM_FOLDER_CREATE");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderOpened), "STR_RC_LOG_RIM_OPEN");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderClosed), "STR_RC_LOG_RIM_CLOSE");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderCutOff), "STR_RC_LOG_RIM_CUTOFF");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderAwaitApproval), "STR_RC_RIM_AWAIT_APPROVE");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderDestroyed), "STR_RC_LOG_RIM_DESTROYED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderPurged), "STR_RC_LOG_RIM_PURGED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderRetained), "STR_RC_LOG_RIM_RETAINED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderDelete), "STR_RC_LOG_RIM_DELETED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.HoldPlaced), "STR_RC_LOG_RIM_HOLD_PLACED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.HoldRemoved), "STR_RC_LOG_RIM_HOLD_REMOVED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.ApprovedDisposition), "STR_RC_LOG_RIM_APPROVED_FINALDISP");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.RetPlanChanged), "STR_RC_LOG_RIM_RETPLAN_CHANGE");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.OutOfTimeStampSigs), "STR_RC_LOG_RIM_OUTOFTIMESTAMPFOLDERSIGS");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.DocTypeKeyTypeAdded), "STR_RC_LOG_RIM_DOC_KEYTYPEADDED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.DocTypeKeyTypeRemoved), "STR_RC_LOG_RIM_DOC_KEYTYPEREMOVED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderTypeKeyTypeAdded), "STR_RC_LOG_RIM_FOLDER_KEYTYPEADDED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.FolderTypeKeyTypeRemoved), "STR_RC_LOG_RIM_FOLDER_KEYTYPEREMOVED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.DocAdded), "STR_RC_LOG_RIM_DOCADDED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.DocRemoved), "STR_RC_LOG_RIM_DOCREMOVED");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.DocRemovedByFolderDeletion), "STR_RC_LOG_RIM_DOCREMOVED_FOLDERDEL");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.RetentionPlanUpdate), "STR_RC_RIM_KW_RETPLAN_UPDATE");
            _rimActionCodes.Add(Convert.ToInt64(RimLogAuditEntry.RimLogEvent.DocumentAutofillUpdate), "STR_RC_LOG_RIM_DOCKEY_AUTOFILL_UPDATE");
        }
        #endregion

        public RimLogHistoryEntry()
            : base()
        {
        }

        #region Properties

        public DateTime LogDate
        {
            get
            {
                // Logged time straight from the row, with no conversion here.
                return dataObject.logdate;
            }
        }

        /// <summary>
        /// Null until set by a caller; nothing here derives it from UserID.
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
                // Action goes above bit 16 and subaction into the low 16 bits: action 5, subaction
                // 1 gives 5 << 16 = 327680, then | 1 = 327681, which must equal a RimLogEvent
                // value to match.
                long actionNum = (dataObject.actionnum << 16);
                actionNum = actionNum | dataObject.subactionnum;

                // A missing key gives the generic unknown-action resource key, so unmapped events
                // still display instead of throwing.
                if(!_rimActionCodes.TryGetValue(actionNum, out actionStringConstant))
                {
                    actionStringConstant = "STR_RC_UNKNOWNACTION";
                }
                return actionStringConstant;
            }
        }

        /// <summary>
        /// Deprecated - use ActionStringConstant instead
        /// </summary>
        public string Message
        {
            // Returns the stored text as is, independent of the resource lookup in
            // ActionStringConstant.
            get
            {
                return dataObject.messagetext;
            }
        }
        #endregion Properties

        /// <summary>
        /// Raw user number of the row, visible only within this assembly; DisplayName is not filled
        /// from it here.
        /// </summary>
        internal long UserID
        {
            get
            {
                return dataObject.usernum;
            }
        }
    }
}
