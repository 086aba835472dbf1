/*
 * Publishes barcode process definitions, stored as scanfiledesc rows, as one repository item per
 * row, keyed by scanfilenum with scanfilename as the display column. Only the base where clause
 * built from the serialization context filters the rows, and each loaded row is attached as it is.
 * A failure on any row is logged with that row's number and rethrown, which ends the
 * serialization.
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
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseObjects, RepositoryItemType.BarCodeProcess,
					typeof(scanfiledesc), nameof(scanfiledesc.scanfilenum),
					nameof(scanfiledesc.scanfilename))]
	internal class BarCodeProcessHandler : RepositoryItemBase {
		public BarCodeProcessHandler(RepositoryItemAttribute attrib) : base(attrib) {
		}

		public override RepositoryItemDataList Serialize(Session session,
														RepositoryDataAccess dataAccess,
														SerializationContext context) {
			var list = new RepositoryItemDataList(this.ItemType);
			WhereClause where = this.BuildInitialSerializeWhereClause(context);

			foreach(scanfiledesc dbObject in dataAccess.LoadAll2<scanfiledesc>(where)) {
				try {
					var serverRepositoryItem = new ServerRepositoryItemData(dbObject.scanfilenum);
					serverRepositoryItem.AddDataObject(dbObject);
					list.AddItem(serverRepositoryItem);
				} catch(Exception ex) {
					ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + dbObject.scanfilenum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}
	}
}
