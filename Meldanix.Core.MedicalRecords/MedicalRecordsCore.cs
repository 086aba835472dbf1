/*
 * Builds the work-queue status lists for a medical records user and defines thin session-bound
 * wrappers over HL7, clinical-metadata and journal rows. Graphs is the entry point: a public
 * method creates one WorkStatusList and passes it to private helpers. Each helper checks the
 * session's privileges, and where relevant whether workflow is licensed, then appends entries, so
 * the order of the helper calls is the order of the list. The wrapper classes expose their data
 * row's columns as properties and hand persistence to a matching DataAccess class. Those classes
 * use the Session they were built with, so instances made without a session cannot save or insert.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Core.Healthcare;
using Meldanix.Logging;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    #region Data Transfer Objects

    /// <summary>
    /// Static holder for the work-status row type and the methods that fill a WorkStatusList from
    /// the current session's privileges and settings.
    /// </summary>
    public static class Graphs
    {
        #region For No Tasks Found Message

        /// <summary>
        /// One row of the queue overview. Name is either a queue name or a localized label, and ID
        /// is a real queue ID or a fixed negative value chosen by the helper that adds it. Helpers
        /// that never set UnassignedCount (mail, workflow, admin, completion) leave it null.
        /// Helpers that never set ID leave it 0.
        /// </summary>
        public class WorkStatus
        {
            public string Name
            {
                get;
                set;
            }

            public long Count
            {
                get;
                set;
            }

            public long? UnassignedCount
            {
                get;
                set;
            }

            public WorkStatusGroup Group
            {
                get;
                set;
            }

            public long ID
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Adds no members to List&lt;WorkStatus&gt;; it only gives callers a named type to hold
        /// the rows.
        /// </summary>
        public class WorkStatusList : List<WorkStatus>
        {
        }

        /// <summary>
        /// Runs every group helper with the count flag off. Entries still appear for each privilege
        /// the user holds, but most helpers skip their counting queries. Deficiency-based
        /// reanalysis still queries both counts, because that branch ignores the flag. The call
        /// order (mail, coding, analysis, workflow, admin, completion, corrections, review queues)
        /// fixes the order of the returned list.
        /// </summary>
        public static WorkStatusList GetWorkStatusListWithoutCounts(Session session)
        {
            bool showQueueCounts = false;
            WorkStatusList list = new WorkStatusList();

            getMailCounts(session, list, showQueueCounts);
            getCodingCounts(session, list, showQueueCounts);
            getAnalysisCounts(session, list, showQueueCounts);
            getWorkflowCounts(session, list, showQueueCounts);
            getAdminCounts(session, list, showQueueCounts);
            getCompletionCounts(session, list, showQueueCounts);
            getCorrectionsCounts(session, list, showQueueCounts);
            getReviewQueuesCounts(session, list, showQueueCounts);

            return list;
        }

        /// <summary>
        /// Fills the list for a single group. Whether counts are computed comes from the
        /// ShowQueueCounts setting of the session's data source. For example, WorkStatusGroup.Admin
        /// with the setting off yields only the admin entries the user may see, each with Count 0.
        /// </summary>
        public static WorkStatusList GetWorkStatusList(Session session, WorkStatusGroup workStatusGroup)
        {
            bool showQueueCounts =
                MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).ShowQueueCounts;

            WorkStatusList list = new WorkStatusList();

            switch (workStatusGroup)
            {
                case WorkStatusGroup.Mail:
                    getMailCounts(session, list, showQueueCounts);
                    break;
                case WorkStatusGroup.Coding:
                    getCodingCounts(session, list, showQueueCounts);
                    break;
                case WorkStatusGroup.Analysis:
                    getAnalysisCounts(session, list, showQueueCounts);
                    break;
                case WorkStatusGroup.Workflow:
                    getWorkflowCounts(session, list, showQueueCounts);
                    break;
                case WorkStatusGroup.Admin:
                    getAdminCounts(session, list, showQueueCounts);
                    break;
                case WorkStatusGroup.Completion:
                    getCompletionCounts(session, list, showQueueCounts);
                    break;
                case WorkStatusGroup.Corrections:
                    getCorrectionsCounts(session, list, showQueueCounts);
                    break;
                case WorkStatusGroup.ReviewQueues:
                    getReviewQueuesCounts(session, list, showQueueCounts);
                    break;
                default:
                    // Any group value without a matching case reaches this line, so a new
                    // WorkStatusGroup member needs its own case here before callers can use it.
                    throw new NotImplementedException();
            }

            return list;
        }

        /// <summary>
        /// Returns at most one coding entry, for the given queue ID. The helper always computes
        /// counts and never reads ShowQueueCounts. The list comes back empty when the user lacks
        /// coding access or the queue cannot be found.
        /// </summary>
        public static WorkStatusList GetWorkStatusListForCodingQueue(Session session, long queueID)
        {
            var list = new WorkStatusList();
            getCodingCountsForQueue(session, list, queueID);
            return list;
        }

        /// <summary>
        /// THEORY OF OPERATION:
        /// Get the Review queue counts for all review queues the user has privs for
        /// </summary>
        private static void getReviewQueuesCounts(Session session, WorkStatusList list, bool canShowQueueCounts)
        {
            // With no review-queue privilege nothing is added, so the group is simply absent from
            // the list.
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessReviewQueues))
            {
                // The flag picks between the lookup that loads chart counts and the plain lookup.
                // Both return queues limited to the current user.
                var reviewQueues = (canShowQueueCounts)
                    ? ReviewQueue.GetReviewQueuesWithCountsForCurrentUser(session)
                    : ReviewQueue.GetReviewQueuesForCurrentUser(session);

                foreach (var queue in reviewQueues)
                {
                    // Count takes the queue's ActiveCharts value and UnassignedCount takes its
                    // TotalCharts value, as they stand.
                    list.Add(
                        new WorkStatus
                        {
                            Name = queue.Name,
                            Count = queue.ActiveCharts,
                            UnassignedCount = queue.TotalCharts,
                            Group = WorkStatusGroup.ReviewQueues,
                            ID = queue.ID
                        }
                    );
                }
            }
        }

        /// <summary>
        /// THEORY OF OPERATION:
        /// Get the unread message count for users with mail-related privs
        /// </summary>
        private static void getMailCounts(Session session, WorkStatusList list, bool canShowQueueCounts)
        {
            // user with any mail-related privs can view message info queues
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessCentralMailRoom) ||
                Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessCoding) ||
                Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessAnalysis) ||
                Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessReanalysis))
            {
                // When counts are off, no message query runs. The entry is still added, and its
                // count is read from a freshly constructed empty ChartMessageList. Holding any one
                // of the four privileges produces exactly one mail entry.
                var resultsList = (canShowQueueCounts) ? ChartMessage.GetMessagesForCurrentUser(session) : new ChartMessageList();

                list.Add(
                    new WorkStatus
                    {
                        Name = Strings.GetString("STR_RC_WORKQUEUES_UNREAD_MESSAGES"),
                        Count = resultsList.UnreadMessageCount,
                        Group = WorkStatusGroup.Mail
                    }
                );
            }
        }

        /// <summary>
        /// THEORY OF OPERATION:
        /// Get the Coding counts for user privs
        /// If workflow is licensed, use the Coding queues defined for the user in Workflow
        /// Otherwise get the Coding queues as in R1 for the user privs
        /// </summary>
        private static void getCodingCounts(Session session, WorkStatusList list, bool canShowQueueCounts)
        {
            // The coding group depends on this single privilege. Without it the helper adds
            // nothing, whatever the workflow state.
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessCoding))
            {

                // A workflow coding system lists its queues from Workflow. Otherwise the coding
                // queues configured for the session are used.
                if (WorkflowUtility.IsWorkflowCodingSystem(session))
                {
                    // Keeps queue-type items, plus document-type items that also implement
                    // ILegacyQueue. Document-type queues without that interface are dropped and
                    // get no entry.
                    var customQueues = WorkflowUtility.GetMRMQueues(session, MRMQueueType.Coding).Where(q => q.WorkItemType == WorkItemType.QUEUE || (q.WorkItemType == WorkItemType.DOCUMENT && q is Meldanix.Workflow.ILegacyQueue));

                    foreach (IMRMQueue queue in customQueues)
                    {
                        list.Add(
                            new WorkStatus
                            {
                                Name = queue.Name,
                                Count = canShowQueueCounts ? Chart.GetWorkflowCodingChartCountUnity(session, queue) : 0,
                                UnassignedCount = canShowQueueCounts ? Chart.GetWorkflowCodingUnassignedChartCount(session, queue) : 0,
                                Group = WorkStatusGroup.Coding,
                                ID = queue.ID
                            }
                        );
                    }
                }
                else
                {
                    // In the non-workflow branch every coding queue returned for the session gets
                    // an entry, and its unassigned count comes from a chart search.
                    var codingQueues = CodingQueue.GetQueuesForSession(session);

                    foreach (var queue in codingQueues)
                    {
                        list.Add(
                            new WorkStatus
                            {
                                Name = queue.Name,
                                Count = canShowQueueCounts ? Chart.GetCodingChartCountUnity(session, queue) : 0,
                                UnassignedCount = canShowQueueCounts ? getNonWorkflowCodingUnAssignedCount(session, queue.ID) : 0,
                                Group = WorkStatusGroup.Coding,
                                ID = queue.ID
                            }
                        );
                    }
                }

            }
        }

        /// <summary>
        /// Single-queue counterpart of getCodingCounts with counts always computed. In the workflow
        /// branch the queue comes from the registered IMRMQueueProvider by data source name and ID,
        /// and the WorkItemType filter used by getCodingCounts is not applied.
        /// </summary>
        private static void getCodingCountsForQueue(Session session, WorkStatusList list, long queueID)
        {
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessCoding))
            {

                if (WorkflowUtility.IsWorkflowCodingSystem(session))
                {
                    var queue = ServiceProvider.GetRequiredService<IMRMQueueProvider>().GetQueue(session.DataSourceName, queueID);
                    // A null queue (unknown ID) adds nothing, so the caller gets an empty list
                    // rather than an exception.
                    if (queue != null)
                        list.Add(
                            new WorkStatus
                            {
                                Name = queue.Name,
                                Count = Chart.GetWorkflowCodingChartCountUnity(session, queue),
                                UnassignedCount = Chart.GetWorkflowCodingUnassignedChartCount(session, queue),
                                Group = WorkStatusGroup.Coding,
                                ID = queue.ID
                            }
                        );
                }
                else
                {
                    // The non-workflow lookup resolves the ID through CodingQueue, and a missing
                    // queue likewise adds nothing.
                    var codingQueue = CodingQueue.GetQueue(session, queueID);
                    if (codingQueue != null)
                        list.Add(
                            new WorkStatus
                            {
                                Name = codingQueue.Name,
                                Count = Chart.GetCodingChartCountUnity(session, codingQueue),
                                UnassignedCount = getNonWorkflowCodingUnAssignedCount(session, codingQueue.ID),
                                Group = WorkStatusGroup.Coding,
                                ID = codingQueue.ID
                            }
                        );
                }
            }
        }

        /// <summary>
        /// Builds a new CodingChartSearch for the session on each call and returns its unassigned
        /// total for the queue. Callers therefore trigger one search per queue.
        /// </summary>
        private static long getNonWorkflowCodingUnAssignedCount(Session session, long codingQueueID)
        {
            CodingChartSearch codingSearch = new CodingChartSearch(session);
            return codingSearch.GetUnassignedChartsTotalCount(codingQueueID);
        }

        /// <summary>
        /// THEORY OF OPERATION:
        /// Get the Analysis counts for user privs
        /// If workflow is licensed, use the Analysis queues defined for the user in Workflow
        /// Otherwise get the Analysis chart list and the ReAnalysis list as in R1 for the user privs
        /// </summary>
        private static void getAnalysisCounts(Session session, WorkStatusList list, bool canShowQueueCounts)
        {
            // Records whether the analysis privilege was held, so the analyst review notes entry
            // can be added last, after the reanalysis entry.
            bool analyBool = false;

            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessAnalysis))
            {
                analyBool = true;

                // Workflow analysis systems get one entry per filtered Workflow analysis queue.
                // Other systems get a single aggregate analysis entry.
                if (WorkflowUtility.IsWorkflowAnalysisSystem(session))
                {
                    // Same WorkItemType filter as the coding branch: queue items, plus document
                    // items that implement ILegacyQueue.
                    var customQueues = WorkflowUtility.GetMRMQueues(session, MRMQueueType.Analysis).Where(q => q.WorkItemType == WorkItemType.QUEUE || (q.WorkItemType == WorkItemType.DOCUMENT && q is Meldanix.Workflow.ILegacyQueue));

                    foreach (IMRMQueue queue in customQueues)
                    {
                        list.Add(
                            new WorkStatus
                            {
                                Name = queue.Name,
                                Count = canShowQueueCounts ? Chart.GetWorkflowAnalysisChartCount(session, queue) : 0,
                                UnassignedCount = canShowQueueCounts ? Chart.GetWorkflowAnalysisUnassignedChartCount(session, queue) : 0,
                                Group = WorkStatusGroup.Analysis,
                                ID = queue.ID
                            }
                        );
                    }
                }
                else
                {
                    // The aggregate entry sets no ID, so it carries the default 0.
                    list.Add(
                        new WorkStatus
                        {
                            Name = Strings.GetString("STR_RC_WORKQUEUES_ANALYSIS_LABEL"),
                            Count = canShowQueueCounts ? Chart.GetAnalysisChartCount(session) : 0,
                            UnassignedCount = canShowQueueCounts ? Chart.GetAnalysisUnassignedChartCount(session) : 0,
                            Group = WorkStatusGroup.Analysis
                        }
                    );
                }
            }

            // Reanalysis is checked on its own, so a user holding only the reanalysis privilege
            // gets the reanalysis entry without any analysis or review-notes entries.
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessReanalysis))
            {
                // The deficiency-based branch queries both deficiency counts unconditionally and
                // uses ID -11. The chart-based branch respects the count flag and uses ID -6.
                if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).UseDeficiencyBasedReanalysis)
                {
                    list.Add(
                        new WorkStatus
                        {
                            Name = Strings.GetString("STR_RC_WORKQUEUES_REANALYSIS_LABEL"),
                            Count = Deficiency.GetDeficienciesForReanalysisDeficiencyViewCount(session),
                            UnassignedCount = Deficiency.GetUnassignedDeficienciesForReanalysisDeficiencyViewCount(session),
                            Group = WorkStatusGroup.Analysis,
                            ID = -11
                        }
                    );
                }
                else
                {
                    list.Add(
                        new WorkStatus
                        {
                            Name = Strings.GetString("STR_RC_WORKQUEUES_REANALYSIS_LABEL"),
                            Count = canShowQueueCounts ? Chart.GetReanalysisChartCount(session) : 0,
                            UnassignedCount = canShowQueueCounts ? Chart.GetReanalysisUnassignedChartCount(session) : 0,
                            Group = WorkStatusGroup.Analysis,
                            ID = -6
                        }
                    );
                }
            }

            // Added only when the analysis privilege was found above. Count is the note total for
            // the session user's ID, while UnassignedCount is the unassigned note total. The
            // entry's ID is -4.
            if (analyBool)
            {
                list.Add(
                    new WorkStatus
                    {
                        Name = Strings.GetString("STR_RC_WORKQUEUES_ANALYST_REVIEW_NOTES_LABEL"),
                        Count = canShowQueueCounts ? ChartNote.GetAnalystReviewNotesCount(session, session.User.ID) : 0,
                        UnassignedCount = canShowQueueCounts ? ChartNote.GetUnassignedAnalystReviewNotesCount(session) : 0,
                        Group = WorkStatusGroup.Analysis,
                        ID = -4
                    }
                );
            }
        }

        /// <summary>
        /// THEORY OF OPERATION:
        /// Get the Workflow counts for user privs
        /// Use the Workflow queues defined for the user in Workflow
        /// </summary>
        private static void getWorkflowCounts(Session session, WorkStatusList list, bool canShowQueueCounts)
        {
            // This group depends only on the workflow license, not on a medical-records privilege.
            // An unlicensed system adds no workflow entries.
            if (WorkflowUtility.IsWorkflowLicensed(session))
            {
                foreach (var queue in WorkflowUtility.GetMRMQueues(session, MRMQueueType.Workflow))
                {
                    // Creates a fresh ChartDataAccess for each queue. With counts off, the object
                    // is created but unused, and Count is 0.
                    var chartDA = new ChartDataAccess(session);
                    var count = canShowQueueCounts ? chartDA.GetQueueChartCount(queue, session) : 0;

                    list.Add(
                        new WorkStatus
                        {
                            Name = queue.Name,
                            Count = count,
                            Group = WorkStatusGroup.Workflow,
                            ID = queue.ID

                        }
                    );
                }
            }
        }

        /// <summary>
        /// THEORY OF OPERATION:
        /// Get the Admin counts for user privs
        /// </summary>
        private static void getAdminCounts(Session session, WorkStatusList list, bool canShowQueueCounts)
        {
            // The three admin checks are independent. A user can get zero to three entries, with
            // fixed IDs -1, -2 and -3 in that order.
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessAdminConsole))
            {
                long count = canShowQueueCounts
                    ? ChartAccessRequest.GetChartAccessRequestCount(session)
                    : 0;
                list.Add(
                    new WorkStatus
                    {
                        Name = Strings.GetString("STR_RC_GRANT_CHART_ACCESS"),
                        Count = count,
                        Group = WorkStatusGroup.Admin,
                        ID = -1
                    }
                );
            }

            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessConsultingPhysiciansConsole))
            {
                long count = canShowQueueCounts
                    ? ConsultingPhysicianAccessRequest.GetConsultingPhysicianAccessRequestCount(session)
                    : 0;
                list.Add(
                    new WorkStatus
                    {
                        Name = Strings.GetString("STR_RC_CONSULTING_PHYSICIAN_REQUESTS"),
                        Count = count,
                        Group = WorkStatusGroup.Admin,
                        ID = -2
                    }
                );
            }

            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessChartlessDocumentConsole))
            {
                long count = canShowQueueCounts
                    ? OrphanDocument.GetAllChartlessDocumentCount(session)
                    : 0;
                list.Add(
                    new WorkStatus
                    {
                        Name = Strings.GetString("STR_RC_CHARTLESS_DOCS"),
                        Count = count,
                        Group = WorkStatusGroup.Admin,
                        ID = -3
                    }
                );
            }
        }

        /// <summary>
        /// THEORY OF OPERATION:
        /// Get the Deficiency counts for user privs
        /// </summary>
        private static void getCompletionCounts(Session session, WorkStatusList list, bool canShowQueueCounts)
        {
            // The whole deficiency list for the session user is loaded and only its length is
            // used. With counts off no query runs, and a null list maps to Count 0.
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessDeficiencyManagement))
            {
                List<IDeficiency> deficiencyList = (canShowQueueCounts)
                    ? Deficiency.GetDeficienciesForDeficiencyView(session, session.User.ID, false)
                    : null;

                list.Add(
                    new WorkStatus
                    {
                        Name = Strings.GetString("STR_RC_COMPLETION"),
                        Count = deficiencyList == null ? 0 : deficiencyList.Count,
                        Group = WorkStatusGroup.Completion
                    }
                );
            }
        }

        /// <summary>
        /// Adds the corrections queue for users with access to PendingCorrectionsView, UnassignedCorrectionsView, CorrectionRouteView or GlobalCorrectionSearch
        /// </summary>
        private static void getCorrectionsCounts(Session session, WorkStatusList list, bool canShowQueueCounts)
        {
            // Any one of the four privileges yields a single corrections entry with ID -9.
            // In-progress and unassigned task counts are computed only when the flag is on.
            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessPendingCorrectionQueue)
                || Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessUnassignedCorrectionQueue)
                || Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanAccessCorrectionRouteQueue)
                || Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CanUseGlobalDocumentCorrection))
            {
                list.Add(
                    new WorkStatus
                    {
                        Name = Strings.GetString("STR_RC_WORKQUEUES_CORRECTION_LABEL"),
                        Count = canShowQueueCounts ? CorrectionTask.GetInProgressTaskCount(session) : 0,
                        UnassignedCount = canShowQueueCounts ? CorrectionTask.GetUnassignedTaskCount(session) : 0,
                        Group = WorkStatusGroup.Corrections,
                        ID = -9
                    }
                );
            }
        }

        #endregion

    }
    #endregion Data Transfer Objects

    #region High Level Medical Record Objects, sorted alphabetically

    /// <summary>
    /// Session-bound wrapper over an HL7 event log row, where each property reads or writes one
    /// column of the underlying data object. The parameterless constructor leaves Session unset, so
    /// Insert needs an instance built with a session.
    /// </summary>
    public class HL7EventLog : CoreDataObjectContainerSessionBased<hl7eventlog>, IDataIndexedById
    {
        public HL7EventLog()
            : base()
        {
        }


        public HL7EventLog(Session session)
        {
            this.Session = session;
        }


        #region Landing object internals

        public DateTime Date
        {
            get { return dataObject.logdate; }
            set { dataObject.logdate = value; }
        }

        public long DestinationID
        {
            get { return dataObject.hl7destnum; }
            set { dataObject.hl7destnum = value; }
        }

        public long DocumentID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        public long ID
        {
            get { return dataObject.hl7lognum; }
            set { dataObject.hl7lognum = value; }
        }

        public long MessageID
        {
            get { return dataObject.hl7messagenum; }
            set { dataObject.hl7messagenum = value; }
        }

        public string Message
        {
            get { return dataObject.messagetext; }
            set { dataObject.messagetext = value; }
        }

        public long PropertySetID
        {
            get { return dataObject.hl7propertysetnum; }
            set { dataObject.hl7propertysetnum = value; }
        }

        /// <summary>
        /// SendMethod and SendMethodID both read and write the same sendmethod column. Setting
        /// either changes the other: the enum is converted to and from its numeric value with plain
        /// casts.
        /// </summary>
        public HL7EventLogSendMethod SendMethod
        {
            get { return (HL7EventLogSendMethod)dataObject.sendmethod; }
            set { dataObject.sendmethod = (long)value; }
        }

        public long SendMethodID
        {
            get { return dataObject.sendmethod; }
            set { dataObject.sendmethod = value; }
        }

        public long StatusID
        {
            get { return dataObject.status; }
            set { dataObject.status = value; }
        }
        #endregion

        #region Data Access Interface

        /// <summary>
        /// Creates a data access object from this instance's Session on every call and passes the
        /// whole object to its Insert.
        /// </summary>
        public void Insert()
        {
            HL7EventLogDataAccess da = new HL7EventLogDataAccess(this.Session);
            da.Insert(this);
        }

        #endregion
    }

    /// <summary>
    /// Typed list of event log wrappers, visible only inside this assembly.
    /// </summary>
    internal class HL7EventLogList : DataObjectList<HL7EventLog>
    {
        public HL7EventLogList()
            : base()
        {
        }
    }

    /// <summary>
    /// Session-bound wrapper over an external transcription event row, linking an event ID to a
    /// document ID.
    /// </summary>
    public class HL7ExternalTranscriptionEvent : CoreDataObjectContainerSessionBased<hl7exttransevent>, IDataIndexedById
    {
        public HL7ExternalTranscriptionEvent()
            : base()
        {
        }


        public HL7ExternalTranscriptionEvent(Session session)
        {
            this.Session = session;
        }


        #region Landing object internals

        public long DocumentID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        public long ID
        {
            get { return dataObject.exttxeventnum; }
            set { dataObject.exttxeventnum = value; }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Removes every event row for the given document through the data access layer, without
        /// loading any wrappers first.
        /// </summary>
        public static void DeleteAllForDocumentID(Session session, long documentID)
        {
            HL7ExternalTranscriptionEventDataAccess da = new HL7ExternalTranscriptionEventDataAccess(session);
            da.DeleteAllForDocumentID(documentID);
        }

        #endregion

        #region Extended API

        /// <summary>
        /// Passes the document ID and the new chart ID to the data access layer, so that this
        /// document's event rows follow the document to its new chart.
        /// </summary>
        internal static void UpdateChartIDOnChartMove(Session session, long documentID, long chartID)
        {
            HL7ExternalTranscriptionEventDataAccess da = new HL7ExternalTranscriptionEventDataAccess(session);
            da.UpdateChartIDOnChartMove(documentID, chartID);
        }
        #endregion

    }

    internal class HL7ExternalTranscriptionEventList : DataObjectList<HL7ExternalTranscriptionEvent>
    {
        public HL7ExternalTranscriptionEventList()
            : base()
        {
        }
    }

    /// <summary>
    /// Name and value row for an HL7 property set. It has only a session constructor, so every
    /// instance can run Insert.
    /// </summary>
    public class HL7PropertySet : CoreDataObjectContainerSessionBased<hl7propertyset>
    {
        public HL7PropertySet(Session session)
        {
            this.Session = session;
        }

        #region Landing internals
        public long ID
        {
            get { return dataObject.hl7propertysetnum; }
            set { dataObject.hl7propertysetnum = value; }
        }

        public string Name
        {
            get { return dataObject.hl7propertysetname; }
            set { dataObject.hl7propertysetname = value; }
        }

        public string Value
        {
            get { return dataObject.hl7propertysetvalue; }
            set { dataObject.hl7propertysetvalue = value; }
        }
        #endregion

        #region Data Access Interface

        public void Insert()
        {
            HL7PropertySetDataAccess da = new HL7PropertySetDataAccess(this.Session);
            da.Insert(this);
        }

        #endregion
    }


    /// <summary>
    /// Queue row that refers to an event log entry. HL7EventLogID maps to the same column name,
    /// hl7lognum, that HL7EventLog.ID uses.
    /// </summary>
    public class HL7SendQueue : CoreDataObjectContainerSessionBased<hl7sendqueue>
    {
        public HL7SendQueue()
            : base()
        {
        }


        public HL7SendQueue(Session session)
        {
            this.Session = session;
        }


        #region Landing internals

        public long HL7EventLogID
        {
            get { return dataObject.hl7lognum; }
            set { dataObject.hl7lognum = value; }
        }

        #endregion

        #region Data Method Interface

        public void Insert()
        {
            HL7SendQueueDataAccess da = new HL7SendQueueDataAccess(this.Session);
            da.Insert(this);
        }

        #endregion
    }

    internal class HL7SendQueueList : DataObjectList<HL7SendQueue>
    {
        public HL7SendQueueList()
            : base()
        {
        }
    }

    /// <summary>
    /// Read-only view of an HL7 transcription configuration row. It has no setters and no session
    /// constructor, and instances come from GetMessageInfo.
    /// </summary>
    public class HL7Transcription : CoreDataObjectContainerSessionBased<hl7transcription>, IDataIndexedById
    {
        public HL7Transcription()
            : base()
        {

        }

        #region Landing object internals

        public long DestinationID
        {
            get { return dataObject.hl7destnum; }
        }

        /// <summary>
        /// Raw flag bits of the row, kept private and exposed only through flag tests such as
        /// IsSplitOBX.
        /// </summary>
        long Flags
        {
            get { return dataObject.hl7flags; }
        }

        public long FooterLines
        {
            get { return dataObject.footerlines; }
        }

        public long HeaderLines
        {
            get { return dataObject.headerlines; }
        }

        public long ID
        {
            get { return dataObject.transitemtypenum; }
        }

        /// <summary>
        /// True when the SplitOBX bit is set in the row's flags, tested with
        /// OnBaseUtility.IsFlagSet.
        /// </summary>
        public bool IsSplitOBX
        {
            get { return Meldanix.Common.OnBaseUtility.IsFlagSet(Flags, HL7TranscriptionFlag.SplitOBX); }
        }

        public long MessageID
        {
            get { return dataObject.hl7messagenum; }
        }

        public long SaveMessageID
        {
            get { return dataObject.hl7editsavemsgnum; }
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Looks up the transcription settings for a document type through the data access layer.
        /// Whatever that lookup returns, including any null, is passed straight through.
        /// </summary>
        public static HL7Transcription GetMessageInfo(Session session, long documentTypeID)
        {
            HL7TranscriptionDataAccess da = new HL7TranscriptionDataAccess(session);
            return da.GetMessageInfo(documentTypeID);
        }

        #endregion

    }

    internal class HL7TranscriptionList : DataObjectList<HL7Transcription>
    {
        public HL7TranscriptionList()
            : base()
        {
        }
    }

    /// <summary>
    /// Helpers that write HL7 entries to the shared logger under the "hl7" category, tagged with
    /// the session ID and the application name.
    /// </summary>
    public static class HL7Writer
    {
        /// <summary>
        /// Logs at Information level unless the caller passes another level.
        /// </summary>
        public static void WriteMessage(string description, string sessionID, string applicationName, Microsoft.Extensions.Logging.LogLevel level = Microsoft.Extensions.Logging.LogLevel.Information)
        {
            var messageObject = new MessageObject(level, "hl7", description);
            messageObject.SessionId = sessionID;
            messageObject["Application Name"] = applicationName;
            Logger.ILogger.LogMessage(messageObject);
        }

        /// <summary>
        /// Same as WriteMessage but defaults to Error level and adds the numeric code under "Error
        /// Code".
        /// </summary>
        public static void WriteError(string errorText, long errorCode, string sessionID, string applicationName, Microsoft.Extensions.Logging.LogLevel level = Microsoft.Extensions.Logging.LogLevel.Error)
        {
            var messageObject = new MessageObject(level, "hl7", errorText);
            messageObject.SessionId = sessionID;
            messageObject["Application Name"] = applicationName;
            messageObject["Error Code"] = errorCode;
            Logger.ILogger.LogMessage(messageObject);
        }
    }

    /// <summary>
    /// Row mapping an item type to a clinical metadata entry, holding a field, a key type, a method
    /// type and a sequence number.
    /// </summary>
    public class ItemTypeXClinicMetadata : CoreDataObjectContainerSessionBased<itemtypexclinicmetadata>
    {
        public ItemTypeXClinicMetadata()
            : base()
        {

        }


        public ItemTypeXClinicMetadata(Session session)
        {
            this.Session = session;
        }


        #region Landing object internals

        public long ClincalMetadataNum
        {
            get { return dataObject.clincalmetadatanum; }
            set { dataObject.clincalmetadatanum = value; }
        }

        public long FieldNum
        {
            get { return dataObject.fieldnum; }
            set { dataObject.fieldnum = value; }
        }

        public long ItemTypeNum
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }

        public long KeyTypeNum
        {
            get { return dataObject.keytypenum; }
            set { dataObject.keytypenum = value; }
        }

        public ClinicalMetadataMethodType MethodType
        {
            get { return (ClinicalMetadataMethodType)dataObject.methodtype; }
            set { dataObject.methodtype = (long)value; }
        }

        public long SeqNum
        {
            get { return dataObject.seqnum; }
            set { dataObject.seqnum = value; }
        }
        #endregion

        #region Data Access Interface

        private static DatasourceLoader<ItemTypeXClinicMetadataList> _itemTypeContainers =
                new DatasourceLoader<ItemTypeXClinicMetadataList>(itemLoader);

        /// <summary>
        /// Loads every mapping row for one data source. It is handed to the data source collection
        /// loader below.
        /// </summary>
        private static ItemTypeXClinicMetadataList itemLoader(string datasourceName)
        {
            var da = new ItemTypeXClinicMetadataDataAccess(datasourceName);
            return da.GetItemTypeClinicMetadata(datasourceName);
        }

        /// <summary>
        /// Gets the full mapping collection for the data source through
        /// CoreUtility.GetDatasourceCollection with a fresh loader and the given cache key. It then
        /// filters by item type and by the metadata type cast to long. The Where is lazy, so
        /// filtering runs only when the caller enumerates the result.
        /// </summary>
        public static IEnumerable<ItemTypeXClinicMetadata> GetItemTypeClinicMetadata(string datasource, long itemTypeNum, ClinicalMetadataType clinicalMetadataType)
        {
            var allMetadata = CoreUtility.GetDatasourceCollection(datasource, new DatasourceLoader<ItemTypeXClinicMetadataList>(itemLoader), CacheKey.ItemTypeXClinicalMetdata);
            return allMetadata.Where(i => i.ItemTypeNum == itemTypeNum && i.ClincalMetadataNum == (long)clinicalMetadataType);
        }

        #endregion

    }

    public class ItemTypeXClinicMetadataList : DataObjectList<ItemTypeXClinicMetadata>
    {
        public ItemTypeXClinicMetadataList()
            : base()
        {
        }
    }

    /// <summary>
    /// Journal note row tied to an object by ID and object type, recording its author and creation
    /// time.
    /// </summary>
    public class Journal : CoreDataObjectContainerSessionBased<mrjournal>, IDataIndexedById
    {

        public Journal()
            : base()
        {
        }


        public Journal(Session session)
        {
            this.Session = session;
        }


        #region Landing object internals

        public long ID
        {
            get { return dataObject.mrjournalnum; }
            set { dataObject.mrjournalnum = value; }
        }

        public long ObjectID
        {
            get { return dataObject.objectid; }
            set { dataObject.objectid = value; }
        }

        public long ObjectTypeID
        {
            get { return dataObject.objecttypeid; }
            set { dataObject.objecttypeid = value; }
        }

        public string MRNoteText
        {
            get { return dataObject.mrnotetext; }
            set { dataObject.mrnotetext = value; }
        }

        public long CreateUserID
        {
            get { return dataObject.createusernum; }
            set { dataObject.createusernum = value; }
        }

        public DateTime DateCreated
        {
            get { return dataObject.datecreated; }
            set { dataObject.datecreated = value; }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Returns the entries for one object ID and object type pair, as loaded by the data access
        /// layer.
        /// </summary>
        public static JournalList GetJournalEntries(Session session, long objectId, long objectTypeId)
        {
            var da = new JournalDataAccess(session);
            return da.GetJournalEntries(objectId, objectTypeId);
        }

        #endregion

        /// <summary>
        /// Returns null and saves nothing when the text is null or empty. Otherwise it stamps the
        /// session user and local DateTime.Now, stores the task ID as ObjectID and the cast type as
        /// ObjectTypeID, saves at once, and returns the saved entry.
        /// </summary>
        internal static Journal AddJournalEntry(Session session, long taskID, string journalText, JournalType objectType)
        {
            Journal journalEntry = null;
            if (journalText.IsNotNullOrEmpty())
            {
                journalEntry = new Journal(session);
                journalEntry.CreateUserID = session.User.ID;
                journalEntry.DateCreated = System.DateTime.Now;
                journalEntry.MRNoteText = journalText;
                journalEntry.ObjectID = taskID;
                journalEntry.ObjectTypeID = (long)objectType;
                // SessionObject is set in addition to the Session assigned by the constructor,
                // before Save runs.
                journalEntry.SessionObject = session;
                journalEntry.Save();
            }
            return journalEntry;
        }

        /// <summary>
        /// Persists through a new JournalDataAccess built from this instance's Session.
        /// </summary>
        internal void Save()
        {
            JournalDataAccess journalDA = new JournalDataAccess(this.Session);
            journalDA.Save(this);
        }
    }

    /// <summary>
    /// Extension entry point that lets callers add a journal note directly from a correction task.
    /// </summary>
    public static class JournalExtensions
    {
        public static Journal AddJournalEntry(this CorrectionTask task, string journalText)
        {
            // Checks that the task's Session is not null before any journal object is built. The
            // task itself is dereferenced here, so a null task fails on this line.
            Guard.VerifyArgumentNotNull(task.Session, "Session");
            // Uses the task's own session and ID, and fixes the object type to CorrectionTask, so
            // the note is linked to that task.
            return Journal.AddJournalEntry(task.Session, task.ID, journalText, JournalType.CorrectionTask);
        }
    }

    public class JournalList : DataObjectList<Journal>
    {
        public JournalList()
            : base()
        {

        }
    }
    #endregion
}
