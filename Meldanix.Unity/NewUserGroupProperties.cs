namespace Meldanix.Unity
{
    /// <summary>
    /// Container for properties of a "New" <see cref="UserGroup"/> to be created with <see cref="UserAdministration"/>,
    /// via <see cref="UserAdministration.CreateNewUserGroupProperties(UserGroup, string)"/>.
    /// </summary>
    public sealed class NewUserGroupProperties
    {
        /// <summary>
        /// The <see cref="UserGroup"/> that is to be copied as a template for creating another user group.
        /// </summary>
        public UserGroup TemplateUserGroup { get; }

        /// <summary>
        /// The Name of the new <see cref="UserGroup"/> to be created.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Internal so that instances come only from CreateNewUserGroupProperties, which rejects a
        /// null template and an empty name.
        /// </summary>
        internal NewUserGroupProperties(UserGroup templateUserGroup, string newUserGroupName)
        {
            // This class does not check its arguments; CreateUserGroup checks them again before
            // copying the group.
            TemplateUserGroup = templateUserGroup;
            Name = newUserGroupName;
        }
    }
}
