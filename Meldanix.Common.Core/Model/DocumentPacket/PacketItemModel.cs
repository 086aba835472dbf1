namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class PacketItemModel
    {
        public PacketItemModel()
        {
        }
        public Meldanix.Public.IElement BackingElement { get; set; }
        public System.DateTime Date { get; set; }
        public System.DateTime FilterDateValue { get; set; }
        public long Id { get; set; }
        public bool ImmuneToDateFiltering { get; set; }
        public object InvalidFileType { get; set; }
        public long ItemSetID { get; set; }
        public string ItemSetName { get; set; }
        public long ItemSetSeqNum { get; set; }
        public string Name { get; set; }
        public long RenditionId { get; set; }
        public long RevisionId { get; set; }
        public PacketItemModel(Meldanix.Types.Element document)
        {
        }
    }
}
