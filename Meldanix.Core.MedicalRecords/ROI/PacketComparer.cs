using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// The order of a request's packets when they are numbered: a packet per patient and chart,
    /// so by patient (MPI ID), then by chart ID.
    /// </summary>
    internal sealed class PacketComparer : IComparer<ROIRequestPacket>
    {
        public int Compare(ROIRequestPacket x, ROIRequestPacket y)
        {
            int result = x.MPIID.CompareTo(y.MPIID);
            return result != 0 ? result : x.ChartID.CompareTo(y.ChartID);
        }
    }
}
