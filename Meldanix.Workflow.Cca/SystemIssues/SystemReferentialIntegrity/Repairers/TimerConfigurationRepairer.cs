/*
 * Checks lcstatextimer rows for the given lifecycles against the ids returned by the data layer's
 * deleted-timer query and reports those ids under the timernum column. Unless only finding, it
 * deletes those rows. It overrides only the lifecycle hook and follows the same query, report,
 * then act pattern as TaskListConfigurationRepairer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
    internal class TimerConfigurationRepairer : RepairerBase
    {
        private readonly IReportGenerator _reportGenerator;
        private readonly ISystemReferentialIntegrityDataAccess _dataAccess;

        public TimerConfigurationRepairer(ICategory category, SystemIssuesRepairerSettings settings)
            : base(category, settings)
        {
            _reportGenerator = settings.ReportGenerator;
            _dataAccess = settings.SystemReferentialIntegrityDataAccess;
        }

        /// <summary>
        /// A single step: report progress for lcstatextimer, run the find-or-delete pass, check for
        /// cancellation, then return the collected entries.
        /// </summary>
        protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(
            bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            var usedItems = new HashSet<ItemIdAndName>();
            ReportProgressForTable<lcstatextimer>(progress);
            usedItems.AddRange(DeleteOrphanLCStateXTimerRows_LifeCycle(findOnly, lifeCycleIds));
            cancellation.ThrowIfCancellationRequested();
            return usedItems;
        }

        /// <summary>
        /// Entries get an empty name and kind Timer and are reported before any delete, so find
        /// mode produces the same report. When findOnly is false, the same ids go to the
        /// timer-based delete, which is called even when the query returned nothing.
        /// </summary>
        private HashSet<ItemIdAndName> DeleteOrphanLCStateXTimerRows_LifeCycle(bool findOnly, IEnumerable<long> lifeCycleIds)
        {
            var idsToDelete = _dataAccess.GetDeletedTimerIdsReferencedByLCStateXTimerRows(lifeCycleIds);

            var reportEntries = idsToDelete.Select(o => new TextReportGenerator.ItemIdAndNameWithColumn(o, String.Empty, ItemKind.Timer, "timernum"));
            _reportGenerator.AddDeletedLinkingTableRowsForOrphanedObjectIds<lcstatextimer>(reportEntries);

            if (!findOnly)
            {
                _dataAccess.DeleteLCStateXTimerRows_Timer(idsToDelete);
            }

            return new HashSet<ItemIdAndName>(reportEntries.ToArray());
        }
    }
}
