/*
 * Publishes electronic form assignments from dtelectronicform, keyed by itemtypenum, so each item
 * is identified by the document type its form belongs to, and the attribute names no display
 * column. Rows are filtered only by the base where clause and attached as loaded. A failure on any
 * row is logged with the type number and rethrown, which ends serialization.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using System;

namespace Meldanix.Core.Configuration.Repository.Items {
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseObjects, RepositoryItemType.EForm, typeof(dtelectronicform), nameof(dtelectronicform.itemtypenum))]
	internal class EFormHandler : RepositoryItemBase {
		public EFormHandler(RepositoryItemAttribute attrib) : base(attrib) {
		}

		public override RepositoryItemDataList Serialize(Session session,
														RepositoryDataAccess dataAccess,
														SerializationContext context) {
			var list = new RepositoryItemDataList(this.ItemType);
			WhereClause where = this.BuildInitialSerializeWhereClause(context);

			foreach(dtelectronicform dbObject in dataAccess.LoadAll2<dtelectronicform>(where)) {
				try {
					var serverRepositoryItem = new ServerRepositoryItemData(dbObject.itemtypenum);
					serverRepositoryItem.AddDataObject(dbObject);
					list.AddItem(serverRepositoryItem);
				} catch(Exception ex) {
					ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + dbObject.itemtypenum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}
	}
}
