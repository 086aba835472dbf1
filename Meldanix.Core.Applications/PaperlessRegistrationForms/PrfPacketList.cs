using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms
{
    /// <summary>
    /// A list of prf packets
    /// </summary>
    public sealed class PrfPacketList : DataObjectList<PrfPacket>
    {
    }
}
