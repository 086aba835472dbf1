namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// This command deatches a user group from a workflow lifecycle.
    /// </summary>
    public class RemoveUserGroupFromLifeCycleCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// Class instance used to reference the WorkFlow LifeCycle being affected
        /// </summary>
        private readonly WFLifeCycle _lifeCycle;
        /// <summary>
        /// Class instance used to reference the User Group that's being detached from the LifeCycle.
        /// </summary>
        private readonly UserGroup _userGroup;


        /// <summary>
        /// Constructor for RemoveUserGroupFromLifeCycleCommand
        /// </summary>
        /// <param name="lifeCycle">WFLifeCycle object</param>
        /// <param name="userGroup">UserGroup Object</param>
        public RemoveUserGroupFromLifeCycleCommand(WFLifeCycle lifeCycle, UserGroup userGroup)
            : base(RepositoryCommandType.RemoveUserGroupFromLifeCycle, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
            _userGroup = userGroup;
        }
        /// <summary>
        /// Read straight from the life cycle, so it is available before execution, unlike the other
        /// life-cycle-scoped commands, which capture it in ExecuteAsync. A null life cycle makes
        /// this throw.
        /// </summary>
        public override ItemID LifeCycleID => _lifeCycle.ID;

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            
            // Even with the null guard here, ExecuteAsync and SerializeAsync still dereference
            // _lifeCycle unconditionally.
            if ((_lifeCycle != null) && removeIDList.Contains(_lifeCycle.ID)) return true;
            // Deleting the user group makes this command obsolete.
            return removeIDList.Contains(_userGroup.ID);
        }

        /// <summary>
        /// Detaches the user group from the life cycle.
        /// </summary>
        /// <param name="repository">Repository to be changed</param>
        /// <param name="context">Context of the Execute Command</param>
        /// <param name="cancellation">Cancellation token used for task cancellation</param>
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // No life cycle ID needs capturing here, because LifeCycleID reads it directly.
            return _lifeCycle.DetachUserGroupAsync(_userGroup, cancellation);
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty(
                "LifeCycleID", Utility.GetItemIDAsPropertyValue(_lifeCycle.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));

            return Task.FromResult(command);
        }
    }
}
