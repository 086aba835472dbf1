using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	/// <summary>
	/// Adds an existing user to an existing role. _updateLB is passed to the role and also
	/// serialized for the server.
	/// </summary>
	public class AddUserToRoleCommand : CommandBase, ICommandInternal {
		private Items.Role _role;
		private Items.User _user;
		private bool _updateLB;

		public AddUserToRoleCommand(Items.Role role, Items.User user, bool updateLB)
			: base(RepositoryCommandType.AddUserToRole, CommandScope.None)
		{
			_role = role;
			_user = user;
			_updateLB = updateLB;
		}

		/// <summary>
		///     Gets the <see cref="Items.RepositoryItem"/> that will be modified when executing this command.
		/// </summary>
		public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Only the role is marked dirty. The user is not.
			return ReturnItemAndParentsAsync(_role, cancellation);
		}

		/// <summary>
		///     Removes any deleted items references from the command.
		/// </summary>
		/// <returns>Returns true if the command should be removed from the CommandManager.</returns>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// Membership cannot stand without both ends, so the command is dropped if either the
			// role or the user is deleted.
			return removeIDList.Contains(_role.ID) || removeIDList.Contains(_user.ID);
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// Uses the internal add, so the local model matches what the serialized command will
			// do on the server.
			return _role.InternalAddUserAsync(_user, _updateLB, cancellation);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			var command = new ClientRepositoryCommandData(CommandType);

			command.SetProperty("RoleID", Utility.GetItemIDAsPropertyValue(_role.ID));
			command.SetProperty("UserID", Utility.GetItemIDAsPropertyValue(_user.ID));
			// Sent as a bool property so the server applies the same UpdateLB choice that was used
			// locally.
			command.SetProperty("UpdateLB", _updateLB);

			return Task.FromResult(command);
		}
	}
}
