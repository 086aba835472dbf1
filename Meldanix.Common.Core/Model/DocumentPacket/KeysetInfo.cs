namespace Meldanix.Common.Core.Model.DocumentPacket
{
    public class KeysetInfo
    {
        public object InstanceID { get; set; }
        public object Keywords { get; set; }
    }
}
