/*
 * ROI packet statuses; ERROR and INPROGRESS alias Error (two) and InProgress (three).
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum ROIPacketStatus
    {
        Undefined,
        Pending,
        Error,
        InProgress,
        Completed,
        WAITING,
        COMPLETE,
        NotStarted,
        ERROR = Error,
        INPROGRESS = InProgress
    }
}
