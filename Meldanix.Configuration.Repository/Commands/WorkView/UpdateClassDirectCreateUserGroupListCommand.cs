/*
 * Replaces the set of user groups allowed to create instances of a WorkView class directly. When
 * the flag given at construction is set, ExecuteAsync detaches every group the class currently
 * lists and then attaches each supplied group. When the flag is clear, execution changes nothing.
 * SerializeAsync always sends the supplied group IDs and the class ID, and the explicit interface
 * method just awaits the public ExecuteAsync.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	public class UpdateClassDirectCreateUserGroupListCommand : CommandBase, ICommandInternal, ICommand
	{
		private IEnumerable<UserGroup> _userGroups;

		private WVClass _class;

		/// <summary>
		/// False skips the detach and attach steps, leaving the in-memory class unchanged while
		/// serialization still carries the list.
		/// </summary>
		private bool _updateUnderlyingClassOnExecute;

		public UpdateClassDirectCreateUserGroupListCommand(IEnumerable<UserGroup> userGroupsAllowedToDirectCreate, WVClass cls, bool updateUnderlyingClassOnExecute)
			: base(RepositoryCommandType.WorkViewUpdateClassDirectCreateUserGroupListCommand, CommandScope.None)
		{
			_userGroups = userGroupsAllowedToDirectCreate;
			_class = cls;
			_updateUnderlyingClassOnExecute = updateUnderlyingClassOnExecute;
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_class, cancellation);
		}

		public override bool AllowMultiple => false;

		public override bool IsEqualTo(ICommand command)
		{
			if (command is UpdateClassDirectCreateUserGroupListCommand updateClassDirectCreateUserGroupListCommand)
			{
				return updateClassDirectCreateUserGroupListCommand._class == _class;
			}
			return false;
		}

		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			return removeIDList.Contains(_class.ID);
		}

		public async Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			if (!_updateUnderlyingClassOnExecute)
			{
				return;
			}
			// Detach all, then attach: for current {A, B} and supplied {B, C}, A and B are
			// detached and then B and C are attached.
			foreach (UserGroup group in await _class.GetUserGroupsAllowedToDirectlyCreateAsync())
			{
				await _class.DetachDirectCreateUserGroupAsync(group);
			}
			foreach (UserGroup userGroup in _userGroups)
			{
				await _class.AttachDirectCreateUserGroupAsync(userGroup);
			}
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData clientRepositoryCommandData = new ClientRepositoryCommandData(CommandType);
			// An empty supplied list sends an empty array; with the flag set, ExecuteAsync then
			// detaches every current group and attaches none.
			clientRepositoryCommandData.SetProperty("UserGroupIDs", _userGroups.Select((UserGroup f) => f.ID.DatabaseID).ToArray());
			clientRepositoryCommandData.SetProperty("ClassID", _class.ID.GetItemIDAsPropertyValue());
			return Task.FromResult(clientRepositoryCommandData);
		}

		async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			await ExecuteAsync(repository, context, cancellation);
		}
	}
}
