namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class PacketItemSetModel
    {
        public Meldanix.Public.IElement BackingElement { get; set; }
    }
}
