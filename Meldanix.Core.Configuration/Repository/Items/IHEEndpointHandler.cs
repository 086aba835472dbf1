using System;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Registers this handler for IHE endpoint items, keyed by iheendpointnum and labelled by
	/// ihedisplayname.
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.Core, RepositoryItemType.IHEEndpoint, typeof(iheendpoint), "iheendpointnum", "ihedisplayname")]
	internal class IHEEndpointHandler : RepositoryItemBase
	{
		public IHEEndpointHandler(RepositoryItemAttribute attrib): base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, Configuration.Repository.SerializationContext context)
		{
			RepositoryItemDataList itemList = new RepositoryItemDataList(ItemType);

			// Query for database objects which represent the item to save which are locked
			// Normally we use just use the response from BuildSerializeWhereClause since we only need to load items locked for export, but IHE is used for Patient Education, so the desired "gotoitem" may not be locked.
			WhereClause whereClause = new WhereClause();

			//Only include the endpoints with a type of DISPLAY (1) and CCDA Display (3)
			whereClause.Add(iheendpoint.Columns.ENDPOINTTYPE, IHEEndPointType.DISPLAY);
			// The Or connector makes the clause match either endpoint type; there is no lock
			// filter, so every display-type endpoint is exported whether or not it is locked.
			whereClause.Add(iheendpoint.Columns.ENDPOINTTYPE, IHEEndPointType.CCDADISPLAY, Connector.Or);

			foreach (iheendpoint dbObject in dataAccess.LoadAll2<iheendpoint>(whereClause))
			{
				try
				{
					// The item ID is the endpoint number, so each exported item maps back to one
					// iheendpoint row.
					ServerRepositoryItemData itemData = new ServerRepositoryItemData(dbObject.iheendpointnum);
					itemData.AddDataObject(dbObject, "");
					itemList.AddItem(itemData);
				}
				catch (Exception ex)
				{
					// The ID is logged before rethrowing so a failing row can be found; one bad
					// row stops the whole serialization.
					ConfigurationLog.Write($"An error occured while serializing {this.ItemType} with ID: {dbObject.iheendpointnum}");
					ConfigurationLog.Write(ex);
					// allow the caller to decide what to do
					throw;
				}
			}

			return itemList;
		}
	}
}
