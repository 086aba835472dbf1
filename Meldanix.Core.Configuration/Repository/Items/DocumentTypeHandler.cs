/*
 * Publishes document types with two flags: whether the session's user can see the type, and
 * whether an electronic form is assigned to it. It also serves the keyword-type and
 * keyword-record-type relationships. The visible types and the assigned forms are loaded before
 * the loop and matched to each row by item type number. A failure on any row is logged and
 * rethrown, which ends serialization.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Configuration.Repository.Items {
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseObjects, RepositoryItemType.DocumentType,
					typeof(doctype), nameof(doctype.itemtypenum), nameof(doctype.itemtypename))]
	internal class DocumentTypeHandler : RepositoryItemBase {

		public DocumentTypeHandler(
			RepositoryItemAttribute attrib
		) : base(attrib) {
		}
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context) {
			var list = new RepositoryItemDataList(ItemType);

			var where = this.BuildInitialSerializeWhereClause(context);
			var types = DocumentType.GetDocumentTypes(session);

			WhereClause eFormWhere = new WhereClause();
			// Form rows whose FORMITEMNUM is 0 are left out, so such a row never counts as an
			// assigned form.
			eFormWhere.Add(dtelectronicform.Columns.FORMITEMNUM, 0, Operator.NotEqualTo);
			IEnumerable<dtelectronicform> eforms = dataAccess.LoadAll2<dtelectronicform>(eFormWhere).OrderBy(form => form.itemtypenum);

			foreach (var dbObject in dataAccess.LoadAll2<doctype>(where)) {
				try {
					var serverRepositoryItem = new ServerRepositoryItemData(dbObject.itemtypenum);
					serverRepositoryItem.AddDataObject(dbObject);
					serverRepositoryItem.SetProperty("hasRightsToUser", types.Find(dbObject.itemtypenum) != null);
					// Only whether a match exists matters; if several forms share the type, the
					// first one is taken and the flag is still just true.
					dtelectronicform eForm = eforms.Where(o => o.itemtypenum == dbObject.itemtypenum).FirstOrDefault();
					serverRepositoryItem.SetProperty("hasEFormAssigned", eForm != null);
					list.AddItem(serverRepositoryItem);
				} catch (System.Exception ex) {
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + dbObject.itemtypenum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}

			return list;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey) {
			if(relationshipKey == RelationshipKeys.Common.DocumentType.KeywordType) {
				// Keyword types come from a prebuilt map instead of a table query, so the overload
				// that takes the map is used.
				var doc2keyIdMap = dataAccess.LoadDocType2KeyTypeMap();
				return CreateRelationshipList(relationshipKey, doc2keyIdMap);
			}
			else if(relationshipKey == RelationshipKeys.Common.DocumentType.KeywordRecordType) {
				var where = new WhereClause();
				where.Add(doctypekeyset.Columns.ISKEYTYPEGROUP, 0, Operator.NotEqualTo);
				return CreateRelationshipList<doctypekeyset>(relationshipKey, dataAccess, doctypekeyset.Columns.ITEMTYPENUM, doctypekeyset.Columns.KEYSETTABLENUM, where);
			}
			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}
	}
}
