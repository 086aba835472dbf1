namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Why a user is related to another in an approval process; a delegation row is written
    /// with purpose 1 (ApprovalsDataAccess.SetDelegationInfo).
    /// </summary>
    public enum ApprovalRelatedUserPurpose : long
    {
        DELEGATES_FOR_USER = 1,
    }
}
