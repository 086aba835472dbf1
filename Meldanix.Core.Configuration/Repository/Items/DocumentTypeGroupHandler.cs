/*
 * Publishes document type groups from the itemtypegroup table and marks each with whether the
 * session's user can see it. It also answers which document types belong to each group. The
 * visible group list is loaded once per call and then looked up for each row. A failure on any row
 * is logged with its number and rethrown.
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
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseObjects, RepositoryItemType.DocumentTypeGroup,
					typeof(itemtypegroup), nameof(itemtypegroup.itemtypegroupnum),
					nameof(itemtypegroup.itemtypegroupname))]
	internal class DocumentTypeGroupHandler : RepositoryItemBase {
		public DocumentTypeGroupHandler(RepositoryItemAttribute attrib) : base(attrib) {
		}

		public override RepositoryItemDataList Serialize(Session session,
														RepositoryDataAccess dataAccess,
														SerializationContext context) {
			var list = new RepositoryItemDataList(this.ItemType);
			WhereClause where = this.BuildInitialSerializeWhereClause(context);
			// Groups missing from this session-based list are still published, but with
			// hasRightsToUser set to false.
			DocumentTypeGroupList types = DocumentTypeGroup.GetDocumentTypeGroups(session);
			foreach(var dbObject in dataAccess.LoadAll2<itemtypegroup>(where)) {
				try {
					var serverRepositoryItem = new ServerRepositoryItemData(dbObject.itemtypegroupnum);
					serverRepositoryItem.AddDataObject(dbObject);
					serverRepositoryItem.SetProperty("hasRightsToUser", types.Find(dbObject.itemtypegroupnum) != null);
					list.AddItem(serverRepositoryItem);
				} catch(Exception ex) {
					ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " +
										dbObject.itemtypegroupnum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey) {
			if(relationshipKey == RelationshipKeys.Common.DocumentTypeGroup.DocumentType) {
				// Membership is read from the doctype rows themselves: each row pairs its
				// ITEMTYPEGROUPNUM with its ITEMTYPENUM, so a type with group number 3 yields the
				// pair 3 to that type's number.
				return this.CreateRelationshipList<doctype>(
					relationshipKey,
					dataAccess,
					doctype.Columns.ITEMTYPEGROUPNUM,
					doctype.Columns.ITEMTYPENUM);
			}
			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}
	}
}
