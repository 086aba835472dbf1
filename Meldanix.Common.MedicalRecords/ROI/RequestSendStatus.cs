/*
 * Send statuses of an ROI request: CompleteSent (zero) or Released (one).
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum RequestSendStatus
    {
        CompleteSent,
        Released
    }
}
