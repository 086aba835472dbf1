/*
 * Wraps one row of the ROI request log and builds its localized message text when the row is
 * saved. In memory the action is a single ROILogActions value, but it is stored split across two
 * numeric columns. Save breaks it into Action and SubAction, and the constructor that takes an
 * existing row joins them back. FormatMessage picks a string-resource key and argument list for
 * each action from RequestID, the two numeric extra-info fields and the two text fields, and
 * renders it in the server's log locale. Fields must be set before Save, because the message is
 * computed from them at that moment.
 */
using Schema = FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.Audit;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Audit class for ROI. Do not use this class directly. Use <see cref="ROIAuditor"/> instead.
    /// </summary>
    public class ROIRequestAudit : DBAuditBase<Schema.roirequestlog>
    {
        #region Public Properties

        public long ID
        {
            get { return DataObject.roirequestlognum; }
            set { DataObject.roirequestlognum = value; }
        }

        public DateTime LogDate
        {
            get { return DataObject.logdate; }
            set { DataObject.logdate = value; }
        }

        /// <summary>
        /// Not backed by DataObject: Save derives the stored Action and SubAction columns from it,
        /// and the row-based constructor rebuilds it from them.
        /// </summary>
        public ROILogActions ActionType { get; set; }

        /// <summary>
        /// Read-only here; the usernum column is written through the UserId override below.
        /// </summary>
        public long UserID
        {
            get { return DataObject.usernum; }
        }

        /// <summary>
        /// Read-only here; it is set by the constructor that takes a request ID, or carried in on a
        /// loaded row.
        /// </summary>
        public long RequestID
        {
            get { return DataObject.roirequestnum; }
        }

        /// <summary>
        /// The meaning of the extra info field is determined by the ActionType.
        /// </summary>
        public long ExtraInfo1
        {
            get { return DataObject.extrainfo1; }
            set { DataObject.extrainfo1 = value; }
        }

        /// <summary>
        /// The meaning of the extra info field is determined by the ActionType.
        /// </summary>
        public long ExtraInfo2
        {
            get { return DataObject.extrainfo2; }
            set { DataObject.extrainfo2 = value; }
        }

        /// <summary>
        /// Filled by Save from FormatMessage, so until Save runs it keeps its loaded value.
        /// </summary>
        public string MessageText
        {
            get { return DataObject.messagetext; }
        }

        /// <summary>
        /// The meaning of the extra info field is determined by the ActionType.
        /// </summary>
        public string AdditionalLogInfo { get; set; }

        /// <summary>
        /// Like AdditionalLogInfo, this is held on this object rather than in DataObject. In this
        /// class it reaches the record only through the formatted message, for example as the last
        /// payment argument or to select the _BC message variant.
        /// </summary>
        public string AdditionalLogInfo2 { get; set; }

        #endregion


        #region Private Properties

        /// <summary>
        /// Accepts the value and discards it, so no workstation is recorded on this row.
        /// </summary>
        protected override long WorkstationId { set { /* This value is not used */ } }

        protected override long UserId { set { DataObject.usernum = value; } }

        /// <summary>
        /// Routes the base class's timestamp into LogDate, which writes the logdate column.
        /// </summary>
        protected override DateTime LogTime { set { LogDate = value; } }

        /// <summary>
        /// Holds the thousands part of ActionType; SubAction below holds the remainder.
        /// </summary>
        protected override long Action
        {
            get { return DataObject.actionnum; }
            set { DataObject.actionnum = value; }
        }

        protected override long SubAction
        {
            get { return DataObject.subactionnum; }
            set { DataObject.subactionnum = value; }
        }

        protected override long SeverityFlag { set { DataObject.severityflag = value; } }

        protected override long TraceLvl { set { DataObject.tracelvl = value; } }

        #endregion


        #region Constructors

        public ROIRequestAudit() { }

        /// <summary>
        /// Starts a new entry for a request. The session goes to SessionObject here, while the
        /// row-based constructor below assigns Session.
        /// </summary>
        public ROIRequestAudit(Session session, long requestID)
        {
            this.SessionObject = session;
            DataObject.roirequestnum = requestID;
        }

        public ROIRequestAudit(Session session, Schema.roirequestlog logDO)
        {
            this.Session = session;
            DataObject = logDO;
            // Rejoins the two stored columns: for example, Action 3 and SubAction 5 give the enum
            // value 3005. ROILogActions values must follow this Action*1000+SubAction encoding for
            // the round trip to hold.
            ActionType = (ROILogActions)(Action * 1000 + SubAction);
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Order matters: the message is formatted and the columns are split before base.Save
        /// writes the row, so a field changed after Save is not reflected in the stored text.
        /// </summary>
        public void Save()
        {
            DataObject.messagetext = this.FormatMessage();
            // Integer division keeps the thousands part: 3005 / 1000 = 3, and the next line gives
            // 3005 - 3*1000 = 5 for SubAction.
            Action = (int)ActionType / 1000;
            SubAction = (int)ActionType - (Action * 1000);
            base.Save();
        }

        /// <summary>
        /// Formats a string for the message based on information in the object.
        /// </summary>
        /// <returns>Returns a formatted message string.</returns>
        protected string FormatMessage()
        {
            // The data source name selects which system properties supply the log locale in the
            // static overload.
            string dataSourceName = Session.DataSourceName;

            // Argument order differs between keys; batch messages, for example, pass ExtraInfo1
            // before RequestID. Each list must match the placeholder positions of its resource
            // string.
            switch (ActionType)
            {
                case ROILogActions.RequestCreated:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_CREATED", RequestID);

                case ROILogActions.RequestViewed:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_VIEWED", RequestID);

                case ROILogActions.RequestAssigned:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUESTASSIGNED", RequestID); 

                case ROILogActions.RequestUnassigned:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUESTUNASSIGNED", RequestID);

                case ROILogActions.ForceRequestAssigned:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_ADMINREQUESTASSIGNED", RequestID, ExtraInfo1);

                case ROILogActions.ForceRequestUnassigned:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_ADMINREQUESTUNASSIGNED", RequestID, ExtraInfo1);

                case ROILogActions.RequestSubmited:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUESTSUBMITTED", RequestID);

                case ROILogActions.RequestReturned:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUTESTRETURNED", RequestID);

                case ROILogActions.RequestApproved:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUESTAPPROVD", RequestID);

                case ROILogActions.RequestRejected:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUESTREJECTED", RequestID, AdditionalLogInfo);

                case ROILogActions.RequestCanceled:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUESTCANCELED", RequestID, AdditionalLogInfo);

                case ROILogActions.RequestBatchCreated:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_BATCHCREATED", ExtraInfo1, RequestID);

                case ROILogActions.RequestBatchStopped:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_BATCHSTOPPED", ExtraInfo1, RequestID);

                case ROILogActions.RequestBatchCompleted:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_BATCHCOMPLETED", ExtraInfo1, RequestID);

                case ROILogActions.RequestBatchFailled:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_BATCHFAILED", ExtraInfo1, RequestID);

                case ROILogActions.DocumentAdded:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_DOCUMENT_ADDED", ExtraInfo1, AdditionalLogInfo, RequestID);

                case ROILogActions.DocumentRemoved:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_DOCUMENT_REMOVED", ExtraInfo1, AdditionalLogInfo, RequestID);

                case ROILogActions.DocumentExcludedPagesChanged:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_DOCUMENT_EXCLUDEDPAGES_CHANGED", ExtraInfo1, AdditionalLogInfo, RequestID);

                case ROILogActions.RequestPrintedOut:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_PRINTED", RequestID);

                case ROILogActions.RequestExported:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_EXPORTED", RequestID);

                case ROILogActions.RequestSentToWorkflow:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_SENT_TO_WORKFLOW", RequestID, ExtraInfo1);

                case ROILogActions.RequestSentToHl7:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_SENT_TO_HL7", RequestID, ExtraInfo1);

                case ROILogActions.RequestPaymentReceived:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_PAYMENT_RECEIVED_AMOUNT", RequestID, AdditionalLogInfo, AdditionalLogInfo2);

                case ROILogActions.DocumentUpdated:
                    // The displayed value is ExtraInfo2 plus one, so a stored 2 is shown as 3.
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_DOCUMENT_REVISION_UPDATED", ExtraInfo1, AdditionalLogInfo, ExtraInfo2 + 1, RequestID);

                case ROILogActions.RequestPacketGenerationStarted:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_PACKET_GENERATION_STARTED", RequestID, ExtraInfo1);

                case ROILogActions.RequestPacketCreated:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_PACKET_CREATED", RequestID, ExtraInfo1, ExtraInfo2);

                case ROILogActions.RequestPacketGenerationCompleted:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_PACKET_GENERATION_COMPLETED", RequestID, ExtraInfo1);

                case ROILogActions.RequestPacketGenerationFailed:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_PACKET_GENERATION_FAILED", RequestID, ExtraInfo1);

                case ROILogActions.PacketDocumentFailed:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_PACKET_DOCUMENT_FAILED", RequestID, ExtraInfo1, ExtraInfo2, AdditionalLogInfo);

                case ROILogActions.PacketOverlayFailed:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_PACKET_OVERLAY_FAILED", RequestID, ExtraInfo1);

                case ROILogActions.PacketCompositionFailed:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_PACKET_COMPOSITION_FAILED", RequestID, ExtraInfo1, ExtraInfo2, AdditionalLogInfo);

                case ROILogActions.RequestAdHocPrinted:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_REQUEST_ADHOC_PRINTED", RequestID, AdditionalLogInfo);

                case ROILogActions.PacketRequeued:
                    return FormatMessage(dataSourceName, "STR_RC_ROILOG_PACKET_REQUEUED", RequestID, ExtraInfo1);

                // ExtraInfo1 and ExtraInfo2 hold epoch times, which are converted and shown with
                // the "d" short date pattern.
                case ROILogActions.RemoveHoldDueDateModified:
                    string key = "STR_RC_ROILOG_REQUEST_REMOVEHOLD_DUEDATEMODIFIED";
                    // A non-empty AdditionalLogInfo2 switches to the key with the _BC suffix;
                    // AdditionalLogInfo2 itself is not passed as a format argument.
                    if(!string.IsNullOrEmpty(AdditionalLogInfo2))
                    {
                        key += "_BC";
                    }
                    return FormatMessage(dataSourceName, key, RequestID, AdditionalLogInfo, BelviZaEmptyTime.FromEpochTime(ExtraInfo1).ToString("d"), BelviZaEmptyTime.FromEpochTime(ExtraInfo2).ToString("d"));

                // Any action not listed, including a value rebuilt from an unexpected column pair,
                // logs the generic unknown-action text with no arguments.
                default:
                    return FormatMessage(dataSourceName, "STR_RC_UNKNOWNACTION");
            }
        }

        /// <summary>
        /// Messages use the server log locale configured for the data source, not a per-user
        /// culture, so every entry written for one data source shares that locale.
        /// </summary>
        protected static string FormatMessage(string datasourceName, string key, params object[] formatValues)
        {
            var cultureInfo = SystemProperties.GetSystemProperties(datasourceName).ServerLogLocale;
            return Strings.GetString(key, cultureInfo, formatValues);
        }

        /// <summary>
        /// Loads the logged entries for one request through ROIRequestLogDataAccess; this method
        /// makes no privilege check.
        /// </summary>
        public static ROIRequestLogList GetRequestLogEntries(Session session, long requestID)
        {
            var access = new ROIRequestLogDataAccess(session);
            return access.GetRequestLogEntries(requestID);
        }
        #endregion

    }
}
