/*
 * Publishes EDM document templates, one repository item per doctemplate row, keyed by
 * doctemplatenum with doctemplatename for display. Unlike the dctemplate handler, it applies no
 * license check and no disabled filter, only the base where clause from the serialization context.
 * A failure on any row is logged with its number and rethrown, so no partial list is returned.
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
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseObjects, RepositoryItemType.EDMDocumentTemplate,
					typeof(doctemplate), nameof(doctemplate.doctemplatenum),
					nameof(doctemplate.doctemplatename))]
	internal class EDMDocumentTemplateHandler : RepositoryItemBase {
		public EDMDocumentTemplateHandler(RepositoryItemAttribute attrib) : base(attrib) {
		}

		public override RepositoryItemDataList Serialize(Session session,
														RepositoryDataAccess dataAccess,
														SerializationContext context) {
			var list = new RepositoryItemDataList(this.ItemType);
			WhereClause where = this.BuildInitialSerializeWhereClause(context);

			foreach(doctemplate dbObject in dataAccess.LoadAll2<doctemplate>(where)) {
				try {
					var serverRepositoryItem = new ServerRepositoryItemData(dbObject.doctemplatenum);
					serverRepositoryItem.AddDataObject(dbObject);
					list.AddItem(serverRepositoryItem);
				} catch(Exception ex) {
					ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + dbObject.doctemplatenum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}
	}
}
