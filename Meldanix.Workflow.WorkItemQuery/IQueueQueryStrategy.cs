/*
 * Read-only description of how a queue's work items are queried. It bundles the work item type and
 * class, load balancing, coverage, ordering and security keyword settings with the main table
 * info. The two CreateWorkItemQuery overloads build a query for a session from these settings, and
 * the second also takes an existing query. Callers reach an implementation through the work item
 * meta's CreateWorkItemQuery.
 */
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.WorkItemQuery.TableInfo;
using System.Collections.Generic;

#pragma warning disable 1591   

namespace Meldanix.Workflow.WorkItemQuery
{
    /// <summary>
    /// Interface to allow querying of work items.  Use the WorkItemMeta plugin and 
    /// for a work item work times call CreateWorkItemQuery to return the implementation of this 
    /// for the work item.
    /// </summary>
    public interface IQueueQueryStrategy
    {
        QueueQuerySettings Settings
        {
            get;
        }

        WorkItemType WorkItemType
        {
            get;
        }

        long ClassID
        {
            get;
        }

        LoadBalancer.LoadBalanceType LoadBalanceType
        {
            get;
        }

        LoadBalanceMemberType LoadBalanceMemberType
        {
            get;
        }

        bool Institutional
        {
            get;
        }

        /// <summary>
        /// Ids are given as an enumerable, so one strategy can span more than one queue.
        /// </summary>
        IEnumerable<long> QueueIds
        {
            get;
        }

        WorkflowMainTableInfo MainTableInfo
        {
            get;
        }

        bool RespectSecurityKeywords
        {
            get;
        }

        bool SortAscending
        {
            get;
        }

        bool UseRealName
        {
            get;
        }

        bool AddInitialSortByOwnedStatus
        {
            get;
        }

        bool ValidLBCoverage
        {
            get;
        }

        /// <summary>
        /// Manager, assistant and peer coverage are separate flags that can be set in any
        /// combination.
        /// </summary>
        bool CoveredByManager
        {
            get;
        }

        bool CoveredByAssistant
        {
            get;
        }

        bool CoveredByPeer
        {
            get;
        }

        long CoverageInstitutionalSuperUserLifeCycleId
        {
            get;
        }

        CoverageType CoverageType
        {
            get;
        }

        long RequiredRoleId
        {
            get;
        }

        long OrgChartID
        {
            get;
        }

        bool OwnershipCoverage
        {
            get;
        }

        long MatchKeywordToUserNameKeywordTypeID
        {
            get;
        }

        /// <summary>
        /// Document type IDs kept next to RespectSecurityKeywords so the two settings are read
        /// together.
        /// </summary>
        IEnumerable<long> SecurityKeywordDocumentTypeIDs
        {
            get;
        }

        IWorkItemQuery CreateWorkItemQuery(ISession session);
        /// <summary>
        /// This overload also receives an existing query; the other overload builds from the
        /// session alone.
        /// </summary>
        IWorkItemQuery CreateWorkItemQuery(ISession session, IWorkItemQuery originalQuery);
    }
}
