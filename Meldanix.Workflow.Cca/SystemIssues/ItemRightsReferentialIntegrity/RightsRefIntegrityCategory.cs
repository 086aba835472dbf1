/*
 * Groups the repairers for item-rights referential integrity under one category with a fixed Id
 * and a localized Name. Each repairer gets this category and the shared settings.
 */
using Meldanix.Workflow.Cca.SystemIssues.ItemRightsReferentialIntegrity.Repairers;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.SystemIssues.ItemRightsReferentialIntegrity
{
    internal class RightsRefIntegrityCategory : ICategory
    {
        private readonly SystemIssuesRepairerSettings _settings;

        public RightsRefIntegrityCategory(SystemIssuesRepairerSettings settings)
        {
            _settings = settings;
        }

        public string Id => "WFRightsRefIntegrity";
        /// <summary>
        /// Looked up from the localized string provider on every read rather than cached at
        /// construction.
        /// </summary>
        public string Name => _settings.LocalizedStringProvider.GetString("STR_RC_ITEM_RIGHTS_REF_INTEGRITY");

        /// <summary>
        /// An iterator, so each enumeration builds new repairer instances, one at a time as the
        /// caller advances.
        /// </summary>
        public IEnumerable<IRepairer> GetRepairers()
        {
            yield return new RightsForInvalidUGroupsRepairer(this, _settings);
            yield return new UGRightsToInvalidObjectsRepairer(this, _settings);
            yield return new LoadBalanceItemsRepairer(this, _settings);
        }
    }
}
