namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to update a role.
    /// </summary>
    public class UpdateRoleCommand : UpdateCommandBase<Role>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="UpdateRoleCommand"/> command.
        /// </summary>
        /// <param name="role">The <see cref="Role"/> to update.</param>
        public UpdateRoleCommand(Role role)
            : base(RepositoryCommandType.UpdateRole, role, true)
        { }
    }
}
