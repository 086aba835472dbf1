using System.Runtime.InteropServices;

namespace Meldanix.Core.IRD
{
    /// <summary>
    /// One endorsement of a check handed to ImageReplacementDocument.dll (IRDAddEndorsement).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct IRDEndorsement
    {
        /// <summary>Nine-digit routing (ABA) number of the endorsing bank.</summary>
        public string RoutingNum;
        /// <summary>Business date, YYYYMMDD.</summary>
        public string BusinessDate;
        /// <summary>Ten-character item sequence number.</summary>
        public string ItemSeqNum;
        /// <summary>Endorsement indicator; see <see cref="SubsequentEndorsementValues"/>.</summary>
        public int EndorsementSign;
    }
}
