using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Commands {
	/// <summary>
	/// Base for commands that create one item. CreatedItem is null until ExecuteAsync finishes,
	/// unless a constructor supplied it.
	/// </summary>
	public class AddCommandBase<T> : CommandBase, ICommandInternal where T : Items.RepositoryItem {
		private bool _serializeCreatedItemDataObjects;
		private T _createdItem;

		/// <summary>
		/// The overloads that take createdItem are for commands whose item already exists.
		/// ExecuteAsync still replaces that item with the result of ExecuteOverrideAsync.
		/// </summary>
		protected AddCommandBase(RepositoryItemType commandRepositoryItemType,
			RepositoryCommandType commandType,
			bool serializeCreatedItemDataObjects)
			: base(commandRepositoryItemType, commandType, CommandScope.None)
		{
			_serializeCreatedItemDataObjects = serializeCreatedItemDataObjects;
		}

		protected AddCommandBase(RepositoryCommandType commandType,
			bool serializeCreatedItemDataObjects)
			: base(commandType, CommandScope.None)
		{
			_serializeCreatedItemDataObjects = serializeCreatedItemDataObjects;
		}

		protected AddCommandBase(RepositoryItemType commandRepositoryItemType,
			RepositoryCommandType commandType,
			bool serializeCreatedItemDataObjects,
			T createdItem)
			: base(commandRepositoryItemType, commandType, CommandScope.None)
		{
			_serializeCreatedItemDataObjects = serializeCreatedItemDataObjects;
			_createdItem = createdItem;
		}

		protected AddCommandBase(RepositoryCommandType commandType,
			bool serializeCreatedItemDataObjects,
			T createdItem)
			: base(commandType, CommandScope.None)
		{
			_serializeCreatedItemDataObjects = serializeCreatedItemDataObjects;
			_createdItem = createdItem;
		}

		/// <summary>
		///     Gets the item that was added with this command.
		/// </summary>
		public T CreatedItem => _createdItem;

		/// <summary>
		///     Gets the <see cref="Items.RepositoryItem"/> that will be modified when executing this command.
		/// </summary>
		public override Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Before execution _createdItem may be null, so the dirty-item list depends on how
			// ReturnItemAndParentsAsync handles null.
			return ReturnItemAndParentsAsync(_createdItem, cancellation);
		}

		/// <summary>
		///     Removes any deleted items references from the command.
		/// </summary>
		/// <returns>Returns true if the command should be removed from the CommandManager.</returns>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// Reads _createdItem.ID, so calling this before the item exists throws
			// NullReferenceException.
			if(removeIDList.Contains(_createdItem.ID)) {
				return true;
			}
			return false;
		}

		/// <summary>
		///     Executes <see cref="ExecuteOverrideAsync"/> and assigns the CreatedItem with its return type instance.
		/// </summary>
		public async Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// CreatedItem is assigned only after creation succeeds. If ExecuteOverrideAsync
			// throws, the previous value stays.
			var item = await ExecuteOverrideAsync(repository, context, cancellation).ConfigureAwait(false);
			_createdItem = item;
		}


		/// <summary>
		///     Implement command specific creation logic inside of here.
		/// </summary>
		protected virtual Task<T> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// A derived class that neither overrides this nor supplies a created item fails when
			// it executes.
			throw new NotSupportedException();
		}

		public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			var command = new ClientRepositoryCommandData(CommandType);

			// Add the data objects of the item, can be turned off if a derived class does it itself.
			if(_serializeCreatedItemDataObjects) {
				// This await has no ConfigureAwait(false), unlike the one below, so it resumes on
				// the captured context.
				await command.AddDataObjectsAsync(_createdItem);
			}

			// Runs after the data objects are added, so a derived class sees the command with them
			// already present.
			await SerializeOverrideAsync(command, _createdItem, cancellation).ConfigureAwait(false);

			return command;
		}

		/// <summary>
		///     Default no-op; derived commands may add their own properties to the serialized command.
		/// </summary>
		protected virtual Task SerializeOverrideAsync(RepositoryCommandData command, T repositoryItem, CancellationToken cancellation)
		{
			return Task.CompletedTask;
		}
	}
}
