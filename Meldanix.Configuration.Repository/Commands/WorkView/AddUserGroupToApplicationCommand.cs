/*
 * Queues a grant of a user group's rights on a WorkView application. ExecuteAsync applies it
 * locally, and serialization sends the application ID, the user group ID and the rights value. If
 * the application already lists the group, the rights on that entry are overwritten instead of a
 * second entry being attached, so running the command twice still leaves one entry. The
 * application alone drives both the dirty set and removal on delete.
 */
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;

using System.Linq;
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class AddUserGroupToApplicationCommand : CommandBase, ICommandInternal, ICommand
    {
        public AddUserGroupToApplicationCommand(WVApplication wvApp, UserGroup ug, long rights)
            : base(RepositoryCommandType.WV_ApplicationAddUserGroup, CommandScope.None)
        {
            Application = wvApp;
            UserGroup = ug;
            Rights = rights;
        }

        public WVApplication Application { get; private set; }
        public UserGroup UserGroup { get; private set; }

        public long Rights { get; private set; }

        public override bool AllowMultiple => false;

        /// <summary>
        /// Rights is not compared, so a command granting rights 4 and another granting rights 8 to
        /// the same group on the same application count as equal.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            if (command is AddUserGroupToApplicationCommand c
                && c.Application == Application
                && c.UserGroup == UserGroup)
            {
                return true;
            }
            return false;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(Application, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only the application's ID is checked, so a deleted user group on its own does not
            // make this method return true.
            if (removeIDList.Contains(Application.ID))
                return true;

            return false;
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation) 
        {
            var app = await Application.GetUserGroupsWithAccessAsync(cancellation);
            // FirstOrDefault yields null when the group has no entry yet, and that null selects
            // the attach branch below; otherwise the existing entry's rights are replaced.
            UserGroupWithRights ugr = app.Where(u => u.UserGroup == UserGroup).FirstOrDefault();

            if (ugr == null)
                await Application.AttachUserGroupAsync(UserGroup, Rights);
            else
                ugr.InternalSetRights(Rights);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData data = new ClientRepositoryCommandData(this.CommandType);
            data.SetProperty("ApplicationID", Utility.GetItemIDAsPropertyValue(Application.ID));
            data.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(UserGroup.ID));
            data.SetProperty("Rights", Rights);
            return Task.FromResult(data);
        }
    }
}
