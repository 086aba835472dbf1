/*
 * Holds the outcome of a collector run: the reachable rows for each item, the rows several items
 * share and the rows no item reaches.
 */
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Migrations.Scope
{
    internal sealed class InfoCollectorResults
    {
        /// <summary>
        /// Per-item reachable rows, as passed to CreateResults.
        /// </summary>
        public Dictionary<long, IItemTaskItems> Items { get; internal set; } = new Dictionary<long, IItemTaskItems>();

        // The set of things referenced by more than one item
        //
        public Dictionary<long, HashSet<long>> SharedActions { get; internal set; } = new Dictionary<long, HashSet<long>>();
        /// <summary>
        /// Each shared map goes from a row id to the Ids of every item that reaches it.
        /// </summary>
        public Dictionary<long, HashSet<long>> SharedRules { get; internal set; } = new Dictionary<long, HashSet<long>>();
        public Dictionary<long, HashSet<long>> SharedTaskLists { get; internal set; } = new Dictionary<long, HashSet<long>>();

        // The set of things not referenced at all
        //
        public Dictionary<long, action> OrphanActions { get; internal set; } = new Dictionary<long, action>();
        /// <summary>
        /// Orphan maps keep the full database row, keyed by its id. Every map starts empty, so an
        /// instance not filled by CreateResults reads as empty rather than null.
        /// </summary>
        public Dictionary<long, ruletable> OrphanRules { get; internal set; } = new Dictionary<long, ruletable>();
        public Dictionary<long, tasklist> OrphanTaskLists { get; internal set; } = new Dictionary<long, tasklist>();
    }
}
