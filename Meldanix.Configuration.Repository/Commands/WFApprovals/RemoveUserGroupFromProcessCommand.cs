/*
 * Detaches a user group from an approval process at execution and serializes the process and group
 * IDs. The process and its parents are marked dirty. The command is dropped only when the process,
 * not the group, is being deleted.
 */
using System.Linq;
using System.Threading.Tasks;

using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

#nullable enable

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
	public class RemoveUserGroupFromProcessCommand : CommandBase, ICommandInternal
	{
		private WFApprovalProcess _process;
		private UserGroup _userGroup;

		#region Constructors

		public RemoveUserGroupFromProcessCommand( WFApprovalProcess process, UserGroup userGroup )
			: base( RepositoryCommandType.WfApprovalRemoveUserGroupFromProcess, CommandScope.None )
		{
			_process = process;
			_userGroup = userGroup;
		}

		#endregion

		async Task ICommandInternal.ExecuteAsync( Repository repository, ExecuteCommandContext? context, System.Threading.CancellationToken cancellation )
		{
			// Executing runs the detach on the process object.
			await _process.DetachUserGroupAsync( _userGroup );
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync( System.Threading.CancellationToken cancellation )
		{
			var command = new ClientRepositoryCommandData( CommandType );
			// Both IDs are written in the item-ID property format under fixed keys.
			command.SetProperty( "ProcessID", _process.ID.GetItemIDAsPropertyValue() );
			command.SetProperty( "UserGroupID", _userGroup.ID.GetItemIDAsPropertyValue() );

			return Task.FromResult( command );
		}

		public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync( System.Threading.CancellationToken cancellation )
		{
			return ReturnItemAndParentsAsync( _process, cancellation );
		}

		public override bool RemoveDeletedItems( System.Collections.Generic.IEnumerable<ItemID> removeIDList )
		{
			// Deleting only the user group does not drop this command.
			return removeIDList.Contains( _process.ID );
		}
	}
}
