/*
 * Names nineteen coding chart ownership results, numbered 0 (None) to 18 (CurrentUserCanComplete).
 * Inserting a member renumbers every member after it.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum CodingChartOwnerStatus
    {
        None,
        Collision,
        AlreadyOwned,
        OK,
        NotOwned,
        OmniPotent,
        CompletedCoder,
        Owned,
        Any,
        NotWorked,
        Completed,
        NoFilter,
        OwnedInBoth,
        OwnedInOtherQueue,
        NotAvailable,
        NotAMember,
        MemberAndNotOwner,
        MemberAndOwnerButNotOnly,
        CurrentUserCanComplete
    }
}
