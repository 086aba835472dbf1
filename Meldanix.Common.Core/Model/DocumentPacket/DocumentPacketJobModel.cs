namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class DocumentPacketJobModel
    {
        public string ArchiveDocTypeName { get; set; }
        public Meldanix.Types.Element BackingElement { get; set; }
        public string TemplateName { get; set; }
        public object UserName { get; set; }
    }
}
