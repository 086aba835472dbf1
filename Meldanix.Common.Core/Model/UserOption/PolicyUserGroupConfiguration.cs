namespace Meldanix.Common.Core.Model.UserOption
{
    /// <summary>
    /// The user groups of a user option policy: those assigned to it, and those that may still be.
    /// </summary>
    public class PolicyUserGroupConfiguration
    {
        public PolicyUserGroupConfiguration()
        {
            AssignedUserGroups = new ModelListBase<UserGroupConfiguration>();
            AvailableUserGroups = new ModelListBase<UserGroupConfiguration>();
        }

        public ModelListBase<UserGroupConfiguration> AssignedUserGroups { get; private set; }

        public ModelListBase<UserGroupConfiguration> AvailableUserGroups { get; private set; }
    }
}
