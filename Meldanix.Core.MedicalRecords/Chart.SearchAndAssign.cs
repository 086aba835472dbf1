/*
 * Finds medical-record charts for coding, analysis, preanalysis and reanalysis work, and assigns a
 * chart to the current user when a search leaves exactly one eligible candidate. Account-number
 * searches load charts through ChartDataAccess and filter them by workflow-queue access and by
 * confidentiality. When exactly one chart remains, nothing was hidden and the user does not
 * already own it, the chart is assigned. The auto-assign paths run inside static locks: they
 * search unassigned charts, assign the first hit and return at most one chart. The file also has a
 * document check for a unique chart or patient, two descending chart comparers, and GetChart and
 * GetChartsForAnalysis overloads that check a privilege before delegating to a
 * MedicalRecordsContext.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;



using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;

using Meldanix.Data.Legacy;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.DocumentComposition.Core;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Workflow;

using Chart = Meldanix.Core.MedicalRecords.Chart;

using Meldanix.Core.Scheduler;
using Meldanix.Localization;
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
    public partial class Chart : CoreDataObjectContainerSessionBased<chart>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, ISearchResult, MedicalIdentifiers.Interfaces.IMedicalKeyset, MedicalIdentifiers.Interfaces.IMedicalIdentifier, MedicalIdentifiers.IChart, MedicalIdentifiers.IUniqueID
    {
        /// <summary>
        /// Returns the coding charts that match the account number and that the user may code; as a
        /// side effect it may assign one of them. After the early return for several distinct IDs,
        /// assignment still needs exactly one chart. So a list holding the same chart twice (two
        /// entries with ID 7) passes the first test but fails Count == 1, and nothing is assigned.
        /// </summary>
        internal static ChartList SearchAndAssignCodingChart(Session session, string accountNumber)
        {
            var cda = new ChartDataAccess(session);
            var charts = cda.GetChartsForCodingAnalysis(MedicalRecordsPrivilegeType.Coding, session.User.ID, accountNumber, null);
            charts.RemoveDefaultCodingChart(session);
            var codeableCharts = new ChartList();
            // Keeps only charts that pass hasCodingWorkflowAccess. Outside a workflow coding
            // system that check is always true, so every chart is kept.
            codeableCharts.AddRange(charts.Where(c => hasCodingWorkflowAccess(session, c)));
            // Confidentiality filtering runs after the workflow filter, and the assignment guard
            // below reads codeableCharts.ConfidentialItemsFiltered once this call has run.
            MRMConfidentialityHelper.FilterCharts(session, codeableCharts);

            // Several distinct charts are returned as they are, for the user to choose. The
            // single-chart branch passes CodingWorkflowQueueID in a workflow coding system and
            // QueueID otherwise, matching the field that hasCodingWorkflowAccess checked.
            if (codeableCharts.Count > 1 && !allChartsHaveSameID(codeableCharts))
                return codeableCharts;
            else if (codeableCharts.ConfidentialItemsFiltered == 0 && codeableCharts.Count == 1 &&
                     codeableCharts[0].CoderID != session.User.ID)
                AssignChartForCoding(session, codeableCharts[0].ID, WorkflowUtility.IsWorkflowCodingSystem(session) ? codeableCharts[0].CodingWorkflowQueueID : codeableCharts[0].QueueID);
            return codeableCharts;
        }

        /// <summary>
        /// chartAssigned becomes true only when one chart was found and AssignCharts ran without a
        /// permission denial. On success the same list is returned at the end, with QueueID already
        /// rewritten.
        /// </summary>
        internal static ChartList SearchAndAssignAnalysisChart(Session session, string accountNumber, out bool chartAssigned)
        {
            chartAssigned = false;
            ChartDataAccess cda = new ChartDataAccess(session);
            ChartList charts = cda.GetChartsForAnalysis(MedicalRecordsPrivilegeType.Analysis, session.User.ID, accountNumber, null);
            MRMConfidentialityHelper.FilterCharts(session, charts);
            // Starts empty, so outside a workflow analysis system, or when no charts were found,
            // every chart takes the else branch below.
            Dictionary<long, IQueue> workflowQueues = new Dictionary<long, IQueue>();
            if (WorkflowUtility.IsWorkflowAnalysisSystem(session) && charts.Count > 0)
                workflowQueues = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IMRMQueueProvider>()
                    .GetMRMQueues(session, MRMQueueType.Analysis, false).GetAnalysisQueuesByChartID(session, charts);

            // Each chart's QueueID is replaced either by the ID of the analysis queue found for it
            // or by -4. A chart given -4 fails the QueueID > 0 test in hasAnalysisAccess, and in
            // the workflow branch below.
            foreach (var chart in charts)
            {
                if (workflowQueues.ContainsKey(chart.ID))
                    chart.QueueID = workflowQueues[chart.ID].ID;
                else
                    chart.QueueID = -4;
            }
            // With one chart, assignment needs nothing hidden by confidentiality, analysis access,
            // and a different current analyst. A failed guard or a denied assignment returns the
            // list with chartAssigned still false.
            if (charts.Count == 1)
            {
                Chart chart = charts[0];
                if (charts.ConfidentialItemsFiltered == 0 && hasAnalysisAccess(session, chart) &&
                    chart.AnalystID != session.User.ID)
                {
                    bool permissionDenied = false;
                    AssignCharts(session, new long[] { chart.ID }, MedicalRecordsPrivilegeType.Analysis, out permissionDenied);
                    if (!permissionDenied)
                        chartAssigned = true;
                    else
                        return charts;
                }
                else
                    return charts;
            }
            else if (WorkflowUtility.IsWorkflowAnalysisSystem(session))
            {
                var accessibleCharts = new ChartList();
                accessibleCharts.AddRange(charts.Where(cht => cht.QueueID > 0));
                return accessibleCharts;
            }
            return charts;
        }

        /// <summary>
        /// Checks the Analysis privilege and looks up preanalysis charts by a padded account
        /// number. Invalid-option and no-permission exceptions propagate to the caller. Any other
        /// exception is logged and an empty list is returned, because charts is assigned only by
        /// the last statement in the try block.
        /// </summary>
        internal static ChartList GetChartsForPreanalysis(Session session, string accountNumber)
        {
            ChartList charts = new ChartList();
            try
            {
                Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.Analysis);
                // Pads the account number using the ChartIDNumber metadata for this data source
                // before querying.
                accountNumber = ChartMetaData.GetPaddedString(session.DataSourceName, accountNumber, ChartMetaDataType.ChartIDNumber);
                ChartDataAccess cda = new ChartDataAccess(session);
                charts = cda.GetChartsForPreanalysis(accountNumber);
            }
            catch (MedicalRecordsInvalidOptionException)
            {
                throw; //Handled elsewhere
            }
            catch (MedicalRecordsNoPermissionException)
            {
                throw; //Handled elsewhere
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return charts;
        }

        /// <summary>
        /// Collects the workflow queues that hold the chart's virtual eForm, when there is one,
        /// followed by those that hold the chart's work item. It returns the ID of the first
        /// analysis-type MRM queue in that order, so an eForm queue wins over a work-item queue. It
        /// returns -1 when no such queue exists.
        /// </summary>
        public static long GetWorkflowQueueIDForAnalysisChart(Session session, long chartID)
        {

            var chart = FromId(session, chartID);
            Document eForm = getVirtualEformForChart(session, chart);
            IQueueProvider wps = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>();
            CoreObjectList<IQueue> queues = new CoreObjectList<IQueue>();
            if (eForm != null)
                queues.AddRange(wps.GetQueuesForItem(session.DataSourceName, eForm));
            queues.AddRange(wps.GetQueuesForItem(session.DataSourceName, chart.CreateChartWorkItem()));

            // If there's an MRM Analysis Queue containing the document, we should show it
            foreach (var queue in queues)
            {
                var mrmq = queue as Meldanix.Workflow.MedicalRecords.IMRMQueue;
                if (mrmq != null && mrmq.MRMQueueType == MRMQueueType.Analysis)
                    return queue.ID;
            }

            return -1;
        }

        /// <summary>
        /// Works like the analysis search, but without the queue mapping or an access check. A
        /// single chart with nothing hidden is assigned unless the user is already its reanalyst.
        /// Every path returns the searched list unchanged, and chartAssigned is true only after an
        /// assignment that was not denied.
        /// </summary>
        public static ChartList SearchAndAssignReanalysisChart(Session session, string accountNumber, out bool chartAssigned)
        {
            chartAssigned = false;
            var cda = new ChartDataAccess(session);
            ChartList charts = cda.GetChartsForAnalysis(MedicalRecordsPrivilegeType.Reanalysis, session.User.ID, accountNumber, null);
            MRMConfidentialityHelper.FilterCharts(session, charts);
            if (charts.Count == 1)
            {
                Chart chart = charts[0];
                if (charts.ConfidentialItemsFiltered == 0)
                {
                    if (chart.ReanalystID != session.User.ID)
                    {
                        bool permissionDenied = false;
                        AssignCharts(session, new long[] { chart.ID }, MedicalRecordsPrivilegeType.Reanalysis, out permissionDenied);
                        if (!permissionDenied)
                            chartAssigned = true;
                        else
                            return charts;
                    }
                    else
                        return charts;
                }
            }
            return charts;
        }

        /// <summary>
        /// Compares every ID with the first one. The caller only reaches this with Count &gt; 1, so
        /// list[0] exists; an empty list would throw here.
        /// </summary>
        private static bool allChartsHaveSameID(ChartList list)
        {
            long chartID = list[0].ID;
            return list.All(c => c.ID == chartID);
        }

        /// <summary>
        /// Always true outside a workflow coding system. Otherwise the chart needs a positive
        /// CodingWorkflowQueueID and coding access for the user on that queue.
        /// </summary>
        private static bool hasCodingWorkflowAccess(Session session, Chart chart)
        {
            return !WorkflowUtility.IsWorkflowCodingSystem(session) ||
                (chart.CodingWorkflowQueueID > 0 && MedicalUserInfo.HasChartAccess(session,
                    MedicalRecordsPrivilegeType.Coding, chart.CodingWorkflowQueueID, chart.ID, session.User.ID));
        }

        /// <summary>
        /// Always true outside a workflow analysis system. Otherwise it needs a positive QueueID,
        /// which SearchAndAssignAnalysisChart sets just before calling this, and analysis access
        /// for the user on that queue.
        /// </summary>
        private static bool hasAnalysisAccess(Session session, Chart chart)
        {
            return !WorkflowUtility.IsWorkflowAnalysisSystem(session) ||
                (chart.QueueID > 0 && MedicalUserInfo.HasChartAccess(session,
                    MedicalRecordsPrivilegeType.Analysis, chart.QueueID, chart.ID, session.User.ID));
        }

        /// <summary>
        /// Builds one "chartID;middle;userID" entry for AssignChartsForCoding; for example chart
        /// 12, queue 5 and user 3 give "12;5;3" outside workflow coding. In workflow coding the
        /// middle part is Chart.SystemCodingLifeCycleID, and queueID is instead used to fetch the
        /// IQueue object. A queueID of 0 or less leaves that queue null.
        /// </summary>
        public static void AssignChartForCoding(Session session, long chartID, long queueID)
        {
            var vla = WorkflowUtility.IsWorkflowCodingSystem(session);
            var variable = string.Join(";", chartID, vla ? Chart.SystemCodingLifeCycleID.ToString() : queueID.ToString(), session.User.ID);
            IQueue queue = null;
            if (vla)
            {
                var queueProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>();
                queue = queueID <= 0 ? null : queueProvider.GetQueue(session.DataSourceName, queueID);
            }
            AssignChartsForCoding(session, new string[] { variable }, MedicalRecordsPrivilegeType.Coding, session.User.ID, queue);
        }

        // Re-analysis
        public static ChartList AssignNextChartForReanalysis(Session session)
        {
            return assignChartForReanalysis(session);
        }

        /// <summary>
        /// Search, filtering and assignment run under _autoAssignReanalysisLock, so two callers
        /// cannot interleave between finding an unassigned chart and assigning it. Trimming the
        /// result to one chart happens after the lock is released.
        /// </summary>
        private static ChartList assignChartForReanalysis(Session session)
        {
            var ul = new ChartList();
            lock (_autoAssignReanalysisLock)
            {
                var rcs = new ReanalysisChartSearch(session);
                MedicalSystemSettings mss = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
                // SearchUnassigned is given a single search field, built from the
                // AnalysisStatusDate chart metadata.
                SearchField sf = SearchField.CreateSearchField(ChartMetaData.GetChartMetaData(session.DataSourceName).Find((long)ChartMetaDataType.AnalysisStatusDate));
                ChartList unassignedCharts = rcs.SearchUnassigned(new SearchField[] { sf });
                // When confidentiality security is on and the search came back empty because every
                // one of its MaximumResults hits was hidden, it runs again with MaximumResults set
                // to 0. Example: MaximumResults 1, one hit, one hit filtered, Count 0, so the
                // search is retried.
                if (mss.EnableConfidentialityCodesSecurity && (unassignedCharts.Count == 0 &&
                    rcs.MaximumResults > 0 && rcs.MaximumResults == unassignedCharts.ConfidentialItemsFiltered))
                {
                    rcs.MaximumResults = 0;
                    unassignedCharts = rcs.SearchUnassigned(new SearchField[] { sf });
                }

                // Charts already assigned to this user for reanalysis are left out, so the user is
                // handed a chart they do not already hold.
                IEnumerable<long> assignedChartIDs = GetChartsForAnalysis(session, MedicalRecordsPrivilegeType.Reanalysis).Select(c => c.ID);
                ul.AddRange(unassignedCharts.Where(uc => !assignedChartIDs.Contains(uc.ID)));
                if (ul.Count > 0)
                {
                    bool permissionDenied = false;
                    // Only the first candidate is assigned. On success that entry is replaced by
                    // the chart reloaded under the Reanalysis privilege; on denial the search
                    // result stays in place.
                    AssignCharts(session, new long[] { ul[0].ID }, MedicalRecordsPrivilegeType.Reanalysis, out permissionDenied);
                    if (!permissionDenied)
                        ul[0] = GetChart(session, MedicalRecordsPrivilegeType.Reanalysis, ul[0].ID);
                }
            }
            // One chart is returned whether or not the assignment was denied.
            if (ul.Count > 1)
            {
                //Even if we're denied a permission. Still assign the first item to whoever is searching.
                ChartList trimmedList = new ChartList();
                trimmedList.Add(ul[0]);
                return trimmedList;
            }
            else return ul;
        }

        /// <summary>
        /// Builds one keyword for each type in keywordTypes that is mapped to chart metadata,
        /// taking the value from this chart. Unmapped types are skipped, and the output follows the
        /// input order.
        /// </summary>
        internal KeywordList GetKeywordsFromChartMetaData(KeywordTypeList keywordTypes)
        {
            KeywordList kl = new KeywordList();
            foreach (KeywordType kt in keywordTypes)
            {
                if (ChartMetaData.IsKwdTypeMappedToChtMeta(Session, kt.ID))
                {
                    Keyword kwd = ChartMetaData.GetKeywordFromChartMetaData(Session, kt, this);
                    kl.Add(kwd);
                }
            }
            return kl;
        }

        internal bool IsAdmittingAttendingOrPrimaryCarePhysician(long physicianID)
        {
            return physicianID == AdmittingPhysicianID || physicianID == AttendingPhysicianID || physicianID == PrimaryCarePhysicianID;
        }

        /// <summary>
        /// Does nothing without the Reanalysis privilege, or unless both deficiency-based
        /// reanalysis and reanalyst auto-assignment are enabled. It then makes the current user the
        /// reanalyst of each unassigned chart deficiency, and of each unassigned document
        /// deficiency that is not a physician query. Each deficiency is saved on its own, so a
        /// failure partway through keeps the saves already made.
        /// </summary>
        public void AutoAssignReanalystsForDeficiencies()
        {
            if (!Privilege.HasPrivilege(Session, MedicalRecordsPrivilegeType.Reanalysis))
            {
                return;
            }

            if (MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).UseDeficiencyBasedReanalysis)
            {
                if (MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).AutoAssignReanalyst)
                {
                    //Get all unassigned deficiencies in the chart and assign reanalyst
                    ChartDeficiencyList deficiencyList = ChartDeficiency.GetUnassignedDeficiencies(Session, ID);

                    foreach (ChartDeficiency deficiency in deficiencyList)
                    {
                        deficiency.ReanalystID = Session.User.ID;
                        deficiency.Save();
                    }

                    //Get all unassigned deficiencies in the chart and assign reanalyst unless it is a physician query
                    DocumentDeficiencyList allDocsDeficienciesList = DocumentDeficiency.GetUnassignedDeficiencies(Session, ID);

                    foreach (DocumentDeficiency deficiency in allDocsDeficienciesList)
                    {
                        if (!deficiency.Flags.IsFlagSet(DocumentDeficiencyFlags.PhysicianQuery))
                        {
                            deficiency.ReanalystID = Session.User.ID;
                            deficiency.Save();
                        }
                    }
                }
            }
        }

        // GetMatchingCharts()
        // Determines if the given document is Chart identifiable
        //  and gets a list of all matching charts.
        public static ChartList GetMatchingCharts(Session session, Document document)
        {
            return ChartIdentifier.FromDocument(session, document);
        }

        /// <summary>
        /// Returns an empty list when the document type is null or not in the ClinicalMetadata
        /// container; otherwise it matches charts by the given keywords.
        /// </summary>
        public static ChartList GetMatchingCharts(Session session, DocumentType documentType, KeywordList keywords)
        {
            ChartList matches = new ChartList();
            if (documentType == null)
            {
                return matches;
            }

            if (documentType.IsInMedicalContainer(session.DataSourceName, ClinicalContainerType.ClinicalMetadata))
            {
                return ChartIdentifier.FromKeywords(session, keywords);
            }
            else
            {
                return matches;
            }
        }

        /// <summary>
        /// Only documents whose type is in the PatientMetadata container can return true. The
        /// patient must resolve through the MPI keyword when one is present, otherwise through the
        /// MRN. Documents without clinical metadata pass at that point. Documents with clinical
        /// metadata pass when exactly one chart matches and it belongs to that patient, or when
        /// chart and patient mismatches are allowed.
        /// </summary>
        public static bool DoesUniqueChartOrPatientExist(Session session, Document document)
        {
            if (document.DocumentType.IsInMedicalContainer(session.DataSourceName, ClinicalContainerType.PatientMetadata))
            {
                MasterPatientIndex mpi = null;
                MedicalRecord mrn = null;

                // First check that the document has something to search on
                if (document.GetKeywordMetaDataValueCount(session, ChartMetaDataType.PatientMPI) >= 1L)
                {
                    // document specify a patient and there needs to be an ID
                    if (StringUtils.IsNullOrEmpty(document.GetKeywordMetaDataValueAsString(session, ChartMetaDataType.PatientMPI)) ||
                        (mpi = MasterPatientIndex.FromDocument(session, document)) == null)
                        return false;
                }
                else
                {
                    // document doesn't specify a patient, so should have a MRN
                    if (StringUtils.IsNullOrEmpty(document.GetKeywordMetaDataValueAsString(session, ChartMetaDataType.MedicalRecordNumber)) ||
                        (mrn = MedicalRecord.FromDocument(session, document)) == null)
                        return false;
                }

                if (!document.DocumentType.IsInMedicalContainer(session.DataSourceName, ClinicalContainerType.ClinicalMetadata))
                {
                    return true;
                }

                ChartMetaData chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName)[ChartMetaDataType.ChartIDNumber];

                // Rejects the document when chart ID metadata is missing, or when the document
                // carries more than one chart ID value. It also rejects more than one
                // assigning-authority value when the metadata uses assigning authorities.
                if (chartMetaData == null || document.GetKeywordMetaDataValueCount(session, ChartMetaDataType.ChartIDNumber) > 1 ||
                    (chartMetaData.UsesAssigningAuthority && document.GetKeywordMetaDataAssigningAuthorityValueCount(session, ChartMetaDataType.ChartIDNumber) > 1))
                {
                    return false;
                }

                ChartList charts = Chart.GetMatchingCharts(session, document);
                if (charts.Count == 1)
                {
                    if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AllowChartPatientMismatch
                        || ((mpi != null) && (charts[0].MPIID == mpi.ID))
                        || ((mrn != null) && (charts[0].MPIID == mrn.MasterPatientIndexID)))
                    {
                        return true;
                    }
                }

                // Reached when no single chart for the patient matched. A document that names a
                // chart ID, with an assigning authority where one is required, fails here; for
                // example chart ID "A1" matching no chart returns false.
                if (!String.IsNullOrWhiteSpace(document.GetKeywordMetaDataValueAsString(session, ChartMetaDataType.ChartIDNumber)))
                {
                    if (!chartMetaData.UsesAssigningAuthority ||
                        !String.IsNullOrWhiteSpace(document.GetKeywordMetaDataAssigningAuthorityValueAsString(session, ChartMetaDataType.ChartIDNumber)))
                    {
                        return false;
                    }
                }

                // Check for a valid base container
                Healthcare.DocumentTypeXContainer chartContainer = document.DocumentType.GetMedicalContainer(session.DataSourceName, ClinicalContainerType.ClinicalMetadata);
                // Without a chart ID, the document can still pass when its container marks the
                // chart optional, or when its clinical metadata does.
                if (chartContainer != null && chartContainer.IsOptionalForChart)
                {
                    return true;
                }

                ClinicalMetadata activationVariables = ClinicalMetadata.FromDocumentID(session, document.ID);
                if (activationVariables != null && activationVariables.IsChartOptional)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The final negation reverses every outcome. Charts not yet discharged sort first: those
        /// not admitted, then admitted ones by AdmitDate, newest first. Discharged charts follow,
        /// newest DischargeDate first. Example: this chart discharged and the other not gives
        /// compare -1, returned as 1, so this chart sorts after the other.
        /// </summary>
        internal int CompareByDischargeDateAndAdmitDateDescending(Chart other)
        {
            int compare = 0;
            if (IsDischarged && other.IsDischarged)
            {
                compare = DischargeDate.CompareTo(other.DischargeDate);
            }
            else if (!IsDischarged && !other.IsDischarged)
            {
                if (!IsAdmitted && other.IsAdmitted)
                {
                    compare = 1;
                }
                else if (IsAdmitted && !other.IsAdmitted)
                {
                    compare = -1;
                }
                else
                {
                    compare = AdmitDate.CompareTo(other.AdmitDate);
                }
            }
            else if (IsDischarged && !other.IsDischarged)
            {
                compare = -1;
            }
            else if (!IsDischarged && other.IsDischarged)
            {
                compare = 1;
            }
            return compare * -1;
        }

        /// <summary>
        /// The result is also negated. Charts that are not admitted sort before admitted ones.
        /// Admitted charts go newest AdmitDate first, with ties broken by ChartIDNumber in
        /// descending order. Two charts that are both not admitted are ordered by ChartIDNumber in
        /// descending order.
        /// </summary>
        internal int CompareByAdmitDateDescending(Chart other)
        {
            int compare = 0;
            if (IsAdmitted && other.IsAdmitted)
            {
                compare = AdmitDate.CompareTo(other.AdmitDate);
                if (compare == 0)
                {
                    compare = ChartIDNumber.CompareTo(other.ChartIDNumber);
                }
            }
            else if (IsAdmitted && !other.IsAdmitted)
            {
                compare = -1;
            }
            else if (!IsAdmitted && other.IsAdmitted)
            {
                compare = 1;
            }
            else
            {
                compare = ChartIDNumber.CompareTo(other.ChartIDNumber);
            }
            return compare * -1;
        }

        public static Chart GetChart(Session session, long chartID)
        {
            // If no privileges are provided default to checking completion privileges
            return GetChart(session, chartID, MedicalRecordsPrivilegeType.Complete);
        }

        public static Chart GetChart(Session session, long chartID, MedicalRecordsPrivilegeType privilege)
        {
            return GetChart(session, chartID, privilege, null);
        }

        /// <summary>
        /// Checks the privilege, then fetches the context for it. For Completion with a long
        /// parameter, the context is cast to CompletionContext and the long becomes
        /// ImpersonateUserID. For Analysis with any bool parameter, an AnalystReviewNotesContext is
        /// used and the bool's value is never read. Every other case passes parameters straight to
        /// the context.
        /// </summary>
        public static Chart GetChart(Session session, long chartID, MedicalRecordsPrivilegeType privilege, object parameters)
        {
            Privilege.CheckPrivilege(session, privilege);
            MedicalRecordsContext context = MedicalRecordsContext.GetMedRecContext(session, privilege);

            if (MedicalRecordsPrivilegeType.Completion == privilege && null != parameters && parameters is long)
            {
                ((CompletionContext)context).ImpersonateUserID = (long)parameters;
            }
            else if (MedicalRecordsPrivilegeType.Analysis == privilege && null != parameters && parameters is bool)
            {
                context = new AnalystReviewNotesContext(session);
                return context.GetChart(chartID);
            }

            return context.GetChart(chartID, parameters);
        }

        /// <summary>
        /// Looks the chart up by name and assigning authority, through the context for the checked
        /// privilege.
        /// </summary>
        public static Chart GetChart(Session session, string chartName, string assigningAuthority, MedicalRecordsPrivilegeType privilege)
        {
            Privilege.CheckPrivilege(session, privilege);
            return MedicalRecordsContext.GetMedRecContext(session, privilege).GetChart(chartName, assigningAuthority);
        }

        //Gets all active charts for given MRN
        public static ChartList GetChartsForMR(Session session, string medicalRecordNumber, MedicalRecordsPrivilegeType privilege)
        {
            Privilege.CheckPrivilege(session, privilege);
            return MedicalRecordsContext.GetMedRecContext(session, privilege).GetChartsForMR(medicalRecordNumber);
        }

        /// <summary>
        /// Loads the user's initial-queue ChartCodeFlow list and calls the full overload with no
        /// workflow queue.
        /// </summary>
        private static ChartList GetChartsForAnalysis(Session session, MedicalRecordsPrivilegeType privilege, WorkOrder order, long workRuleID,
            SuspensionFilter filterSuspended, AssignedFilter assigned, DeficiencyStatus dfcyStatus, int maxRecords, CodingChartOwnerStatus filterOwnerStatus)
        {
            ChartCodeFlowList ccfList = ChartCodeFlow.GetInitialQueueChartsForUser(session);
            return GetChartsForAnalysis(session, privilege, order, workRuleID, filterSuspended, assigned, dfcyStatus,
                maxRecords, filterOwnerStatus, ccfList, (IQueue)null);
        }

        // Not passing in a workflow queue ID means it will return items for all queues that the user has access to.
        internal static ChartList GetChartsForAnalysis(Session session, MedicalRecordsPrivilegeType privilege)
        {
            // These defaults are no sort, work rule 0, no suspension filter, charts assigned to
            // the user, all deficiency statuses, maxRecords 0 and no owner filter.
            // assignChartForReanalysis uses this overload to find the charts the user already
            // holds.
            return GetChartsForAnalysis(session, privilege, WorkOrder.NoSort, 0, SuspensionFilter.NoFilter, AssignedFilter.AssignedToUser,
                DeficiencyStatus.All, 0, CodingChartOwnerStatus.NoFilter);
        }

        /// <summary>
        /// Needs a real queue: a workflowQueueID of 0 or less, or one the MRM queue provider cannot
        /// find, throws InvalidOperationException before any search runs.
        /// </summary>
        internal static ChartList GetChartsForAnalysis(Session session, MedicalRecordsPrivilegeType privilege, long workflowQueueID)
        {
            ChartCodeFlowList ccfList = ChartCodeFlow.GetInitialQueueChartsForUser(session);
            IMRMQueueProvider queueProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IMRMQueueProvider>();
            IQueue queue = workflowQueueID <= 0 ? null : queueProvider.GetQueue(session.DataSourceName, workflowQueueID);
            if (queue == null)
                throw new InvalidOperationException(string.Format("MRM Queue {0} not found", workflowQueueID));
            return GetChartsForAnalysis(session, privilege, WorkOrder.NoSort, 0, SuspensionFilter.NoFilter, AssignedFilter.AssignedToUser,
                DeficiencyStatus.All, 0, CodingChartOwnerStatus.NoFilter, ccfList, queue);
        }

        // AutoAssignChartForCoding()
        // Search for available Coders/Analyts/Reanalyts and assign them if it is found otherwise return the
        // ChartList to the caller
        public static void AutoAssignChartForCoding(Session session, IQueue workflowQueue)
        {
            // The public overload passes no coding queue and discards the returned list.
            AutoAssignChartForCoding(session, workflowQueue, null);
        }

        /// <summary>
        /// Checks the Coding privilege, then searches and assigns under _autoAssignCodingLock. A
        /// workflow or coding queue ID overwrites the search properties only when that queue object
        /// is supplied. The first unassigned chart found is assigned, and at most one chart is
        /// returned.
        /// </summary>
        internal static ChartList AutoAssignChartForCoding(Session session, IQueue workflowQueue, CodingQueue codingQueue)
        {
            Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.Coding);
            ChartList charts = null;
            lock (_autoAssignCodingLock)
            {
                ChartSearchProperties props = new ChartSearchProperties(session);
                LegacyCodingChartSearch ccs = new LegacyCodingChartSearch(session);
                // Pass in the workflowQueueID and the coding queue id if the search properties
                // do not already have values for these properties. i.e. do not override the
                // search properties for this auto-assign search
                if (workflowQueue != null)
                {
                    props.WorkflowQueueID = workflowQueue.ID;
                }
                if (codingQueue != null)
                {
                    props.CodingQueueID = codingQueue.ID;
                }

                MedicalSystemSettings mss = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
       
                // With confidentiality security off, the search is limited to one result. With it
                // on, the limit from ChartSearchProperties is kept so the check below can tell
                // when every returned hit was hidden, and then retry with the limit set to 0.
                if (!mss.EnableConfidentialityCodesSecurity)
                    props.MaximumSearchResults = 1;

                charts = ccs.GetUnassignedCharts(props);
                if (mss.EnableConfidentialityCodesSecurity && charts.Count == 0 && props.MaximumSearchResults > 0 &&
                    props.MaximumSearchResults == charts.ConfidentialItemsFiltered)
                {
                    props.MaximumSearchResults = 0;
                    charts = ccs.GetUnassignedCharts(props);
                }

                if (charts.Count > 0)
                {
                    // The auto-assign entry has only two parts, "ID;QueueID", unlike the
                    // three-part entry that AssignChartForCoding builds. The user ID is passed as
                    // a separate argument on both paths.
                    string[] chartLifeCycle = new string[] { (charts[0].ID.ToString() + ";" + charts[0].QueueID.ToString()) };
                    AssignChartsForCoding(session, chartLifeCycle, MedicalRecordsPrivilegeType.Coding, session.User.ID, workflowQueue);
                }
            }

            // charts is always set inside the lock, and the null check covers any list the search
            // returns. A list of several charts is cut to its first chart, the one that was
            // assigned.
            if (charts != null && charts.Count > 1)
            {
                //Even if we're denied a permission. Still assign the first item to whoever is searching.
                ChartList trimmedList = new ChartList();
                trimmedList.Add(charts[0]);
                return trimmedList;
            }
            else
                return charts;
        }
    }

}
