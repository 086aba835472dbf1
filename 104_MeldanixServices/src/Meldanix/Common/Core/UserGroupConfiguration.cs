namespace Meldanix.Common.Core
{
    public class UserGroupConfiguration
    {
        public long UserGroupId { get; set; }
    }
}
