/*
 * A read-only view of one packet of a release of information request, with its request, order,
 * progress, status and flags.
 */
using Meldanix.Common.Core.MedicalRecords.ROI;

namespace Meldanix.Common.Core.MedicalRecords.ROI.Interfaces
{
    /// <summary>A release of information packet of a request.</summary>
    public interface IROIPacket
    {
        long ID { get; }

        long ItemID { get; }

        long RequestID { get; }

        long Sequence { get; }

        long PercentComplete { get; }

        ROIRequestPacketStatus Status { get; }

        long Flags { get; }
    }
}
