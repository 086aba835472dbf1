using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Defines a base class for all repository delete commands for items that are attached to a repository item through a relation that is not the default Parent/Child relation. (IE the attachment is xxx_ParentID instead of a ParentID)
	/// </summary>
	/// <typeparam name="T">The type of repository item to be deleted.</typeparam>
	/// <typeparam name="Tattach">The type of repository item to which the item is attached.</typeparam>
	public class DeleteCommandAttachedToBase<T, Tattach> : CommandBase, ICommandInternal
		where T : Items.RepositoryItem
		where Tattach : Items.RepositoryItem
	{
		/// <summary>
		/// An empty or whitespace name leaves the deleted item's ID out of the serialized data.
		/// </summary>
		private string _serializedIdPropertyName;
		private T _repositoryItem;
		/// <summary>
		/// Command used to delete item of type <typeparamref name="T"/> that is attached to an item of type <typeparamref name="Tattach"/>.
		/// </summary>
		/// <param name="commandType">The command type.</param>
		/// <param name="serializedIdPropertyName">The name of the ID property to be serialized.</param>
		/// <param name="repositoryItem">The repository item to be deleted.</param>
		/// <param name="serializedAttachedIdPropertyName">The name of the attached ID property to be serialized.</param>
		/// <param name="attachToRepositoryItem">The item to which the deleted item is attached.</param>
		public DeleteCommandAttachedToBase(RepositoryCommandType commandType, string serializedIdPropertyName, T repositoryItem, string serializedAttachedIdPropertyName, Tattach attachToRepositoryItem)
			: base(commandType)
		{
			_serializedIdPropertyName = serializedIdPropertyName;
			_repositoryItem = repositoryItem;
			_serializedAttachedIdPropertyName = serializedAttachedIdPropertyName;
			_attachToRepositoryItem = attachToRepositoryItem;
		}
		/// <summary>
		/// An empty or whitespace name leaves the attached item's ID out of the serialized data.
		/// </summary>
		private string _serializedAttachedIdPropertyName;
		private Tattach _attachToRepositoryItem;

		/// <summary>Gets a list of dirty items that this command will change</summary>
		public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Reports the attached item and its ancestors, not the deleted item, because the
			// change happens on the item the deleted one is attached to.
			return ReturnItemAndParentsAsync(_attachToRepositoryItem, cancellation);
		}

		/// <summary>
		/// Snapshot of any item ID that would be deleted when the client command is executed.
		/// </summary>
		/// <returns>A list of IDs, possibly empty, which will be deleted.</returns>
		public override IEnumerable<ItemID> GetDeletedItems()
		{
			// Exactly one ID is reported; this throws if the command was built with a null item.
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
			// If the attached item is itself deleted, this command is reset whatever the state of
			// its own item. A null attached ID skips this check.
			if(_attachToRepositoryItem.ID != null && removeIDList.Contains(_attachToRepositoryItem.ID))
				return true;
			// The item's own deletion resets the command only if its ID has never been saved. A
			// saved ID in the list still leaves the command pending.
			if (removeIDList.Contains(_repositoryItem.ID) && _repositoryItem.ID.IsSaved == false)
				return true;
			return false;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// The execution context is not passed on; overrides get only the stored item pair.
			return this.ExecuteOverrideAsync(repository, _repositoryItem, _attachToRepositoryItem, cancellation);
		}

		/// <summary>
		/// Derived class should override this method to perform the actual execution.
		/// </summary>
		/// <param name="repository">The repository</param>
		/// <param name="repositoryItem">The repository item to be deleted.</param>
		/// <param name="attachToRepositoryItem">The item to which the deleted item is attached.</param>
		/// <param name="cancellation">The cancellation token.</param>
		/// <returns>The completed task.</returns>
		protected virtual Task ExecuteOverrideAsync(Repository repository, T repositoryItem, Tattach attachToRepositoryItem, CancellationToken cancellation)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Serialize the command to be executed on the server.
		/// </summary>
		/// <returns>The command data.</returns>
		public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			// The command type is always written first, so the server can tell which command the
			// data is for.
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);

			if (!string.IsNullOrWhiteSpace(_serializedIdPropertyName))
			{
				// Serializing throws if the item is null, because its ID is read here.
				command.SetProperty(_serializedIdPropertyName, Utility.GetItemIDAsPropertyValue(_repositoryItem.ID));
			}

			if (!string.IsNullOrWhiteSpace(_serializedAttachedIdPropertyName))
			{
				command.SetProperty(_serializedAttachedIdPropertyName, Utility.GetItemIDAsPropertyValue(_attachToRepositoryItem.ID));
			}

			// Runs after the base ID properties are set, so an override can add to them or
			// overwrite them.
			await SerializeOverrideAsync(command, _repositoryItem, _attachToRepositoryItem, cancellation).ConfigureAwait(false);

			return command;
		}

		/// <summary>
		/// Derived class should override this method to perform the serialize additional properties.
		/// </summary>
		/// <param name="command">The command data to serialize.</param>
		/// <param name="repositoryItem">The repository item to be deleted.</param>
		/// <param name="attachToRepositoryItem">The item to be attached to.</param>
		/// <param name="cancellation">The cancellation token.</param>
		protected virtual Task SerializeOverrideAsync(RepositoryCommandData command, T repositoryItem, Tattach attachToRepositoryItem, CancellationToken cancellation)
		{
			return Task.CompletedTask;
		}
	}
}
