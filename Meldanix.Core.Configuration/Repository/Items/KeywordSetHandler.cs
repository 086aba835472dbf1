/*
 * Exports keyword record sets whose ISKEYTYPEGROUP is zero as repository items, one per keywordset
 * row keyed by keysettablenum. The keysets available to the session are loaded once before the
 * loop, and each item is tagged with whether its set is among them. Each set's keyword type links
 * come from keysetxkeytype, sorted by SEQNUM.
 */
using System;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemTypeGroup.Core, RepositoryItemType.KeywordRecordSet, typeof(keywordset), "keysettablenum", "keysetname")]
	internal class KeywordSetHandler : RepositoryItemBase
	{
		public KeywordSetHandler(RepositoryItemAttribute attrib): base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context)
		{
			RepositoryItemDataList itemList = new RepositoryItemDataList(ItemType);
			//Keyword record sets belong to one of two distinct groups:  Data entry keyword sets and Keyword Type Per Item Type mappings.  The repository only serializes the mappings.
			WhereClause whereClause = BuildInitialSerializeWhereClause(context);
			whereClause.Add(keywordset.Columns.ISKEYTYPEGROUP, 0, Operator.Equals);

            //Licensing filters
            KeysetList rights = Keyset.GetKeysets(session);

            foreach (keywordset dbObject in dataAccess.LoadAll2<keywordset>(whereClause))
			{
				try
				{
					ServerRepositoryItemData itemData = new ServerRepositoryItemData(dbObject.keysettablenum);
					itemData.AddDataObject(dbObject, "");
                    // hasRightsToUser is true when rights.Find returns an entry for this
                    // keysettablenum and false when it returns null. A set the session lacks is
                    // still exported, only flagged false.
                    itemData.SetProperty("hasRightsToUser", rights.Find(dbObject.keysettablenum) != null);
                    itemList.AddItem(itemData);
				}
				catch (Exception ex)
				{
					// The row's ID is logged and the exception rethrown, so one failing row aborts
					// the whole export.
					ConfigurationLog.Write($"An error occured while serializing {this.ItemType} with ID: {dbObject.keysettablenum}");
					ConfigurationLog.Write(ex);
					// allow the caller to decide what to do
					throw;
				}
			}

			return itemList;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			if (relationshipKey == RelationshipKeys.Common.KeywordRecordSet.KeywordType)
			{
                // Sorting by SEQNUM makes the links come out in that column's order rather than in
                // load order.
                var orderClause = new OrderClause();
                orderClause.Add(keysetxkeytype.Columns.SEQNUM);

				return CreateRelationshipList<keysetxkeytype>(relationshipKey, dataAccess,
					keysetxkeytype.Columns.KEYSETTABLENUM,
					keysetxkeytype.Columns.KEYTYPENUM,
					null,
                    orderClause);
			}
			else
			{
				return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
			}
		}
	}
}
