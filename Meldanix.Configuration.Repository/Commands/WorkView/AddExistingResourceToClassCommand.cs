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
	/// Defines a command for adding an existing <see cref="WVResource" /> to
	/// a <see cref="WVClass" /> in the repository.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.CommandBase" />
	/// <internal />
	public class AddExistingResourceToClassCommand : CommandBase, ICommandInternal
	{
		/// <summary>
		/// Readonly, so the resource and class stay fixed for the life of the command.
		/// </summary>
		private readonly WVResource _resource;
		private readonly WVClass _toClass;

		/// <summary>
		/// Initializes a new instance of the
        /// <see cref="AddExistingResourceToClassCommand"/> class.
		/// </summary>
		/// <param name="resource">The WorkView resource.</param>
		/// <param name="toClass">The WorkView class to which the resource is to be
		/// added.</param>
		public AddExistingResourceToClassCommand(WVResource resource, WVClass toClass)
			: base(RepositoryCommandType.WorkViewAddExistingResourceToClass, CommandScope.None)
		{
			_resource = resource;
			_toClass = toClass;
		}

		/// <summary>
		/// Gets the resource that was added to the class.
		/// </summary>
		/// <value>The resource.</value>
		public WVResource Resource
		{
			get { return _resource; }
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Only the resource and its parents are reported dirty; the target class is not
			// included.
			return ReturnItemAndParentsAsync(_resource, cancellation);
		}

		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// The command is dropped if either end of the link is deleted.
			if (removeIDList.Contains(_resource.ID) ||
				removeIDList.Contains(_toClass.ID))
			{
				return true;
			}
			return false;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// Execution only attaches an existing resource; nothing new is created.
			return _toClass.AttachResourceAsync(_resource);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			var command = new ClientRepositoryCommandData(CommandType);
			// Both IDs are sent so the server can recreate the link.
			command.SetProperty("ResourceID", Utility.GetItemIDAsPropertyValue(_resource.ID));
			command.SetProperty("ClassID", Utility.GetItemIDAsPropertyValue(_toClass.ID));
			return Task.FromResult(command);
		}
	}
}
