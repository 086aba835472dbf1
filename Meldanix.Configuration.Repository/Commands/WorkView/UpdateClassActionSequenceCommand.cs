/*
 * Records moving one action to a new index inside a WorkView class. ExecuteAsync calls the class's
 * move, and GetDirtyItemsAsync marks the class and its parents. SerializeAsync sends the database
 * IDs of the class's Actions in their current order together with the class's default screen ID.
 * It adds no class ID property.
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
	public class UpdateClassActionSequenceCommand : CommandBase, ICommandInternal, ICommand
	{
		private WVClass _parentClass;

		private WVAction _action;

		private int _toIndex;

		public override bool AllowMultiple => false;

		public UpdateClassActionSequenceCommand(WVClass parentClass, WVAction action, int toIndex)
			: base(RepositoryCommandType.WorkViewUpdateClassActionSequenceCommand, CommandScope.None)
		{
			_parentClass = parentClass;
			_action = action;
			_toIndex = toIndex;
		}

		/// <summary>
		/// Matches any other action move on the same class, whatever action or index it carries.
		/// </summary>
		public override bool IsEqualTo(ICommand command)
		{
			if (command is UpdateClassActionSequenceCommand updateClassActionSequenceCommand)
			{
				return updateClassActionSequenceCommand._parentClass == _parentClass;
			}
			return false;
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_parentClass, cancellation);
		}

		/// <summary>
		/// True when either the class or the moved action is in the deleted list; the action is not
		/// checked once the class matches.
		/// </summary>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			return removeIDList.Contains(_parentClass.ID) || removeIDList.Contains(_action.ID);
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return _parentClass.MoveActionToIndexAsync(_action, _toIndex);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData clientRepositoryCommandData = new ClientRepositoryCommandData(CommandType);
			// The order comes from Actions when SerializeAsync runs, not from _toIndex.
			clientRepositoryCommandData.SetProperty("Sequence", _parentClass.Actions.Select((WVAction o) => o.ID.DatabaseID).ToArray());
			clientRepositoryCommandData.SetProperty("DefaultScreenID", _parentClass.DefaultRMScreenID.GetItemIDAsPropertyValue());
			return Task.FromResult(clientRepositoryCommandData);
		}
	}
}
