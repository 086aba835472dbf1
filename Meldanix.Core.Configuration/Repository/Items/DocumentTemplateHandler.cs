/*
 * Publishes enabled document templates from the dctemplate table as repository items keyed by
 * dctemplatenum. Nothing is published unless the data source licenses either Distclassic or
 * Document. A failure on any row is logged with its template number and rethrown, which ends
 * serialization.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using System;

namespace Meldanix.Core.Configuration.Repository.Items {
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseObjects, RepositoryItemType.DocumentTemplate,
					typeof(dctemplate), nameof(dctemplate.dctemplatenum),
					nameof(dctemplate.dctemplatename))]
	internal class DocumentTemplateHandler : RepositoryItemBase {
		public DocumentTemplateHandler(RepositoryItemAttribute attrib) : base(attrib) {
		}

		public override RepositoryItemDataList Serialize(Session session,
														RepositoryDataAccess dataAccess,
														SerializationContext context) {
			var list = new RepositoryItemDataList(this.ItemType);
			// With neither product licensed, the list comes back empty rather than null, so
			// callers see no templates instead of an error.
			if(!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.Distclassic) &&
				!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.Document)) {
				return list;
			}

			WhereClause where = this.BuildInitialSerializeWhereClause(context);
			where.Add(dctemplate.Columns.TEMPLATEDISABLED, 0);
			foreach(GenericDataObject dbObject in dataAccess.LoadAll<dctemplate>(where)) {
				// Untyped rows from LoadAll expose the number only through its column, which is
				// why it is converted here.
				long dcTemplateNum = Convert.ToInt64(dbObject[dctemplate.Columns.DCTEMPLATENUM]);
				try {
					var serverRepositoryItem = new ServerRepositoryItemData(dcTemplateNum);
					serverRepositoryItem.AddDataObject(dbObject);
					list.AddItem(serverRepositoryItem);
				} catch(Exception ex) {
					ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " +
										Convert.ToInt64(dbObject[dctemplate.Columns.DCTEMPLATENUM]));
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}
	}
}
