/*
 * Serializes IHE community rows that match the context's initial where clause, one repository item
 * per row keyed by the community number, with the row itself as the item's data object.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
    [RepositoryItem("ihecommunitynum", "ihecommunityname", RepositoryItemTypeGroup.Server, RepositoryItemType.IHECommunity, typeof(ihecommunity))]
    internal class IHECommunityHandler : RepositoryItemBase
    {
        public IHECommunityHandler(RepositoryItemAttribute attrib) : base(attrib)
        { }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList dataList = new RepositoryItemDataList(ItemType);

            WhereClause where = BuildInitialSerializeWhereClause(context);
            foreach (ihecommunity community in dataAccess.LoadAll2<ihecommunity>(where))
            {
                try
                {
                    ServerRepositoryItemData data = new ServerRepositoryItemData(community.ihecommunitynum);
                    data.AddDataObject(community);
                    dataList.AddItem(data);
                }
                catch (Exception e)
                {
                    // A failure is logged with the community number and rethrown, so the caller
                    // gets no partial list.
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + community.ihecommunitynum);
                    ConfigurationLog.Write(e);
                    throw;
                }
            }

            return dataList;
        }
    }
}
