/*
 * Works out, when a queue's load-balance settings change, whether coverage settings have become
 * applicable or assignment events have become impossible, and can put back saved coverage values.
 * Both CoverageBecamePossible overloads use the same guards first: they return false when there is
 * no life cycle, when no org chart is configured, or when the coverage has no type and no manager,
 * assistant or peer flag. After that, each looks for a move from a setting that does not assign
 * users to one that does.
 */
#region Usings

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Interfaces;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;

#endregion

namespace Meldanix.Configuration.Repository.Items 
{
    using IQueue = Meldanix.Common.Core.Repository.Items.IQueue;
    public partial class WFQueue : RepositoryItem<lcstate>, ILifeCycleScope, IWFScope, ILifeCycleOrQueue, IUserGroupAccess, IQueue, ISmallImage, ILargeImage, IItemDocumentation, IConfigReportItem, IItemConfigVersion, IScopedUnder
    {
        private bool CoverageBecamePossible(LoadBalanceType oldType, LoadBalanceType newType, CoverageInfo coverage)
        {
            var result = false;

            // Coverage relies on the org chart, so without a life cycle that has one configured
            // the answer is false whatever the types are.
            if (LifeCycle == null || !LifeCycle.HasOrgChartConfigured)
            {
                return false;
            }

            if (coverage.CoverageType == CoverageType.None
                && !coverage.CoveredByManager
                && !coverage.CoveredByAssistant
                && !coverage.CoveredByPeer)
            {
                return false;
            }

            // Keyword matching never counts as user-assigned, and Automatic counts only when the
            // life cycle supports ownership. For example, MatchKeywordToUserName to Automatic
            // returns true only if SupportsOwnership is set.
            var oldUserTyped = oldType != LoadBalanceType.MatchKeywordToUserName && (oldType != LoadBalanceType.Automatic || LifeCycle.SupportsOwnership);
            var newUserTyped = newType != LoadBalanceType.MatchKeywordToUserName && (newType != LoadBalanceType.Automatic || LifeCycle.SupportsOwnership);

            if (!oldUserTyped && newUserTyped)
            {
                return true;
            }
            
            return result;
        }

        private bool CoverageBecamePossible(LoadBalanceMemberType oldType, LoadBalanceMemberType newType, CoverageInfo coverage)
        {
            var result = false;

            if (LifeCycle == null || !LifeCycle.HasOrgChartConfigured)
            {
                return false;
            }

            if (coverage.CoverageType == CoverageType.None
                && !coverage.CoveredByManager
                && !coverage.CoveredByAssistant
                && !coverage.CoveredByPeer)
            {
                return false;
            }

            // Only a change into UserSpecified from some other member type counts. Staying
            // UserSpecified returns false.
            if (newType == LoadBalanceMemberType.UserSpecified && oldType != LoadBalanceMemberType.UserSpecified)
            {
                return true;
            }

            return result;
        }

        private void RestoreCoverageInfo(CoverageInfo prevCoverage)
        {
            // Copies every coverage field from the snapshot, including the required role, so the
            // earlier coverage comes back as a whole.
            CoverageType = prevCoverage.CoverageType;
            CoveredByManager = prevCoverage.CoveredByManager;
            CoveredByAssistant = prevCoverage.CoveredByAssistant;
            CoveredByPeer = prevCoverage.CoveredByPeer;
            RequiredRoleID = prevCoverage.RequiredRoleID;
        }
        public bool AssignmentEventBecameImpossible(LoadBalanceType oldType, LoadBalanceType newType)
        {
            var result = false;

            // Unlike the coverage check, Automatic never counts as user-assigned here, whether or
            // not ownership is supported.
            var oldUserTyped = oldType != LoadBalanceType.MatchKeywordToUserName && oldType != LoadBalanceType.Automatic;
            var newUserTyped = newType != LoadBalanceType.MatchKeywordToUserName && newType != LoadBalanceType.Automatic;

            // True only when leaving a user-assigned type for keyword matching or Automatic. A
            // change between two user-assigned types returns false.
            if (oldUserTyped && !newUserTyped)
            {
                return true;
            }

            return result;
        }

        #region IConfigReportItem        

        string IConfigReportItem.ItemType
        {
            // Reports the localized name of this item's repository type.
            get { return RepositoryItemType.ToLocalizedString(); }
        }

        #endregion
    }
}
