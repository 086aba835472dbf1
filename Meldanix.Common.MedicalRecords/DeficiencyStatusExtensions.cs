namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// The stages of a deficiency's status as the medical records code tells them apart: waiting
    /// for the physician, completed or verified, and whether it may still be changed.
    /// </summary>
    public static class DeficiencyStatusExtensions
    {
        /// <summary>
        /// A status the physician may accept or reject from: the deficiency waits for completion.
        /// </summary>
        public static bool IsReadyForCompletion(this DeficiencyStatus status)
        {
            switch (status)
            {
                case DeficiencyStatus.Pending:
                case DeficiencyStatus.PendingPhysicianCompletion:
                case DeficiencyStatus.DualPendingCoSignee:
                case DeficiencyStatus.Incomplete:
                case DeficiencyStatus.Open:
                case DeficiencyStatus.OpenUnspecified:
                case DeficiencyStatus.Reopened:
                case DeficiencyStatus.New:
                case DeficiencyStatus.Unsigned:
                case DeficiencyStatus.NeedAgreement:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsCompletedOrVerified(this DeficiencyStatus status)
        {
            switch (status)
            {
                case DeficiencyStatus.Completed:
                case DeficiencyStatus.DualCompleted:
                case DeficiencyStatus.SecondaryComplete:
                case DeficiencyStatus.Signed:
                case DeficiencyStatus.CoveredSigned:
                case DeficiencyStatus.Verified:
                case DeficiencyStatus.VerifiedForReanalysis:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A deficiency may be saved with changes until it is completed, verified or closed.
        /// </summary>
        public static bool IsModifiable(this DeficiencyStatus status)
        {
            switch (status)
            {
                case DeficiencyStatus.Closed:
                case DeficiencyStatus.ChartClosed:
                case DeficiencyStatus.ResolvedByExternal:
                    return false;
                default:
                    return !status.IsCompletedOrVerified();
            }
        }

        /// <summary>
        /// A physician query that no physician has answered yet, so it may go to another physician.
        /// </summary>
        public static bool IsReassignablePhysicianQuery(this DeficiencyStatus status)
        {
            switch (status)
            {
                case DeficiencyStatus.PendingPhysicianQuery:
                case DeficiencyStatus.UnapprovedPhysicianQuery:
                case DeficiencyStatus.ApprovedPhysicianQuery:
                    return true;
                default:
                    return false;
            }
        }
    }
}
