/*
 * Records one audit entry for an action on a chart, deficiency, document or review queue and
 * stores it through a database row object that every property reads and writes directly. The
 * action decides two things: a display-name resource key, looked up in a static map, and a
 * localized message built by a switch that places chosen ID fields into a resource string by
 * position. The instance Save fills the user and date from the session, formats the message and
 * inserts the row through session-based data access. The static Save copies any IDeficiencyTxLog
 * into a new entry and formats it the same way, but inserts it through DatabaseContext-based data
 * access. A static query returns the stored entries for one chart.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Public;
using FenteLor;
using Meldanix.Data.Legacy;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// This class represents an entry in the Deficiency Transaction Log only during session when it is created
    /// </summary>
    public class DeficiencyTransactionLog: CoreDataObjectContainerSessionBased<dfcytxlog>, IDeficiencyTxLog, IDataIndexedById
    {
        /// <summary>
        /// Maps each action to the resource key used as its display name. Dual deficiency create
        /// and delete share the plain deficiency keys, so both variants show the same name. Actions
        /// missing from this map fall back to the unknown-action key in ActionStringConstant.
        /// </summary>
        private static readonly Dictionary<DeficiencyTransactionLogAction, string> _actionStringConstants = new Dictionary<DeficiencyTransactionLogAction, string>
        {
            { DeficiencyTransactionLogAction.ChartCreated, "STR_RC_MRACTION_CHARTCREATED" },
            { DeficiencyTransactionLogAction.InCoding, "STR_RC_MRACTION_INCODING" },
            { DeficiencyTransactionLogAction.SuspendedInCoding, "STR_RC_MRACTION_SUSPENDEDINCODING" },
            { DeficiencyTransactionLogAction.UnSuspendedInCoding, "STR_RC_MRACTION_UNSUSPENDEDINCODING" },
            { DeficiencyTransactionLogAction.CodingCompleted, "STR_RC_MRACTION_CODINGCOMPLETED" },
            { DeficiencyTransactionLogAction.InAnalysis, "STR_RC_MRACTION_INANALYSIS" },
            { DeficiencyTransactionLogAction.Suspended, "STR_RC_MRACTION_SUSPENDED" },
            { DeficiencyTransactionLogAction.UnSuspended, "STR_RC_MRACTION_UNSUSPENDED" },
            { DeficiencyTransactionLogAction.AnalysisCompleted, "STR_RC_MRACTION_ANALYSISCOMPLETED" },
            { DeficiencyTransactionLogAction.InChartCompletion, "STR_RC_MRACTION_INCHARTCOMPLETION" },
            { DeficiencyTransactionLogAction.ChartCompletionCompleted, "STR_RC_MRACTION_CHARTCOMPLETIONCOMPLETED" },
            { DeficiencyTransactionLogAction.InReAnalysis, "STR_RC_MRACTION_INREANALYSIS" },
            { DeficiencyTransactionLogAction.ReAnalysisCompleted, "STR_RC_MRACTION_REANALYSISCOMPLETED" },
            { DeficiencyTransactionLogAction.WaitingForClosure, "STR_RC_MRACTION_WAITINGFORCLOSURE" },
            { DeficiencyTransactionLogAction.ChartCompleted, "STR_RC_MRACTION_CHARTCOMPLETED" },
            { DeficiencyTransactionLogAction.ChartViewed, "STR_RC_MRACTION_CHARTVIEWED" },
            { DeficiencyTransactionLogAction.ChartPrinted, "STR_RC_MRACTION_CHARTPRINTED" },
            { DeficiencyTransactionLogAction.ChartReviewedForHL7, "STR_RC_MRACTION_CHARTREVIEWEDFORHL7" },
            { DeficiencyTransactionLogAction.ChartModified, "STR_RC_MRACTION_CHARTMODIFIED" },
            { DeficiencyTransactionLogAction.ChartMergedMPI, "STR_RC_MRACTION_MERGEMPI" },
            { DeficiencyTransactionLogAction.ChartMergedMRN, "STR_RC_MRACTION_MERGMRN" },
            { DeficiencyTransactionLogAction.ChartMergedChartID, "STR_RC_MRACTION_MERGECHARTID" },
            { DeficiencyTransactionLogAction.ClosedChartModified, "STR_RC_MRACTION_CLOSEDCHARTMODIFIED" },
            { DeficiencyTransactionLogAction.ChartAdmitTypeModified, "STR_RC_MRACTION_ADMITTYPECHANGED" },
            { DeficiencyTransactionLogAction.DocumentAdded, "STR_RC_MRACTION_DOCUMENTADDTOCHART" },
            { DeficiencyTransactionLogAction.DocumentRemoved, "STR_RC_MRACTION_DOCUMENTREMOVEFROMCHART" },
            { DeficiencyTransactionLogAction.ChartDeleted, "STR_RC_MRACTION_CHARTDELETED" },
            { DeficiencyTransactionLogAction.ChartDeleteFailed, "STR_RC_MRACTION_CHARTDELETEFAILED" },
            { DeficiencyTransactionLogAction.ChartDeletedManually, "STR_RC_MRACTION_CHARTDELETEDMANUALLY" },
            { DeficiencyTransactionLogAction.ChartPPOEmailSent, "STR_RC_MRACTION_CHARTPOPEMAILSENT" },
            { DeficiencyTransactionLogAction.InternalMailSent, "STR_RC_MRACTION_INTERNALMAILSENT" },
            { DeficiencyTransactionLogAction.AdminUnassignAnalyst, "STR_RC_MRACTION_ADMINUNASSIGNANALYST" },
            { DeficiencyTransactionLogAction.AdminReassignAnalyst, "STR_RC_MRACTION_ADMINREASSIGNANALYST" },
            { DeficiencyTransactionLogAction.AdminUnassignReanalyst, "STR_RC_MRACTION_ADMINUNASSIGNREANALYST" },
            { DeficiencyTransactionLogAction.AdminReassignReanalyst, "STR_RC_MRACTION_ADMINREASSIGNREANALYST" },
            { DeficiencyTransactionLogAction.AdminUnassignCoder, "STR_RC_MRACTION_ADMINUNASSIGNCODER" },
            { DeficiencyTransactionLogAction.AdminReassignCoder, "STR_RC_MRACTION_ADMINREASSIGNCODER" },
            { DeficiencyTransactionLogAction.AdminReassignPhysician, "STR_RC_MRACTION_ADMINREASSIGNPHYSICIAN" },
            { DeficiencyTransactionLogAction.ChartTabPrinted, "STR_RC_MRACTION_CHARTTABPRINTED" },
            { DeficiencyTransactionLogAction.ChartTemplatePrinted, "STR_RC_MRACTION_CHARTTEMPLATEPRINTED" },
            { DeficiencyTransactionLogAction.PhysicianQueryCreated, "STR_RC_MRACTION_PHYSICIANQUERYCREATED" },
            { DeficiencyTransactionLogAction.PhysicianQueryEdited, "STR_RC_MRACTION_PHYSICIANQUERYEDITED" },
            { DeficiencyTransactionLogAction.PhysicianQueryDeleted, "STR_RC_MRACTION_PHYSICIANQUERYDELETED" },
            { DeficiencyTransactionLogAction.PhysicianQuerySent, "STR_RC_MRACTION_PHYSICIANQUERYSENT" },
            { DeficiencyTransactionLogAction.DeficiencyCreated, "STR_RC_MRACTION_DEFICIENCYCREATED" },
            { DeficiencyTransactionLogAction.DualDeficiencyCreated, "STR_RC_MRACTION_DEFICIENCYCREATED" },
            { DeficiencyTransactionLogAction.DeficiencyModified, "STR_RC_MRACTION_DEFICIENCYMODIFIED" },
            { DeficiencyTransactionLogAction.DeficiencyDeleted, "STR_RC_MRACTION_DEFICIENCYDELETED" },
            { DeficiencyTransactionLogAction.DualDeficiencyDeleted, "STR_RC_MRACTION_DEFICIENCYDELETED" },
            { DeficiencyTransactionLogAction.DeficiencyMarkedStat, "STR_RC_MRACTION_DEFICIENCY_MARK_STAT" },
            { DeficiencyTransactionLogAction.DeficiencyStatClear, "STR_RC_MRACTION_DEFICIENCY_STAT_CLEARED" },
            { DeficiencyTransactionLogAction.AcceptDeficiency, "STR_RC_MRACTION_ACCEPTDEFICIENCY" },
            { DeficiencyTransactionLogAction.RejectDeficiency, "STR_RC_MRACTION_REJECTDEFICIENCY" },
            { DeficiencyTransactionLogAction.ResubmitDeficiency, "STR_RC_MRACTION_RESUBMITDEFICIENCY" },
            { DeficiencyTransactionLogAction.ReassignPrimarySigner, "STR_RC_MRACTION_REASSIGNPRIMARYSIGNER" },
            { DeficiencyTransactionLogAction.ReassignSecondarySigner, "STR_RC_MRACTION_REASSIGNSECONDARYSIGNER" },
            { DeficiencyTransactionLogAction.AnalystReviewNoteCreated, "STR_RC_MRACTION_ANALYSTREVIEWNOTECREATED" },
            { DeficiencyTransactionLogAction.ConfirmedDeficiency, "STR_RC_MRACTION_CONFIRMEDDEFICIENCY" },
            { DeficiencyTransactionLogAction.AnalystReviewNoteCompleted, "STR_RC_MRACTION_ANALYSTREVIEWNOTECOMPLETED" },
            { DeficiencyTransactionLogAction.AnalystReviewNoteAssigned, "STR_RC_MRACTION_ANALYSTREVIEWNOTEASSIGNED" },
            { DeficiencyTransactionLogAction.AnalystReviewNoteUnassigned, "STR_RC_MRACTION_ANALYSTREVIEWNOTEUNASSIGNED" },
            { DeficiencyTransactionLogAction.AnalystReviewNoteViewed, "STR_RC_MRACTION_ANALYSTREVIEWNOTESVIEWED" },
            { DeficiencyTransactionLogAction.AutoConfirmedDeficiency , "STR_RC_MRACTION_AUTOCONFIRMEDDEFICIENCY" },
            { DeficiencyTransactionLogAction.DeficiencyMerged, "STR_RC_MRACTION_DEFICIENCYMERGED" },
            { DeficiencyTransactionLogAction.DualDeficiencyMerged, "STR_RC_MRACTION_DUALDEFICIENCYMERGED" },
            { DeficiencyTransactionLogAction.DocumentMerged, "STR_RC_MRACTION_DOCUMENTMERGED" },
            { DeficiencyTransactionLogAction.ChartAddedToReviewQueue , "STR_RC_MRACTION_CHARTADDEDTOREVIEWQUEUE" },
            { DeficiencyTransactionLogAction.ChartRemovedFromReviewQueue , "STR_RC_MRACTION_CHARTREMOVEDFROMREVIEWQUEUE" },
            { DeficiencyTransactionLogAction.ChartNoteDeleted , "STR_RC_MRACTION_CHARTNOTEDELETED"  },
            { DeficiencyTransactionLogAction.ReviewQueueAdded , "STR_RC_MRACTION_REVIEWQUEUEADDED" },
            { DeficiencyTransactionLogAction.ReviewQueueModified , "STR_RC_MRACTION_REVIEWQUEUEMODIFIED" },
            { DeficiencyTransactionLogAction.ReviewQueueRemoved , "STR_RC_MRACTION_REVIEWQUEUEREMOVED" },
            { DeficiencyTransactionLogAction.ReviewQueueUserAdded , "STR_RC_MRACTION_REVIEWQUEUEUSERADDED" },
            { DeficiencyTransactionLogAction.ReviewQueueUserRemoved , "STR_RC_MRACTION_REVIEWQUEUEUSERREMOVED" },
            { DeficiencyTransactionLogAction.ReviewQueueViewed , "STR_RC_MRACTION_REVIEWQUEUEVIEWED" },
            { DeficiencyTransactionLogAction.ReviewQueueViewedByAdmin , "STR_RC_MRACTION_REVIEWQUEUEVIEWEDBYADMINISTRATOR" },
            { DeficiencyTransactionLogAction.UnassignDeficiencyReanalyst , "STR_RC_MRACTION_UNASSIGNDEFICIENCYREANALYST" },
            { DeficiencyTransactionLogAction.AssignDeficiencyReanalyst , "STR_RC_MRACTION_ASSIGNDEFICIENCYREANALYST" },
            { DeficiencyTransactionLogAction.ReassignDeficiencyReanalyst , "STR_RC_MRACTION_REASSIGNDEFICIENCYREANALYST" },
            { DeficiencyTransactionLogAction.AdminUnassignCorrectionTask , "STR_RC_MRACTION_ADMINUNASSIGNCORRECTIONTASK" },
            { DeficiencyTransactionLogAction.AdminAssignCorrectionTask , "STR_RC_MRACTION_ADMINASSIGNCORRECTIONTASK" },
            { DeficiencyTransactionLogAction.UserRemovedChartHold, "STR_RC_MRACTION_USERREMOVEDCHARTHOLD" },
            { DeficiencyTransactionLogAction.AdminDeletedChartHold, "STR_RC_MRACTION_ADMINDELETEDCHARTHOLD" },
            { DeficiencyTransactionLogAction.ChartHoldDeletedOnReassignChart, "STR_RC_MRACTION_CHARTHOLDDELETEDONREASSIGNCHART" },
            { DeficiencyTransactionLogAction.UserAddedChartHold, "STR_RC_MRACTION_USERADDEDCHARTHOLD" },
            { DeficiencyTransactionLogAction.ChartCorrectionCompleted, "STR_RC_MRACTION_CHARTCORRECTIONCOMPLETED" },
            { DeficiencyTransactionLogAction.AdminUnassignDeficiencyReanalyst, "STR_RC_MRACTION_ADMINUNASSIGNDEFICIENCYREANALYST" },
            { DeficiencyTransactionLogAction.AdminAssignDeficiencyReanalyst, "STR_RC_MRACTION_ADMINASSIGNDEFICIENCYREANALYST" },
            { DeficiencyTransactionLogAction.PhysicianQueryApproved, "STR_RC_MRACTION_PHYSICIANQUERYAPPROVED" },
            { DeficiencyTransactionLogAction.ChartHoldDeletedOnDeleteCorrection, "STR_RC_MRACTION_CHARTHOLDDELETEDONDELETECORRECTION" },
            { DeficiencyTransactionLogAction.ChartHoldDeletedOnDeleteDeficiency, "STR_RC_MRACTION_CHARTHOLDDELETEDONDELETEDEFICIENCY" },
            { DeficiencyTransactionLogAction.PhysicianQueryResubmitted, "STR_RC_MRACTION_PHYSICIANQUERYRESUBMITTED" },
            { DeficiencyTransactionLogAction.ChartCorrectionCreated, "STR_RC_MRACTION_CHARTCORRECTIONCREATED" },
            { DeficiencyTransactionLogAction.ChartCorrectionRejected, "STR_RC_MRACTION_CHARTCORRECTIONREJECTED" },
            { DeficiencyTransactionLogAction.ChartCorrectionDeleted, "STR_RC_MRACTION_CHARTCORRECTIONDELETED" },
            { DeficiencyTransactionLogAction.ChartCorrectionAssigned, "STR_RC_MRACTION_CHARTCORRECTIONASSIGNED" },
            { DeficiencyTransactionLogAction.ChartCorrectionUnassigned, "STR_RC_MRACTION_CHARTCORRECTIONUNASSIGNED" },
            { DeficiencyTransactionLogAction.ChartCorrectionAdded, "STR_RC_MRACTION_CHARTCORRECTIONADDEDONREINDEX" },
            { DeficiencyTransactionLogAction.ChartCorrectionRemoved, "STR_RC_MRACTION_CHARTCORRECTIONREMOVEDONREINDEX" },
            { DeficiencyTransactionLogAction.DocumentDeficiencyUpdate, "STR_RC_MRACTION_DOCUMENTDEFICIENCYUPDATED" },
            { DeficiencyTransactionLogAction.DocumentDeficiencyCopy, "STR_RC_MRACTION_DOCUMENTDEFICIENCYCOPIED" },
            { DeficiencyTransactionLogAction.ChartMessageLinked, "STR_RC_MRACTION_CHARTMESSAGELINKED" },
            { DeficiencyTransactionLogAction.ChartMessageUnlinked, "STR_RC_MRACTION_CHARTMESSAGEUNLINKED" },
            { DeficiencyTransactionLogAction.ChartNoteLinked, "STR_RC_MRACTION_CHARTNOTELINKED" },
            { DeficiencyTransactionLogAction.ChartNoteUnlinked, "STR_RC_MRACTION_CHARTNOTEUNLINKED" },
            { DeficiencyTransactionLogAction.StartExternalDeficiencyProcessing, "STR_RC_MRACTION_START_EXTERNAL_DEFICIENCY_PROCESSING" },
            { DeficiencyTransactionLogAction.ProcessingExternalDeficiencies, "STR_RC_MRACTION_PROCESSING_EXTERNAL_DEFICIENCIES" },
            { DeficiencyTransactionLogAction.FinishExternalDeficiencyProcessing, "STR_RC_MRACTION_FINISH_EXTERNAL_DEFICIENCY_PROCESSING" },
            { DeficiencyTransactionLogAction.StartWorkflowCodingComplete, "STR_RC_MRACTION_START_CODING_COMPLETE_WORKFLOW" },
            { DeficiencyTransactionLogAction.FinishWorkflowCodingComplete, "STR_RC_MRACTION_FINISH_CODING_COMPLETE_WORKFLOW" },
            { DeficiencyTransactionLogAction.RemoveChartFromWFLC, "STR_RC_MRACTION_CHART_COMPLETE_WORKFLOW" },
            { DeficiencyTransactionLogAction.StartWorkflowAnalysisComplete, "STR_RC_MRACTION_START_ANALYSIS_COMPLETE_WORKFLOW" },
            { DeficiencyTransactionLogAction.FinishWorkflowAnalysisComplete, "STR_RC_MRACTION_FINISH_ANALYSIS_COMPLETE_WORKFLOW" },
            { DeficiencyTransactionLogAction.ChartPrintJobQueued, "STR_RC_MRACTION_CHARTPRINTJOBQUEUED" },
            { DeficiencyTransactionLogAction.ChartTabPrintJobQueued, "STR_RC_MRACTION_CHARTTABPRINTJOBQUEUED" },
            { DeficiencyTransactionLogAction.ChartTemplatePrintJobQueued, "STR_RC_MRACTION_CHARTTEMPLATEPRINTJOBQUEUED" },
            { DeficiencyTransactionLogAction.ChartDocumentPrintJobQueued, "STR_RC_MRACTION_CHARTDOCUMENTPRINTJOBQUEUED" },
        };

        /// <summary>
        /// An entry starts with no session; callers that use this directly must set SessionObject
        /// before calling the instance Save, which reads Session.
        /// </summary>
        public DeficiencyTransactionLog() : base() { }

        /// <summary>
        /// Chains to the parameterless constructor first, so the session is assigned on an entry
        /// whose base setup has already run. The instance Save later reads this session for the
        /// user, the data source name and the data access.
        /// </summary>
        public DeficiencyTransactionLog(Session session) : this()
        {
            // Without a session the instance Save cannot resolve the user or the data source, so
            // this assignment is what makes the entry savable through that path.
            SessionObject = session;
        }

        /// <summary>
        /// Each overload chains to the one before it, so session, action, chart and extra info are
        /// set in that order and later values never overwrite earlier ones.
        /// </summary>
        public DeficiencyTransactionLog(Session session, DeficiencyTransactionLogAction action) : this(session)
        {
            // The setter writes the enum's numeric value into the action column. This value later
            // picks both the display-name key and the message format.
            Action = action;
        }

        /// <summary>
        /// Adds the chart ID on top of the session and action constructor. Most message formats in
        /// the switch use this ID, and for many actions it is the only argument.
        /// </summary>
        public DeficiencyTransactionLog(Session session, long chartID, DeficiencyTransactionLogAction action) : this(session, action)
        {
            // Written to the chart column. Actions whose message shows no chart ID still store it
            // here, so the entry can still be found by GetChartTransactionLog.
            ChartID = chartID;
        }

        /// <summary>
        /// The single extra value goes to ExtraInfo1, which most message formats use for the
        /// secondary ID; ExtraInfo2 and ExtraInfo3 stay at their defaults.
        /// </summary>
        public DeficiencyTransactionLog(Session session, long chartID, DeficiencyTransactionLogAction action, long extraInfo) : this(session, chartID, action)
        {
            // Callers that need ExtraInfo2, ExtraInfo3, DocumentID, DeficiencyID or the in-memory
            // values must set those properties after construction and before Save.
            ExtraInfo1 = extraInfo;
        }

        /// <summary>
        /// Takes the session and chart ID from the chart, so the chart must not be null.
        /// </summary>
        public DeficiencyTransactionLog(Chart chart, DeficiencyTransactionLogAction action) : this(chart.Session, chart.ID, action) { }

        /// <summary>
        /// Builds an entry from any IDeficiencyTxLog without a session; the static Save supplies a
        /// DatabaseContext instead. NumberValue and StringValue are not part of the copy, so
        /// messages that embed them get their default values when saved this way.
        /// </summary>
        public DeficiencyTransactionLog(IDeficiencyTxLog log)
        {
            // A null source is rejected before any data object exists, so a failed call never
            // leaves a partly copied entry.
            Guard.VerifyArgumentNotNull(log, nameof(log));

            // A fresh data object is created here because this constructor does not chain to the
            // other constructors, so nothing else initializes it.
            dataObject = new dfcytxlog();

            // User, log date and message text have no public setters, so they are copied to the data object directly
            this.dataObject.usernum = log.UserID;
            // This copied date is kept only until the static Save runs, which replaces it with the
            // current time.
            this.dataObject.logdate = log.LogDate;
            // The copied text is likewise only provisional, because the static Save formats a new
            // message from the copied fields and overwrites this value.
            this.dataObject.messagetext = log.MessageText;

            // Columns represented by settable properties
            this.ID = log.ID;
            // These setters write straight through to the same data object, so this order has no
            // effect on the result.
            this.ChartID = log.ChartID;
            // The copied action decides which message format the static Save uses, and so which of
            // the copied fields below appear in the text.
            this.Action = log.Action;
            this.DocumentID = log.DocumentID;
            this.DeficiencyID = log.DeficiencyID;
            // The three extra values are copied as raw numbers. What they mean depends on the
            // action, for example epoch dates for a review queue addition, so they must be copied
            // together with that action.
            this.ExtraInfo1 = log.ExtraInfo1;
            this.ExtraInfo2 = log.ExtraInfo2;
            this.ExtraInfo3 = log.ExtraInfo3;
        }

        /// <summary>
        /// Gives code in the same assembly the row object behind these properties. It is the same
        /// instance the properties read and write, so a change made through either one is seen by
        /// the other.
        /// </summary>
        internal DataObject DataObject
        {
            get
            {
                // Returns the live object, not a copy, so anything written to it changes this
                // entry.
                return dataObject;
            }
        }

        /// <summary>
        /// Maps to the row's own key column. The copy constructor takes it from the source log, and
        /// neither Save assigns it, so a new entry is inserted with whatever value it holds at that
        /// time.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.dfcytxlognum; }
            set { dataObject.dfcytxlognum = value; }
        }

        /// <summary>
        /// No format in the switch checks this value. An entry saved with an unset chart ID shows
        /// whatever the column holds wherever its message places the chart ID.
        /// </summary>
        public long ChartID
        {
            get { return this.dataObject.chtnum; }
            set { dataObject.chtnum = value; }
        }

        /// <summary>
        /// Has no setter. The value comes from DateTime.Now in either Save, which is local machine
        /// time and not UTC, or from the source log in the copy constructor.
        /// </summary>
        public DateTime LogDate
        {
            // Both Save paths overwrite the date, so before saving this shows the row's initial or
            // copied value.
            get { return dataObject.logdate; }
        }

        public DeficiencyTransactionLogAction Action
        {
            // The stored column is a long. A value with no matching enum member still converts,
            // and then falls through to the unknown-action message and key.
            get { return (DeficiencyTransactionLogAction)this.dataObject.action; }
            // An explicit cast stores the underlying number, and the getter casts it back, so
            // reading the property returns the same member that was set.
            set { this.dataObject.action = (long)value; }
        }

        /// <summary>
        /// Returns a resource key, not localized text. These keys come from the STR_RC_MRACTION_
        /// family, which is separate from the STR_RC_MRLOG_ message keys that the switch uses, so
        /// changing one family does not affect the other.
        /// </summary>
        public string ActionStringConstant
        {
            get
            {
                // TryGetValue keeps an unmapped action from throwing; the unknown-action key is
                // returned instead.
                if (!_actionStringConstants.TryGetValue(this.Action, out var actionStringConstant))
                {
                    // Example: an action read from a stored number that is not in the map, such as
                    // a value added to the enum later without a map entry, returns this key
                    // instead of throwing KeyNotFoundException.
                    actionStringConstant = "STR_RC_UNKNOWNACTION";
                }

                return actionStringConstant;
            }
        }
        /// <summary>
        /// Read-only here; the instance Save sets it from the session user, and the copy
        /// constructor sets it from the source log.
        /// </summary>
        public long UserID
        {
            get { return this.dataObject.usernum; }
        }

        /// <summary>
        /// Stored in the item column. It appears in the document add and remove messages, the
        /// document print job, the reindex correction messages, the link and unlink messages, and
        /// the document deficiency update and copy messages.
        /// </summary>
        public long DocumentID
        {
            get { return this.dataObject.itemnum; }
            set { this.dataObject.itemnum = value; }
        }

        /// <summary>
        /// Stored in the deficiency column. It is the first argument in most deficiency and
        /// physician query messages, and the fourth in the chart hold message for a deleted
        /// deficiency.
        /// </summary>
        public long DeficiencyID
        {
            get { return this.dataObject.dfcynum; }
            set { this.dataObject.dfcynum = value; }
        }

        /// <summary>
        /// A generic slot whose meaning changes with the action. For this reason the position where
        /// it appears in the message differs from case to case in the switch.
        /// </summary>
        public long ExtraInfo1
        {
            get { return this.dataObject.extrainfo1; }
            set { this.dataObject.extrainfo1 = value; }
        }

        /// <summary>
        /// For ChartAddedToReviewQueue this holds the due date as epoch time. The empty-time epoch
        /// value stands for no due date and is shown as "none".
        /// </summary>
        public long ExtraInfo2
        {
            get { return this.dataObject.extrainfo2; }
            set { this.dataObject.extrainfo2 = value; }
        }

        /// <summary>
        /// For ChartAddedToReviewQueue this holds the removal date as epoch time, with the same
        /// empty-time sentinel meaning the entry is never removed. Other actions use it for other
        /// values.
        /// </summary>
        public long ExtraInfo3
        {
            get { return this.dataObject.extrainfo3; }
            set { this.dataObject.extrainfo3 = value; }
        }

        /// <summary>
        /// Has no setter. It is filled only when the entry is saved, or copied by the copy
        /// constructor, so for a new entry it says nothing useful before Save.
        /// </summary>
        public string MessageText
        {
            // The stored text was formatted when the entry was saved, so it is returned exactly as
            // written then and is not formatted again.
            get { return dataObject.messagetext; }
        }

        /// <summary>
        /// NumberValue and StringValue exist only in memory and are not stored in any column. They
        /// only matter when the message is formatted at save time.
        /// </summary>
        public long NumberValue { get; set; }
        /// <summary>
        /// As an auto-property this is null unless a caller sets it, and NumberValue is 0 unless
        /// set. A message format that embeds either one then shows an empty or zero value.
        /// </summary>
        public string StringValue { get; set; }

        /// <summary>
        /// Loads every stored entry for one chart through the legacy data access bound to the
        /// session.
        /// </summary>
        public static DeficiencyTransactionLogList GetChartTransactionLog(Session session, long chartID)
        {
            // A new legacy data access object is built from the given session on each call. The
            // returned list is exactly what that data access produces for the chart ID, with no
            // filtering or sorting done here.
            DeficiencyTransactionLogDataAccessLegacy da = new DeficiencyTransactionLogDataAccessLegacy(session);
            return da.GetChartTransactionLog(chartID);
        }

        /// <summary>
        /// Each message is localized to the server log locale of the data source, not to the
        /// caller's culture. The text is fixed when the entry is saved, so a later change of locale
        /// does not alter entries that already exist. Format values fill the placeholders by
        /// position.
        /// </summary>
        protected static string FormatMessage(string datasourceName, string key, params object[] formatValues)
        {
            // System properties are looked up for every message, keyed by data source name.
            SystemProperties sysProps = SystemProperties.GetSystemProperties(datasourceName);
            // The culture is read from the data source's server log locale, not from Session or
            // the current thread. Two data sources with different locales therefore write their
            // log texts in different languages.
            CultureInfo culture = sysProps.ServerLogLocale;
            // Example: InChartCompletion with ChartID 42 and ExtraInfo1 7 passes 42 then 7, so the
            // first placeholder of that resource string receives 42 and the second receives 7.
            return Strings.GetString(key, culture, formatValues);
        }

        /// <summary>
        /// Saves and inserts the deficiency transaction log.
        /// </summary>
        public void Save()
        {
            // The user and date must be set before FormatMessage runs, because several message
            // formats embed UserID. If this order were reversed, the message would show the
            // previous or default user.
            dataObject.usernum = Session.User.ID;
            // The local server clock is used, so entries written on machines in different time
            // zones are not directly comparable.
            dataObject.logdate = System.DateTime.Now;

            // The message is stored as finished text together with the ID columns, so the log can
            // be read without formatting it again.
            dataObject.messagetext = FormatMessage(Session.DataSourceName);

            // The data access is built from the same session that supplied the user and data
            // source above, so the insert goes to the data source whose locale formatted the
            // message.
            DeficiencyTransactionLogDataAccessLegacy da = new DeficiencyTransactionLogDataAccessLegacy(Session);
            // The whole entry is passed in, so the insert sees the user, date and message text
            // that were just set on the data object.
            da.Insert(this);
        }

        /// <summary>
        /// Saves an entry outside a session. UserID is kept from the source log, and only the date
        /// is overwritten with the current time. The message is formatted after the copy, so it
        /// embeds the copied IDs.
        /// </summary>
        public static void Save(IDeficiencyTxLog log, DatabaseContext databaseContext)
        {
            // The copy constructor rejects a null log and builds a new row object, so the source
            // log is never written to by the steps below.
            DeficiencyTransactionLog cdoLog = new DeficiencyTransactionLog(log);
            // Calls the instance overload, which formats by action, on the copied entry.
            cdoLog.dataObject.messagetext = cdoLog.FormatMessage(databaseContext.DataSourceName);
            // No message format embeds the log date, so setting it after formatting does not
            // change the text.
            cdoLog.dataObject.logdate = DateTime.Now;

            // Uses the DatabaseContext-based data access, not the legacy session-based one that
            // the instance Save uses.
            var da = new DeficiencyTransactionLogDataAccess(databaseContext);
            // The copy, not the source, is inserted, so the caller's log object keeps its original
            // MessageText and LogDate.
            da.Insert(cdoLog);
        }

        /// <summary>
        /// Formats the message that will appear for this log entry.
        /// </summary>
        protected string FormatMessage(string datasourceName)
        {
            // Each case picks one STR_RC_MRLOG_ key and an argument list whose order must match
            // that resource string's placeholder order. Swapping two arguments moves the values to
            // the wrong places in the text, even though both are longs.
            switch (this.Action)
            {
                case DeficiencyTransactionLogAction.ChartCreated:
                    // The chart state cases from here down to ChartPrinted pass only the chart ID,
                    // in the first position, except for InChartCompletion.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCREATED", this.ChartID);
                case DeficiencyTransactionLogAction.InCoding:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_INCODING", this.ChartID);
                case DeficiencyTransactionLogAction.SuspendedInCoding:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_SUSPENDEDINCODING", this.ChartID);
                case DeficiencyTransactionLogAction.UnSuspendedInCoding:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_UNSUSPENDEDINCODING", this.ChartID);
                case DeficiencyTransactionLogAction.CodingCompleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CODINGCOMPLETED", this.ChartID);
                case DeficiencyTransactionLogAction.InAnalysis:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_INANALYSIS", this.ChartID);
                case DeficiencyTransactionLogAction.Suspended:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_SUSPENDED", this.ChartID);
                case DeficiencyTransactionLogAction.UnSuspended:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_UNSUSPENDED", this.ChartID);
                case DeficiencyTransactionLogAction.AnalysisCompleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ANALYSISCOMPLETED", this.ChartID);
                case DeficiencyTransactionLogAction.InChartCompletion:
                    // Only this chart-state action also passes ExtraInfo1.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_INCHARTCOMPLETION", this.ChartID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ChartCompletionCompleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCOMPLETIONCOMPLETED", this.ChartID);
                case DeficiencyTransactionLogAction.InReAnalysis:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_INREANALYSIS", this.ChartID);
                case DeficiencyTransactionLogAction.ReAnalysisCompleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REANALYSISCOMPLETED", this.ChartID);
                case DeficiencyTransactionLogAction.WaitingForClosure:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_WAITINGFORCLOSURE", this.ChartID);
                case DeficiencyTransactionLogAction.ChartCompleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCOMPLETED", this.ChartID);
                case DeficiencyTransactionLogAction.ChartViewed:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTVIEWED", this.ChartID);
                case DeficiencyTransactionLogAction.ChartPrinted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTPRINTED", this.ChartID);
                case DeficiencyTransactionLogAction.ChartTabPrinted:
                    // In the print actions, ExtraInfo1 comes first and the chart ID second, unlike
                    // most of the cases above.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTTABPRINTED", this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.ChartTemplatePrinted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTTEMPLATEPRINTED", this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.ChartPrintJobQueued:
                    // The full chart print job passes only the chart ID. The tab and template
                    // print jobs below also pass ExtraInfo1 in front of it.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTPRINTJOBQUEUED", this.ChartID);
                case DeficiencyTransactionLogAction.ChartTabPrintJobQueued:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTTABPRINTJOBQUEUED", this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.ChartTemplatePrintJobQueued:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTTEMPLATEPRINTJOBQUEUED", this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.ChartDocumentPrintJobQueued:
                    // The document print job passes DocumentID in the first position, where the
                    // tab and template print jobs pass ExtraInfo1.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTDOCUMENTPRINTJOBQUEUED", this.DocumentID, this.ChartID);
                case DeficiencyTransactionLogAction.ChartModified:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTMODIFIED", this.ChartID);
                // The three merge messages show only the current chart ID, so no other value from
                // the merge appears in the text.
                case DeficiencyTransactionLogAction.ChartMergedMPI:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_MERGEMPI", this.ChartID);
                case DeficiencyTransactionLogAction.ChartMergedMRN:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_MERGMRN", this.ChartID);
                case DeficiencyTransactionLogAction.ChartMergedChartID:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_MERGECHARTID", this.ChartID);
                case DeficiencyTransactionLogAction.ClosedChartModified:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CLOSEDCHARTMODIFIED", this.ChartID);
                case DeficiencyTransactionLogAction.ChartAdmitTypeModified:
                    // ExtraInfo1 and ExtraInfo2 are the two values this message shows before the
                    // chart ID.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMITTYPECHANGED", this.ExtraInfo1, this.ExtraInfo2, this.ChartID);
                case DeficiencyTransactionLogAction.DocumentAdded:
                    // The document add and remove messages both put the document ID first and the
                    // chart ID second.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DOCUMENTADDTOCHART", this.DocumentID, this.ChartID);
                case DeficiencyTransactionLogAction.DocumentRemoved:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DOCUMENTREMOVEFROMCHART", this.DocumentID, this.ChartID);
                case DeficiencyTransactionLogAction.ChartDeleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTDELETED", this.ChartID);
                case DeficiencyTransactionLogAction.ChartDeleteFailed:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTDELETEFAILED", this.ChartID);
                case DeficiencyTransactionLogAction.ChartDeletedManually:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTDELETEDMANUALLY", this.ChartID);
                case DeficiencyTransactionLogAction.ChartPPOEmailSent:
                    // ExtraInfo1 is not used by the mail messages; only UserID, ExtraInfo2 and the
                    // chart ID appear.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTPOPEMAILSENT", this.UserID, this.ExtraInfo2, this.ChartID);
                case DeficiencyTransactionLogAction.InternalMailSent:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_INTERNALMAILSENT", this.UserID, this.ExtraInfo2, this.ChartID);
                // The admin analyst, reanalyst, coder and physician reassignment messages from
                // here down show only the chart ID. Any other user ID set on the entry is not part
                // of the text.
                case DeficiencyTransactionLogAction.AdminUnassignAnalyst:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINUNASSIGNANALYST", this.ChartID);
                case DeficiencyTransactionLogAction.AdminReassignAnalyst:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINREASSIGNANALYST", this.ChartID);
                case DeficiencyTransactionLogAction.AdminUnassignReanalyst:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINUNASSIGNREANALYST", this.ChartID);
                case DeficiencyTransactionLogAction.AdminReassignReanalyst:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINREASSIGNREANALYST", this.ChartID);
                case DeficiencyTransactionLogAction.AdminUnassignCoder:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINUNASSIGNCODER", this.ChartID);
                case DeficiencyTransactionLogAction.AdminReassignCoder:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINREASSIGNCODER", this.ChartID);
                case DeficiencyTransactionLogAction.AdminReassignPhysician:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINREASSIGNPHYSICIAN", this.ChartID);
                case DeficiencyTransactionLogAction.PhysicianQueryCreated:
                    // The physician query messages put the deficiency ID first and ExtraInfo1
                    // second. Only the edited message adds ExtraInfo2, before the chart ID.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_PHYSICIANQUERYCREATED", this.DeficiencyID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.PhysicianQueryEdited:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_PHYSICIANQUERYEDITED", this.DeficiencyID, this.ExtraInfo1, this.ExtraInfo2, this.ChartID);
                case DeficiencyTransactionLogAction.PhysicianQueryDeleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_PHYSICIANQUERYDELETED", this.DeficiencyID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.PhysicianQuerySent:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_PHYSICIANQUERYSENT", this.DeficiencyID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.DeficiencyCreated:
                    // StringValue comes first. When the entry is saved through the static Save, it
                    // is null, because the copy constructor does not carry it over.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DEFICIENCYCREATED", this.StringValue, this.DeficiencyID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.DualDeficiencyCreated:
                    // DualDeficiencyCreated shares its display-name key with DeficiencyCreated in
                    // the map, but it has its own message key, which takes ExtraInfo2 as an extra
                    // fifth argument.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DUALDEFICIENCYCREATED", this.StringValue, this.DeficiencyID, this.ExtraInfo1, this.ExtraInfo2, this.ChartID);
                case DeficiencyTransactionLogAction.DeficiencyModified:
                    // The modified message uses neither StringValue nor ExtraInfo1, unlike the
                    // created and deleted messages around it.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DEFICIENCYMODIFIED", this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.DeficiencyDeleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DEFICIENCYDELETED", this.StringValue, this.DeficiencyID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.DualDeficiencyDeleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DUALDEFICIENCYDELETED", this.StringValue, this.DeficiencyID, this.ExtraInfo1, this.ExtraInfo2, this.ChartID);
                case DeficiencyTransactionLogAction.DeficiencyMarkedStat:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DEFICIENCY_MARK_STAT", this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.DeficiencyStatClear:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DEFICIENCY_STAT_CLEARED", this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.AcceptDeficiency:
                    // On the instance path UserID was set from the session user just before
                    // formatting. On the static path it is the copied user, so the message names
                    // whoever the source log names.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ACCEPTDEFICIENCY", this.UserID, this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.RejectDeficiency:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REJECTDEFICIENCY", this.UserID, this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.ResubmitDeficiency:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_RESUBMITDEFICIENCY", this.DeficiencyID, this.ChartID);
                // The signer reassignment messages pass only the deficiency ID, ExtraInfo1 and
                // ExtraInfo2.
                case DeficiencyTransactionLogAction.ReassignPrimarySigner:
                    // The signer reassignment messages carry no chart ID.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REASSIGNPRIMARYSIGNER", this.DeficiencyID, this.ExtraInfo1, this.ExtraInfo2);
                case DeficiencyTransactionLogAction.ReassignSecondarySigner:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REASSIGNSECONDARYSIGNER", this.DeficiencyID, this.ExtraInfo1, this.ExtraInfo2);
                case DeficiencyTransactionLogAction.ConfirmedDeficiency:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CONFIRMEDDEFICIENCY", this.UserID, this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.AnalystReviewNoteCompleted:
                    // This review note message has only two arguments, UserID and ExtraInfo1, and
                    // no chart ID, while the created and viewed note messages show only the chart
                    // ID.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ANALYSTREVIEWNOTECOMPLETED", this.UserID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.AnalystReviewNoteCreated:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ANALYSTREVIEWNOTECREATED", this.ChartID);
                case DeficiencyTransactionLogAction.AnalystReviewNoteAssigned:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ANALYSTREVIEWNOTEASSIGNED", this.UserID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.AnalystReviewNoteUnassigned:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ANALYSTREVIEWNOTEUNASSIGNED", this.UserID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.AnalystReviewNoteViewed:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ANALYSTREVIEWNOTESVIEWED", this.ChartID);
                // This case builds five arguments: the user, the chart, ExtraInfo1, and two date
                // strings that are formatted here before FormatMessage places them.
                case DeficiencyTransactionLogAction.ChartAddedToReviewQueue:
                    // An ExtraInfo2 equal to the epoch of the empty time marks a review queue
                    // entry with no due date, and "none" is shown. Any other value is converted
                    // from epoch time and formatted with ToShortDateString, which uses the current
                    // thread culture.
                    string dueDateString = this.ExtraInfo2 == BelviZaEmptyTime.ToEpochTime(BelviZaEmptyTime.Value) ? Strings.GetString("STR_RC_NONE") : Utility.EpochToDateTime(this.ExtraInfo2).ToShortDateString();
                    // The same sentinel in ExtraInfo3 means the entry has no removal date, and
                    // "always" is shown.
                    string removalDateString = this.ExtraInfo3 == BelviZaEmptyTime.ToEpochTime(BelviZaEmptyTime.Value) ? Strings.GetString("STR_RC_ALWAYS") : Utility.EpochToDateTime(this.ExtraInfo3).ToShortDateString();
                    // Here the due date and removal date are passed as strings that are already
                    // formatted, not as numbers.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTADDEDTOREVIEWQUEUE", this.UserID, this.ChartID, this.ExtraInfo1, dueDateString, removalDateString);
                case DeficiencyTransactionLogAction.ChartRemovedFromReviewQueue:
                    // Uses the same first three positions as the add to review queue message, but
                    // passes no dates.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTREMOVEDFROMREVIEWQUEUE", this.UserID, this.ChartID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ChartNoteDeleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTNOTEDELETED", this.ChartID);
                case DeficiencyTransactionLogAction.ReviewQueueAdded:
                    // The review queue messages from here down show the user and ExtraInfo1 and no
                    // chart ID.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REVIEWQUEUEADDED", this.UserID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ReviewQueueModified:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REVIEWQUEUEMODIFIED", this.UserID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ReviewQueueRemoved:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REVIEWQUEUEREMOVED", this.UserID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ReviewQueueUserAdded:
                    // ExtraInfo2 is shown before ExtraInfo1 in the review queue user messages.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REVIEWQUEUEUSERADDED", this.UserID, this.ExtraInfo2, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ReviewQueueUserRemoved:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REVIEWQUEUEUSERREMOVED", this.UserID, this.ExtraInfo2, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ReviewQueueViewed:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REVIEWQUEUEVIEWED", this.UserID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ReviewQueueViewedByAdmin:
                    // The admin view message takes the same two arguments as the plain view
                    // message and differs only by its resource key.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REVIEWQUEUEVIEWEDBYADMINISTRATOR", this.UserID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.UnassignDeficiencyReanalyst:
                    // This message puts ExtraInfo1 before the deficiency and chart IDs. The assign
                    // and reassign cases below put it last.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_UNASSIGNEDDEFICIENCY", this.ExtraInfo1, this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.AssignDeficiencyReanalyst:
                    // The assign and reassign reanalyst messages share one argument order:
                    // deficiency ID, then chart ID, then ExtraInfo1.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ASSIGNDEFICIENCYREANALYST", this.DeficiencyID, this.ChartID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ReassignDeficiencyReanalyst:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REASSIGNDEFICIENCYREANALYST", this.DeficiencyID, this.ChartID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.AutoConfirmedDeficiency:
                    // The automatic confirmation message carries no user ID, unlike
                    // ConfirmedDeficiency above, which puts UserID first.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_AUTOCONFIRMEDDEFICIENCY", this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.AdminUnassignCorrectionTask:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINUNASSIGNCORRECTIONTASK", this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.AdminAssignCorrectionTask:
                    // The assign message adds ExtraInfo2 after the chart ID. The unassign message
                    // above stops at the chart ID.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINASSIGNCORRECTIONTASK", this.ExtraInfo1, this.ChartID, this.ExtraInfo2);
                case DeficiencyTransactionLogAction.UserRemovedChartHold:
                    // The user hold messages put the saving user first. The admin and reassign
                    // hold messages below use ExtraInfo1 and ExtraInfo2 in place of the user.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_USERREMOVEDCHARTHOLD", this.UserID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.AdminDeletedChartHold:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINDELETEDCHARTHOLD", this.ExtraInfo1, this.ExtraInfo2, this.ChartID);
                case DeficiencyTransactionLogAction.ChartHoldDeletedOnReassignChart:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTHOLDDELETEDONREASSIGNCHART", this.ExtraInfo1, this.ExtraInfo2, this.ChartID);
                case DeficiencyTransactionLogAction.UserAddedChartHold:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_USERADDEDCHARTHOLD", this.UserID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.ChartCorrectionCompleted:
                    // The completed correction message puts the saving user last, after ExtraInfo1
                    // and the chart ID.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCORRECTIONCOMPLETED", this.ExtraInfo1, this.ChartID, this.UserID);
                case DeficiencyTransactionLogAction.AdminUnassignDeficiencyReanalyst:
                    // The admin reanalyst messages show only the deficiency and chart IDs and pass
                    // no ExtraInfo1, unlike the non-admin reanalyst messages above.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINUNASSIGNEDDEFICIENCY", this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.AdminAssignDeficiencyReanalyst:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_ADMINASSIGNDEFICIENCYREANALYST", this.DeficiencyID, this.ChartID);
                case DeficiencyTransactionLogAction.PhysicianQueryApproved:
                    // Only the deficiency ID is passed, so this message shows neither the chart
                    // nor the user.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_PHYSICIANQUERYAPPROVED", this.DeficiencyID);
                case DeficiencyTransactionLogAction.ChartHoldDeletedOnDeleteCorrection:
                    // ExtraInfo3 is used only by this case and by the document deficiency cases.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTHOLDDELETEDONDELETECORRECTION", this.ExtraInfo1, this.ExtraInfo2, this.ChartID, this.ExtraInfo3);
                case DeficiencyTransactionLogAction.ChartHoldDeletedOnDeleteDeficiency:
                    // The fourth argument is the deficiency ID, where the correction variant above
                    // passes ExtraInfo3. The first three positions are the same in both.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTHOLDDELETEDONDELETEDEFICIENCY", this.ExtraInfo1, this.ExtraInfo2, this.ChartID, this.DeficiencyID);
                case DeficiencyTransactionLogAction.PhysicianQueryResubmitted:
                    // The resubmitted query message drops the chart ID that the created, deleted
                    // and sent query messages include.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_PHYSICIANQUERYRESUBMITTED", this.DeficiencyID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ChartCorrectionCreated:
                    // The created, rejected and deleted correction messages share one order:
                    // ExtraInfo1, chart ID, user. The assigned and unassigned messages below put
                    // the user first.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCORRECTIONCREATED", this.ExtraInfo1, this.ChartID, this.UserID);
                case DeficiencyTransactionLogAction.ChartCorrectionRejected:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCORRECTIONREJECTED", this.ExtraInfo1, this.ChartID, this.UserID);
                case DeficiencyTransactionLogAction.ChartCorrectionDeleted:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCORRECTIONDELETED", this.ExtraInfo1, this.ChartID, this.UserID);
                case DeficiencyTransactionLogAction.ChartCorrectionAssigned:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCORRECTIONASSIGNED", this.UserID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.ChartCorrectionUnassigned:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCORRECTIONUNASSIGNED", this.UserID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.ChartCorrectionAdded:
                    // The reindex correction messages put the document ID first, then ExtraInfo1,
                    // then the chart ID.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCORRECTIONADDEDONREINDEX", this.DocumentID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.ChartCorrectionRemoved:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTCORRECTIONREMOVEDONREINDEX", this.DocumentID, this.ExtraInfo1, this.ChartID);
                case DeficiencyTransactionLogAction.DocumentDeficiencyUpdate:
                    // This is the longest argument list; its seven positions must stay in line
                    // with the resource string.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DOCUMENTDEFICIENCYUPDATED", this.DeficiencyID, this.ChartID, this.ExtraInfo1, this.ExtraInfo2, this.DocumentID, this.ExtraInfo3, this.StringValue);
                case DeficiencyTransactionLogAction.DocumentDeficiencyCopy:
                    // Only this case uses NumberValue, which is placed in the first position. Like
                    // StringValue, it is not copied by the copy constructor.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_DOCUMENTDEFICIENCYCOPIED", this.NumberValue, this.DeficiencyID, this.ChartID, this.ExtraInfo1, this.ExtraInfo2, this.DocumentID, this.ExtraInfo3, this.StringValue);
                case DeficiencyTransactionLogAction.ChartMessageLinked:
                    // All four link and unlink messages use the same order: ExtraInfo2, chart ID,
                    // document ID, and ExtraInfo1 last.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTMESSAGELINKED", this.ExtraInfo2, this.ChartID, this.DocumentID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ChartMessageUnlinked:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTMESSAGEUNLINKED", this.ExtraInfo2, this.ChartID, this.DocumentID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ChartNoteLinked:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTNOTELINKED", this.ExtraInfo2, this.ChartID, this.DocumentID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.ChartNoteUnlinked:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_CHARTNOTEUNLINKED", this.ExtraInfo2, this.ChartID, this.DocumentID, this.ExtraInfo1);
                case DeficiencyTransactionLogAction.StartExternalDeficiencyProcessing:
                    // The only argument is StringValue, so an entry saved through the static Save
                    // formats this message with null.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_START_EXTERNAL_DEFICIENCY_PROCESSING", this.StringValue);
                case DeficiencyTransactionLogAction.ProcessingExternalDeficiencies:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_PROCESSING_EXTERNAL_DEFICIENCIES", this.ExtraInfo1);
                case DeficiencyTransactionLogAction.FinishExternalDeficiencyProcessing:
                    // The finish message adds ExtraInfo2 after ExtraInfo1. The processing message
                    // above passes ExtraInfo1 alone.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_FINISH_EXTERNAL_DEFICIENCY_PROCESSING", this.ExtraInfo1, this.ExtraInfo2);
                case DeficiencyTransactionLogAction.StartWorkflowCodingComplete:
                    // The start and finish messages for both workflows take the saving user and
                    // then the chart ID.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_START_WORKFLOW_CODING_COMPLETE", this.UserID, this.ChartID);
                case DeficiencyTransactionLogAction.FinishWorkflowCodingComplete:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_FINISH_WORKFLOW_CODING_COMPLETE", this.UserID, this.ChartID);
                case DeficiencyTransactionLogAction.RemoveChartFromWFLC:
                    // ExtraInfo1 is not used here; StringValue sits between the chart ID and
                    // ExtraInfo2.
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_REMOVE_CHART_FROM_WF_LC", this.ChartID, this.StringValue, this.ExtraInfo2);
                case DeficiencyTransactionLogAction.StartWorkflowAnalysisComplete:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_START_WORKFLOW_ANALYSIS_COMPLETE", this.UserID, this.ChartID);
                case DeficiencyTransactionLogAction.FinishWorkflowAnalysisComplete:
                    return FormatMessage(datasourceName, "STR_RC_MRLOG_FINISH_WORKFLOW_ANALYSIS_COMPLETE", this.UserID, this.ChartID);
                // An action that reaches this point still gets a stored message, so saving never
                // fails just because an action has no format here.
                default:
                    // Unmapped or unknown actions still produce a message, with no format
                    // arguments.
                    return FormatMessage(datasourceName, "STR_RC_UNKNOWNACTION");
            }
        }
    }
}
