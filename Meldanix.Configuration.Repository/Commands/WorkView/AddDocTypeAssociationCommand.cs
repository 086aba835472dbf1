using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	/// <summary>
	/// Defines the add docTypeAssociation command.
	/// </summary>
	/// <seealso cref="Meldanix.Configuration.Repository.Commands.AddCommandBase{Meldanix.Configuration.Repository.Items.WVDocTypeAssociation}" />
	/// <internal />
	public class AddDocTypeAssociationCommand : AddCommandBase<WVDocTypeAssociation>
	{
		/// <summary>
		/// Association settings passed unchanged to WVDocTypeAssociation.CreateAsync.
		/// </summary>
		private string _name;
		private WVClass _class;
		private ItemID _documentOrFormTypeID;
		private ItemID _keyTypeMapID;
		/// <summary>
		/// Keyword and keyword record are optional; the shorter constructor passes null for both.
		/// </summary>
		private ItemID _keyWord;
		private ItemID _keyWordRecord;
		private long _flags;
		private bool _isDocumentTypeAssociation;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddDocTypeAssociationCommand" /> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="cls">The class.</param>
		/// <param name="documentOrFormTypeID">The document or form type ID.</param>
		/// <param name="keyTypeMapID">The key type map ID.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="isDocumentTypeAssociation">if set to <c>true</c> [is document type association].</param>
		public AddDocTypeAssociationCommand(string name, WVClass cls, ItemID documentOrFormTypeID, ItemID keyTypeMapID, long flags, bool isDocumentTypeAssociation)
			: this(name, cls, documentOrFormTypeID, keyTypeMapID, null, null, flags, isDocumentTypeAssociation)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddDocTypeAssociationCommand" /> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="cls">The class.</param>
		/// <param name="documentOrFormTypeID">The document or form type ID.</param>
		/// <param name="keyTypeMapID">The key type map ID.</param>
		/// <param name="keyWord">The key word.</param>
		/// <param name="keyWordRecord">The key word record.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="isDocumentTypeAssociation">if set to <c>true</c> [is document type association].</param>
		public AddDocTypeAssociationCommand(string name, WVClass cls, ItemID documentOrFormTypeID, ItemID keyTypeMapID, ItemID keyWord, ItemID keyWordRecord, long flags, bool isDocumentTypeAssociation)
			: base(RepositoryCommandType.WorkViewAddDocTypeAssociation, true)
		{
			_name = name;
			_class = cls;
			_documentOrFormTypeID = documentOrFormTypeID;
			_keyTypeMapID = keyTypeMapID;
			_keyWord = keyWord;
			_keyWordRecord = keyWordRecord;
			_flags = flags;
			_isDocumentTypeAssociation = isDocumentTypeAssociation;
		}

		/// <inheritdoc/>
		public override async Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			// Merges the owning class and its parents into the base dirty set, skipping items
			// already present so none is listed twice.
			var items = await base.GetDirtyItemsAsync(cancellation).ConfigureAwait(false);
			var dirtyItems = new List<RepositoryItem>(items);

			// Unlike the folder association command, this await does not use
			// ConfigureAwait(false), so it resumes on the captured context.
			foreach (var item in await ReturnItemAndParentsAsync(_class, cancellation))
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
			// Returning true drops the command when its owning class is among the deleted IDs.
			if (removeIDList.Contains(_class.ID))
			{
				return true;
			}
			return base.RemoveDeletedItems(removeIDList);
		}

		protected override Task<WVDocTypeAssociation> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			// Only the class ID is passed, not the class object, so the association refers to the
			// class by identity.
			return WVDocTypeAssociation.CreateAsync(
				repository,
				_name,
				_class.ID,
				_documentOrFormTypeID,
				_keyTypeMapID,
				_keyWord,
				_keyWordRecord,
				_flags,
				_isDocumentTypeAssociation,
				cancellation);
		}
	}
}
