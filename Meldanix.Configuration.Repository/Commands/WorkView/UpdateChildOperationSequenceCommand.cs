/*
 * Records a change to the order of child operations under a parent WorkView operation. The
 * three-argument constructor moves one child to an index during ExecuteAsync. The single-argument
 * constructor sets the refreshing flag, so ExecuteAsync does nothing and the command only resends
 * the current order. With either constructor, SerializeAsync fetches the parent's child operations
 * and sends the parent ID with their database IDs in order.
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
	public class UpdateChildOperationSequenceCommand : CommandBase, ICommandInternal, ICommand
	{
		private WVOperation _parentOperation;

		private WVOperation _childOperation;

		private int _toIndex;

		/// <summary>
		/// True only for the refresh-only constructor, which leaves _childOperation null and
		/// _toIndex at 0.
		/// </summary>
		private bool _isRefreshing;

		public override bool AllowMultiple => false;

		public UpdateChildOperationSequenceCommand(WVOperation parentOperation, WVOperation childOperation, int toIndex)
			: base(RepositoryCommandType.WorkViewUpdateChildOperationSequenceCommand, CommandScope.None)
		{
			_parentOperation = parentOperation;
			_childOperation = childOperation;
			_toIndex = toIndex;
			_isRefreshing = false;
		}

		public UpdateChildOperationSequenceCommand(WVOperation parentOperation)
			: base(RepositoryCommandType.WorkViewUpdateChildOperationSequenceCommand, CommandScope.None)
		{
			_parentOperation = parentOperation;
			_isRefreshing = true;
		}

		/// <summary>
		/// Compares only the parent operation, so a refresh and a move under the same parent
		/// compare equal.
		/// </summary>
		public override bool IsEqualTo(ICommand command)
		{
			if (command is UpdateChildOperationSequenceCommand updateChildOperationSequenceCommand)
			{
				return updateChildOperationSequenceCommand._parentOperation == _parentOperation;
			}
			return false;
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_parentOperation, cancellation);
		}

		/// <summary>
		/// Only the parent is checked, so this returns false when just the moved child was deleted.
		/// </summary>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			return removeIDList.Contains(_parentOperation.ID);
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			if (!_isRefreshing)
			{
				return _parentOperation.MoveChildOperationToIndexAsync(_childOperation, _toIndex);
			}
			return Task.CompletedTask;
		}

		public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
			command.SetProperty("ParentOperationID", _parentOperation.ID.GetItemIDAsPropertyValue());
			ClientRepositoryCommandData clientRepositoryCommandData = command;
			// Fetched with CancellationToken.None, so the cancellation argument does not stop this
			// call.
			IEnumerable<WVOperation> enumerable = await _parentOperation.GetChildOperationsAsync(CancellationToken.None);
			clientRepositoryCommandData.SetProperty("Sequence", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(enumerable, (WVOperation o) => o.ID.DatabaseID)));
			return command;
		}
	}
}
