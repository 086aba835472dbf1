/*
 * Serializes hold set rows into repository items and answers the hold reason relationship from the
 * hold reason table, where each reason row's hold set number links it to its set. Other
 * relationship keys go to the base class.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem("holdsetnum", "holdsetname", RepositoryItemTypeGroup.Server, RepositoryItemType.HoldSet, typeof(rimholdset))]
	internal class HoldSetHandler : RepositoryItemBase
	{
		public HoldSetHandler(RepositoryItemAttribute attrib) : base(attrib)
		{ }

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList dataList = new RepositoryItemDataList(ItemType);

			WhereClause where = BuildInitialSerializeWhereClause(context);
			foreach (rimholdset obj in dataAccess.LoadAll2<rimholdset>(where))
			{
				try
				{
					ServerRepositoryItemData data = new ServerRepositoryItemData(obj.holdsetnum);
					data.AddDataObject(obj);
					dataList.AddItem(data);
				}
				catch (Exception e)
				{
					// Logging then rethrowing means one failing hold set ends the whole
					// serialization.
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + obj.holdsetnum);
					ConfigurationLog.Write(e);
					throw;
				}
			}

			return dataList;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			if (relationshipKey == RelationshipKeys.Common.HoldSet.HoldReason)
			{
				// Both columns come from the hold reason table itself, so no separate
				// cross-reference table is read for this relationship.
				return CreateRelationshipList<holdreason>(
					relationshipKey,
					dataAccess,
					holdreason.Columns.HOLDSETNUM,
					holdreason.Columns.HOLDREASONNUM,
					null,
					null);
			}

			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}
	}
}
