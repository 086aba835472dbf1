/*
 * Publishes chart metadata extensions, one repository item per chartmetadataext row keyed by
 * fieldnum; unlike most handlers here, its attribute names no display column. Rows are filtered
 * only by the base where clause for the serialization context and attached as loaded. A failure on
 * any row is logged with its field number and rethrown, so serialization stops instead of
 * returning a partial list.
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
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseObjects, RepositoryItemType.ChartMetaDataExtension,
					typeof(chartmetadataext), nameof(chartmetadataext.fieldnum))]
	internal sealed class ChartMetaDataExtHandler : RepositoryItemBase {
		public ChartMetaDataExtHandler(RepositoryItemAttribute attrib) : base(attrib) {
		}

		public override RepositoryItemDataList Serialize(Session session,
														RepositoryDataAccess dataAccess,
														SerializationContext context) {
			var list = new RepositoryItemDataList(this.ItemType);
			WhereClause where = this.BuildInitialSerializeWhereClause(context);

			foreach(chartmetadataext dbObject in dataAccess.LoadAll2<chartmetadataext>(where)) {
				try {
					var serverRepositoryItem = new ServerRepositoryItemData(dbObject.fieldnum);
					serverRepositoryItem.AddDataObject(dbObject);
					list.AddItem(serverRepositoryItem);
				} catch(Exception ex) {
					ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + dbObject.fieldnum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}
	}
}
