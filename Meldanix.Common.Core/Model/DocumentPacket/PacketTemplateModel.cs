namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class PacketTemplateModel
    {
        public System.DateTime BackingElement { get; set; }
        public int DocumentTypeId { get; set; }
        public object FileType { get; set; }
        public object Privileges { get; set; }
    }
}
