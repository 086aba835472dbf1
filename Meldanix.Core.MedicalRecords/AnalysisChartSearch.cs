/*
 * Finds analysis charts for the session in two ways. Assigned searches gather charts for every
 * pairing of an authorized-facility slice with an analysis-queue slice and merge the batches into
 * one list. Unassigned searches either fill a chosen analysis queue by load-balancing two ranked
 * result sets (oldest discharge date, then oldest admit date) or run a plain unassigned query.
 * Both unassigned paths then remove confidential charts and set the reported total and truncation
 * flag from counts taken before that filtering.
 */
using System;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Workflow;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Common.Core;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.MedicalRecords
{
    internal class AnalysisChartSearch : UnitySearchBase<Chart, ChartList>
    {
        internal AnalysisChartSearch(Session session) : base(session) { }

        internal override ChartList SearchAssigned(IEnumerable<SearchField> fields, out long actualResultsCount)
        {
            ICoreObjectList<IQueue> queues = ServiceProvider.GetRequiredService<IMRMQueueProvider>().GetMRMQueues(Session, MRMQueueType.Analysis, false);
            MedicalFacilityList authorizedFacilities = MedicalFacility.GetAuthorizedFacilities(Session);

            ChartList results = new ChartList();

            // Each facility slice is paired with every queue slice, so 2 facility slices and 3
            // queue slices give 6 data access calls.
            foreach (IEnumerable<MedicalFacility> facilities in authorizedFacilities.Slice())
            {
                if (queues.HasItems())
                {
                    foreach (IEnumerable<IQueue> queuePartition in queues.Slice())
                    {
                        results.AddRange(getAssignedCharts(fields, queuePartition, facilities));
                    }
                }
                else
                {
                    // With no analysis queues the search still runs once per facility slice, using
                    // an empty queue set.
                    results.AddRange(getAssignedCharts(fields, Enumerable.Empty<IQueue>(), facilities));
                }
            }
            

            actualResultsCount = results.Count;

            return results;
        }

        private ChartList getAssignedCharts(IEnumerable<SearchField> fields, IEnumerable<IQueue> analysisQueues, IEnumerable<MedicalFacility> authorizedFacilities)
        {
            AnalysisChartSearchDataAccess da = new AnalysisChartSearchDataAccess(Session);
            // A first query runs with the flag false; on workflow analysis systems a second query
            // with true is appended, so the list can hold charts from both.
            ChartList results = da.GetAssignedCharts(fields, analysisQueues, authorizedFacilities, false);

            if (WorkflowUtility.IsWorkflowAnalysisSystem(Session))
            {
                results.AddRange(da.GetAssignedCharts(fields, analysisQueues, authorizedFacilities, true));
            }

            return results;
        }

        internal override ChartList SearchUnassigned(IEnumerable<SearchField> fields)
        {
            AnalysisChartSearchDataAccess da = new AnalysisChartSearchDataAccess(Session);
            da.MaxResultsAllowed = MaximumResults;

            ChartList results = null;
            // -1 marks a total that is not known because load balancing stopped at the cap.
            const int totalCountUnknown = -1;
            long totalCount = 0;
            int totalCharts;

            if (fields.HasFieldValue(ChartMetaDataType.AnalysisQueueID))
            {
                long? workflowQueueId = (fields.First(searchField => ChartMetaDataType.AnalysisQueueID == searchField.ChartMetaDataType) as OptionField).Value;

                IMRMQueueProvider queueProvider = ServiceProvider.GetRequiredService<IMRMQueueProvider>();

                // An ID of zero or less skips the queue lookup, leaving queue null and isPriority
                // false.
                IMRMQueue queue = workflowQueueId.Value <= 0 ? null : queueProvider.GetMRMQueue(Session.DataSourceName, workflowQueueId.Value);
                bool isPriority = queue is { WorkItemType: WorkItemType.PriorityAnalysis };
                bool searchLimitReached = false;

                using (ChartResults rankOneResults = da.GetOldestDischargeDateUnassignedChartResults(fields, isPriority))
                {
                    // Rank one is balanced against the full MaximumResults cap, and each returned
                    // chart is stamped with the chosen queue ID.
                    results = WorkflowUtility.ApplyLoadBalanceRules(Session, rankOneResults, workflowQueueId.Value, MaximumResults, out searchLimitReached);

                    if (results != null)
                    {
                        foreach (Chart chart in results)
                        {
                            chart.QueueID = workflowQueueId.Value;
                        }

                        if (searchLimitReached)
                        {
                            totalCount = totalCountUnknown;
                        }
                        else
                        {
                            totalCount = results.Count;
                        }
                    }
                }

                // Rank two runs only while there is room left, and is skipped once rank one has
                // hit the cap.
                if (!searchLimitReached)
                {
                    using (ChartResults rankTwoResults = da.GetOldestAdmitDateUnassignedChartResults(fields, isPriority))
                    {
                        // Rank two gets the remaining capacity: with a cap of 50 and 30 rank-one
                        // charts, it gets 20.
                        long maximumBalancedResults = MaximumResults - totalCount;
                        ChartList rankTwoCharts = WorkflowUtility.ApplyLoadBalanceRules(Session, rankTwoResults, workflowQueueId.Value, maximumBalancedResults, out searchLimitReached);

                        if (rankTwoCharts != null)
                        {
                            foreach (Chart chart in rankTwoCharts)
                            {
                                chart.QueueID = workflowQueueId.Value;
                            }

                            results.AddRange(rankTwoCharts);

                            if (searchLimitReached)
                            {
                                totalCount = totalCountUnknown;
                            }
                            else
                            {
                                // When the cap is not reached, the total is the sum of both ranks,
                                // e.g. 30 + 12 = 42.
                                totalCount = totalCount + rankTwoCharts.Count;
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a queue field, the total comes from a separate count query and the
                // charts from the list query.
                totalCount = da.GetUnassignedChartsTotalCount(fields);
                results = da.GetUnassignedCharts(fields);
            }

            // This is counted before FilterCharts so that the truncation check compares the total
            // with the charts actually fetched.
            totalCharts = results.Count; //WITHOUT filtering out confidential items

            MRMConfidentialityHelper.FilterCharts(Session, results);

            results.SearchResultsCount = totalCount;


            // The list is truncated when more matches exist than were fetched (e.g. a total of 120
            // against 50 charts) or when the total is unknown.
            if (totalCount > totalCharts || totalCount == totalCountUnknown)
            {
                results.IsTruncated = true;
            }

            // If confidential charts were removed from a complete list, the reported count drops
            // to what remains: a total of 10 with 2 filtered gives 8. A truncated list keeps its
            // larger or unknown total.
            if (results.ConfidentialItemsFiltered > 0 && !results.IsTruncated)
            {
                results.SearchResultsCount = results.Count;
            }

            return results;
        }
    }
}
