using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Data.Legacy;
using Meldanix.Core.License;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Core;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The main access class for the specialized MRM extensions of the ISC Workflow objects.
    /// </summary>
    public class WorkflowUtility
    {
        private Session _session;

        /// <summary>
        /// Constructor.  Creates a new instance of a WorkflowUtility.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> for database interaction.</param>
        public WorkflowUtility(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns a boolean indicating a valid license for ISC Workflow.
        /// </summary>
        private bool HasWorkflowLicense
        {
            get
            {
                return LicenseManager.GetLicenseManager(this.Session.DataSourceName)
                    .IsProductLicensePresent(Meldanix.ServerProductCode.Workflow);
            }
        }

        /// <summary>
        /// Returns the list of workflow queues from ISC that are configured for MRM.
        /// </summary>
        public ICoreObjectList<IQueue> Queues
        {
            get
            {
                // Each read goes back to the provider, so callers that use the list more than once
                // should keep their own copy.
                return ServiceProvider.GetRequiredService<IMRMQueueProvider>().GetMRMQueues(Session);
            }
        }

        /// <summary>
        /// Data access session.
        /// </summary>
        protected Session Session
        {
            get
            {
                return _session;
            }
        }

        /// <summary>
        /// Checks to ensure that the an ISC license has been applied.
        /// </summary>
        /// <exception cref="InvalidOperationException">If the license has not been applied we throw.</exception>
        public void CheckWorkflowLicense()
        {
            if (!HasWorkflowLicense)
            {
                throw new InvalidOperationException("An OnBase Workflow license is required to perform this action.");
            }
        }

        /// <summary>
        /// Gets a Queue given its associated ID.
        /// </summary>
        /// <param name="queueID">Queue ID to retrieve.</param>
        /// <returns>The IQueue object associated with the Queue ID.</returns>
        public IQueue GetQueue(long queueID)
        {
            return Queues.Find(queueID);
        }


        /// <summary>
        /// Gets the Medical Record Management queues of the specified queue type.
        /// </summary>
        /// <param name="session">The active data access session.</param>
        /// <param name="mrmQueueType">The Medical Record Management queue type to get.</param>
        /// <returns>The Medical Record Management queues of the specified queue type.</returns>
        public static IEnumerable<IQueue> GetMRMQueues(Session session, MRMQueueType mrmQueueType)
        {
            // Without the DisplayWorkflowUser privilege this returns an empty sequence instead of
            // throwing.
            if (Privilege.CheckPrivilege(session, session.User.ID, MedicalRecordsPrivilegeType.DisplayWorkflowUser))
            {
                return ServiceProvider.GetRequiredService<IMRMQueueProvider>().GetMRMQueues(session, mrmQueueType);
            }
            else
            {
                return Enumerable.Empty<IQueue>();
            }
        }

        /// <summary>
        /// Returns a bool describing whether or not this is possibly a Workflow based coding system.
        /// </summary>
        /// <remarks>This method is not thread safe.</remarks>
        /// <returns>Returns a bool describing whether or not this is possibly a Workflow based system.</returns>
        public static bool IsWorkflowCodingSystem(Session session)
        {
            bool workflowLicensed = LicenseManager.GetLicenseManager(session.DataSourceName)
                .IsProductLicensePresent(Meldanix.ServerProductCode.Workflow);
            IMRMQueueProvider provider = ServiceProvider.GetRequiredService<IMRMQueueProvider>();
            // The extra false argument is passed unchanged to the provider; a coding system needs
            // both the Workflow license and at least one coding queue.
            return workflowLicensed && (provider.GetMRMQueues(session, MRMQueueType.Coding, false).Count > 0);
        }

        /// <summary>
        /// True only when Workflow is licensed and at least one analysis queue exists.
        /// </summary>
        public static bool IsWorkflowAnalysisSystem( Session session )
        {
            bool workflowLicensed = LicenseManager.GetLicenseManager( session.DataSourceName )
                .IsProductLicensePresent( Meldanix.ServerProductCode.Workflow );
            IMRMQueueProvider provider = ServiceProvider.GetRequiredService<IMRMQueueProvider>();
            return workflowLicensed && (provider.GetMRMQueues( session, MRMQueueType.Analysis, false ).Count > 0);
        }

        /// <summary>
        /// Returns a bool describing whether or not an ISC Workflow license is applied.
        /// </summary>
        /// <returns>A bool describing whether or not an ISC Workflow license is applied.</returns>
        public static bool IsWorkflowLicensed(Session session)
        {
            return LicenseManager.GetLicenseManager(session.DataSourceName)
                .IsProductLicensePresent(Meldanix.ServerProductCode.Workflow);
        }

        /// <summary>
        /// Complex convenience method for retrieving a ChartList given a list of charts and medical record management queue identifier.
        /// </summary>
        /// <param name="session">An access session to perform database functions.</param>
        /// <param name="unbalancedList">A set of chart objects.</param>
        /// <param name="workflowQueueID">The id of an existing MRM workflow queue.</param>
        /// <returns>A ChartList containing only the charts that have been prepared for loadbalancing for ISC Workflow.</returns>
        internal static ChartList ApplyLoadBalanceRules(
            Session session, 
            ChartResults unbalancedList, 
            long workflowQueueID)
        {
            ChartList rebalanced = new ChartList();
            // The whole queue's chart IDs are loaded once, and the input charts are then kept only
            // if they are in that queue, in their input order.
            List<long> chartIDs = GetChartIDs(session, workflowQueueID);
            foreach (Chart chart in unbalancedList)
            {
                // List.Contains is a linear scan, so the cost grows with the input size times the
                // queue size.
                if (chartIDs.Contains(chart.ID))
                {
                    rebalanced.Add(chart);
                }
            }
            return rebalanced;
        }

        /// <summary>
        /// Complex convenience method for retrieving a ChartList given a list of charts and medical record management queue identifier.
        /// </summary>
        /// <param name="session">An access session to perform database functions.</param>
        /// <param name="unbalancedList">A set of chart objects.</param>
        /// <param name="workflowQueueID">The id of an existing MRM workflow queue.</param>
        /// <param name="maxCount">set to 0 if not enforcing a limit. </param>
        /// <param name="maxCountExceeded">Set to true when more charts were available than maxCount allows.</param>
        /// <returns>A ChartList containing only the charts that have been prepared for loadbalancing for ISC Workflow.</returns>
        internal static ChartList ApplyLoadBalanceRules(
            Session session, 
            ChartResults unbalancedList, 
            long workflowQueueID, 
            long maxCount, 
            out bool maxCountExceeded)
        {
            ChartList rebalanced = new ChartList();
            List<long> chartIDs = GetChartIDs(session, workflowQueueID);
            maxCountExceeded = false;
            foreach (Chart chart in unbalancedList)
            {
                // maxCount 0 means no limit. Only charts that pass the queue filter count toward
                // the limit, so maxCountExceeded is set once the limit is full and one more input
                // chart remains, even if that chart would not have matched.
                if (rebalanced.Count < maxCount || maxCount == 0)
                {
                    if (chartIDs.Contains(chart.ID))
                    {
                        rebalanced.Add(chart);
                    }
                }
                else
                {
                    maxCountExceeded = true;
                    break;
                }
            }
            return rebalanced;
        }

        /// <summary>
        /// Convenience method for retrieving the chart IDs of all work items in a Medical Record Management queue.
        /// </summary>
        /// <remarks>This method is internal to avoid direct exposure to unregulated queries of the magnitudes this method is
        /// capable of performing.  This is due to the multitude of work items in a system immediately liable to exceed any
        /// set of normally managable documents.</remarks>
        /// <param name="session">An access session to perform database functions.</param>
        /// <param name="workflowQueueID">The id of an existing MRM workflow queue.</param>
        /// <returns>A set of chart ids available within the filtered queue.</returns>
        internal static List<long> GetChartIDs(Session session, long workflowQueueID)
        {
            List<long> chartIDs = new List<long>();

            IQueue queue = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(session.DataSourceName, workflowQueueID);
            IMRMQueue mrmqueue = queue as IMRMQueue;
            if (mrmqueue == null)
            {
                throw new InvalidOperationException(String.Format("MRM Queue {0} not found", workflowQueueID));
            }
            if (queue.WorkItemType == WorkItemType.Chart)
            {
                // The cast with "as" gives null for an item that is not an IChartWorkItem, and
                // reading ID on it then throws.
                chartIDs.AddRange(mrmqueue.GetWorkItems(session).Select(c => (c as Meldanix.Core.MedicalRecords.WorkflowWrapper.IChartWorkItem).ID).ToList());
            }
            else if (queue.WorkItemType == WorkItemType.Document && queue is ILegacyQueue)
            {
                using (IWorkItemResultsImpl results = (IWorkItemResultsImpl)(mrmqueue as ILegacyQueue)
                    .GetDocuments(session,
                    GetWorkflowQueueDocumentQuery(session)))
                {
                    // E-forms without a usable chart keyword add -1, so the list may hold -1
                    // entries.
                    chartIDs.AddRange(results.Convert(eform => GetChartIDFromVirtualEFormDisplayColumn(eform)).ToList());
                }
            }
            else
            {
                throw new InvalidOperationException(String.Format("Invalid Queue {0}", workflowQueueID));
            }
            return chartIDs;
        }

        /// <summary>
        /// Returns SQL selecting the chart numbers in a queue, for use as a subselect; for a work
        /// item type that is neither Document nor Chart it returns an empty string.
        /// </summary>
        internal static string GetWorkflowChartsSubSelect(Session session, IQueue workflowQueue)
        {
            IMRMQueue mrmqueue = workflowQueue as IMRMQueue;
            if (mrmqueue == null)
            {
                throw new InvalidOperationException(String.Format("MRM Queue {0} not found", workflowQueue.ID));
            }
            if (workflowQueue.WorkItemType == WorkItemType.Document)
            {
                if (workflowQueue is ILegacyQueue)
                {
                    DocumentQuery docs = (DocumentQuery)(workflowQueue as ILegacyQueue)
                        .GetDocumentQuery(session, GetWorkflowQueueDocumentQuery(session));
                    // Security keywords are skipped so that the subselect covers every e-form in
                    // the queue, whatever the caller's keyword rights.
                    docs.IgnoreSecurityKeywords = true;
                    return docs.GetSubSelectQuerySQL();
                }
                else
                {
                    throw new InvalidOperationException(String.Format("Invalid Queue, ID: {0}", workflowQueue.ID));
                }
            }
            else if (workflowQueue.WorkItemType == WorkItemType.Chart)
            {
                // Both values put into the SQL are numbers (the queue ID and the work item type),
                // so the text is built by formatting.
                return string.Format("SELECT cht.chtnum FROM dranerel.chart cht " + 
                    "INNER JOIN dranerel.workitemlc wrklc ON (wrklc.contentnum = cht.chtnum) " + 
                    "WHERE wrklc.statenum = {0} AND wrklc.wfcontenttype = {1}", 
                    workflowQueue.ID, (long)WorkItemType.Chart);
            }
            return string.Empty;
        }

        /// <summary>
        /// Retreives a chartID from the display columns of a virtual eform.
        /// </summary>
        /// <param name="eform">The eform to extract a eform from.</param>
        /// <returns>The retrieved chartID or -1 if no keyword is found.</returns>
        private static long GetChartIDFromVirtualEFormDisplayColumn(IWorkItem eform)
        {
            long chartID = -1;

            // ElementAt throws when there are no display items; the null check only covers a
            // present but null first item.
            if (eform.DisplayItems.ElementAt(0) != null)
            {
                if (eform.DisplayItems.ElementAt(0).KeywordType.DataType != KeywordDataType.LargeNumeric
                    || String.IsNullOrEmpty(eform.DisplayItems.ElementAt(0).Value))
                {
                    ErrorViewerWriter.Write(-1, String.Format("Virtual eform [{0}] contains invalid keyword data for a SYS Workflow Chart document type.", eform.ID));
                }
                else
                {
                    // Convert.ToInt64 throws on text that is not an integer or does not fit in a
                    // long.
                    chartID = Convert.ToInt64(eform.DisplayItems.ElementAt(0).Value);
                }
            }

            return chartID;
        }

        /// <summary>
        /// Gets a DocumentQuery to retrieve the Document IDs of all eforms associated with this Queue.
        /// </summary>
        /// <param name="session">The session to be confined to.</param>
        /// <returns>The completed DocumentQuery.</returns>
        private static DocumentQuery GetWorkflowQueueDocumentQuery(Session session)
        {
            DocumentQuery query = new DocumentQuery(session);
            // The chart keyword is the only display column added, which is why the chart ID is
            // read from the first display item.
            query.AddDisplayKeywordType(MedicalRecordsKeywordType.ChartID);
            query.AddDocumentType(MedicalRecordsDocumentType.ChartElectronicChart);
            return query;
        }
        /// <summary>
        /// Helper method to get the first queue in the chart search collection.
        /// The method returns -1 if it could not find the first queue
        /// Not thread safe.
        /// </summary>
        public long GetDefaultWorkflowQueueID()
        {
            long defaultWorkflowQueueID = -1;
            try
            {
                // An empty queue list throws here; the error is logged and -1 is returned.
                defaultWorkflowQueueID = Queues[0].ID;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true);
            }
            return defaultWorkflowQueueID;
        }
    }
}
