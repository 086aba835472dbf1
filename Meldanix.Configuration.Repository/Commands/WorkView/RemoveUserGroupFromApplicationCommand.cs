using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.WorkView;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Represents a command to remove a user group from am application.
    /// see <see cref="Meldanix.Configuration.Repository.Items.WVApplication.DetachUserGroupAsync" /> for details.
    /// </summary>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    /// <seealso cref="ICommandInternal" />
    public class RemoveUserGroupFromApplicationCommand : CommandBase, ICommandInternal
    {
        #region Properties
        /// <summary>
        /// Gets the application whose user group list is being modified.
        /// </summary>
        public WVApplication Application
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the user group that is being removed from the application.
        /// </summary>
        public UserGroup UserGroup
        {
            get;
            private set;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveUserGroupFromApplicationCommand" /> class.
        /// </summary>
        /// <param name="wvApp">The application to remove the user group from.</param>
        /// <param name="ug">The user group to remove from the application.</param>
        public RemoveUserGroupFromApplicationCommand(WVApplication wvApp, UserGroup ug)
            : base(RepositoryCommandType.RemoveUserGroupFromApplication, CommandScope.None)
        {
            Application = wvApp;
            UserGroup = ug;
        }
        #endregion

        #region Command Implementation
        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Marks the application and its parents dirty, because only the application's user
            // group list changes and the group itself is left untouched.
            return ReturnItemAndParentsAsync(Application, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Returns true when the application has been deleted, since a command that targets a
            // removed item has nothing left to act on.
            if (removeIDList.Contains(Application.ID))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region ICommandInternal Implementation
        Task ICommandInternal.ExecuteAsync(Repository repository,
            ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Only the application-side link is dropped here; the server-side removal is carried
            // by the serialized command data.
            return Application.DetachUserGroupAsync(UserGroup);
        }
        #endregion

        #region ICommand Implementation
        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The server receives only the two IDs; the group's rights are not sent, so applying
            // the change needs nothing more than the pair.
            command.SetProperty("ApplicationID",
                Utility.GetItemIDAsPropertyValue(Application.ID));
            command.SetProperty("UserGroupID",
                Utility.GetItemIDAsPropertyValue(UserGroup.ID));
            return Task.FromResult(command);
        }
        #endregion
    }
}
