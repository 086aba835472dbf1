/*
 * Finds stale rule-based load-balancing assignments in legacy and Unity life cycles, and deletes
 * them one queue at a time.
 */
using Meldanix.Workflow.Cca.SystemIssues;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface IStaledRuleBasedLBAssignmentsDataAccess
  {
    ScopedToOrphanItem[] GetStaledRuleBasedLBAssignmentsInLegacyLifeCycles(
      IEnumerable<long> inLifeCycleIds);

    ScopedToOrphanItem[] GetStaledRuleBasedLBAssignmentsInUnityLifeCycles(
      IEnumerable<long> inLifeCycleIds);

    void DeleteStaledRuleBasedLBAssignmentsInLegacyQueue(long docId, long queueId);

    /// <summary>
    /// Unity rows are identified by content ID and content class ID, where legacy rows use a single
    /// document ID.
    /// </summary>
    void DeleteStaledRuleBasedLBAssignmentsInUnityQueue(long contentId, long contentClassId, long queueId);
  }
}
