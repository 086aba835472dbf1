/*
 * Adds a user to an approval role when run, through the role's InternalAddUserAsync, and
 * serializes the pair as the database IDs of the role and the user.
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
    public class AddUserToApprovalRoleCommand : CommandBase, ICommandInternal
    {
        //inputs
        WFApprovalRole _role;
        User _user;

        public AddUserToApprovalRoleCommand(WFApprovalRole role, User user) : 
            base(Common.Core.Configuration.Repository.RepositoryCommandType.WFApprovalsAddUserToApprovalRole, CommandScope.None)
        {
            _role = role;
            _user = user;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the role and its parents are reported dirty; the user is not.
            return ReturnItemAndParentsAsync(_role, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Unlike the process commands, this returns true when either the role or the user is
            // in the removal list, since execution and serialization read both.
            return removeIDList.Contains(_role.ID) || removeIDList.Contains(_user.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return _role.InternalAddUserAsync(_user);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            // Raw DatabaseID values are written here, not Utility.GetItemIDAsPropertyValue as in
            // the process commands.
            data.SetProperty("RoleID", _role.ID.DatabaseID);
            data.SetProperty("UserID", _user.ID.DatabaseID);
            return Task.FromResult(data);
        }
    }
}
