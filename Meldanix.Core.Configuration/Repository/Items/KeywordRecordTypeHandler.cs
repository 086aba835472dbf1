/*
 * Exports keyword record types as repository items. Each keywordset row whose ISKEYTYPEGROUP is
 * nonzero becomes one item keyed by keysettablenum. Its keyword type links are read from
 * keysetxkeytype. KeywordSetHandler reads the same table but keeps rows whose flag equals zero, so
 * the two handlers never export the same row.
 */
using System;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemTypeGroup.Core, RepositoryItemType.KeywordRecordType, typeof(keywordset), "keysettablenum", "keysetname")]
	internal class KeywordRecordTypeHandler : RepositoryItemBase
	{
		public KeywordRecordTypeHandler(RepositoryItemAttribute attrib): base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context)
		{
			RepositoryItemDataList itemList = new RepositoryItemDataList(ItemType);

			WhereClause whereClause = BuildInitialSerializeWhereClause(context);
			whereClause.Add(keywordset.Columns.ISKEYTYPEGROUP, 0, Operator.NotEquals);

			foreach (keywordset dbObject in dataAccess.LoadAll2<keywordset>(whereClause))
			{
				try
				{
					ServerRepositoryItemData itemData = new ServerRepositoryItemData(dbObject.keysettablenum);
					itemData.AddDataObject(dbObject, "");
					itemList.AddItem(itemData);
				}
				catch (Exception ex)
				{
					// A failure on one row is logged with its ID and then rethrown. One bad row
					// therefore ends the whole export instead of being skipped.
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
			// Each keysetxkeytype row becomes a link from its KEYSETTABLENUM to its KEYTYPENUM.
			// Unlike KeywordSetHandler, no order clause is passed, so the links come out in load
			// order.
			if (relationshipKey == RelationshipKeys.Common.KeywordRecordType.KeywordType)
			{
				// Both the source and target columns are taken from keysetxkeytype, the table
				// the rows are loaded from.
				return CreateRelationshipList<keysetxkeytype>(relationshipKey, dataAccess,
					keysetxkeytype.Columns.KEYSETTABLENUM,
					keysetxkeytype.Columns.KEYTYPENUM);
			}
			else
			{
				return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
			}
		}
	}
}
