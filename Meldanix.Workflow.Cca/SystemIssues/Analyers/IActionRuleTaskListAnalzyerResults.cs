/*
 * Describes what an analysis found for one scoped item. It lists that item's task lists, actions
 * and rules, and separately lists the orphaned task lists, actions and rules.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.Analyers;
using FenteLor;
using System.Collections.Generic;

internal interface IActionRuleTaskListAnalzyerResults
{
    ItemIdAndName ScopedToItem { get; }

    IEnumerable<IdAndName> TaskLists { get; }
    IEnumerable<IdAndName> Actions { get; }
    IEnumerable<IdAndName> Rules { get; }

    IEnumerable<IdAndName> OrphanTaskLists { get; }
    IEnumerable<IdAndName> OrphanActions { get; }
    IEnumerable<IdAndName> OrphanRules { get; }
}
