namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// The state of an invitation to a project group, as stored in its status column.
    /// </summary>
    public enum InvitationStatus : long
    {
        New = 0,
        Pending = 1,
        Accepted = 2,
        Rejected = 3,
        Granted = 4,
        Revoked = 5,
    }
}
