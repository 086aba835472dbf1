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
    /// Gives a user group access to a queue. The life cycle ID is filled in only when the command
    /// executes.
    /// </summary>
    public class AddUserGroupToQueueCommand : CommandBase, ICommandInternal
    {
        private ItemID _lifeCycleID = null;
        private readonly WFQueue _queue = null;
        private readonly UserGroup _userGroup = null;

        public AddUserGroupToQueueCommand(WFQueue queue, UserGroup userGroup)
            : base(RepositoryCommandType.AddUserGroupToQueue, CommandScope.LifeCycle)
        {
            _queue = queue;
            _userGroup = userGroup;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_queue, cancellation);
        }

        /// <summary>
        /// Before execution only the user group and queue IDs can match, because _lifeCycleID is
        /// still null.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            return removeIDList.Contains(_userGroup.ID) || (_queue != null && removeIDList.Contains(_queue.ID));
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return ExecuteAsync();

            async Task ExecuteAsync()
            {
                // This fetch sets LifeCycleID for scoping. It happens before the attach.
                _lifeCycleID = (await _queue.GetLifeCycleAsync(cancellation)).ID;
                await _queue.AttachUserGroupAsync(_userGroup, cancellation);
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            //Don't use WriteDataObject here, instead, use SetProperty.
            //AddUserGroupTo<NAME>Command serialize different than AddUserTo<NAME>Command!
            //This difference exists because of an issue discovered during a timer command deserialization.
            //Serializing two lifecycle items (timer, tasklist), tasklist calls into the action and userform, and because timers execute before 
            // userforms and actions the timer command will default to the previous properties and could break the repository.
            command.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue((await _queue.GetLifeCycleAsync(default(CancellationToken))).ID));
            // Serialization looks up the life cycle again, without using the caller's token,
            // rather than reading _lifeCycleID. This means it also works when serialization runs
            // without a prior execution.
            command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            return command;
        }
    }
}
