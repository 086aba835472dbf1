using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Defines a base class for all repository delete commands.
	/// </summary>
	/// <typeparam name="T">The type of repository item to be deleted.</typeparam>
	public class DeleteCommandBase<T>: CommandBase, ICommandInternal where T : Items.RepositoryItem
	{
		/// <summary>
		/// An empty name, as most derived delete commands pass, leaves the item ID out of the
		/// serialized data.
		/// </summary>
		private string _serializedIdPropertyName;
		private T _repositoryItem;

		/// <summary>
		/// Command used to delete the given <see cref="Items.RepositoryItem" /> and serialize the appropriate parameters for a specific <see cref="Items.RepositoryItem" />.
		/// </summary>
		/// <param name="commandRepositoryItemType">The <see cref="RepositoryItemType" />.</param>
		/// <param name="commandType">The command type.</param>
		/// <param name="serializedIdPropertyName">The name of the ID property to be serialized.</param>
		/// <param name="repositoryItem">The repository item to be deleted.</param>
		public DeleteCommandBase(RepositoryItemType commandRepositoryItemType, RepositoryCommandType commandType, string serializedIdPropertyName, T repositoryItem)
			: base(commandRepositoryItemType, commandType)
		{
			_serializedIdPropertyName = serializedIdPropertyName;
			_repositoryItem = repositoryItem;
		}

		/// <summary>
		/// Command used to delete the given <see cref="Items.RepositoryItem" /> and serialize the appropriate parameters for a specific <see cref="Items.RepositoryItem" />.
		/// </summary>
		/// <param name="commandType">The command type.</param>
		/// <param name="serializedIdPropertyName">The name of the ID property to be serialized.</param>
		/// <param name="repositoryItem">The repository item to be deleted.</param>
		public DeleteCommandBase(RepositoryCommandType commandType, string serializedIdPropertyName, T repositoryItem)
			: base(commandType)
		{
			_serializedIdPropertyName = serializedIdPropertyName;
			_repositoryItem = repositoryItem;
		}

		/// <summary>Gets a list of dirty items that this command will change</summary>
		public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// The deleted item and all its ancestors are marked dirty, since removing a child
			// changes its parents.
			return ReturnItemAndParentsAsync(_repositoryItem, cancellation);
		}

		/// <summary>
		/// Snapshot of any item ID that would be deleted when the client command is executed.
		/// </summary>
		/// <returns>A list of IDs, possibly empty, which will be deleted.</returns>
		public override IEnumerable<ItemID> GetDeletedItems()
		{
			// One ID per command; this throws if the command was built with a null item.
			yield return _repositoryItem.ID;
		}

		/// <summary>
		/// Notifies the command that deletions are no longer pending.
		/// </summary>
		/// <param name="removeIDList">The IDs that are were deleted.</param>
		/// <returns>True if the all the ids were reset, false otherwise.</returns>
		/// <remarks>
		/// Note this method is only executed on the client side. 
		/// Because commands are not get executed on the client unless all commands are saved to the server or all are saved on the client
		/// we know that if the items associated with a command are not going to be deleted. The reason this command is not being deleted
		/// is because one of its other related items is being deleted.
		/// For example, when deleting a <see cref="Items.ContentServerType" /> we would create a <see cref="Commands.DeleteContentServerTypeCommand" /> and all the default conditions.
		/// The <see cref="Commands.DeleteContentServerTypeCommand" /> would reside on the <see cref="Items.ContentServerType" />'s parent <see cref="Items.ContentServer" /> so when it looks
		/// for the item to delete it is already removed from the server and the client, so no command would be executed. We could fix it by trying to pass the ParentID with its type when created
		/// but that only solves the problem one level deep and still  wouldn't  work on the server side since all of the conditions are deleted during a Item delete.
		/// </remarks>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// Reset only for items never saved; a saved item still needs the server deletion this
			// command carries.
			if (removeIDList.Contains(_repositoryItem.ID)
				&& _repositoryItem.ID.IsSaved == false)
				return true;

			return false;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// The context is dropped; overrides see only the repository, the item and the token.
			return this.ExecuteOverrideAsync(repository, _repositoryItem, cancellation);
		}

		/// <summary>
		/// Derived class should override this method to perform the actual execution.
		/// </summary>
		/// <param name="repository">The repository</param>
    /// <param name="repositoryItem">The repository item to be deleted.</param>
    /// <param name="cancellation">The cancellation token.</param>
    /// <returns>The completed task.</returns>
    protected virtual Task ExecuteOverrideAsync(Repository repository, T repositoryItem, CancellationToken cancellation)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Serialize the command to be executed on the server.
		/// </summary>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The command data.</returns>
		public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			// The command type is always set, whether or not an ID property is written.
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);

			if (!string.IsNullOrWhiteSpace(_serializedIdPropertyName))
			{
				command.SetProperty(_serializedIdPropertyName, Utility.GetItemIDAsPropertyValue(_repositoryItem.ID));
			}

			// Called after the ID property, so overrides may add to it or replace it.
			await SerializeOverrideAsync(command, _repositoryItem, cancellation).ConfigureAwait(false);

			return command;
		}

		/// <summary>
		/// Serialize the command to be executed on the server.
		/// </summary>
		/// <param name="command">The command to serialize.</param>
		/// <param name="repositoryItem">The repository item for this command.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The command data.</returns>
		protected virtual Task SerializeOverrideAsync(RepositoryCommandData command, T repositoryItem, CancellationToken cancellation)
		{
			return Task.CompletedTask;
		}
	}
}
