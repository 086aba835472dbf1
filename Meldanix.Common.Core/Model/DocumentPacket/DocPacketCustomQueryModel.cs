namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class DocPacketCustomQueryModel
    {
        public Meldanix.Public.IElement BackingElement { get; set; }
    }
}
