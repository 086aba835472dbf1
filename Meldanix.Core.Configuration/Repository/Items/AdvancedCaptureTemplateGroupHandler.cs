/*
 * Exports every zoneocrformgroup row as a repository item in the advanced-capture group. The
 * attribute names the number and name columns for the framework. Serialize takes no filter from
 * the serialization context, so every row is exported each time.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Handles serialization of Advanced Capture Template Group
	/// </summary>
	[RepositoryItem(
		RepositoryItemTypeGroup.AdvancedCapture,
		RepositoryItemType.ZoneOCRTemplateGroup,
		typeof(zoneocrformgroup),
		"zoneocrformgrpnum",
		"zoneocrformgrpname")]
	class AdvancedCaptureTemplateGroupHandler : RepositoryItemBase
	{
		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="attrib"></param>
		public AdvancedCaptureTemplateGroupHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{ }

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dataAccess"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess,
		                                                 SerializationContext context)
		{
			RepositoryItemDataList listItem = new RepositoryItemDataList(ItemType);

			// A null where clause loads every row, and the context argument is never read.
			foreach (zoneocrformgroup data in dataAccess.LoadAll2<zoneocrformgroup>(null))
			{
				// Unlike the other handlers here, no ID is passed to the item constructor. There
				// is no try/catch either, so a failing row propagates without its number being
				// logged.
				ServerRepositoryItemData item = new ServerRepositoryItemData();
				item.AddDataObject(data);
				listItem.AddItem(item);
			}

			return listItem;
		}
	}
}
