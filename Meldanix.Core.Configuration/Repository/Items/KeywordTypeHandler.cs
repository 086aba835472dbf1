/*
 * Exports each keytypetable row that passes the context's initial filter as a repository item
 * keyed by keytypenum. The row numbered 0 is the exception: it is dropped in memory after loading,
 * not in the query. A row that fails to serialize is logged with its ID and rethrown, which ends
 * the export.
 */
using System;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemTypeGroup.Core, RepositoryItemType.KeywordType, typeof(keytypetable), "keytypenum", "keytype")]
	internal class KeywordTypeHandler : RepositoryItemBase
	{
		public KeywordTypeHandler(RepositoryItemAttribute attrib): base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context)
		{
			RepositoryItemDataList itemList = new RepositoryItemDataList(ItemType);

			WhereClause whereClause = BuildInitialSerializeWhereClause(context);

			foreach (keytypetable dbObject in dataAccess.LoadAll2<keytypetable>(whereClause))
			{
                // The zero test runs before the try block, so a skipped row is never logged. Every
                // other number, including a negative one, is exported.
                if (dbObject.keytypenum != 0) // omit special keyword
                {
                    try
                    {
                        ServerRepositoryItemData itemData = new ServerRepositoryItemData(dbObject.keytypenum);
                        itemData.AddDataObject(dbObject, "");
                        itemList.AddItem(itemData);
                    }
                    catch (Exception ex)
                    {
                        ConfigurationLog.Write($"An error occured while serializing {this.ItemType} with ID: {dbObject.keytypenum}");
                        ConfigurationLog.Write(ex);
                        // allow the caller to decide what to do
                        throw;
                    }
                }
			}

			return itemList;
		}
	}
}
