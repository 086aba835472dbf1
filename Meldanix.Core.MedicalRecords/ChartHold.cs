/*
 * Creates, deletes and completes chart holds, and builds them for display. Each hold ties a user
 * and a chart to a deficiency, correction task, analyst review note or external reason, and its
 * stored fields live in the wrapped row. AddHolds saves one hold per incoming reason, then checks
 * the referenced item again and deletes any hold whose item is no longer open. The admin,
 * deficiency and correction delete paths share deleteHolds, and only holds it actually removed
 * lead to internal chart messages. The AutoComplete methods read pending holds before completing
 * them, so notifyHoldUsers can work out which users just lost their last hold in a queue.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Core.SmartOnFhir;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Most stored properties read and write the wrapped mrusercharthold row directly. The patient,
    /// facility, queue-name and document fields are plain in-memory values that the
    /// FromAggregateDataObject factories fill from joined rows, and they are never saved.
    /// </summary>
    public class ChartHold : CoreDataObjectContainerSessionBased <mrusercharthold>, IEquatable<ChartHold>
    {
        public ChartHold()
        {
        }

        /// <summary>
        /// Binds the hold to a session, so later saves and the name lookups use that session's data
        /// source.
        /// </summary>
        public ChartHold(Session session)
        {
            SessionObject = session;
        }

        /// <summary>
        /// Wraps an existing hold row, as the aggregate factories do, so the properties read what
        /// was loaded without copying any fields.
        /// </summary>
        public ChartHold(Session session, mrusercharthold chartHoldDataObject)
        {
            SessionObject = session;
            dataObject = chartHoldDataObject;
        }

        /// <summary>
        /// Zero when the hold is not tied to a correction task. FromAggregateDataObject tests for a
        /// value above zero to choose the correction branch.
        /// </summary>
        public long CorrectionID
        {
            get
            { return dataObject.chtcorrectionnum; }
            set
            { dataObject.chtcorrectionnum = value; }
        }

        public long ChartID
        {
            get
            { return dataObject.chtnum; }
            set
            { dataObject.chtnum = value; }
        }

        /// <summary>
        /// Set only for coding holds when the system does not use workflow coding. Otherwise
        /// WorkflowQueueID carries the queue.
        /// </summary>
        public long CodingQueueID
        {
            get
            { return dataObject.codingqueuenum; }
            set
            { dataObject.codingqueuenum = value; }
        }

        public long AnalystReviewNoteID
        {
            get
            { return dataObject.codingnotenum; }
            set
            { dataObject.codingnotenum = value; }
        }

        public long DeficiencyID
        {
            get
            { return dataObject.dfcynum; }
            set
            { dataObject.dfcynum = value; }
        }

        /// <summary>
        /// Read-only here because completion is written by the data-access completion calls, not
        /// through this object.
        /// </summary>
        public DateTime CompletedDate
        {
            get
            { return dataObject.completeddate; }
        }

        public DateTime Date
        {
            get
            { return dataObject.holddate; }
            set
            { dataObject.holddate = value; }
        }

        public long ID
        {
            get
            { return dataObject.userchtholdnum; }
            set
            { dataObject.userchtholdnum = value; }
        }

        /// <summary>
        /// Stored as a long in the row and cast both ways, so any number in the column comes back
        /// as an enum value even if no member is defined for it.
        /// </summary>
        public ChartHoldQueueType QueueType
        {
            get
            { return (ChartHoldQueueType)dataObject.queuetype; } 
            set
            { dataObject.queuetype = (long)value; }
        }

        /// <summary>
        /// Filled only by FromAggregateDataObject from the chart row. It stays at its default on
        /// holds created in AddHolds.
        /// </summary>
        public DateTime AdmitDate { get; private set; }

        public DateTime DischargeDate { get; private set; }

        public string ReasonText
        {
            get
            { return dataObject.reasontext; }
            set
            { dataObject.reasontext = value; }
        }

        /// <summary>
        /// Public setter, unlike the other chart fields, but FromAggregateDataObject is the only
        /// code here that assigns it.
        /// </summary>
        public string ChartIDNumber { get; set; }

        public string MedicalRecordNumber { get; private set; }

        public long MPIID { get; set; }

        public string FirstName { get; private set; }

        public string LastName { get; private set; }

        public long FacilityID { get; private set; }

        /// <summary>
        /// Looks up the facility list again on every read, using FacilityID as filled from the
        /// chart row.
        /// </summary>
        public string FacilityName
        {
            get
            { 
                return
                    MedicalFacility.GetMedicalFacilities(Session.DataSourceName).Find(FacilityID).Name; 
            }
        }

        public long DocumentTypeID { get; set; }

        public string DocumentTypeName { get; set; }

        public long DocumentID { get; set; }

        public string QueueName { get; private set; }

        public long AssignedPhysicianID { get; set; }

        /// <summary>
        /// Returns an empty string when no physician is assigned (ID zero or less), so the cached
        /// user lookup is skipped.
        /// </summary>
        public string AssignedPhysicianName
        {
            get
            {
                if (AssignedPhysicianID > 0)
                {
                    return
                       UserInfoList.GetCachedUserInfo(Session.DataSourceName).Find(AssignedPhysicianID).DisplayName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same rule as AssignedPhysicianName, using the secondary signer ID taken from the
        /// deficiency row.
        /// </summary>
        public string AssignedSecondarySignerName
        {
            get
            {
                if (AssignedSecondarySignerID > 0)
                {
                    return
                       UserInfoList.GetCachedUserInfo(Session.DataSourceName).Find(AssignedSecondarySignerID).DisplayName;
                }
                return string.Empty;
            }
        }
        
        public long AssignedSecondarySignerID { get; private set; }

        /// <summary>
        /// Looks up the hold owner's display name in the cached user list on every read, with no
        /// zero check.
        /// </summary>
        public string UserName
        {
            get
            { 
                return
                    UserInfoList.GetCachedUserInfo(Session.DataSourceName).Find(UserID).DisplayName; 
            }
        }

        public ChartHoldStatus Status
        {
            get
            { return (ChartHoldStatus)dataObject.status; }
            set
            { dataObject.status = (long)value; }
        }

        public ChartHoldType Type
        {
            get
            { return (ChartHoldType)dataObject.holdtype; }
            set
            { dataObject.holdtype = (long)value; }
        }

        public long UserID
        {
            get
            { return dataObject.usernum; }
            set
            { dataObject.usernum = value; }
        }

        /// <summary>
        /// Maps to the row's state number. A value above zero makes FromAggregateDataObject take
        /// the queue name from the lcstate row.
        /// </summary>
        public long WorkflowQueueID
        {
            get
            { return dataObject.statenum; }
            set
            { dataObject.statenum = value; }
        }

        /// <summary>
        /// Saves through ChartDataAccess. AddHolds reads ID after this call, for the transaction
        /// log and for any later delete.
        /// </summary>
        private void addHold()
        {
            var dataAccess = new ChartDataAccess(Session);
            dataAccess.Save(this);
        }

        /// <summary>
        /// Returns the reasons whose hold could not be kept because the target item was already
        /// completed or gone. An empty list means every hold was added. Each element must supply
        /// Type, DeficiencyID, CorrectionID, AnalystReviewNoteID, ReasonText and DocumentID. An
        /// unparsable Type throws partway through the loop.
        /// </summary>
        internal static List<AddChartHoldFailureReason> AddHolds(Session session, long chartID, long queueID, long workflowQueueID, ElementList holdReasons, MedicalRecordsContextType context)
        {
            var holdNotInserted = new List<AddChartHoldFailureReason>();
            foreach (Element holdReason in holdReasons)
            {
                // Each reason becomes its own hold owned by the current session user and stamped
                // with the current local time.
                var chartHold = new ChartHold(session);
                chartHold.ChartID = chartID;
                chartHold.UserID = session.User.ID;
                var holdType = Convert.ToString(holdReason["Type"]);
                ChartHoldType type;
                // Enum.TryParse accepts a member name or a numeric string and is case-sensitive
                // here. So "Deficiency" and its number both parse, while "deficiency" fails and
                // throws.
                if (Enum.TryParse(holdType, out type))
                {
                    chartHold.Type = type; 
                }
                else
                {
                    throw new MedicalRecordsException("Unknown ChartHoldType");
                }                
                chartHold.Date = DateTime.Now;
                // All three foreign keys are read for every reason. Only the one that matches the
                // hold type is checked below, and the others are normally zero.
                chartHold.DeficiencyID = Convert.ToInt64(holdReason["DeficiencyID"]);
                chartHold.CorrectionID = Convert.ToInt64(holdReason["CorrectionID"]);
                chartHold.AnalystReviewNoteID = Convert.ToInt64(holdReason["AnalystReviewNoteID"]);
                chartHold.ReasonText = Convert.ToString(holdReason["ReasonText"]);
                chartHold.Status = ChartHoldStatus.Hold;
                // The context decides which queue field is filled. The deficiency list and the
                // recently completed queue use workflowQueueID, and retrieval contexts use
                // neither. A coding context uses workflowQueueID on a workflow coding system and
                // queueID otherwise. Any other context gets AllQueues.
                switch (context)
                {
                    case MedicalRecordsContextType.DeficiencyList:
                        chartHold.QueueType = ChartHoldQueueType.Deficiencies;
                        chartHold.WorkflowQueueID = workflowQueueID;
                        break;
                    case MedicalRecordsContextType.RetrievalQueue:
                    case MedicalRecordsContextType.DocumentRetrieval:
                        chartHold.QueueType = ChartHoldQueueType.Documents;
                        break;
                    case MedicalRecordsContextType.CodingQueue:
                        chartHold.QueueType = ChartHoldQueueType.Coding;
                        if (WorkflowUtility.IsWorkflowCodingSystem(session))
                        {
                            chartHold.WorkflowQueueID = workflowQueueID;
                        }
                        else
                        {
                            chartHold.CodingQueueID = queueID;
                        }
                        break;
                    default:
                        // RecentlyCompletedQueue is handled inside the default branch; the break
                        // here keeps it from being overwritten with AllQueues.
                        if (context == MedicalRecordsContextType.RecentlyCompletedQueue)
                        {
                            chartHold.QueueType = ChartHoldQueueType.RecentlyCompleted;
                            chartHold.WorkflowQueueID = workflowQueueID;
                            break;
                        }

                        chartHold.QueueType = ChartHoldQueueType.AllQueues;
                        break;
                }
                // The hold is saved before its target is checked. A target that was completed or
                // cancelled while the user was choosing reasons shows up in the check below, and
                // the saved row is then deleted again.
                chartHold.addHold();
                //check if hold can still be completed due to deficiency being completed/cancelled while add hold screen was up
                
                bool holdAdded = true;
                
                var chartDataAccess = new ChartDataAccess(session);
                var docDeficiencyDataAccess = new DocumentDeficiencyDataAccess(session);
                // Each type checks its own target. A review note must exist and be incomplete. A
                // correction must exist and be neither cancelled nor complete. A chart deficiency
                // must be pending. A document deficiency may be pending, routed to external or
                // resolved by external. External holds are always kept.
                switch (chartHold.Type)
                {                    
                    case ChartHoldType.ReviewNote:
                        var chartNoteDataAccess = new ChartNoteDataAccess(session);
                        var analystReviewNote = chartNoteDataAccess.GetNote(chartHold.AnalystReviewNoteID);
                        if (analystReviewNote == null || analystReviewNote.IsCompleted)
                        {
                            chartDataAccess.Delete(chartHold);
                            holdAdded = false;
                        }
                        break;
                    case ChartHoldType.Correction:
                        var correctionTaskDataAccess = new CorrectionTaskDataAccess(session);
                        var correction = correctionTaskDataAccess.GetCorrectionTask(chartHold.CorrectionID);
                        if (correction == null || correction.Status == CorrectionStatus.Cancelled || correction.Status == CorrectionStatus.Complete)
                        {
                            chartDataAccess.Delete(chartHold);
                            holdAdded = false;
                        }
                        break;
                    case ChartHoldType.Deficiency:
                        var chartDeficiencyDataAccess = new ChartDeficiencyDataAccess(session);
                        // The deficiency ID is looked up as a chart deficiency first, then as a
                        // document deficiency. Either kind counts, as long as it is still pending.
                        IDeficiency chartDef = chartDeficiencyDataAccess.GetDeficiency(chartHold.DeficiencyID);
                        if (chartDef == null)
                        {
                            chartDef = docDeficiencyDataAccess.GetDeficiency(chartHold.DeficiencyID);
                        }
                        if (chartDef == null || chartDef.Status != DeficiencyStatus.Pending)
                        {
                            chartDataAccess.Delete(chartHold);
                            holdAdded = false;
                        }
                        break;
                    case ChartHoldType.DocumentDeficiency:
                        var docDef = docDeficiencyDataAccess.GetDeficiency(chartHold.DeficiencyID);
                        if (docDef == null || (docDef.Status != DeficiencyStatus.Pending && docDef.Status != DeficiencyStatus.RoutedToExternal && docDef.Status != DeficiencyStatus.ResolvedByExternal))
                        {
                            chartDataAccess.Delete(chartHold);
                            holdAdded = false;
                        }
                        break;
                    default:
                        throw new MedicalRecordsException("Unsupported ChartHoldType");
                    case ChartHoldType.External:
                        break;
                }

                if (holdAdded)
                {
                    // Only kept holds are logged. The log records the hold ID, type and queue type
                    // as extra info, and the document ID is taken from the incoming reason.
                    var transaction = new DeficiencyTransactionLog(session, chartHold.ChartID, DeficiencyTransactionLogAction.HoldAdded);
                    transaction.DocumentID = Convert.ToInt64(holdReason["DocumentID"]);
                    transaction.DeficiencyID = chartHold.DeficiencyID;
                    transaction.ExtraInfo1 = chartHold.ID;
                    transaction.ExtraInfo2 = Convert.ToInt64(chartHold.Type);
                    transaction.ExtraInfo3 = Convert.ToInt64(chartHold.QueueType);
                    transaction.Save();
                }
                else
                {
                    // Writes the parsed enum name back into the reason. A numeric Type such as "2"
                    // is returned to the caller as the member name, when the value is a defined
                    // member.
                    holdReason["Type"] = type.ToString();
                    holdNotInserted.Add(new AddChartHoldFailureReason(holdReason, Strings.GetString("STR_RC_HOLD_REASON_COMPLETED")));
                }
            }

            return holdNotInserted;
        }

        /// <summary>
        /// Deletes holds one at a time and logs each success under the given action. A false result
        /// from DeleteHold means the hold was already completed or removed elsewhere, and that hold
        /// is returned so callers can leave it out of notifications.
        /// </summary>
        private static ChartHoldList deleteHolds(Session session, ChartHoldList holds, DeficiencyTransactionLogAction deleteHoldLogAction )
        {
            var notDeletedHolds = new ChartHoldList();
            var dataAccess = new ChartHoldDataAccess(session);

            foreach (ChartHold hold in holds)
            {
                if (dataAccess.DeleteHold(hold.ID))
                {
                    var transaction = new DeficiencyTransactionLog(session, hold.ChartID, deleteHoldLogAction);
                    transaction.ExtraInfo1 = hold.ID;
                    transaction.ExtraInfo2 = hold.UserID;
                    transaction.ExtraInfo3 = hold.CorrectionID;
                    transaction.DeficiencyID = hold.DeficiencyID;
                    transaction.Save();
                }
                else
                {
                    notDeletedHolds.Add(hold); // if not deleted then completed or deleted by another action, remove those from send message list
                }
            }

            return notDeletedHolds;
        }
        
        /// <summary>
        /// Removes the pending holds on a deleted correction and tells the owners. The session
        /// user's privilege is checked first, so users without it skip the message loop entirely.
        /// </summary>
        internal static void DeleteHoldsOnDeleteCorrection(Session session, long correctionID)
        {
            var holds = getHoldsForDeleteOnDeleteCorrection(session, correctionID);
            var notDeletedHolds = deleteHolds(session, holds, DeficiencyTransactionLogAction.HoldDeletedDueToDeleteCorrection);
            //send messages
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.AddCompleteChartHold)) //only admins can add holds, so check that is the first privilege for performance reasons
            {
                var message = Strings.GetString("STR_RC_CORRECTION_DELETED_CHART_HOLD_REMOVED_MAIL_MESSAGE") + Environment.NewLine + Environment.NewLine;

                var remainingHolds = new ChartHoldList();
                // notDeletedHolds holds the same instances as holds, so Except leaves exactly the
                // holds that deleteHolds removed.
                remainingHolds.AddRange(holds.Except(notDeletedHolds));
                // One message per chart, user and queue. Two removed holds by the same user on the
                // same chart and queue produce a single message.
                var holdsToInform = getComparerHolds(remainingHolds, new ChartAndUserAndQueueComparer());
                foreach (ChartHold hold in holdsToInform)
                {
                    // A message goes only to hold owners who still hold the add/complete
                    // privilege, so a user who lost it gets nothing.
                    if (Privilege.CheckPrivilege(session, hold.UserID, MedicalRecordsPrivilegeType.AddCompleteChartHold))
                    {
                        var msg = new InternalChartMessage(session);
                        msg.ChartID = hold.ChartID;
                        msg.Text = message;
                        msg.ToUserID = hold.UserID;                             
                        msg.Send();
                    }
                }
            }
        }

        /// <summary>
        /// When deleteCompletedHolds is true, completed holds on the deficiency are deleted too.
        /// Otherwise only pending holds are. Messages follow the same rules as
        /// DeleteHoldsOnDeleteCorrection.
        /// </summary>
        internal static void DeleteHoldsOnDeleteDeficiency(Session session, long deficiencyID, bool deleteCompletedHolds = false)
        {
            ChartHoldList holds = null;

            if (deleteCompletedHolds)
            {
                holds = getAllHoldsForDeleteOnDeleteDeficiency(session, deficiencyID);
            }
            else
            {
                holds = getPendingHoldsForDeleteOnDeleteDeficiency(session, deficiencyID);
            }
            
            var notDeletedHolds = deleteHolds(session, holds, DeficiencyTransactionLogAction.HoldDeletedDueToDeleteDeficiency);
            //send messages
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.AddCompleteChartHold)) //only admins can add holds, so check that is the first privilege for performance reasons
            {
                var message = Strings.GetString("STR_RC_DEFICIENCY_DELETED_CHART_HOLD_REMOVED_MAIL_MESSAGE") +
                              Environment.NewLine + Environment.NewLine;

                var remainingHolds = new ChartHoldList();
                remainingHolds.AddRange(holds.Except(notDeletedHolds));
                var holdsToInform = getComparerHolds(remainingHolds, new ChartAndUserAndQueueComparer());
                foreach (ChartHold hold in holdsToInform)
                {
                    if (Privilege.CheckPrivilege(session, hold.UserID,
                        MedicalRecordsPrivilegeType.AddCompleteChartHold))
                    {
                        var msg = new InternalChartMessage(session);
                        msg.ChartID = hold.ChartID;
                        msg.Text = message;
                        msg.ToUserID = hold.UserID;
                        msg.Send();
                    }
                }
            }
        }

        /// <summary>
        /// Drops holds tied to the chart's old queue when the chart is reassigned. The holds that
        /// could not be deleted are ignored, and no messages are sent.
        /// </summary>
        internal static void DeleteHoldsOnReassignChart(Session session, long chartID, long queueID, long workflowQueueID, ChartHoldQueueType holdQueueType)
        {
            var holds = getHoldsForDeleteOnReassign(session, chartID, queueID, workflowQueueID, holdQueueType);
            deleteHolds(session, holds, DeficiencyTransactionLogAction.HoldDeletedDueToReassign);
        }

        /// <summary>
        /// A single bulk delete for the user. No transaction log entries are written and no
        /// messages are sent.
        /// </summary>
        internal static void DeleteHoldsOnUserDeactivated(Session session, long userID)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            dataAccess.DeleteHoldsForUser(userID);
        }

        /// <summary>
        /// Counts the session user's holds on a chart. With confidentiality security enabled, the
        /// full list has to be loaded and filtered so hidden documents are not counted. Otherwise a
        /// direct count query is enough.
        /// </summary>
        internal static long GetChartHoldCountForUser(Session session, long chartID)
        {
            long count = 0;
            var dataAccess = new ChartHoldDataAccess(session);
            var settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
            if (settings.EnableConfidentialityCodesSecurity)
            {
                ChartHoldList holdList;
                if (settings.EnableExternalDeficiencies)
                {
                    holdList = dataAccess.GetChartHoldsWithExternalDeficienciesForNotifierList(session.User.ID, chartID);
                }
                else
                {
                    holdList = dataAccess.GetChartHoldsForNotifierList(session.User.ID, chartID);
                }
                MRMConfidentialityHelper.FilterChartHolds(session, holdList, ConfidentialityFilterType.Documents);
                count = holdList.Count;
            }
            else
            {
                count = dataAccess.GetChartHoldCountForUser(session.User.ID, chartID);
            }
            return count;
        }

        /// <summary>
        /// All arguments go straight to the data access layer, together with the session user's ID.
        /// </summary>
        internal static long GetPendingChartHoldCount(Session session, long chartID, long queueID, long workflowQueueID, ChartHoldQueueType holdQueueType)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            return dataAccess.GetPendingChartHoldCount(session.User.ID, chartID, queueID, workflowQueueID, holdQueueType);
        }

        /// <summary>
        /// Builds candidate hold reasons, not saved holds, for the add-hold screen. Review notes
        /// are included only in the coding queue context. Pending deficiencies and active
        /// correction tasks are included in every context, after removing those on secure chart
        /// documents.
        /// </summary>
        internal static ChartHoldList GetChartHoldReasons(Session session, MedicalRecordsContextType contextType, long chartID)
        {
            var holds = new ChartHoldList();

            var chartIDs = new List<long>();
            chartIDs.Add(chartID);

            if (contextType == MedicalRecordsContextType.CodingQueue)
            {
                // The chart IDs list holds only this chart. It exists because the note and task
                // lookups take a list.
                var reviewNotes = ChartNote.GetActiveAnalystReviewNotesForChartIDs(session, 
                                                            MedicalRecordsPrivilegeType.None, 
                                                            chartIDs);                
                holds.AddReviewNoteList(session, reviewNotes);
            }
            
            var deficiencies = DocumentDeficiency.GetPendingDeficienciesForChart(session, chartID);
            // Document deficiencies come first, then chart deficiencies. Order does not matter
            // because of the sort at the end.
            deficiencies.AddRange(ChartDeficiency.GetPendingDeficienciesForChart(session, chartID));
            // Chart Holds are not allowed for Secure Chart documents
            deficiencies.FilterSecureDocumentDeficiencies(session);
            holds.AddDeficiencyList(session, deficiencies);
            
            //fetch active correction tasks from database
            var tasks = CorrectionTask.GetActiveTasks(session, chartIDs);
            // Chart Holds are not allowed for Secure Chart documents
            MRMConfidentialityHelper.FilterCorrectionTasks(session, tasks, ConfidentialityFilterType.Documents);
            holds.AddCorrectionList(session, tasks);
            
            // right is compared with left, so the sort runs newest first. A reason dated the 5th
            // comes before one dated the 3rd.
            holds.Sort((ChartHold left, ChartHold right) =>
            {
                return right.Date.CompareTo(left.Date);
            });
            return holds;
        }

        /// <summary>
        /// Chooses the query that includes external deficiency data when the setting is on, then
        /// removes holds whose secure chart document the admin cannot see.
        /// </summary>
        internal static ChartHoldList GetChartHoldsForAdmin(Session session, ChartHoldQueueType queueType)
        {            
            var settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
            var dataAccess = new ChartHoldDataAccess(session);
            ChartHoldList holds = null;
            if (settings.EnableExternalDeficiencies)
            {
                holds = dataAccess.GetChartHoldsWithExternalDeficienciesForAdmin(queueType);
            }
            else
            {
                holds = dataAccess.GetChartHoldsForAdmin(queueType);
            }
            return filterChartHoldsBySecureTabAccess(session, holds);
        }

        /// <summary>
        /// Keeps a hold when it has no document (DocumentID zero or less), or when its document
        /// type is outside the secure chart container. Otherwise it keeps the hold only if the
        /// facility's UI preference leaves the tab for that document type accessible to the session
        /// user.
        /// </summary>
        private static ChartHoldList filterChartHoldsBySecureTabAccess(Session session, ChartHoldList holds)
        {
            var filteredHolds = new ChartHoldList();
            filteredHolds.AddRange(holds.Where(hold =>
            {
                if (hold.DocumentID <= 0)
                {
                    return true;
                }

                var documentType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(hold.DocumentTypeID);
                if (!documentType.IsInMedicalContainer(session.DataSourceName, ClinicalContainerType.SecureChart))
                {
                    return true;
                }

                var uiPreference = UIPreference.GetUIPreferenceForFacilityID(hold.FacilityID, session.DataSourceName);

                return !UITabXDocumentType.IsDocumentTypeInaccessibleToUser(session, uiPreference,
                    hold.DocumentTypeID);

            }));
            return filteredHolds;
        }

        /// <summary>
        /// Returns the session user's holds on one chart, picking the external deficiency variant
        /// by the same setting as the admin list.
        /// </summary>
        internal static ChartHoldList GetChartHoldsForNotifierList(Session session, long chartID)
        {
            var settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
            var dataAccess = new ChartHoldDataAccess(session);
            if (settings.EnableExternalDeficiencies)
            {
                return dataAccess.GetChartHoldsWithExternalDeficienciesForNotifierList(session.User.ID, chartID);
            }
            return dataAccess.GetChartHoldsForNotifierList(session.User.ID, chartID);            
        }

        /// <summary>
        /// Returns every hold on the chart, after the confidentiality filter has removed those on
        /// restricted documents.
        /// </summary>
        internal static ChartHoldList GetAllChartHoldsOnChartForCodingAdmin(Session session, long chartID)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            var holds = dataAccess.GetAllChartHoldsForCodingAdmin(chartID);
            MRMConfidentialityHelper.FilterChartHolds(session, holds, ConfidentialityFilterType.Documents);

            return holds;
        }

        internal static ChartHoldList GetChartHoldsForUser(Session session, ChartHoldQueueType queueType)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            var settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
            if (settings.EnableExternalDeficiencies)
            {
                return dataAccess.GetChartHoldsWithExternalDeficienciesForUser(queueType);
            }
            return dataAccess.GetChartHoldsForUser(queueType);
        }

        internal static long GetChartHoldsForUserCount(Session session, ChartHoldQueueType queueType)
        {
            var dataAccess = new ChartHoldDataAccess(session);            
            return dataAccess.GetChartHoldsForUserCount(queueType);
        }

        private static ChartHoldList getHoldsForDeleteOnReassign(Session session, long chartID, long queueID,
            long workflowQueueID, ChartHoldQueueType holdQueueType)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            return dataAccess.GetHoldsForDeleteOnReassign(chartID, queueID, workflowQueueID, holdQueueType);
        }

        /// <summary>
        /// Keeps the first hold for each key the comparer defines and drops later matches. With
        /// ChartAndUserComparer, holds (chart 5, user 9, Coding) and (chart 5, user 9, Documents)
        /// reduce to the first of the two. Contains scans the list each time, so cost grows with
        /// the square of the count.
        /// </summary>
        private static ChartHoldList getComparerHolds(IEnumerable<ChartHold> holds, EqualityComparer<ChartHold> comparer)
        {
            var holdsComparer = new ChartHoldList();
            foreach (var hold in holds)
            {
                if (!holdsComparer.Contains(hold, comparer))
                {
                    holdsComparer.Add(hold);
                }
            }
            return holdsComparer;
        }

        /// <summary>
        /// The admin's text is placed after the standard removal message. Owners are collapsed by
        /// chart and user only, so a user with holds in several queues of one chart receives one
        /// message. Returns the holds that were not deleted.
        /// </summary>
        internal static ChartHoldList AdminRemoveHolds(Session session, ChartHoldList holds, string message)
        {
            //delete holds returns the holds that were not deleted (completed or deleted by another user?)
            var notDeletedHolds = deleteHolds(session, holds, DeficiencyTransactionLogAction.HoldRemovedByAdmin);
            //send messages to holdee's: unique by chart and user
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.AddCompleteChartHold))
            {
                message = Strings.GetString("STR_RC_ADMIN_REMOVE_CHART_HOLD_MAIL_MESSAGE") + Environment.NewLine +
                          Environment.NewLine + message;

                var remainingHolds = new ChartHoldList();
                remainingHolds.AddRange(holds.Except(notDeletedHolds));
                var holdsToInform = getComparerHolds(remainingHolds, new ChartAndUserComparer());

                foreach (ChartHold hold in holdsToInform)
                {
                    if (Privilege.CheckPrivilege(session, hold.UserID, MedicalRecordsPrivilegeType.AddCompleteChartHold))
                    {
                        var msg = new InternalChartMessage(session);
                        msg.ChartID = hold.ChartID;
                        msg.Text = message;
                        msg.ToUserID = hold.UserID;       
                        msg.Send(); 
                    }
                }
            }

            return notDeletedHolds;
        }

        /// <summary>
        /// Holds come from the client as elements with ID and ChartID properties. Only successful
        /// deletes are logged, and no messages are sent.
        /// </summary>
        internal static void UserRemoveHolds(Session session, ElementList holds)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            foreach (Element hold in holds)
            {
                var id = Convert.ToInt64(hold.GetProperty("ID"));
                var chartID = Convert.ToInt64(hold.GetProperty("ChartID"));
                if (dataAccess.DeleteHold(id))
                {
                    // This log constructor takes no chart, so ChartID is set separately before
                    // saving.
                    var transaction = new DeficiencyTransactionLog(session, DeficiencyTransactionLogAction.HoldRemovedByUser);
                    transaction.ChartID = chartID;
                    transaction.ExtraInfo1 = id;
                    transaction.Save();
                }
            }
        }

        /// <summary>
        /// Pending holds are read before completing. After completion they are no longer pending,
        /// and notifyHoldUsers needs the earlier list to see which ones closed.
        /// </summary>
        internal static void AutoCompleteDeficiencyChartHolds(Session session, IDeficiency deficiency)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            var pendingHolds = dataAccess.GetPendingChartHoldsForChartAndDeficiency(deficiency.ChartID, deficiency.ID);
            if (pendingHolds.Count == 0)
            {
                return;
            }

            // Zero affected rows means another action completed or removed the holds first. In
            // that case the caller's completion sends no messages.
            var rows = dataAccess.CompleteDeficiencyBasedHolds(deficiency.ID);

            if (rows == 0)
            {
                return; // no holds completed, so no need to notify
            }

            notifyHoldUsers(session, deficiency.ChartID, pendingHolds);
        }

        /// <summary>
        /// Same read-then-complete sequence as the deficiency version, keyed by the analyst review
        /// note.
        /// </summary>
        internal static void AutoCompleteAnalystReviewNoteChartHolds(Session session, ChartNote note)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            var pendingHolds = dataAccess.GetPendingChartHoldsForChartAndAnalystReviewNote(note.ChartID, note.ID);
            if (pendingHolds.Count == 0)
            {
                return;
            }

            var rows = dataAccess.CompleteAnalystReviewNoteBasedHolds(note.ID);
            if (rows == 0)
            {
                return; // no holds completed, so no need to notify
            }

            notifyHoldUsers(session, note.ChartID, pendingHolds);
        }

        /// <summary>
        /// Same read-then-complete sequence, keyed by the correction task.
        /// </summary>
        internal static void AutoCompleteCorrectionTaskChartHolds(Session session, CorrectionTask task)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            var pendingHolds = dataAccess.GetPendingChartHoldsForChartAndCorrectionTask(task.ChartID, task.ID);
            if (pendingHolds.Count == 0)
            {
                return;
            }

            var rows = dataAccess.CompleteCorrectionTaskBasedHolds(task.ID);
            if (rows == 0)
            {
                return; // no holds completed, so no need to notify
            }

            notifyHoldUsers(session, task.ChartID, pendingHolds);
        }

        /// <summary>
        /// Compares the holds that were pending before completion with those still pending on the
        /// chart now. A user is told only when no hold of theirs remains in the same queue.
        /// Example: user 7 has two coding holds in queue 3 and one completes; a hold still remains
        /// there, so no message is sent until the second one completes.
        /// </summary>
        private static void notifyHoldUsers(Session session, long chartID, ChartHoldList pendingHolds)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            var remainingHolds = dataAccess.GetPendingChartHoldsForChart(chartID);

            var completedHolds = new ChartHoldList();
            // Removes holds still pending on the chart, leaving those that were just completed.
            completedHolds.AddRange(pendingHolds.Except(remainingHolds));

            // Grouping by user lets each completed hold be checked only against that user's
            // remaining holds.
            var holdsByUserID = getHoldsByUserID(remainingHolds);

            var notifyThisUser = new ChartHoldList();
            foreach (var hold in completedHolds)
            {
                if (!holdsByUserID.ContainsKey(hold.UserID))
                {
                    notifyThisUser.Add(hold); //no more holds for this user
                }
                else
                {
                    // Coding holds are compared by coding queue ID and workflow queue ID. Every
                    // other queue type is compared by queue type alone.
                    if (ChartHoldQueueType.Coding == hold.QueueType)
                    {
                        if (!holdsByUserID[hold.UserID].Any(h => h.QueueType == hold.QueueType &&
                                                                  h.CodingQueueID == hold.CodingQueueID &&
                                                                  h.WorkflowQueueID == hold.WorkflowQueueID))
                        {
                            notifyThisUser.Add(hold); //no more holds for this user in the same queue
                        }
                    }
                    else if (!holdsByUserID[hold.UserID].Any(h => h.QueueType == hold.QueueType))
                    {
                        notifyThisUser.Add(hold);//no more holds for this user in all queue or retrieval queue            
                    }
                }                
            }
            // One message per chart, user and queue. The text names the queue, using the QueueName
            // filled in when the holds were loaded.
            var holdsToNotify = getComparerHolds(notifyThisUser, new ChartAndUserAndQueueComparer());
            
            holdsToNotify.Action(hold =>
            {
                if (!Privilege.CheckPrivilege(session, hold.UserID, MedicalRecordsPrivilegeType.AddCompleteChartHold))
                {
                    return;
                }
                var msg = new InternalChartMessage(session);
                msg.ChartID = hold.ChartID;
                msg.Text = string.Format(Strings.GetString("STR_RC_HOLDS_COMPLETED_MAIL_MESSAGE"), hold.QueueName);
                msg.ToUserID = hold.UserID;
                msg.Send();
            });
        }

        /// <summary>
        /// Creates a Dictionary of holds keyed by userID
        /// </summary>
        private static Dictionary<long, ChartHoldList> getHoldsByUserID(ChartHoldList holdList )
        {
            // Users appear in the order of their first hold, and each list keeps the holds in
            // their input order.
            var holdsByUserID = new Dictionary<long, ChartHoldList>();
            foreach (var hold in holdList)
            {
                if (!holdsByUserID.ContainsKey(hold.UserID))
                {
                    holdsByUserID.Add(hold.UserID, new ChartHoldList());
                }
                holdsByUserID[hold.UserID].Add(hold);
            }
            return holdsByUserID;
        }

        /// <summary>
        /// Reads only pending holds for the correction. Completed holds on a deleted correction are
        /// left in place.
        /// </summary>
        private static ChartHoldList getHoldsForDeleteOnDeleteCorrection(Session session, long correctionID)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            return dataAccess.GetPendingHoldsForDeleteOnDeleteCorrection(correctionID);

        }
        private static ChartHoldList getPendingHoldsForDeleteOnDeleteDeficiency(Session session, long deficiencyID)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            return dataAccess.GetPendingHoldsForDeleteOnDeleteDeficiency(deficiencyID);
        }

        private static ChartHoldList getAllHoldsForDeleteOnDeleteDeficiency(Session session, long deficiencyID)
        {
            var dataAccess = new ChartHoldDataAccess(session);
            return dataAccess.GetAllHoldsForDeleteOnDeleteDeficiency(deficiencyID);
        }

        /// <summary>
        /// Builds a display hold from a joined row set. The queue name comes from the workflow
        /// state if there is one, else from the coding queue, else from the localized queue type. A
        /// joined table whose dfcynum is zero or less is treated as absent.
        /// </summary>
        internal static ChartHold FromAggregateDataObject(Session session, AggregateDataObject ado)
        {
            var chartHold = new ChartHold(session, ado.GetDataObject<mrusercharthold>());

            var chart = ado.GetDataObject <chart>();
            chartHold.ChartIDNumber = chart.chtidnumber;
            chartHold.MPIID = chart.mpinum;
            chartHold.FirstName = chart.ptfirstname;
            chartHold.LastName = chart.ptlastname;
            chartHold.MedicalRecordNumber = chart.medrecnumber;
            chartHold.AdmitDate = chart.admitdate;
            chartHold.DischargeDate = chart.dischargedate;
            chartHold.FacilityID = chart.facilitynum;

            if (chartHold.WorkflowQueueID > 0)
            {
                var lcState = ado.GetDataObject<lcstate>();
                chartHold.QueueName = lcState.statename;
            }
            else if (chartHold.CodingQueueID > 0)
            {
                var queue = ado.GetDataObject<codingqueue>();
                chartHold.QueueName = queue.codingqueuename;                
            }
            else
            {
                chartHold.QueueName = chartHold.QueueType.LocalizeString();                
            }

            // A hold with a deficiency can match a chart deficiency, a document deficiency or
            // both. When a document deficiency row is present it is read last, so its document
            // type and assignees overwrite the chart deficiency values.
            if (chartHold.DeficiencyID > 0)
            {
                var chartDef = ado.GetDataObject<chartdeficiency>();
                if (chartDef.dfcynum > 0)
                {
                    chartHold.DocumentTypeID = chartDef.itemtypenum;
                    chartHold.AssignedPhysicianID = chartDef.physassignednum;
                    chartHold.AssignedSecondarySignerID = chartDef.resassignednum;
                    chartHold.DocumentTypeName = GetChartHoldDocumentType(session.DataSourceName, chartHold.DocumentTypeID);

                    // External deficiency names replace the document type name only when the
                    // system setting is on and the deficiency type counts as external.
                    if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableExternalDeficiencies &&
                        ((DeficiencyType)chartDef.dfcytype).IsExternalDeficiency())
                    {
                        chartHold.DocumentTypeName = GetChartHoldExternalDocumentType(session.DataSourceName, ado);
                    }
                }

                var docDef = ado.GetDataObject<docdeficiency>();
                if (docDef.dfcynum > 0)
                {
                    var chart_item = ado.GetDataObject<chartxitemdata>();
                    chartHold.DocumentID = chart_item.itemnum;
                    chartHold.DocumentTypeID = chart_item.itemtypenum;
                    chartHold.DocumentTypeName = GetChartHoldDocumentType(session.DataSourceName, chartHold.DocumentTypeID);
                    chartHold.AssignedPhysicianID = docDef.physassignednum;
                    chartHold.AssignedSecondarySignerID = docDef.resassignednum;
                }
            }
            else if (chartHold.CorrectionID > 0)
            {
                var correction = ado.GetDataObject<chtcorrection>();
                chartHold.DocumentTypeID = correction.itemtypenum;
                chartHold.DocumentTypeName = GetChartHoldDocumentType(session.DataSourceName, chartHold.DocumentTypeID);
                chartHold.DocumentID = correction.itemnum;
            }
            // A separate if rather than else: a review note hold takes its document from the chart
            // item row, even after a deficiency or correction has filled these fields.
            if (chartHold.AnalystReviewNoteID > 0)
            {
                var chart_item = ado.GetDataObject<chartxitemdata>();
                chartHold.DocumentTypeID = chart_item.itemtypenum;
                chartHold.DocumentTypeName = GetChartHoldDocumentType(session.DataSourceName, chartHold.DocumentTypeID);
                chartHold.DocumentID = chart_item.itemnum;
            }
            return chartHold;
        }

        /// <summary>
        /// Returns the localized not-applicable text when the type ID is zero or less, so holds
        /// without a document still show a value.
        /// </summary>
        internal static string GetChartHoldDocumentType(string datasourceName, long documentTypeID)
        {
            var holdDocumentType = Strings.GetString("STR_RC_NOT_APPLICABLE");
            if (documentTypeID > 0)
            {
                holdDocumentType = DocumentType.GetDocumentTypes(datasourceName).Find(documentTypeID).NameLocalized;
            }
            return holdDocumentType;
        }


        /// <summary>
        /// Picks the display name for an external deficiency. A CompleteExternal chart deficiency
        /// uses its external document type name. Any other external type uses the extdfcydata
        /// object name. When no chart deficiency row is present, the type is read from the
        /// completed deficiency row instead.
        /// </summary>
        private static string GetChartHoldExternalDocumentType(string datasourceName, AggregateDataObject ado)
        {
            var holdDocumentType = Strings.GetString("STR_RC_NOT_APPLICABLE");
            DeficiencyType deficiencyType;
            var chartDef = ado.GetDataObject<chartdeficiency>();
            if (chartDef.dfcynum > 0)
            {
                deficiencyType = (DeficiencyType) chartDef.dfcytype;
                if(DeficiencyType.CompleteExternal == deficiencyType)
                {
                    holdDocumentType = ExternalDeficiencyDocumentType.GetDocumentTypes(datasourceName).Find(chartDef.extdoctypenum).Name;   
                }
            }
            else
            {
                var completedDef = ado.GetDataObject <completedchtdfcy>();
                deficiencyType = (DeficiencyType)completedDef.dfcytype;
            }

            // A non-external type keeps the value already set: the not-applicable text, or the
            // name found above for CompleteExternal.
            if (deficiencyType.IsExternalDeficiency() && (DeficiencyType.CompleteExternal != deficiencyType ))
            {
                holdDocumentType = ado.GetDataObject<extdfcydata>().dfcyobjectname;
            }

            return holdDocumentType;
        }

        /// <summary>
        /// A lighter factory that fills only the queue name, with the same precedence as
        /// FromAggregateDataObject. Patient and document fields stay unset.
        /// </summary>
        internal static ChartHold FromAggregateDataObjectForQueueName(Session session, AggregateDataObject ado)
        {
            var chartHold = new ChartHold(session, ado.GetDataObject<mrusercharthold>());
            if (chartHold.WorkflowQueueID > 0)
            {
                var lcState = ado.GetDataObject<lcstate>();
                chartHold.QueueName = lcState.statename;
            }
            else if (chartHold.CodingQueueID > 0)
            {
                var queue = ado.GetDataObject<codingqueue>();
                chartHold.QueueName = queue.codingqueuename;
            }
            else
            {
                chartHold.QueueName = chartHold.QueueType.LocalizeString();
            }
            return chartHold;
        }

        /// <summary>
        /// Builds the normal display hold, then fills document and assignee fields from the
        /// completed deficiency tables wherever those rows are present. A completed document
        /// deficiency is applied last and overrides a completed chart deficiency.
        /// </summary>
        internal static ChartHold FromAggregateDataObjectWithCompletedDeficiencyTables(Session session,
            AggregateDataObject ado)
        {
            var chartHold = FromAggregateDataObject(session, ado);
            var completedChartDef = ado.GetDataObject<completedchtdfcy>();
            if (completedChartDef.dfcynum > 0)
            {
                chartHold.DocumentTypeID = completedChartDef.itemtypenum;
                var defType = (int)completedChartDef.dfcytype;
                chartHold.AssignedPhysicianID = completedChartDef.physassignednum;
                chartHold.AssignedSecondarySignerID = completedChartDef.resassignednum;
                chartHold.DocumentTypeName = GetChartHoldDocumentType(session.DataSourceName, chartHold.DocumentTypeID);

                if(((DeficiencyType)defType).IsExternalDeficiency())
                {
                    chartHold.DocumentTypeName = GetChartHoldExternalDocumentType(session.DataSourceName, ado);
                }
            }

            var completedDocDef = ado.GetDataObject<completeddocdfcy>();
            if (completedDocDef.dfcynum > 0)
            {
                chartHold.DocumentID = completedDocDef.itemnum;
                chartHold.DocumentTypeID = completedDocDef.itemtypenum;
                chartHold.DocumentTypeName = GetChartHoldDocumentType(session.DataSourceName, chartHold.DocumentTypeID);
                chartHold.AssignedPhysicianID = completedDocDef.physassignednum;
                chartHold.AssignedSecondarySignerID = completedDocDef.resassignednum;
            }

            return chartHold;
        }

        /// <summary>
        /// Two holds are equal when their IDs match, so two unsaved holds that share the same ID
        /// value also compare equal.
        /// </summary>
        bool IEquatable<ChartHold>.Equals(ChartHold other)
        {
            return ID == other.ID;
        }

        /// <summary>
        /// Groups holds by chart, user, queue type and both queue IDs, giving the message key for
        /// the deletion and completion notices.
        /// </summary>
        private class ChartAndUserAndQueueComparer : EqualityComparer<ChartHold>
        {
            public override bool Equals(ChartHold hold1, ChartHold hold2)
            {
                return hold1.ChartID == hold2.ChartID && hold1.UserID == hold2.UserID &&
                       hold1.QueueType == hold2.QueueType &&
                       hold1.WorkflowQueueID == hold2.WorkflowQueueID &&
                       hold1.CodingQueueID == hold2.CodingQueueID;
            }

            /// <summary>
            /// The hash uses only chart and user, so holds this comparer calls equal always share a
            /// hash, while different queues of one user simply share a bucket.
            /// </summary>
            public override int GetHashCode(ChartHold hold)
            {
                var hCode = hold.ChartID.GetHashCode() ^ hold.UserID.GetHashCode();
                return hCode.GetHashCode();
            }
        }

        /// <summary>
        /// Coarser key used by AdminRemoveHolds: one entry per chart and user, whatever the queue.
        /// </summary>
        private class ChartAndUserComparer : EqualityComparer<ChartHold>
        {
            public override bool Equals(ChartHold hold1, ChartHold hold2)
            {
                return hold1.ChartID == hold2.ChartID && hold1.UserID == hold2.UserID;
            }

            public override int GetHashCode(ChartHold hold)
            {
                var hCode = hold.ChartID.GetHashCode() ^ hold.UserID.GetHashCode();
                return hCode.GetHashCode();
            }
        }
    }
}
