/*
 * Finds rule-based load-balance assignments that are flagged as staled in the scoped lifecycles
 * and, in repair mode, deletes them. Legacy lifecycles are queried and, when repairing, cleaned
 * first. Unity lifecycles then get the same treatment, with a delete call that also takes the
 * content class id. The results from both sources go to the report generator in one batch and are
 * returned as a set.
 */
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.Workflow.Cca.SystemIssues.RuleBasedLBAssignments.Repairers
{
    internal class StaledRuleBasedLBAssignmentsRepairer : IRepairer
    {
        private readonly ICategory _category;
        private readonly ILocalizedStringProvider _localizedStringProvider;
        private readonly IReportGenerator _reportGenerator;
        private readonly IStaledRuleBasedLBAssignmentsDataAccess _dataAccess;

        public StaledRuleBasedLBAssignmentsRepairer(ICategory category, SystemIssuesRepairerSettings settings)
        {
            _category = category;
            _localizedStringProvider = settings.LocalizedStringProvider;
            _reportGenerator = settings.ReportGenerator;
            _dataAccess = settings.StaledRuleBasedLBAssignmentsDataAccess;
        }

        public HashSet<ItemIdAndName> Find(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            return FindOrRepair(true, scopes, progress, cancellation);
        }

        public HashSet<ItemIdAndName> Repair(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            return FindOrRepair(false, scopes, progress, cancellation);
        }

        private HashSet<ItemIdAndName> FindOrRepair(bool findOnly, RepairScopes scopes, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            if (progress != null)
            {
                progress.Report(new RepairProgressInfo {
                    Category = _category, 
                    ProgressText = _localizedStringProvider.GetString("STR_RC_LOOKINGFOR_STALED_LBASSIGNMENTS_DOTDOTDOT")
                });
            }

            List<ScopedToOrphanItem> orphanLoadBalanceItems = new List<ScopedToOrphanItem>();
            // With no lifecycle ids nothing is queried or reported and an empty set is returned,
            // although the finding message has already been posted.
            if (scopes.LifeCycleIds.Any())
            {
                IEnumerable<ScopedToOrphanItem> orphanLoadBalanceItemsInLegacyQueues = _dataAccess.GetStaledRuleBasedLBAssignmentsInLegacyLifeCycles(scopes.LifeCycleIds);
                orphanLoadBalanceItems.AddRange(orphanLoadBalanceItemsInLegacyQueues);
                cancellation.ThrowIfCancellationRequested();

                if (!findOnly)
                {
                    foreach (ScopedToOrphanItem orphanItem in orphanLoadBalanceItemsInLegacyQueues)
                    {
                        // The cast requires the data access to return WorkItemInRuleBasedQueue
                        // items. Any other ItemIdAndName type throws InvalidCastException and
                        // stops the repair.
                        WorkItemInRuleBasedQueue workItem = (WorkItemInRuleBasedQueue)orphanItem.OrphanItem;
                        _dataAccess.DeleteStaledRuleBasedLBAssignmentsInLegacyQueue(workItem.ContentNum, workItem.Id);
                        // Checked after each delete, so cancellation leaves earlier deletes in
                        // place. If a legacy delete is cancelled, the unity query never runs and
                        // nothing is reported.
                        cancellation.ThrowIfCancellationRequested();
                    }
                }

                IEnumerable<ScopedToOrphanItem> orphanLoadBalanceItemsInUnityQueues = _dataAccess.GetStaledRuleBasedLBAssignmentsInUnityLifeCycles(scopes.LifeCycleIds);

                orphanLoadBalanceItems.AddRange(orphanLoadBalanceItemsInUnityQueues);
                cancellation.ThrowIfCancellationRequested();

                if (!findOnly)
                {
                    foreach (ScopedToOrphanItem orphanItem in orphanLoadBalanceItemsInUnityQueues)
                    {
                        WorkItemInRuleBasedQueue workItem = (WorkItemInRuleBasedQueue)orphanItem.OrphanItem;
                        // Unity deletes need the content class id as well as the content number
                        // and item id used for legacy queues.
                        _dataAccess.DeleteStaledRuleBasedLBAssignmentsInUnityQueue(workItem.ContentNum,  workItem.ContentClassId, workItem.Id);
                        cancellation.ThrowIfCancellationRequested();
                    }
                }

                // Called only after all deletes in repair mode, so an exception or cancellation
                // during deletion leaves the whole batch unreported.
                _reportGenerator.AddStaledRuleBasedLoadBalanceAssignments(orphanLoadBalanceItems);
            }

            // The set holds legacy and unity entries together, and entries that compare equal
            // collapse into one.
            return new HashSet<ItemIdAndName>(orphanLoadBalanceItems.Select(o => o.OrphanItem));
        }
    }
}
