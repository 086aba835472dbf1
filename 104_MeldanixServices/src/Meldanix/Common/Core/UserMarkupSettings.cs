namespace Meldanix.Common.Core
{
    public class UserMarkupSettings
    {
        public long MarkupType { get; set; }
        public object UserID { get; set; }
    }
}
