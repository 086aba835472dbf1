/*
 * Applies one user's privileges on a workflow queue as a life-cycle-scoped repository command.
 * Execution follows the same path as the group variant: resolve the queue's life cycle, keep its
 * ID, then call SetUserOrGroupQueuePrivilegesAsync with the privilege object. It differs in its
 * command type and in serializing the principal under "UserID". Equality and deletion handling
 * compare the principal object and the queue ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Commands;
using Unity;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class SetUserQueuePrivilegesCommand : CommandBase, ICommandInternal
    {
        public SetUserQueuePrivilegesCommand(WFQueue queue, UserOrGroupQueuePrivileges privs)
            : base(RepositoryCommandType.SetUserQueuePrivileges, CommandScope.LifeCycle)
        {
            _queue = queue;
            _privilege = privs;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_queue, cancellation);
        }

        public override bool AllowMultiple => false;

        /// <summary>
        /// Matches only another user privilege command with the same principal object and an equal
        /// queue ID; other command types fall back to the base comparison.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as SetUserQueuePrivilegesCommand;
            if (cmd != null)
            {
                return ReferenceEquals(_privilege.UserOrUserGroup, cmd._privilege.UserOrUserGroup)
                    && _queue.ID == cmd._queue.ID;
            }
            return base.IsEqualTo(command);
        }

        /// <summary>
        /// The command is void once its life cycle (after execution), the user or the queue is
        /// deleted.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null
                && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            return removeIDList.Contains(_privilege.UserOrUserGroup.ID)
                || (_queue != null && removeIDList.Contains(_queue.ID));
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Resolved first so LifeCycleID is available even if applying the privileges throws.
            _lifeCycleID = (await _queue.GetLifeCycleAsync(cancellation)).ID;

            await _queue.SetUserOrGroupQueuePrivilegesAsync(_privilege, cancellation);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
            // The principal goes under "UserID" here, where the group command uses "UserGroupID".
            command.SetProperty("UserID", Utility.GetItemIDAsPropertyValue(_privilege.UserOrUserGroup.ID));
            // Written as a long so the privilege value travels as a number.
            command.SetProperty("Privs", (long)_privilege.Privs);

            return System.Threading.Tasks.Task.FromResult(command);
        }

        #region Private

        readonly WFQueue _queue;
        readonly UserOrGroupQueuePrivileges _privilege;

        /// <summary>
        /// Set by ExecuteAsync; unset beforehand.
        /// </summary>
        ItemID _lifeCycleID;

        #endregion
    }
}
