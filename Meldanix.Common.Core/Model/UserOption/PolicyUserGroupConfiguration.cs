namespace Meldanix.Common.Core.Model.UserOption
{
    public class PolicyUserGroupConfiguration
    {
        public object AssignedUserGroups { get; set; }
        public object AvailableUserGroups { get; set; }
    }
}
