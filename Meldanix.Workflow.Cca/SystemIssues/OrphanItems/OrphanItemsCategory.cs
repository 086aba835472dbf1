/*
 * Groups the orphan-item repairers for queues, timers and action/rule/task-list items under one
 * category, giving each repairer this category and the shared settings.
 */
using Meldanix.Workflow.Cca.SystemIssues.OrphanItems.Repairers;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.SystemIssues.OrphanItems
{
    internal class OrphanItemsCategory : ICategory
    {
        private readonly SystemIssuesRepairerSettings _settings;

        public OrphanItemsCategory(SystemIssuesRepairerSettings settings)
        {
            _settings = settings;
        }

        public string Id => "OrphanedItems";
        /// <summary>
        /// Looked up on every read rather than cached.
        /// </summary>
        public string Name => _settings.LocalizedStringProvider.GetString("STR_IE_IW_ORPHANEDITEMS");

        /// <summary>
        /// Each enumeration creates fresh repairers lazily, in the order yielded.
        /// </summary>
        public IEnumerable<IRepairer> GetRepairers()
        {
            yield return new OrphanQueuesRepairer(this, _settings);
            yield return new OrphanTimersRepairer(this, _settings);
            yield return new OrphanActionRuleTaskListRepairer(this, _settings);
        }
    }
}
