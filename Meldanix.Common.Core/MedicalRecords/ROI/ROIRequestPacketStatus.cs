/*
 * States a packet of a request can be in, as IROIPacket.Status reports them.
 */
namespace Meldanix.Common.Core.MedicalRecords.ROI
{
    public enum ROIRequestPacketStatus
    {
        Uploaded,
        Pending,
        Processing,
        Complete,
        Error
    }
}
