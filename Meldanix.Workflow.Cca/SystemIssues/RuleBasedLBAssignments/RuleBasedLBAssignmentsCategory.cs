/*
 * Defines one system-issue category with a fixed Id and a localized display name, whose repair
 * work is done by a single StaledRuleBasedLBAssignmentsRepairer built from the shared settings.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.RuleBasedLBAssignments
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Workflow.Cca.SystemIssues;
    using Meldanix.Workflow.Cca.SystemIssues.RuleBasedLBAssignments.Repairers;

    internal class RuleBasedLBAssignmentsCategory : ICategory
    {
        private readonly SystemIssuesRepairerSettings _settings;

        public RuleBasedLBAssignmentsCategory
        (
            SystemIssuesRepairerSettings settings
        )
        {
            _settings = settings;
        }

        public string Id { get; } = "RBLBAssignmentsForItemsNotInQ";

        /// <summary>
        /// Looked up through the settings' string provider on every read, with no format arguments;
        /// nothing is cached here.
        /// </summary>
        public string Name => _settings.LocalizedStringProvider.GetString("STR_RC_RBLB_ASSIGNMENT_FOR_ITEMS_NOT_IN_Q", Array.Empty<object>());

        /// <summary>
        /// An iterator: each enumeration builds a fresh repairer that is given this category and
        /// the same settings, so enumerating twice yields two separate instances.
        /// </summary>
        public IEnumerable<IRepairer> GetRepairers()
        {
            yield return new StaledRuleBasedLBAssignmentsRepairer(this, _settings);
        }
    }
}
