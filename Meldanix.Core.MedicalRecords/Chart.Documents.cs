/*
 * Gathers the chart's document-side operations: loading charts for census, workflow-queue and MRN
 * views, reading document and chart deficiencies, and listing documents per UI tab. Almost every
 * query builds a short-lived data-access object on the chart's Session and keys it by this chart's
 * ID, MRNumber or identifier fields. Most document reads call checkAccess before querying. Tab
 * listings pass through one shared order of steps: pick a source by reserved tab ID or UITab,
 * filter for confidentiality, then grant a view-privilege override per document and number the
 * rows. System-task execution maps a document type to exactly one configured task and runs it
 * against a chart work item or a virtual eForm.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;

using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Common.Guard;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    public partial class Chart : CoreDataObjectContainerSessionBased<chart>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, ISearchResult, MedicalIdentifiers.Interfaces.IMedicalKeyset, MedicalIdentifiers.Interfaces.IMedicalIdentifier, MedicalIdentifiers.IChart, MedicalIdentifiers.IUniqueID
    {
        #region Public Properties

        /// <summary>
        /// Returns the same metadata type for every chart, whatever its state;
        /// GetExternalMedicalIdentifer looks up its assigning-authority metadata under this same
        /// key.
        /// </summary>
        public ChartMetaDataType PrimaryIdentifierMetaDataType
        {
            get
            {
                return ChartMetaDataType.ChartIDNumberAssigningAuthority;
            }
        }

        #endregion

        #region Internal/Private Methods
        /// <summary>
        /// Limits the census to facilities the session is authorized for. Each aggregate row must
        /// carry both a chart and a chtextension data object, and the two are joined into one Chart
        /// per row, in the order the data access returns them.
        /// </summary>
        internal static ChartList GetChartsForPatientCensus(Session session)
        {
            MedicalFacilityList medicalFacilities = MedicalFacility.GetAuthorizedFacilities(session);

            ChartDataAccess dataAccess = new ChartDataAccess(session);
            IEnumerable<AggregateDataObject> results = dataAccess.GetChartsForPatientCensus(medicalFacilities);

            ChartList charts = new ChartList();
            foreach (AggregateDataObject model in results)
            {
                charts.Add(new Chart(
                    session,
                    model.GetDataObject<Schema.chart>(),
                    model.GetDataObject<Schema.chtextension>()));
            }

            return charts;
        }

        /// <summary>
        /// GetDocuments runs checkAccess and returns both chart-level and patient-level documents.
        /// Each override disposable is not disposed here. It is handed to the session's security
        /// map list, which keeps it.
        /// </summary>
        internal void GrantDocViewToChartDocs()
        {
            foreach (MedicalRecordsDocument doc in GetDocuments())
            {
                IDisposable disposable = Session.Security.OverrideDocumentPrivilegeChecks(doc.ID, Meldanix.DocumentPrivilege.View);
                Session.Security.AddKeyToSecurityMapList(disposable);
            }
        }

        /// <summary>
        /// Reads the metadata from the data source of the session passed in, not from the chart's
        /// own Session. The loader is bound to this chart, so the identifier reflects this chart's
        /// stored IDs.
        /// </summary>
        internal IChartExternalID GetExternalMedicalIdentifer(Session session)
        {
            ChartMetaData chartIdAssigningAuth = ChartMetaData.GetChartMetaData(session.DataSourceName)[ChartMetaDataType.ChartIDNumberAssigningAuthority];
            return new ChartExternalIdentifier(new LoadExternalIDsFromChart(this, chartIdAssigningAuth));
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// This overload Determines whether or not the current chart is a child of the specified Master Patient Index.
        /// Overload of Chart.ChildOfMPI ()
        /// </summary>
        /// <param name="mpi">A MasterPatientIndex object that refers to the parent Master Patient Index 
        /// of the chart we are auditing.</param>
        /// <returns>bool which determines whether or not the current chart is a child of the specified Master Patient Index</returns>
        public bool ChildOfMPI(Meldanix.Core.MedicalRecords.MedicalIdentifiers.IMasterPatientIndex mpi)
        {
            // An MPIID of 0 means no master patient index is assigned. The early return keeps two
            // unassigned values from matching: MPIID 0 and mpi.ID 0 gives false. When MPIID is
            // non-zero, mpi must not be null, since its ID is read directly.
            if (MPIID == 0) { return false; }
            return mpi.ID == MPIID;
        }

        /// <summary>
        /// This overload determines whether or not the current chart is a child of the specified Medical Record Number.
        /// </summary>
        /// <param name="mrn">A MedicalRecord object that refers to the parent Medical Record Number 
        /// of the chart we are auditing. </param>
        /// <returns>bool which determines whether or not the current chart is a child of the specified Medical Record Number</returns>

        public bool ChildOfMRN(Meldanix.Core.MedicalRecords.MedicalIdentifiers.IMedicalRecord mrn)
        {
            // Same rule as ChildOfMPI: an MRNumber of 0 never matches, even against an mrn whose
            // ID is 0, and mrn must be non-null once MRNumber is set.
            if (MRNumber == 0) { return false; }
            return mrn.ID == MRNumber;
        }

        /// <summary>
        /// Delegates the lookup to ChartIdentifier. The assigning authority defaults to an empty
        /// string when the caller gives none.
        /// </summary>
        internal static Chart FromChartNumber(Session session, string masterPatientIndexNumber, string assigningAuthority = "")
        {
            return ChartIdentifier.FromChartIDNumber(session, masterPatientIndexNumber, assigningAuthority);
        }

        /// <summary>
        /// Retrieves a list of charts that belong to a particular Master Patient Index and Medical Record Number.
        /// For the View MRN login task.
        /// </summary>
        /// <param name="session">The session context for object.</param>
        /// <param name="mpi">Master Patient Index number.</param>
        /// <param name="mrn">Medical Record number.</param>
        /// <returns>The list of Chart object.</returns>
        public static ChartList GetChartsForViewMRN(Session session, string mpi, string mrn)
        {
            var dataAccess = new ChartDataAccess(session);
            return dataAccess.GetChartsForViewMRN(mpi, mrn);
        }

        /// <summary>
        /// Nullable overload for callers that hold numeric identifiers. The data access decides how
        /// a null mpi or mrn narrows the query.
        /// </summary>
        public static ChartList GetChartsForViewMRN(Session session, long? mpi, long? mrn)
        {
            var dataAccess = new ChartDataAccess(session);
            return dataAccess.GetChartsForViewMRN(mpi, mrn);
        }

        /// <summary>
        /// Retrieves the number of charts that belong to a particular Master Patient Index and Medical Record Number.
        /// For the View MRN login task.
        /// </summary>
        /// <param name="session">The session context for object.</param>
        /// <param name="mpi">Master Patient Index number.</param>
        /// <param name="mrn">Medical Record number.</param>
        /// <returns>The number of charts.</returns>
        public static long GetChartsForViewMRNCount(Session session, string mpi, string mrn)
        {
            var dataAccess = new ChartDataAccess(session);
            return dataAccess.GetChartsForViewMRNCount(mpi, mrn);
        }

        /// <summary>
        /// Returns the list of charts in a workflow queue that are not assigned to a user
        /// </summary>
        /// <param name="workflowQueueID">Workflow queue ID</param>
        /// <returns>A ChartList</returns>
        public static ChartList GetChartsForWorkflowQueue(Session session, long workflowQueueID)
        {
            // A non-positive ID skips the provider lookup, and a queue the provider can't find
            // leaves wflowQueue null. Both cases return an empty ChartList rather than throwing.
            // For example, workflowQueueID 0 yields an empty list.
            var workflowQueueProvider = Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>();
            IQueue wflowQueue = workflowQueueID > 0 ?
                workflowQueueProvider.GetQueue(session.DataSourceName, workflowQueueID) :
                null;

            var ret = new ChartList();

            if (wflowQueue != null)
            {
                // Only MRM queues can hold charts here, so any other kind of queue raises
                // InvalidOperationException. The data access is still handed the original IQueue
                // reference.
                var mrmQueue = wflowQueue as IMRMQueue;
                if (mrmQueue == null)
                {
                    throw new InvalidOperationException(string.Format("Queue {0} is not a MRM Queue", wflowQueue));
                }
                var dataAccess = new ChartDataAccess(session);
                ret = dataAccess.GetChartsForWorkflowQueue(wflowQueue);
            }
            return ret;
        }

        /// <summary>
        /// Returns if a chart is in a given workflow queue.
        /// This call to the Data layer does as little as possible to increase scalability and speed.
        /// ASSUMPTION: The specified chart has the given queueID. No validation on the chart or queue is done
        /// outside checking for existence.
        /// </summary>
        /// <param name="chartID">Chart number</param>
        /// <param name="workflowQueueID">Workflow queue ID</param>
        /// <returns></returns>
        public static bool IsChartInWorkflowQueueForUser(Session session, long chartID, long workflowQueueID)
        {
            // The MRM queue lookup only confirms the queue exists. Membership comes from the chart
            // IDs WorkflowUtility reports for the queue ID. A non-positive or unknown queue gives
            // false without querying chart IDs.
            var mrmQueueProvider = Common.Core.ServiceProvider.GetRequiredService<IMRMQueueProvider>();
            IMRMQueue wflowQueue = workflowQueueID > 0 ?
                mrmQueueProvider.GetMRMQueue(session.DataSourceName, workflowQueueID) :
                null;

            bool ret = false;
            if (wflowQueue != null)
            {
                ret = WorkflowUtility.GetChartIDs(session, workflowQueueID).Contains(chartID);
            }
            return ret;
        }

        /// <summary>
        /// Builds the whole related-chart list for the user and this chart's MRNumber just to test
        /// that it holds at least one entry.
        /// </summary>
        internal bool IsChartRelated(long userID)
        {
            ChartDataAccess dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetRelatedCharts(userID, MRNumber).Count > 0;
        }

        internal ChartList GetMatchingCharts()
        {
            // Passes all three identifier and assigning-authority pairs of this chart. A match
            // therefore depends on the chart ID, the medical record number and the master patient
            // index fields together.
            return ChartIdentifier.GetMatchingCharts(Session, ChartIDNumber, ChartAssigningAuthority, MedicalRecordNumber, MedicalRecordAssigningAuthority, MasterPatientIndexNumber, MasterPatientIndexAssigningAuthority);
        }

        /// <summary>
        /// Returns the document deficiency for the given document ID in the current chart, if one exists. 
        /// If one does not exist, null is returned. Returns the deficiencies for all coding flows.
        /// </summary>
        public DocumentDeficiency GetDocumentDeficiency(long documentID)
        {
            // Scans every deficiency of the chart (status All, no physician filter) and returns
            // the first one whose DocumentID matches. Each call runs a fresh query, so calling
            // this in a loop re-reads the whole list each time.
            foreach (DocumentDeficiency deficiency in GetDocumentDeficiencies())
            {
                if (documentID == deficiency.DocumentID)
                {
                    return deficiency;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a DocumentDeficiencyList containing all of the document deficiencies in regards
        /// to this chart.
        /// </summary>
        public DocumentDeficiencyList GetDocumentDeficiencies()
        {
            // Widens to DeficiencyStatus.All, which then falls through to the physician overload
            // with ID 0.
            return GetDocumentDeficiencies(DeficiencyStatus.All);
        }

        /// <summary>
        /// Returns a DocumentDeficiencyList containing all of the document deficiencies in regard
        /// to this chart. Given if the caller wants external deficiencies included.
        /// </summary>
        public DocumentDeficiencyList GetDocumentDeficiencies(DeficiencyStatus deficiencyStatus)
        {
            // Passes physician user ID 0, the value the shorter overloads use when no physician is
            // given.
            return GetDocumentDeficiencies(deficiencyStatus, 0);
        }

        /// <summary>
        /// Returns a DocumentDeficiencyList containing all of the document deficiencies in regards
        /// to this chart. Optionally only gets the deficiencies being analysed by a given physician user ID.
        /// </summary>
        public DocumentDeficiencyList GetDocumentDeficiencies(DeficiencyStatus deficiencyStatus, long physUserID)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(Session);
            return dataAccess.GetDeficienciesForChart(ID, deficiencyStatus, physUserID);
        }

        /// <summary>
        /// Completed physician-query deficiencies come from their own data access and list type,
        /// separate from the open deficiency lists above.
        /// </summary>
        private CompletedDocumentDeficiencyList GetCompletedPhysicianQueryDocumentDeficiencies()
        {
            var dataAccess = new CompletedDocumentDeficiencyDataAccess(Session);
            return dataAccess.GetCompletedPhysicianQueryDeficiencies(ID);
        }

        /// <summary>
        /// Keeps only deficiencies whose Flags lack the PhysicianQuery bit. A deficiency with that
        /// bit set among other flags is dropped, and one with any other combination is kept.
        /// </summary>
        private DocumentDeficiencyList GetNonPhysicianQueryDocumentDeficiencies(
            DeficiencyStatus deficiencyStatus, long physUserID)
        {
            DocumentDeficiencyList nonPhysicianQueryDeficiencies = new DocumentDeficiencyList();

            foreach (DocumentDeficiency deficiency in GetDocumentDeficiencies(deficiencyStatus, physUserID))
            {
                if (!FlagUtility.IsFlagSet(deficiency.Flags, DocumentDeficiencyFlags.PhysicianQuery))
                {
                    nonPhysicianQueryDeficiencies.Add(deficiency);
                }
            }

            return nonPhysicianQueryDeficiencies;
        }

        /// <summary>
        /// Same query as the two-argument form, but the checkAccess flag is handed through to the
        /// data access, which decides how access is applied.
        /// </summary>
        public DocumentDeficiencyList GetDocumentDeficiencies(
            DeficiencyStatus deficiencyStatus, long physUserID, bool checkAccess)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(Session);
            return dataAccess.GetDeficienciesForChart(ID, deficiencyStatus, physUserID, checkAccess);
        }

        /// <summary>
        /// Returns a list of the chart deficiencies for this chart, ordered by physician lifecycle threshold date ascending.
        /// Defaults to getting the non-external deficiencies.
        /// </summary>
        public ChartDeficiencyList GetChartDeficiencies(DeficiencyStatus deficiencyStatus, long physUserID)
        {
            // Always the non-external set; use the overload with the external flag to include
            // external deficiencies.
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(Session);
            return dataAccess.GetNonExternalDeficienciesForChart(ID, deficiencyStatus, physUserID);
        }

        /// <summary>
        /// Returns a list of the chart deficiencies for this chart, ordered by physician lifecycle threshold date ascending.
        /// Parameter "external" allows caller to specify if external deficiencies should be gotten.
        /// </summary>
        public ChartDeficiencyList GetChartDeficiencies(DeficiencyStatus deficiencyStatus, long physUserID, bool external)
        {
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(Session);
            // external true returns the full set, external deficiencies included. false gives the
            // same result as the two-argument overload.
            if (external) { return dataAccess.GetDeficienciesForChart(ID, deficiencyStatus, physUserID); }
            return dataAccess.GetNonExternalDeficienciesForChart(ID, deficiencyStatus, physUserID);
        }

        /// <summary>
        /// Patient-level documents are tied to the patient rather than to this chart's ID, so they
        /// come from a separate query on MedicalRecordsDocument.
        /// </summary>
        public MedicalRecordsDocumentList GetPatientLevelDocuments()
        {
            return MedicalRecordsDocument.GetPatientLevelDocuments(this);
        }

        /// <summary>
        /// Chart documents come first and patient-level documents are appended after them. Nothing
        /// removes duplicates, so a document returned by both queries appears twice.
        /// </summary>
        public MedicalRecordsDocumentList GetDocuments()
        {
            checkAccess();
            DocumentDataAccess dda = new DocumentDataAccess(Session);
            MedicalRecordsDocumentList docs = dda.GetChartDocuments(ID);

            foreach (MedicalRecordsDocument patientDoc in GetPatientLevelDocuments())
            {
                docs.Add(patientDoc);
            }

            return docs;
        }

        /// <summary>
        /// Chart-level documents only; unlike GetDocuments, no patient-level documents are
        /// appended.
        /// </summary>
        public MedicalRecordsDocumentList GetChartDocuments()
        {
            checkAccess();
            DocumentDataAccess dda = new DocumentDataAccess(Session);
            return dda.GetChartDocuments(ID);
        }

        /// <summary>
        /// The document type is filtered in the query for chart documents but in memory for
        /// patient-level ones. The result keeps the same order: chart documents first, then
        /// matching patient-level documents.
        /// </summary>
        [Obsolete("Use MedRecDocument.GetChartDocumentsForDocumentType() or MedRecUtils.GetPatientLevelDocuments()")]
        public MedicalRecordsDocumentList GetDocuments(long docTypeID)
        {
            checkAccess();

            MedicalRecordsDocumentList docs = MedicalRecordsDocument.GetChartDocumentsForDocumentType(Session, ID, docTypeID);

            foreach (MedicalRecordsDocument patientDoc in GetPatientLevelDocuments())
            {
                if (patientDoc.DocumentTypeID == docTypeID)
                {
                    docs.Add(patientDoc);
                }
            }

            return docs;
        }

        public MedicalRecordsDocumentList GetDocumentsForTab(long tabID)
        {
            // Uses the session user as the user whose tab view is listed.
            return GetDocumentsForTab(tabID, Session.User.ID);
        }

        public MedicalRecordsDocumentList GetDocumentsForTab(long tabID, long userID)
        {
            return getDocumentsForTab(tabID, userID, false);
        }

        /// <summary>
        /// filterByViewStatus only reaches the personal tab and regular UI tabs. Loose-document,
        /// All and patient-document tabs ignore it, and the All and patient-document sources also
        /// ignore userID.
        /// </summary>
        private MedicalRecordsDocumentList getDocumentsForTab(long tabID, long userID, bool filterByViewStatus)
        {
            checkAccess();
            MedicalRecordsDocumentList docs = null;

            // Reserved tab IDs are enum values cast to long and are checked before any UITab
            // lookup, so they never reach UITab.FromID.
            if (tabID == (long)ReservedTabID.PERSONAL)
            {
                docs = PersonalTab.GetDocuments(this, userID, filterByViewStatus);
            }
            else if (tabID == (long)ReservedTabID.LOOSE_DOCUMENTS)
            {
                docs = LooseDocumentsTab.GetDocuments(this, userID);
            }
            else if (tabID == (long)ReservedTabID.ALL)
            {
                docs = ChartXItemData.GetChartDocumentsForTreeView(this);
            }
            else
            {
                // A tab ID that is neither reserved nor found yields an empty list instead of an
                // exception, and the later steps then do nothing.
                UITab tab = UITab.FromID(Session, tabID);

                if (tab != null)
                {
                    if (tab.IsPatientDocsTab)
                    {
                        docs = MedicalRecordsDocument.GetPatientDocuments(this);
                    }
                    else
                    {
                        DocumentDataAccess dda = new DocumentDataAccess(Session);
                        docs = dda.GetChartDocumentsForTab(this, tab, userID, filterByViewStatus);
                    }
                }
                else
                {
                    docs = new MedicalRecordsDocumentList();
                }
            }

            // The result of this call isn't captured, so any filtering it does applies to docs
            // itself. Running it before the loop means overrides and row numbers go only to the
            // documents that remain.
            MRMConfidentialityHelper.FilterDocuments(Session, docs);

            // Counter captured by the delegate. The pre-increment makes rows 1-based and
            // contiguous: three remaining documents get rows 1, 2 and 3.
            int row = 0;
            docs.Action(
                delegate (MedicalRecordsDocument doc)
                {
                    // Each override disposable is registered on the session's security map list
                    // rather than disposed, so the view grant is not released here.
                    IDisposable disposable = Session.Security.OverrideDocumentPrivilegeChecks(doc.ID, Meldanix.DocumentPrivilege.View);
                    Session.Security.AddKeyToSecurityMapList(disposable);

#pragma warning disable 0618 // disable the obselete warning for just this statement
                    doc.Row = ++row;
#pragma warning restore 0618 // enable the obselete warning
                });

            return docs;
        }

        /// <summary>
        /// Same dispatch and post-processing as getDocumentsForTab, but codingFilterType replaces
        /// the view-status flag. It reaches the personal tab, the All tab (queried by chart ID) and
        /// regular tabs. Loose-document and patient-document tabs ignore it.
        /// </summary>
        public MedicalRecordsDocumentList GetDocumentsForTabCoders(long tabID, long userID, CodingFilterType codingFilterType)
        {
            checkAccess();
            MedicalRecordsDocumentList docs = null;

            if (tabID == (long)ReservedTabID.PERSONAL)
            {
                docs = PersonalTab.GetDocuments(this, userID, codingFilterType);
            }
            else if (tabID == (long)ReservedTabID.LOOSE_DOCUMENTS)
            {
                docs = LooseDocumentsTab.GetDocuments(this, userID);
            }
            else if (tabID == (long)ReservedTabID.ALL)
            {
                docs = ChartXItemData.GetChartDocumentsForTreeView(Session, ID, codingFilterType);
            }
            else
            {
                UITab tab = UITab.FromID(Session, tabID);

                if (tab != null)
                {
                    if (tab.IsPatientDocsTab)
                    {
                        docs = MedicalRecordsDocument.GetPatientDocuments(this);
                    }
                    else
                    {
                        DocumentDataAccess dda = new DocumentDataAccess(Session);
                        docs = dda.GetChartDocumentsForTabCoders(this, tab, userID, codingFilterType);
                    }
                }
                else
                {
                    docs = new MedicalRecordsDocumentList();
                }
            }

            MRMConfidentialityHelper.FilterDocuments(Session, docs);

            int row = 0;
            docs.Action(
                delegate (MedicalRecordsDocument doc)
                {
                    IDisposable disposable = Session.Security.OverrideDocumentPrivilegeChecks(doc.ID, Meldanix.DocumentPrivilege.View);
                    Session.Security.AddKeyToSecurityMapList(disposable);

#pragma warning disable 0618 // disable the obselete warning for just this statement
                    // Rows restart at 1 on every call and follow list order after confidentiality
                    // filtering.
                    doc.Row = ++row;
#pragma warning restore 0618 // enable the obselete warning
                });

            return docs;
        }

        /// <summary>
        /// Reads raw personal-tab rows for the session user and converts each itemnum column to a
        /// long. No confidentiality filtering or privilege override is applied here, unlike the tab
        /// document lists.
        /// </summary>
        public List<long> GetDocumentIDsForPersonalTab()
        {
            checkAccess();

            GenericDataObjectList dataObjects = GetDocumentsForPersonalTabGeneric(Session.User.ID);

            List<long> ids = new List<long>();
            foreach (GenericDataObject dataObject in dataObjects)
            {
                ids.Add(Convert.ToInt64(dataObject["itemnum"]));
            }

            return ids;
        }

        /// <summary>
        /// The Generic variants return raw data rows rather than document objects. Each runs
        /// checkAccess and then a single ChartDataAccess query, passing either the whole Chart or
        /// just its ID.
        /// </summary>
        internal GenericDataObjectList GetDocumentsForTabGeneric(UITab tab, long physUserID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetDocumentsForTabGeneric(this, tab, physUserID);
        }

        internal GenericDataObjectList GetDocumentsForTabsGeneric(UITabList tabs, long userID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            // Several tabs are queried in one call, keyed by chart ID, through the tab-list
            // overload of the data access method.
            return dataAccess.GetDocumentsForTabGeneric(ID, tabs, userID);
        }

        internal GenericDataObjectList GetDocumentsForCodingTabGeneric(UITabList tabs, long userID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetDocumentsForCodingTabGeneric(ID, tabs, userID);
        }

        internal GenericDataObjectList GetDocumentsForCodingOtherTabGeneric(long userID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetDocumentsForCodingOtherTabGeneric(this, userID);
        }

        internal GenericDataObjectList GetDocumentsForCodingPersonalTabGeneric(long userID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetDocumentsForCodingPersonalTabGeneric(this, userID);
        }

        internal GenericDataObjectList GetNonCompleteCodingDocumentsForTabsGeneric(UITabList tabs, long userID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetNonCompleteCodingDocumentsForTabGeneric(ID, tabs, userID);
        }

        internal void ExecuteSystemTask(long documentTypeID)
        {
            // The guard rejects zero and negative IDs before any lookup.
            Guard.VerifyArgumentGreaterThanZero(documentTypeID, "documentTypeID");
            DocumentTypeXSystemTask taskForDocType = DocumentTypeXSystemTask.FindForDocumentTypeID(this.Session, documentTypeID);
            // The type test is false for null, so a document type with no configured system task
            // leaves the method without doing anything.
            if (taskForDocType is DocumentTypeXSystemTask)
            {
                var systemTasks = ServiceProvider.GetRequiredService<ITaskListProvider>().GetMedicalRecordSystemTasksForItemType(this.Session, documentTypeID);
                // The provider must return exactly one task, and its ID must equal the configured
                // SystemTaskID. For example, configured ID 12 with provider result [12] runs the
                // task, while [12, 15], [15] or an empty or null result throw ArgumentException.
                if (systemTasks != null && systemTasks.Count == 1 && systemTasks[0].ID == taskForDocType.SystemTaskID)
                {
                    this.ExecuteSystemTask(systemTasks[0]);
                }
                else
                    throw new ArgumentException("Invalid system task ID: " + taskForDocType.SystemTaskID.ToString() + " configured for document type id: (" + documentTypeID.ToString() + ")");
            }
        }

        /// <summary>
        /// Chooses what the task runs against. Encounter tasks run on the chart work item. Other
        /// tasks whose IsUnitySystemTask is anything but true run on the chart's virtual eForm.
        /// Remaining Unity tasks raise ArgumentException. Each run gets a new default
        /// TaskExecutionSettings.
        /// </summary>
        internal void ExecuteSystemTask(ITaskList systemTask)
        {
            Guard.VerifyArgumentNotNull(systemTask, "systemTask");

            if (systemTask.WorkItemType == WorkItemType.Encounter)
            {
                ServiceProvider.GetRequiredService<ITaskExecutionService>().ExecuteSystemTask(this.Session, CreateChartWorkItem().AsEnumerable(), systemTask, new TaskExecutionSettings());
            }
            else if (systemTask.IsUnitySystemTask != true)
            {
                ServiceProvider.GetRequiredService<ITaskExecutionService>().ExecuteSystemTask(this.Session, GetOrCreateVirtualEForm().AsEnumerable(), systemTask, new TaskExecutionSettings());
            }
            else
            {
                throw new ArgumentException(string.Format("Unable to execute system task ID: {0} on Chart: {1}", systemTask.ID, this.ID.ToString()));
            }
        }

        internal GenericDataObjectList GetNonCompleteCodingDocumentsForOtherTabGeneric(long userID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetNonCompleteCodingDocumentsForOtherTabGeneric(this, userID);
        }

        internal GenericDataObjectList GetNonCompleteCodingDocumentsForPersonalTabGeneric(long userID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetNonCompleteCodingDocumentsForPersonalTabGeneric(this, userID);
        }

        internal GenericDataObjectList GetDocumentsForOtherTabGeneric(long userID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetDocumentsForOtherTabGeneric(this, userID);
        }

        internal GenericDataObjectList GetDocumentsForPersonalTabGeneric(long userID)
        {
            checkAccess();
            var dataAccess = new ChartDataAccess(Session);
            return dataAccess.GetDocumentsForPersonalTabGeneric(this, userID);
        }

        /// <summary>
        /// Builds the doc-type-to-tab mappings limited to the user's tabs and this document type.
        /// When any mapping exists, the context decides which tab kind is preferred first. Mappings
        /// are checked in list order, so the first qualifying tab wins.
        /// </summary>
        public UITab GetTabForDocumentType(long docTypeID, MedicalRecordsContextType contextType, long userID)
        {
            UITabXDocumentTypeList allDocTabs = UITabXDocumentType.GetUITabXDocumentTypes(Session.DataSourceName);
            UITabList userTabs = this.UIPreference.GetTabs(this.Session, userID);

            // get the list of docTypes in this preference to search through and ensure 
            UITabXDocumentTypeList UITabXDocType = allDocTabs.GetSubsetForTabList(userTabs)
                                               .GetSubsetForDocType(docTypeID);

            UITab tab = null;

            if (UITabXDocType.Count > 0)
            {
                if (MedicalRecordsContextType.Analysis == contextType || MedicalRecordsContextType.ReAnalysis == contextType || MedicalRecordsContextType.QA == contextType)
                {
                    foreach (UITabXDocumentType udt in UITabXDocType)
                    {
                        // Each mapping's TabID is looked up in userTabs and its flags are read
                        // without a null check. This relies on the subset holding only tabs
                        // present in userTabs.
                        UITab analysisTab = userTabs.Find(udt.TabID);
                        if (analysisTab.IsAnalysisTab)
                        {
                            tab = analysisTab;
                            break;
                        }
                    }
                }
                else if (MedicalRecordsContextType.Coding == contextType)
                {
                    foreach (UITabXDocumentType udt in UITabXDocType)
                    {
                        UITab codingTab = userTabs.Find(udt.TabID);
                        if (codingTab.IsCodingTab)
                        {
                            tab = codingTab;
                            break;
                        }
                    }
                }

                // Fallback for every context: when no analysis or coding tab qualified, or the
                // context is another type, the first regular tab is taken. For example, a Coding
                // context with mappings to regular tab A and coding tab B picks B, while an
                // Analysis context with the same mappings falls through to A.
                if (tab == null)
                {
                    foreach (UITabXDocumentType udt in UITabXDocType)
                    {
                        UITab genericTab = userTabs.Find(udt.TabID);
                        if (genericTab.IsRegularTab)
                        {
                            tab = genericTab;
                            break;
                        }
                    }
                }

                // Mappings exist but none point to an analysis, coding or regular tab the user
                // has, which is treated as a configuration error.
                if (tab == null)
                {
                    throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_MEDICAL_RECORDS_CHART_TAB_CONFIGURATION"));
                }

                return tab;
            }

            // No mapping for this document type: the first "other" tab of the user is used. If the
            // user has none, the method returns null.
            foreach (UITab userTab in userTabs)
            {
                if (userTab.IsOtherTab)
                {
                    tab = userTab;
                    break;
                }
            }

            return tab;
        }

        public ChartXItemDataList GetChartItems()
        {
            checkAccess();
            var dataAccess = new ChartXItemDataDataAccess(Session);
            return dataAccess.GetChartXItemDataForChart(ID);
        }

        public MedicalRecordsDocumentList GetLooseSheets(long userID)
        {
            checkAccess();
            DocumentDataAccess dataAccess = new DocumentDataAccess(Session);
            // Loose sheets are narrowed to those the given user may see, judged against the
            // chart's UI preference ID.
            return dataAccess.GetChartLooseSheets(ID).GetAuthorizedDocuments(Session, userID, UIPreferenceID);
        }

        /// <summary>
        /// The item is found by document ID alone; this chart's ID plays no part and no checkAccess
        /// runs. An unknown document leaves everything unchanged, and otherwise the status is
        /// overwritten and saved at once.
        /// </summary>
        public void DoChartItemViewed(long obDocID)
        {
            ChartXItemData data = ChartXItemData.GetChartXItemDataForDocument(Session, obDocID);
            if (data != null)
            {
                data.AnalysisStatus = ChartXItemDataAnalysisStatus.ViewedByPhysician;
                data.Save();
            }
        }
        #endregion

        public bool IsProxy { get; set; }
    }
}
