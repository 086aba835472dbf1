using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	/// <summary>
	/// Defines a command for adding an existing <see cref="WVAction" /> to
	/// a <see cref="WVClass" /> in the repository.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
	/// <internal />
	public class AddExistingActionToClassCommand : CommandBase, ICommandInternal
	{
		private WVAction _action;
		private WVClass _toClass;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddExistingActionToClassCommand" /> class.
		/// </summary>
		/// <param name="action">The WorkView action.</param>
		/// <param name="toClass">The WorkView class to which the action is to be added.</param>
		public AddExistingActionToClassCommand(WVAction action, WVClass toClass)
			: base(RepositoryCommandType.WorkViewAddExistingActionToClass, CommandScope.None)
		{
			_action = action;
			_toClass = toClass;
		}

		/// <summary>
		/// Gets the action that was added to the class.
		/// </summary>
		/// <value>The action.</value>
		public WVAction Action
		{
			get { return _action; }
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Only the action and its parents are reported dirty; the target class is not
			// included.
			return ReturnItemAndParentsAsync(_action, cancellation);
		}

		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// The command is dropped if either the action or the target class is deleted, because
			// the link needs both ends.
			if (removeIDList.Contains(_action.ID) ||
				removeIDList.Contains(_toClass.ID))
			{
				return true;
			}
			// Unlike the Add commands, there is no base rule to fall back on, so any other
			// deletion keeps the command.
			return false;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return _toClass.AttachActionAsync(_action);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			var command = new ClientRepositoryCommandData(CommandType);
			command.SetProperty("ActionID", Utility.GetItemIDAsPropertyValue(_action.ID));
			// Sends the class's default screen ID rather than the class ID, so the server
			// identifies the target by that screen.
			command.SetProperty("DefaultScreenID", Utility.GetItemIDAsPropertyValue(_toClass.DefaultRMScreenID));
			return Task.FromResult(command);
		}
	}
}
