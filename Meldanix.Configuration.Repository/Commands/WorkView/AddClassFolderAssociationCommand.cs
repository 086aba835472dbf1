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
	/// Defines the add class folder association command.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.AddCommandBase{Meldanix.Configuration.Repository.Items.WVClassFolderAssociation}" />
	/// <internal />
	public class AddClassFolderAssociationCommand : AddCommandBase<WVClassFolderAssociation>
	{
		/// <summary>
		/// The class that owns the folder association; deleting it makes this command obsolete.
		/// </summary>
		private WVClass _class;
		private ItemID _folderTypeID;
		private ItemID _keyTypeMapID;
		private bool _isDefault;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddClassFolderAssociationCommand" /> class.
		/// </summary>
		/// <param name="cls">The class.</param>
		/// <param name="folderTypeID">The folder type ID.</param>
		/// <param name="keyTypeMapID">The key type map ID.</param>
		/// <param name="isDefault">if set to <c>true</c> [is default].</param>
		public AddClassFolderAssociationCommand(WVClass cls, ItemID folderTypeID, ItemID keyTypeMapID, bool isDefault)
			: base(RepositoryCommandType.WorkViewAddClassFolderAssociation, true)
		{
			_class = cls;
			_folderTypeID = folderTypeID;
			_keyTypeMapID = keyTypeMapID;
			_isDefault = isDefault;
		}

		/// <inheritdoc/>
		public override async Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Adds the owning class and its parents to the base dirty set. The Contains check
			// keeps each item from appearing twice when the base already reports it.
			var items = await base.GetDirtyItemsAsync(cancellation).ConfigureAwait(false);
			var dirtyItems = new List<RepositoryItem>(items);

			foreach (var item in await ReturnItemAndParentsAsync(_class, cancellation).ConfigureAwait(false))
			{
				if (!dirtyItems.Contains(item))
				{
					dirtyItems.Add(item);
				}
			}

			return dirtyItems;
		}

		/// <inheritdoc/>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			// Assumes _class is non-null; unlike AddAttributeCommand there is no null guard here.
			if (removeIDList.Contains(_class.ID))
			{
				return true;
			}
			return base.RemoveDeletedItems(removeIDList);
		}

		protected override Task<WVClassFolderAssociation> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// The repository argument is not passed; the association is created from the class
			// alone.
			return WVClassFolderAssociation.CreateAsync(_class, _folderTypeID, _keyTypeMapID, _isDefault, cancellation);
		}
	}
}
