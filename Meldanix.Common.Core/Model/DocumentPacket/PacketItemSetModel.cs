namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class PacketItemSetModel : ModelBase
    {
    }
}
