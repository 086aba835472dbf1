/*
 * Exports meeting types as repository items and links meeting types to agenda item types through
 * ammeettypexit. Each item carries its ammeetingtype row plus any amsecurity rows tied to it. The
 * security rows are read in one pass before the loop and looked up per type by ammeetingtypenum.
 */
using System;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemTypeGroup.Core, RepositoryItemType.MeetingType, typeof(ammeetingtype), "ammeetingtypenum", "ammeetingtypename")]
	internal class MeetingTypeHandler : RepositoryItemBase
	{
		public MeetingTypeHandler(RepositoryItemAttribute attrib): base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context)
		{
			RepositoryItemDataList itemList = new RepositoryItemDataList(ItemType);

			// Loaded once and keyed by AMMEETINGTYPENUM, so each meeting type costs a lookup
			// instead of a query. A type with no security rows simply has no key.
			var meetingTypeSecurity = dataAccess.LoadRelatedDataObjects<amsecurity>(amsecurity.Columns.AMMEETINGTYPENUM);

			WhereClause whereClause = BuildInitialSerializeWhereClause(context);

			foreach (ammeetingtype dbObject in dataAccess.LoadAll2<ammeetingtype>(whereClause))
			{
				try
				{
					ServerRepositoryItemData itemData = new ServerRepositoryItemData(dbObject.ammeetingtypenum);
					itemData.AddDataObject(dbObject, "");
					// When the lookup misses, the item holds only the meeting type row. For
					// example, a type with no amsecurity entries exports as a single object.
					if(meetingTypeSecurity.TryGetValue(dbObject.ammeetingtypenum, out var meetingTypeSecurityList))
					{
						itemData.AddDataObjects(meetingTypeSecurityList);
					}
					itemList.AddItem(itemData);
				}
				catch (Exception ex)
				{
					ConfigurationLog.Write($"An error occured while serializing {this.ItemType} with ID: {dbObject.ammeetingtypenum}");
					ConfigurationLog.Write(ex);
					// allow the caller to decide what to do
					throw;
				}
			}

			return itemList;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			if (relationshipKey == RelationshipKeys.Common.MeetingType.AgendaItemType)
			{
				// The source is AMMEETINGTYPENUM and the target AGENDAITEMTYPENUM, with no order
				// applied.
				return CreateRelationshipList<ammeettypexit>(relationshipKey, dataAccess,
					ammeettypexit.Columns.AMMEETINGTYPENUM,
					ammeettypexit.Columns.AGENDAITEMTYPENUM);
			}
			else
			{
				return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
			}
		}
	}
}
