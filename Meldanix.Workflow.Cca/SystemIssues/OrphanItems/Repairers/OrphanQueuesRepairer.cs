/*
 * Finds queues in the scoped lifecycles that the data access reports as orphaned. In repair mode
 * it restores them by adding lifecycle-to-queue links rather than deleting anything. FindOrRepair
 * posts a finding message, queries the data access, hands the result to
 * AddLinkBetweenLifeCycleAndQueue, and returns the distinct orphan queues. The analyzer results
 * argument is not used.
 */
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.Workflow.Cca.SystemIssues.OrphanItems.Repairers
{
    internal sealed class OrphanQueuesRepairer : RepairerBase
    {
        private readonly ICategory _category;
        private readonly IReportGenerator _reportGenerator;
        private readonly ILocalizedStringProvider _localizedStringProvider;
        private readonly IOrphanItemsDataAccess _dataAccess;

        public OrphanQueuesRepairer(ICategory category, SystemIssuesRepairerSettings settings)
        {
            _category = category;
            _reportGenerator = settings.ReportGenerator;
            _localizedStringProvider = settings.LocalizedStringProvider;
            _dataAccess = settings.OrphanItemsDataAccess;
        }

        public override HashSet<ItemIdAndName> Find(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            return FindOrRepair(true, scopes, progress, cancellation);
        }

        public override HashSet<ItemIdAndName> Repair(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            return FindOrRepair(false, scopes, progress, cancellation);
        }

        /// <summary>
        /// Cancellation is checked only after the query and after the linking step, not inside
        /// either call, so a query or link batch that has started runs to completion.
        /// </summary>
        private HashSet<ItemIdAndName> FindOrRepair(bool findOnly, RepairScopes scopes, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            if (progress != null)
            {
                progress.Report(new RepairProgressInfo {
                    Category = _category, 
                    ProgressText = _localizedStringProvider.GetString("STR_RC_LOOKINGFORORPH_QUEUES_DOTDOTDOT")
                });
            }

            IEnumerable<ScopedToOrphanItem> orphanQueues = _dataAccess.GetOrphanedQueueIdsInLifeCycles(scopes.LifeCycleIds);
            cancellation.ThrowIfCancellationRequested();

            AddLinkBetweenLifeCycleAndQueue(findOnly, orphanQueues, progress);
            cancellation.ThrowIfCancellationRequested();

            return new HashSet<ItemIdAndName>(orphanQueues.Select(o => o.OrphanItem));
        }

        /// <summary>
        /// The repairing message and the report entry are produced in both modes; only the link
        /// insert depends on findOnly.
        /// </summary>
        private void AddLinkBetweenLifeCycleAndQueue(bool findOnly, IEnumerable<ScopedToOrphanItem> queues, IProgress<RepairProgressInfo> progress)
        {
            if (progress != null)
            {
                progress.Report(new RepairProgressInfo {
                    Category = _category, 
                    ProgressText = _localizedStringProvider.GetString("STR_RC_REPAIRINGORPH_QUEUES_DOTDOTDOT")
                });
            }

            _reportGenerator.AddOrphanQueues(queues);
            if (!findOnly)
            {
                // Each link pairs the owning lifecycle id (ScopedToItem.Id) with the queue id
                // (OrphanItem.Id). For example, queue 12 found under lifecycle 3 becomes link (3,
                // 12). All links are passed in a single call.
                _dataAccess.AddLifeCycleToQueueLinks(queues.Select(o => new LifeCycleAndQueueId(o.ScopedToItem.Id, o.OrphanItem.Id)));
            }
        }
    }
}
