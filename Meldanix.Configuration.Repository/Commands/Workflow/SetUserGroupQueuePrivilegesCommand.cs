/*
 * Applies one user or group's privileges on a workflow queue as a life-cycle-scoped repository
 * command. ExecuteAsync resolves the queue's life cycle, keeps its ID, and then passes the
 * privilege object to the queue. SerializeAsync writes the queue ID, the user or group ID and the
 * privilege value. IsEqualTo decides whether two such commands target the same queue and
 * principal, and RemoveDeletedItems whether the command is void after deletions.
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
    public class SetUserGroupQueuePrivilegesCommand : CommandBase, ICommandInternal
    {
        public SetUserGroupQueuePrivilegesCommand(WFQueue queue, UserOrGroupQueuePrivileges privs)
            : base(RepositoryCommandType.SetUserOrGroupQueuePrivileges, CommandScope.LifeCycle)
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
        /// A match needs the very same user or group object and queue IDs that compare equal with
        /// ==; the privilege values themselves are not compared. For any other command type the
        /// base comparison decides.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as SetUserGroupQueuePrivilegesCommand;
            if (cmd != null)
            {
                return ReferenceEquals(_privilege.UserOrUserGroup, cmd._privilege.UserOrUserGroup)
                    && _queue.ID == cmd._queue.ID;
            }
            return base.IsEqualTo(command);
        }

        /// <summary>
        /// Deleting the life cycle (known only after execution), the user or group, or the queue
        /// voids the command.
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
            // The life cycle ID is stored before the privileges are applied, so it is kept even if
            // the second call fails.
            _lifeCycleID = (await _queue.GetLifeCycleAsync(cancellation)).ID;

            await _queue.SetUserOrGroupQueuePrivilegesAsync(_privilege, cancellation);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            command.SetProperty("QueueID", Utility.GetItemIDAsPropertyValue(_queue.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_privilege.UserOrUserGroup.ID));
            // The privilege value is cast to long so it is written as a number.
            command.SetProperty("Privs", (long)_privilege.Privs);

            return System.Threading.Tasks.Task.FromResult(command);
        }

        #region Private

        readonly WFQueue _queue;
        /// <summary>
        /// Carries both the target user or group and the privileges to apply to it.
        /// </summary>
        readonly UserOrGroupQueuePrivileges _privilege;

        /// <summary>
        /// Set by ExecuteAsync and returned by LifeCycleID.
        /// </summary>
        ItemID _lifeCycleID;

        #endregion
    }
}
