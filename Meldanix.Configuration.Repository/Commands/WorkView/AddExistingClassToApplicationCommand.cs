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
	/// Defines a command for adding an existing <see cref="WVClass" /> to
	/// an <see cref="WVApplication" /> in the repository.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
	/// <internal />
	public class AddExistingClassToApplicationCommand : CommandBase, ICommandInternal
	{
		private WVClass _class;
		private WVApplication _toApplication;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddExistingClassToApplicationCommand" /> class.
		/// </summary>
		/// <param name="cls">The class.</param>
		/// <param name="toApplication">The application.</param>
		public AddExistingClassToApplicationCommand(WVClass cls, WVApplication toApplication)
			: base(RepositoryCommandType.WorkViewAddExistingClassToApplication, CommandScope.None)
		{
			_class = cls;
			_toApplication = toApplication;
		}

		/// <summary>
		/// Gets the class this command adds to the application.
		/// </summary>
		/// <value>A WorkView class.</value>
		public WVClass Class
		{
			get { return _class; }
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Only the attached class and its parents are reported dirty, not the application.
			return ReturnItemAndParentsAsync(_class, cancellation);
		}

		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// Deleting either the class or the application removes the command, since the
			// attachment needs both.
			if (removeIDList.Contains(_class.ID) ||
				removeIDList.Contains(_toApplication.ID))
			{
				return true;
			}
			return false;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// No layout position is passed, unlike the commands that create a class before
			// attaching it.
			return _toApplication.AttachClassAsync(_class);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			var command = new ClientRepositoryCommandData(CommandType);
			// Both IDs are sent so the server can repeat the same attachment.
			command.SetProperty("AppID", Utility.GetItemIDAsPropertyValue(_toApplication.ID));
			command.SetProperty("ClassID", Utility.GetItemIDAsPropertyValue(_class.ID));
			return Task.FromResult(command);
		}
	}
}
