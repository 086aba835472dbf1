using System;

namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// DelegateToThisLevelOrLaterOnly only has meaning together with DisableDelegation, so a value
    /// of 3 restricts the delegation list rather than hiding it; both bits are independent powers
    /// of two.
    /// </summary>
    [Flags]
    public enum WorkflowApprovalProcessFlags
    {
        /// <summary>
        /// Set the control bit if we need to turn off the entire delegation functionality that allows a
        /// user to submit a change in OnBase for an inbox task being presented through WAA
        /// </summary>
        DisableDelegation = 1,

        /// <summary>
        /// Set the control bit if we only have the delegation to lower levels enabled.
        /// Also must be used in conjunction with the disable delegation so we know to further control the 
        /// output of the list for delegation.
        /// </summary>
        DelegateToThisLevelOrLaterOnly = 2,
        DelegationDisabled_DONTUSE = 4,
        DelegationToSameOrBelowLevelOnly_DONTUSE = 8,
        // The names the configuration repository (120) reads the two bits in use under.
        DelegationDisabled = DisableDelegation,
        SameLevelOrLaterDelegationOnly = DelegateToThisLevelOrLaterOnly,
    }

}
