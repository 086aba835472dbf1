using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Commands
{
	/// <summary>
	/// Defines the base class for any command that changes the state of the <see cref="Items.Repository" />.
	/// </summary>
	/// <remarks>
	/// Derived classes must provide a set of input parameters as constructor parameters and
	/// any returned values must be accessible after execution via a property.
	/// <para/>
	/// Although command execution is synchronous, all derived commands
	/// are responsible for maintaining thread-safety.  Since commands may be
	/// executed multiple times in any order or on different threads,
	/// commands must be written so that they can be executed repeatedly,
	/// even while another command is executing.
	/// </remarks>
	public abstract class CommandBase : ICommand
	{


		/// <summary>
		/// Set only by the constructors, so CommandType and ToString stay fixed for the life of the
		/// command.
		/// </summary>
		private RepositoryCommandType _commandType;
		private CommandScope _commandScope;

		/// <summary>Gets a list of dirty items that this command will change</summary>
		public abstract Task<IEnumerable<Items.RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation);

		/// <summary>
		/// Creates a command.
		/// </summary>
		/// <param name="commandRepositoryItemType">The <see cref="RepositoryItemType" />.</param>
		/// <param name="commandType">The command type.</param>
		/// <param name="commandScope">The scope of the command.</param>
		protected CommandBase(RepositoryItemType commandRepositoryItemType, RepositoryCommandType commandType, CommandScope commandScope = CommandScope.None)
		{
			// Only this constructor sets the item type; the other leaves it at
			// RepositoryItemType.Unknown.
			_commandRepositoryItemType = commandRepositoryItemType;
			_commandType = commandType;
			_commandScope = commandScope;
		}

		/// <summary>
		/// Creates a command.
		/// </summary>
		/// <param name="commandType">The command type.</param>
		/// <param name="commandScope">The scope of the command.</param>
		protected CommandBase(RepositoryCommandType commandType, CommandScope commandScope = CommandScope.None)
		{
			// The command's item type stays RepositoryItemType.Unknown when this constructor is
			// used.
			_commandType = commandType;
			_commandScope = commandScope;
		}

		/// <summary>
		/// Gets a string representing this command.
		/// </summary>
		/// <returns>A string representing this command.</returns>
		public override string ToString()
		{
			// The text is just the command type name, so two commands of the same type print the
			// same.
			return _commandType.ToString();
		}

		#region Utilities

		/// <summary>
		/// Generic method to return a repository item as well as all of its parents.
		/// </summary>
		/// <param name="repositoryItem">The item.</param>
		/// <param name="cancellation">Cancellation token.</param>
		/// <returns>The list of items.</returns>
		protected async Task<IEnumerable<Items.RepositoryItem>> ReturnItemAndParentsAsync(Items.RepositoryItem repositoryItem, System.Threading.CancellationToken cancellation)
		{
			// A null item yields an empty list rather than an exception, so callers can pass an
			// unset item.
			List<Items.RepositoryItem> dirtyItems = new List<Items.RepositoryItem>();

			if (repositoryItem != null)
			{
				dirtyItems.Add(repositoryItem);
				// The item comes first, then its ancestors in the order GetAncestorsAsync returns
				// them.
				foreach (Items.RepositoryItem parent in await repositoryItem.GetAncestorsAsync(cancellation).ConfigureAwait(false))
				{
					dirtyItems.Add(parent);
				}
			}

			return dirtyItems;
		}
		#endregion
        
		#region ICommand Members

		/// <summary>
		/// Gets the item used to lock management access while executing the command.
		/// This method is used to protect certain repository commands when executed in server mode.
		/// </summary>
		/// <returns>The lifecycle item id, if any.</returns>
		public virtual ItemID LifeCycleID
		{
			// Null means no lifecycle item is locked; derived commands override this to request a
			// lock.
			get { return null; }
		}

		/// <summary>
		/// Gets the item used to lock management access while executing the command.
		/// This method is used to protect certain repository commands when executed in server mode.
		/// </summary>
		/// <returns>The lifecycle item id, if any.</returns>
		public virtual Task<ItemID> GetItemLockIDAsync()
		{
			// The async form just wraps LifeCycleID, so overriding LifeCycleID alone is enough for
			// both.
			return Task.FromResult(this.LifeCycleID);
		}

		/// <summary>
		/// Gets the command's scope.
		/// </summary>
		public CommandScope Scope { get { return _commandScope; } protected set { _commandScope = value; } }

		/// <summary>
		/// Gets a value indicating what type of item this command will target.
		/// </summary>
		public RepositoryItemType CommandRepositoryItemType { get { return _commandRepositoryItemType; } }
		/// <summary>
		/// Defaults to Unknown so commands built without an item type still report a defined value.
		/// </summary>
		private RepositoryItemType _commandRepositoryItemType = RepositoryItemType.Unknown;

		/// <summary>
		/// Gets a value indicating the type of command.
		/// </summary>
		public RepositoryCommandType CommandType
		{
			get
			{
				return _commandType;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this command can be executed multiple times.
		/// </summary>
		public virtual bool AllowMultiple
		{
			get
			{
				// Commands allow multiple execution unless a derived class overrides this to
				// false.
				return true;
			}
		}

		/// <summary>
		/// Snapshot of any item ID that would be deleted when this command is executed.
		/// </summary>
		/// <returns>A list of IDs, possibly empty.</returns>
		public virtual IEnumerable<ItemID> GetDeletedItems()
		{
			// By default a command deletes nothing, so the sequence is empty.
			yield break;
		}

		/// <summary>
		/// Notifies the command that deletions are no longer pending.
		/// </summary>
		/// <param name="removeIDList">The IDs that are were deleted.</param>
		/// <returns>True if one or more IDs were reset, false otherwise.</returns>
		public virtual Task<bool> RemoveDeletedItemsAsync(IEnumerable<ItemID> removeIDList)
		{
			// Delegates to the synchronous RemoveDeletedItems, so derived classes need override
			// only that one.
			return Task.FromResult(RemoveDeletedItems(removeIDList));
		}

		/// <summary>
		/// Notifies the command that deletions are no longer pending.
		/// </summary>
		/// <param name="removeIDList">The IDs that are were deleted.</param>
		/// <returns>True if one or more IDs were reset, false otherwise.</returns>
		// ReSharper disable once UnusedMethodReturnValue.Global
		public virtual bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// The base returns false: no pending deletion is ever reset unless a derived class
			// overrides this.
			return false;
		}

		/// <summary>
		/// Checks to see if the current command is equal to the command passed into the method.
		/// </summary>
		/// <returns>True if equal, false if not.</returns>
		public virtual bool IsEqualTo(ICommand command)
		{
			// The base never treats two commands as equal, not even a command compared with
			// itself.
			return false;
		}

		/// <summary>
		/// Serialize the command to be executed on the server.
		/// </summary>
		/// <returns>The command data.</returns>
		// ReSharper disable once UnusedMember.Global
		public virtual Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			// A null result means the command has no server form unless a derived class overrides
			// this.
			return Task.FromResult<ClientRepositoryCommandData>(null);
		}
		#endregion
	}
}
