/*
 * Removes a user from an approval role through InternalRemoveUserAsync. It mirrors
 * AddUserToApprovalRoleCommand in dirty items, deletion check and payload; only the command type
 * and the role call differ.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Services.Client;
using Meldanix.Common.Core.Configuration;
using System.Threading;

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
    public class RemoveUserFromApprovalRoleCommand : CommandBase, ICommandInternal
    {
        //inputs
        WFApprovalRole _role;
        User _user;

        public RemoveUserFromApprovalRoleCommand(WFApprovalRole role, User user) : 
            base(Common.Core.Configuration.Repository.RepositoryCommandType.WFApprovalsRemoveUserFromApprovalRole, CommandScope.None)
        {
            _role = role;
            _user = user;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the role and its parents are reported dirty.
            return ReturnItemAndParentsAsync(_role, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Returns true if either the role or the user is being deleted, because execution and
            // serialization both read the user as well as the role.
            return removeIDList.Contains(_role.ID) || removeIDList.Contains(_user.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return _role.InternalRemoveUserAsync(_user);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            // RoleID and UserID are the same keys the add command sends, written as raw database
            // IDs.
            data.SetProperty("RoleID", _role.ID.DatabaseID);
            data.SetProperty("UserID", _user.ID.DatabaseID);
            return Task.FromResult(data);
        }
    }
}
