namespace Meldanix.Common.MedicalRecords.ROI
{
    /// <summary>
    /// An ROI request's status as the roirequest table's REQUESTBILLSTATUS column holds it. The
    /// numbers are the ones RequestDataAccess writes and tests; WorkInProgress is the status
    /// Finalize sets when no approval is needed, the same value as Approved, and OnHold the same
    /// value as Hold (RemoveHold and the hold log read it).
    /// </summary>
    public enum ROIRequestStatus
    {
        OnHold = 20,
        Initiated = 10,
        Released,
        WorkInProgress = 35,
        PendingApproval = 30,
        ReturnedToSubmitter = 15,
        Deleted,
        Cancelled = 90,
        FinalPrint,
        Locked,
        ReleasedComplete,
        PendingPacket,
        PendingTransferPacket,
        Completed = 80,
        Assigned,
        Late,
        AdHoc,
        Closed,
        Canceled,
        Fulfilled,
        Finalized,
        Rejected = 100,
        GENERATINGPACKET,
        Billed = 50,
        Approved = 35,
        PendingBilling = 40,
        Hold = 20,
        Paid = 60
    }
}
