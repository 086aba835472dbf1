/*
 * Statuses of an ROI batch, numbered from zero in declared order; Error is an alias with ERROR's
 * value, five, while COMPLETED and Complete stay distinct values.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum ROIBatchStatus
    {
        Undefined,
        Prepared,
        COMPLETED,
        FORCED_TO_BE_COMPLETED,
        STOPPED,
        ERROR,
        INIT,
        InProgress,
        Partial,
        Complete,
        NoResults,
        CompletedProcessingInBatchMgr,
        CompletedProcessingInROI,
        RequestReportCaptureRunFailed,
        RequestReportCaptureStopped,
        DocumentAttachFailed,
        DocumentAttachCompleted,
        Error = ERROR
    }
}
