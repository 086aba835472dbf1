/*
 * Finds task lists, actions and rules left orphaned under lifecycles, API tasks, system tasks and
 * system events, and in repair mode deletes them. Find and Repair share one path. GetOrphans runs
 * the matching analyzer call for every scoped id, and Convert tags each orphan with its kind and
 * owning item. DeleteOrphans then groups the results by kind and records each one in the report
 * generator. Only outside find-only mode does it delete them through the orphan-items data access.
 * Both modes return the distinct orphan items found.
 */
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Workflow.Cca.SystemIssues.Analyers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.Workflow.Cca.SystemIssues.OrphanItems.Repairers
{
    internal sealed class OrphanActionRuleTaskListRepairer : RepairerBase
    {
        private readonly ICategory _category;
        private readonly IReportGenerator _reportGenerator;
        private readonly ILocalizedStringProvider _localizedStringProvider;
        private readonly IOrphanItemsDataAccess _dataAccess;

        public OrphanActionRuleTaskListRepairer(ICategory category, SystemIssuesRepairerSettings settings)
        {
            _category = category;
            _reportGenerator = settings.ReportGenerator;
            _localizedStringProvider = settings.LocalizedStringProvider;
            _dataAccess = settings.OrphanItemsDataAccess;
        }

        public override HashSet<ItemIdAndName> Find(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            return FindOrRepair(true, scopes, analyzerResults, progress, cancellation);
        }

        public override HashSet<ItemIdAndName> Repair(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            return FindOrRepair(false, scopes, analyzerResults, progress, cancellation);
        }

        /// <summary>
        /// Collection always comes before deletion. The returned set is built from a materialized
        /// list, so it still holds what was found after a repair has deleted those items.
        /// </summary>
        private HashSet<ItemIdAndName> FindOrRepair(bool findOnly, RepairScopes scopes,
            ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            IEnumerable<ScopedToOrphanItem> orphans = GetOrphans(scopes, analyzerResults, progress, cancellation);
            DeleteOrphans(findOnly, orphans, progress, cancellation);
            return new HashSet<ItemIdAndName>(orphans.Select(o => o.OrphanItem));
        }

        /// <summary>
        /// Each scope kind is checked only when it has ids, so an empty kind posts no progress
        /// message and calls no analyzer. The result is a List, so later code can enumerate it
        /// repeatedly without rerunning analysis.
        /// </summary>
        private IEnumerable<ScopedToOrphanItem> GetOrphans(RepairScopes scopes, ICacheAnalyzerResults analyzerResults, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            List<ScopedToOrphanItem> orphanItems = new List<ScopedToOrphanItem>();
            
            if (scopes.LifeCycleIds.Any())
            {
                // The lambda adapts the kind-specific analyzer method to the shared overload's
                // delegate and captures the cancellation token.
                orphanItems.AddRange(GetOrphans(scopes.LifeCycleIds, ItemKind.LifeCycle, analyzerResults, (id, ar) => ar.AnalyzeLifeCycle(id, cancellation), progress, cancellation));
            }

            if (scopes.ApiTaskIds.Any())
            {
                orphanItems.AddRange(GetOrphans(scopes.ApiTaskIds, ItemKind.ApiTask, analyzerResults, (id, ar) => ar.AnalyzeApiTask(id, cancellation), progress, cancellation));
            }

            if (scopes.SystemTaskIds.Any())
            {
                orphanItems.AddRange(GetOrphans(scopes.SystemTaskIds, ItemKind.SystemTask, analyzerResults, (id, ar) => ar.AnalyzeSystemTask(id, cancellation), progress, cancellation));
            }

            if (scopes.SystemEventIds.Any())
            {
                orphanItems.AddRange(GetOrphans(scopes.SystemEventIds, ItemKind.SystemEvent, analyzerResults, (id, ar) => ar.AnalyzeSystemEvent(id, cancellation), progress, cancellation));
            }

            return orphanItems;
        }

        /// <summary>
        /// Posts one finding message for the kind, then analyzes each id in order, checking
        /// cancellation before each one. An analyzer exception is not caught, so it ends the whole
        /// search.
        /// </summary>
        private IEnumerable<ScopedToOrphanItem> GetOrphans(IEnumerable<long> scopeIdsToCheck, ItemKind scopeKind,
            ICacheAnalyzerResults analyzerResults,
            Func<long, ICacheAnalyzerResults, IActionRuleTaskListAnalzyerResults> fnAnalyzeItem,
            IProgress<RepairProgressInfo> progress,
            CancellationToken cancellation)
        {
            List<ScopedToOrphanItem> orphanItems = new List<ScopedToOrphanItem>();
            ReportFindingProgress(scopeKind, progress);
            
            foreach (long scopedtoId in scopeIdsToCheck)
            {
                cancellation.ThrowIfCancellationRequested();
                IActionRuleTaskListAnalzyerResults analyzerData = fnAnalyzeItem(scopedtoId, analyzerResults);
                // The analyzer result names the owning item, which becomes ScopedToItem on every
                // entry built from it.
                ItemIdAndName scopedToItem = analyzerData.ScopedToItem;
                orphanItems.AddRange(GetOrphanItems(scopedToItem, analyzerData));
            }

            return orphanItems;
        }

        private IEnumerable<ScopedToOrphanItem> GetOrphanItems(
            ItemIdAndName scopedToItem,
            IActionRuleTaskListAnalzyerResults analyzerResults)
        {
            // Yields task lists first, then actions, then rules. Nothing runs until the caller
            // enumerates, which here is the AddRange in the loop above.
            return
                Convert(scopedToItem, analyzerResults.OrphanTaskLists, ItemKind.TaskList)
                    .Concat(Convert(scopedToItem, analyzerResults.OrphanActions, ItemKind.Action))
                    .Concat(Convert(scopedToItem, analyzerResults.OrphanRules, ItemKind.Rule));
        }

        private void DeleteOrphans(bool findOnly, IEnumerable<ScopedToOrphanItem> orphanItems, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
        {
            // Grouping lets repair mode announce one message per kind. For example, two task lists
            // and one rule give a TaskList group of two and a Rule group of one, so two messages
            // are posted.
            Dictionary<ItemKind, ScopedToOrphanItem[]> grouped = orphanItems
                .GroupBy(o => o.OrphanItem.Kind)
                .ToDictionary(o => o.Key, o => o.ToArray());

            foreach (ItemKind orphanKind in grouped.Keys)
            {
                if (!findOnly)
                {
                    ReportRepairingProgress(orphanKind, progress);
                }
                foreach (ScopedToOrphanItem orphan in grouped[orphanKind])
                {
                    cancellation.ThrowIfCancellationRequested();
                    // Recorded through AddDeletedOrphanItem before any delete call and in both
                    // modes. In find mode every orphan is listed even though nothing is deleted.
                    _reportGenerator.AddDeletedOrphanItem(orphan);
                    if (!findOnly)
                    {
                        // Convert only produces the TaskList, Action and Rule kinds, so every
                        // orphan reaching here matches one case.
                        switch (orphan.OrphanItem.Kind)
                        {
                            case ItemKind.TaskList: _dataAccess.DeleteTaskList(orphan.OrphanItem.Id); break;
                            case ItemKind.Action: _dataAccess.DeleteAction(orphan.OrphanItem.Id); break;
                            case ItemKind.Rule: _dataAccess.DeleteRule(orphan.OrphanItem.Id); break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A lazy iterator that pairs each orphan id and name with the owning item and the given
        /// kind.
        /// </summary>
        private IEnumerable<ScopedToOrphanItem> Convert(
            ItemIdAndName scopedToItem,
            IEnumerable<IdAndName> orphanItems,
            ItemKind orphanItemKind)
        {
            foreach (IdAndName item in orphanItems)
            {
                yield return new ScopedToOrphanItem { ScopedToItem = scopedToItem, OrphanItem = new ItemIdAndName(item, orphanItemKind) };
            }
        }

        /// <summary>
        /// A kind outside the four scope kinds still sends a report carrying only the category and
        /// no text. A null progress sink is skipped in every branch.
        /// </summary>
        private void ReportFindingProgress(ItemKind scopeKind, IProgress<RepairProgressInfo> progress)
        {
            string stringId;
            switch (scopeKind)
            {
                case ItemKind.LifeCycle: stringId = "STR_RC_LOOKINGFORORPH_LC_ITEMS_DOTDOTDOT"; break;
                case ItemKind.ApiTask: stringId = "STR_RC_LOOKINGFORORPH_APITASK_ITEMS_DOTDOTDOT"; break;
                case ItemKind.SystemTask: stringId = "STR_RC_LOOKINGFORORPH_SYSTASK_ITEMS_DOTDOTDOT"; break;
                case ItemKind.SystemEvent: stringId = "STR_RC_LOOKINGFORORPH_SYSEVT_ITEMS_DOTDOTDOT"; break;
                default:
                    if (progress != null)
                    {
                        progress.Report(new RepairProgressInfo { Category = _category });
                    }
                    return;
            }

            if (progress != null)
            {
                progress.Report(new RepairProgressInfo {
                    Category = _category, 
                    ProgressText = _localizedStringProvider.GetString(stringId)
                });
            }
        }

        /// <summary>
        /// Same pattern as the finding report, keyed by orphan kind. It is called once per kind
        /// group, and only in repair mode.
        /// </summary>
        private void ReportRepairingProgress(ItemKind orphanKind, IProgress<RepairProgressInfo> progress)
        {
            string stringId;
            switch (orphanKind)
            {
                case ItemKind.TaskList: stringId = "STR_RC_DELORPH_TASKLISTS_DOTDOTDOT"; break;
                case ItemKind.Action: stringId = "STR_RC_DELORPH_ACTIONS_DOTDOTDOT"; break;
                case ItemKind.Rule: stringId = "STR_RC_DELORPH_RULES_DOTDOTDOT"; break;
                default:
                    if (progress != null)
                    {
                        progress.Report(new RepairProgressInfo { Category = _category });
                    }
                    return;
            }

            if (progress != null)
            {
                progress.Report(new RepairProgressInfo {
                    Category = _category, 
                    ProgressText = _localizedStringProvider.GetString(stringId)
                });
            }
        }
    }
}
