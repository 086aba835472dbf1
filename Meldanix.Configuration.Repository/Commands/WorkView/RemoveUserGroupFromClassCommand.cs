/*
 * Builds a command that removes one user group from a WorkView class. The constructor stores the
 * group and the class. ExecuteAsync detaches the group from the class through the class's
 * user-group access interface. SerializeAsync writes the group ID, the class ID and the class's
 * default screen ID into command data. GetDirtyItemsAsync and RemoveDeletedItems both look only at
 * the class.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.WorkView;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Represents a command to remove a user group from a WorkView class.
    /// </summary>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    /// <seealso cref="ICommandInternal" />
    public class RemoveUserGroupFromClassCommand : CommandBase, ICommandInternal
    {
        #region Private Fields
        private UserGroup _userGroup;
        private WVClass _class;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveUserGroupFromClassCommand" /> class.
        /// </summary>
        /// <param name="userGroup">The user group to remove from the class.</param>
        /// <param name="cls">The class to remove the user group from.</param>
        public RemoveUserGroupFromClassCommand(UserGroup userGroup, WVClass cls)
            : base(RepositoryCommandType.RemoveUserGroupFromClass, CommandScope.None)
        {
            _userGroup = userGroup;
            _class = cls;
        }
        #endregion

        #region Command Implementation
        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the class goes to the base helper; the user group is not part of the dirty set.
            return ReturnItemAndParentsAsync(_class, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // The user group's ID is not checked, so a list that deletes only the group gives
            // false.
            if (removeIDList.Contains(_class.ID))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region ICommandInternal Implementation
        Task ICommandInternal.ExecuteAsync(Repository connector, ExecuteCommandContext context,
            CancellationToken cancellation)
        {
            // The cast reaches DetachUserGroupAsync through
            // IUserGroupAccessWithRights<AccessRight>, which WVClass implements. The task is
            // returned without awaiting, so its completion and any exception pass straight to the
            // caller.
            return ((IUserGroupAccessWithRights<AccessRight>)_class).DetachUserGroupAsync(_userGroup);
        }
        #endregion

        #region ICommand Implementation
        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("UserGroupID",
                                Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            command.SetProperty("ClassID",
                Utility.GetItemIDAsPropertyValue(_class.ID));
            // DefaultRMScreenID is read from the class when serializing, not when the command is
            // built, so it reflects the class at that time.
            command.SetProperty("DefaultScreenID",
                Utility.GetItemIDAsPropertyValue(_class.DefaultRMScreenID));
            return Task.FromResult(command);
        }
        #endregion
    }
}
