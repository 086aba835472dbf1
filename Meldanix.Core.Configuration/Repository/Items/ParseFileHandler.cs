/*
 * Exports parse file definitions as repository items. Each parsefiledesc row that passes the
 * context's initial filter becomes one item keyed by parsefilenum and holding just that row. There
 * is no extra filter and no relationship handling.
 */
using System;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemTypeGroup.Core, RepositoryItemType.ParseFile, typeof(parsefiledesc), "parsefilenum", "parsefilename")]
	internal class ParseFileHandler : RepositoryItemBase
	{
		public ParseFileHandler(RepositoryItemAttribute attrib): base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context)
		{
			RepositoryItemDataList itemList = new RepositoryItemDataList(ItemType);

			WhereClause whereClause = BuildInitialSerializeWhereClause(context);

			foreach (parsefiledesc dbObject in dataAccess.LoadAll2<parsefiledesc>(whereClause))
			{
				try
				{
					ServerRepositoryItemData itemData = new ServerRepositoryItemData(dbObject.parsefilenum);
					itemData.AddDataObject(dbObject, "");
					itemList.AddItem(itemData);
				}
				catch (Exception ex)
				{
					// The failing row's ID is logged before the exception is rethrown, so one bad
					// row stops the whole export rather than being skipped.
					ConfigurationLog.Write($"An error occured while serializing {this.ItemType} with ID: {dbObject.parsefilenum}");
					ConfigurationLog.Write(ex);
					// allow the caller to decide what to do
					throw;
				}
			}

			return itemList;
		}
	}
}
