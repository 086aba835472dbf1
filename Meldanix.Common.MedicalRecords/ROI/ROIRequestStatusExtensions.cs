namespace Meldanix.Common.MedicalRecords.ROI
{
    /// <summary>
    /// Which actions an ROI request's status allows: the same statuses that the updates of
    /// RequestDataAccess accept in their WHERE clauses, so a request is refused before the update.
    /// </summary>
    public static class ROIRequestStatusExtensions
    {
        /// <summary>
        /// A request still in work: not completed, cancelled or rejected.
        /// </summary>
        public static bool IsActive(this ROIRequestStatus status)
        {
            return status != ROIRequestStatus.Completed
                && status != ROIRequestStatus.Cancelled
                && status != ROIRequestStatus.Rejected;
        }

        /// <summary>
        /// A worker may be assigned unless the request is completed (80), cancelled (90) or
        /// rejected (100).
        /// </summary>
        public static bool CanAssign(this ROIRequestStatus status)
        {
            return status.IsActive();
        }

        /// <summary>
        /// Cancel (and reject) accept 10, 15, 20, 30, 35, 40, 50 and 60.
        /// </summary>
        public static bool CanCancel(this ROIRequestStatus status)
        {
            switch (status)
            {
                case ROIRequestStatus.Initiated:
                case ROIRequestStatus.ReturnedToSubmitter:
                case ROIRequestStatus.Hold:
                case ROIRequestStatus.PendingApproval:
                case ROIRequestStatus.Approved:
                case ROIRequestStatus.PendingBilling:
                case ROIRequestStatus.Billed:
                case ROIRequestStatus.Paid:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Finalize accepts 10 and 15.
        /// </summary>
        public static bool CanFinalize(this ROIRequestStatus status)
        {
            return status == ROIRequestStatus.Initiated || status == ROIRequestStatus.ReturnedToSubmitter;
        }

        /// <summary>
        /// A hold is placed from 10 and 15.
        /// </summary>
        public static bool CanPlaceHold(this ROIRequestStatus status)
        {
            return status == ROIRequestStatus.Initiated || status == ROIRequestStatus.ReturnedToSubmitter;
        }

        /// <summary>
        /// Billing accepts 10, 40 and 50; where approval is required, a request is billed only
        /// after it went through approval (40 or 50), not straight from 10.
        /// </summary>
        public static bool CanMarkBilled(this ROIRequestStatus status, bool requireApproval)
        {
            if (status == ROIRequestStatus.PendingBilling || status == ROIRequestStatus.Billed)
            {
                return true;
            }

            return !requireApproval && status == ROIRequestStatus.Initiated;
        }
    }
}
