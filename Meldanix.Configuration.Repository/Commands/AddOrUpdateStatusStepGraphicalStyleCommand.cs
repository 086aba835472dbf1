/*
 * Records a graphical style for a status step or another repository item acting as its scope.
 * Execution does nothing locally; SerializeAsync carries the change by sending the scope's type
 * and ID plus the style's data object. The constructor derives a status step ID that is used when
 * pruning commands after deletions. IsEqualTo compares item and style, and AllowMultiple is false.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	public class AddOrUpdateStatusStepGraphicalStyleCommand : CommandBase, ICommandInternal {
		private Items.RepositoryItem _repositoryItem;
		private Items.StatusStepGfxStyle _graphicalStyle;

		private ItemID _statusStepID;

		public AddOrUpdateStatusStepGraphicalStyleCommand(Items.RepositoryItem repositoryItem, Items.StatusStepGfxStyle graphicalStyle)
			: base(RepositoryCommandType.AddScopedGfxStyle, CommandScope.None)
		{
			_repositoryItem = repositoryItem;
			_graphicalStyle = graphicalStyle;

			// A StatusStep always yields its ID. An IStatusStep yields its ID only when
			// ScanProcessID is non-null, and null otherwise. Any other item leaves _statusStepID
			// null.
			if(_repositoryItem is Items.StatusStep) {
				_statusStepID = ((Items.StatusStep)_repositoryItem).ID;
			} else if(_repositoryItem is Items.IStatusStep) {
				var statusStep = (Items.IStatusStep)_repositoryItem;
				_statusStepID = statusStep.ScanProcessID != null ? statusStep.ID : null;
			}
		}

		public ItemID StatusStepID => _statusStepID;

		/// <summary>
		///     Indicates whether more than one command is allowed in the queue. False by default.
		/// </summary>
		public override bool AllowMultiple => false;

		public override bool IsEqualTo(ICommand command)
		{
			var graphicalStyleCommand = command as AddOrUpdateStatusStepGraphicalStyleCommand;
			// Both the item and the style are compared by reference, so a distinct style object
			// with equal values counts as a different command.
			return graphicalStyleCommand != null
				&& graphicalStyleCommand._repositoryItem == _repositoryItem
				&& graphicalStyleCommand._graphicalStyle == _graphicalStyle;
		}

		/// <summary>
		///     Gets the <see cref="Items.RepositoryItem"/> that will be modified when executing this command.
		/// </summary>
		public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_repositoryItem, cancellation);
		}

		/// <summary>
		///     Removes any deleted items references from the command.
		/// </summary>
		/// <returns>Returns true if the command should be removed from the CommandManager.</returns>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// The null check avoids looking up a missing status step ID; the item's own ID is
			// still checked either way.
			if (_statusStepID != null && removeIDList.Contains(_statusStepID)) {
				return true;
			}

			return removeIDList.Contains(_repositoryItem.ID);
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// No local change is applied; the style reaches its destination only through the
			// serialized data.
			return Task.CompletedTask;
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			var command = new ClientRepositoryCommandData(CommandType);

			// The scope is identified by its item type cast to long together with its ID.
			command.SetProperty("ScopeType", (long)_repositoryItem.ID.Type);
			command.SetProperty("Scope", Utility.GetItemIDAsPropertyValue(_repositoryItem.ID));

			command.AddDataObject(_graphicalStyle.DataObject, string.Empty);

			return Task.FromResult(command);
		}
	}
}
