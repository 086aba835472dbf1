/*
 * Packet batch priorities; NORMAL, the only member, is zero.
 */
namespace Meldanix.Common.MedicalRecords.ROI
{
    public enum PacketBatchPriority
    {
        NORMAL
    }
}
