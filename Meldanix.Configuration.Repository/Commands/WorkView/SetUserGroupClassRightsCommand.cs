using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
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
    /// Represents a command to set the rights of a user group for a WorkView class
    /// see <see cref="Meldanix.Configuration.Repository.Items.WVClass.AttachUserGroupAsync" /> for details.
    /// </summary>
    /// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
    /// <seealso cref="ICommandInternal" />
    public class SetUserGroupClassRightsCommand : CommandBase, ICommandInternal
    {
        #region Private Fields
        private UserGroupWithRights<AccessRight> _userGroupRights;
        private UserGroup _userGroup;
        private WVClass _class;
        private AccessRight _rights;
        private UserGroupWithRights<AccessRight> _addedUserGroupRight;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="SetUserGroupClassRightsCommand" /> class.
        /// </summary>
        /// <param name="userGroupRights">An existing user group rights wrapper class</param>
        /// <param name="cls">The cls.</param>
        /// <param name="newRights">The rights.</param>
        public SetUserGroupClassRightsCommand(
            UserGroupWithRights<AccessRight> userGroupRights, WVClass cls, AccessRight newRights)
            : this(userGroupRights.UserGroup, cls, newRights)
        {
            // When an existing wrapper is given, it is updated in place during execution without a
            // lookup.
            _userGroupRights = userGroupRights;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="SetUserGroupClassRightsCommand" /> class.
        /// </summary>
        /// <param name="userGroup">User Group that we are making the modifications to</param>
        /// <param name="cls">The class.</param>
        /// <param name="rights">The rights.</param>
        public SetUserGroupClassRightsCommand(UserGroup userGroup, WVClass cls, AccessRight rights)
            : base(RepositoryCommandType.SetUserGroupClassRights, CommandScope.None)
        {
            // The rights are applied only when the command executes; the constructor changes
            // nothing.
            _userGroup = userGroup;
            _class = cls;
            _rights = rights;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the wrapper class for the user group being updated in this command.
        /// </summary>
        /// <remarks>
        /// This property will be null until the command has successfully executed.
        /// </remarks>
        public UserGroupWithRights<AccessRight> UserGroupRight
        {
            // This stays null when an existing group's rights were updated in place; it is set
            // only when the group had to be attached.
            get { return _addedUserGroupRight; }
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override bool AllowMultiple
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            var c = command as SetUserGroupClassRightsCommand;
            // Matching uses the class and the group only, so the latest rights for a pair replace
            // any pending ones.
            return c != null && c._class == _class && c._userGroup == _userGroup;
        }

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_class, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (removeIDList.Contains(_class.ID) || removeIDList.Contains(_userGroup.ID))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region ICommandInternal Implementation
        async Task ICommandInternal.ExecuteAsync(Repository connector,
            ExecuteCommandContext context, CancellationToken cancellation)
        {
            IUserGroupAccessWithRights<AccessRight> userGroups = _class;
            // Without a wrapper, the class's groups are searched by reference; a match updates the
            // group's rights and no match attaches the group.
            var userGroupRights = _userGroupRights ??
                                  userGroups.UserGroupsWithAccess.FirstOrDefault(o => o.UserGroup == _userGroup);
            if (userGroupRights != null)
            {
                // Changes the existing wrapper without attaching again, so the group does not
                // appear twice in the class's list.
                userGroupRights.InternalSetRights(_rights);
            }
            else
            {
                _addedUserGroupRight =
                    await userGroups.AttachUserGroupAsync(_userGroup, _rights);
            }
        }
        #endregion

        #region CommandBase Overrides
        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("UserGroupID",
                                Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            command.SetProperty("ClassID",
                Utility.GetItemIDAsPropertyValue(_class.ID));
            // The default screen ID is sent alongside the rights, as in the remove-from-class
            // command.
            command.SetProperty("DefaultScreenID",
                Utility.GetItemIDAsPropertyValue(_class.DefaultRMScreenID));
            // The rights are sent as their numeric enum value, so combined flags arrive as a
            // single number.
            command.SetProperty("Rights", (long)_rights);
            return Task.FromResult(command);
        }
        #endregion
    }
}
