using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Core.License;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Workflow.Core.WorkItemQuery.Results;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Extension methods that map Workflow queues onto charts and users for medical records.
    /// </summary>
    public static class WorkflowExtensions
    {
        /// <summary>
        /// Adapter the IQueueProvider.GetQueuesForDocuments collection for retrieving the collection of SYS Workflow Analysis Queues
        /// associated with each Chart in a Chart collection.
        /// </summary>
        /// <param name="analysisQueues">The collection of Binary Analysis or Discharge Analysis queues within which to search.</param>
        /// <param name="session">The OBSession from which the information will be queried.</param>
        /// <param name="charts">The collection of Charts for which to get analysis queues.</param>
        /// <returns>A map of Chart.ID keys associated with their currently assigned Analysis queues.</returns>
        public static Dictionary<long, IQueue> GetAnalysisQueuesByChartID(
            this ICoreObjectList<IQueue> analysisQueues,
            Session session,
            ChartList charts)
        {
            // Keyword and document query security are overridden for the whole lookup, so queue
            // placement is found even for e-forms the session user could not normally see.
            using (session.Security.OverrideKeywordSecurityChecks())
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Dictionary<long, IQueue> analysisQueuesByChartID = new Dictionary<long, IQueue>();

                IQueueProvider queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();

                DocumentQuery virtualeFormQuery = new DocumentQuery(session);

                HashSet<long> eformIDs = new HashSet<long>();

                foreach (Chart chart in charts)
                {
                    // The HashSet keeps each e-form ID to a single range entry when several charts
                    // share the same virtual e-form.
                    if (eformIDs.Add(chart.VirtualEFormDocumentID))
                    {
                        virtualeFormQuery.AddIDRange(chart.VirtualEFormDocumentID, chart.VirtualEFormDocumentID);
                    }
                }

                Dictionary<long, Document> eformsByID = null;
                using (DocumentResults results = virtualeFormQuery.Execute())
                {
                    // ToDictionary throws if the query returns the same document ID twice.
                    eformsByID = results.ToDictionary<Document, long>(doc => doc.ID);
                }

                ChartMetaDataList chartMetaData = ChartMetaData.GetChartMetaData(session.DataSourceName);
                
                // get and find current SYS Workflow Analysis queues
                foreach (Chart chart in charts)
                {
                    // get queues for chart
                    ICoreObjectList<IQueue> chartQueues = queueProvider.GetQueuesForItem(session.DataSourceName, chart.CreateChartWorkItem());

                    // search chart queues for Analysis queue
                    IQueue queue = GetAnalysisQueueFromQueues(analysisQueues, chartQueues);

                    if (queue != null)
                    {
                        // A queue found for the chart itself wins over any queue the chart's
                        // e-form is in.
                        analysisQueuesByChartID[chart.ID] = queue;
                    }
                    // not assigned a chart queue, look for eform queue
                    else
                    {
                        Document eform = null;
                        if (eformsByID.TryGetValue(chart.VirtualEFormDocumentID, out eform) == false)
                        {
                            // A chart with no analysis queue must have its virtual e-form in the
                            // query results; if it does not, the whole call fails rather than
                            // skipping that chart.
                            throw new MedicalRecordsException(chartMetaData[ChartMetaDataType.VirtualEFormDocument].DisplayName + " " + chart.ChartIDNumber + " : E-form does not exist.");
                        }

                        try
                        {
                            // eform workitem is not directly taken from the work item object read from eformIDs because it may lack the Logical Document.
                            ICoreObjectList<IQueue> eformQueue = queueProvider.GetQueuesForItem(session.DataSourceName, eform);

                            queue = GetAnalysisQueueFromQueues(analysisQueues, eformQueue);
                            if (queue != null)
                            {
                                analysisQueuesByChartID[chart.ID] = queue;
                            }
                        }
                        catch (ApplicationException ex)
                        {
                            // The chart number is added to the error so that a failing chart can
                            // be identified in a batch.
                            throw new MedicalRecordsException(chartMetaData[ChartMetaDataType.VirtualEFormDocument].DisplayName + " " + chart.ChartIDNumber + " : " + ex.Message);
                        }
                    }
                }
                // Charts found in neither the chart queues nor the e-form queues are left out, so
                // callers should use TryGetValue on the result.
                return analysisQueuesByChartID;
            }
        }

        /// <summary>
        /// Locates an analysis queue within a collection of queues.
        /// </summary>
        /// <param name="analysisQueues">The collection of Analysis queues within which to search.</param>
        /// <param name="documentQueues">The collection of queues to be searched.  This should contain all the Chart or E-form queues for a given Chart.</param>
        /// <returns>An ISC queue object being the Analysis work queue.</returns>
        private static IQueue GetAnalysisQueueFromQueues(
            this ICoreObjectList<IQueue> analysisQueues,
            ICoreObjectList<IQueue> documentQueues)
        {
            IQueue queue = null;
            foreach (IQueue analysisQueue in analysisQueues)
            {
                // The order of analysisQueues decides which queue wins when a chart is in more
                // than one of them.
                if (documentQueues.Find(analysisQueue.ID) != null)
                {
                    queue = analysisQueue;
                    break;
                }
            }
            return queue;
        }

        /// <summary>
        /// Adapts the default IQueue.GetUsers to obtain a list of MRMS users that are assigned to a given queue.
        /// </summary>
        /// <param name="queue">A queue for which to get a collection of users.</param>
        /// <param name="session">The OBSession from which the information will be queried.</param>
        /// <param name="users">The users to check against the queue's user groups.</param>
        /// <returns>A collection of the given users that belong to a user group assigned to the queue.</returns>
        public static UserInfoList GetMRMSUsersForQueue(
            this IQueue queue,
            Session session,
            UserInfoList users)
        {
            UserInfoList mrmsUsers = new UserInfoList();
            ICoreObjectList<IUserGroup> authorizedGroups = queue.GetUserGroups(session);

            foreach (UserInfo user in users)
            {
                bool authorized = false;
                // A user qualifies through any one of their groups, and each user is added at most
                // once.
                foreach( UserGroupInfo usergroup in user.GetUserGroupInfos(session))
                {
                    if (authorizedGroups.Find(usergroup.ID) != null)
                    {
                        authorized = true;
                        break;
                    }
                }

                // only add authorized users
                if (authorized)
                {
                    mrmsUsers.Add(user);
                }
            }

            // The result keeps the order of the input users, and is empty when users is empty or
            // the queue has no groups.
            return mrmsUsers;
        }
    }
}
