using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Gives a user group access to a life cycle. Both items must be non-null at construction,
    /// because LifeCycleID and serialization dereference them.
    /// </summary>
    public class AddUserGroupToLifeCycleCommand : CommandBase, ICommandInternal
    {
        private readonly WFLifeCycle _lifeCycle = null;
        private readonly UserGroup _userGroup = null;

        public AddUserGroupToLifeCycleCommand(WFLifeCycle lifeCycle, UserGroup userGroup)
            : base(RepositoryCommandType.AddUserGroupToLifeCycle, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
            _userGroup = userGroup;
        }

        public override ItemID LifeCycleID => _lifeCycle.ID;

        /// <summary>
        /// Only the life cycle is marked dirty. The user group is not reported.
        /// </summary>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycle != null && removeIDList.Contains(_lifeCycle.ID))
            {
                return true;
            }
            return removeIDList.Contains(_userGroup.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return _lifeCycle.AttachUserGroupAsync(_userGroup, cancellation);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            //Don't use WriteDataObject here, instead, use SetProperty.
            //AddUserGroupTo<NAME>Command serialize different than AddUserTo<NAME>Command!
            //This difference exists because of an issue discovered during a timer command deserialization.
            //Serializing two lifecycle items (timer, tasklist), tasklist calls into the action and userform, and because timers execute before 
            // userforms and actions the timer command will default to the previous properties and could break the repository.
            command.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue(_lifeCycle.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            // Serialization does no asynchronous work, so a completed task is returned.
            return Task.FromResult(command);
        }
    }
}
