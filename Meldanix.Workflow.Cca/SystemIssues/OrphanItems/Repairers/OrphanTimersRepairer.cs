/*
 * Finds timers that the data access reports as orphaned in the scoped lifecycles and, in repair
 * mode, deletes each one. FindOrRepair posts a finding message and queries the data access.
 * DeleteOrphans then records every timer in the report generator and deletes it through the data
 * access, which also receives the scheduler administration object. Unlike the queue repairer, it
 * posts no separate repairing message.
 */
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.Workflow.Cca.SystemIssues.OrphanItems.Repairers
{
    internal class OrphanTimersRepairer : RepairerBase
    {
        private readonly ICategory _category;
        private readonly IReportGenerator _reportGenerator;
        private readonly ILocalizedStringProvider _localizedStringProvider;
        private readonly IOrphanItemsDataAccess _dataAccess;
        /// <summary>
        /// Passed to every DeleteTimer call and used nowhere else in this class.
        /// </summary>
        private readonly IUnitySchedulerAdministration _schedulerAdmin;

        public OrphanTimersRepairer(ICategory category, SystemIssuesRepairerSettings settings)
        {
            _category = category;
            _reportGenerator = settings.ReportGenerator;
            _localizedStringProvider = settings.LocalizedStringProvider;
            _dataAccess = settings.OrphanItemsDataAccess;
            _schedulerAdmin = settings.UnitySchedulerAdministration;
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
        /// The analyzer results are not needed here because the orphaned timers come straight from
        /// the data access query.
        /// </summary>
        private HashSet<ItemIdAndName> FindOrRepair(bool findOnly, RepairScopes scopes, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            if (progress != null)
            {
                progress.Report(new RepairProgressInfo {
                    Category = _category,
                    ProgressText = _localizedStringProvider.GetString("STR_RC_LOOKINGFORORPH_TIMERS_DOTDOTDOT")
                });
            }
            
            IEnumerable<ScopedToOrphanItem> orphanTimers = _dataAccess.GetOrphanedTimerIdsInLifeCycles(scopes.LifeCycleIds);
            cancellation.ThrowIfCancellationRequested();

            DeleteOrphans(findOnly, orphanTimers, cancellation);
            cancellation.ThrowIfCancellationRequested();

            return new HashSet<ItemIdAndName>(orphanTimers.Select(o => o.OrphanItem));
        }

        private void DeleteOrphans(
            bool findOnly,
            IEnumerable<ScopedToOrphanItem> orphanTimers,
            CancellationToken cancellation)
        {
            // Cancellation is checked before each timer, so a cancelled repair leaves earlier
            // timers deleted and later ones untouched. This code does no rollback.
            foreach (ScopedToOrphanItem orphan in orphanTimers)
            {
                cancellation.ThrowIfCancellationRequested();

                // Recorded in both modes and before the delete, so find mode lists the timers that
                // a repair would remove.
                _reportGenerator.AddDeletedOrphanItem(orphan);

                if (!findOnly)
                {
                    _dataAccess.DeleteTimer(_schedulerAdmin, orphan.OrphanItem.Id);
                }
            }
        }
    }
}
