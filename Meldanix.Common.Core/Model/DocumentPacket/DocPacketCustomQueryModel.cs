namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class DocPacketCustomQueryModel : ModelBase
    {
    }
}
