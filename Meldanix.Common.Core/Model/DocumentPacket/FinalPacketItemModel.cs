namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class FinalPacketItemModel
    {
        public FinalPacketItemModel()
        {
        }
        public long ID { get; set; }
        public bool IsTableOfContents { get; set; }
        public string PageRange { get; set; }
        public long RenditionID { get; set; }
        public FinalPacketItemModel(Meldanix.Types.Element item)
        {
        }
    }
}
