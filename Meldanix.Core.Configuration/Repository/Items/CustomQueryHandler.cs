/*
 * Publishes custom queries to the configuration repository, each with its query tokens and a flag
 * telling whether the session's user can see it. The tokens and the session's visible query list
 * are both loaded once before the loop, so each row needs only two lookups. The keyword-type
 * relationship is answered from customkeytype links, and any other key goes to the base class.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Configuration.Repository.Items {
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseObjects, RepositoryItemType.CustomQuery,
					typeof(customquery), nameof(customquery.cqnum), nameof(customquery.cqname))]

	internal class CustomQueryHandler : RepositoryItemBase {
		public CustomQueryHandler(RepositoryItemAttribute attrib) : base(attrib) {
		}

		public override RepositoryItemDataList Serialize(Session session,
														RepositoryDataAccess dataAccess,
														SerializationContext context) {
			var list = new RepositoryItemDataList(ItemType);
			// The tokens come back grouped by query number, so each query finds its own list with
			// one dictionary lookup.
			var queryTokensByNum = dataAccess.GetCustomQueryTokens();

			WhereClause where = this.BuildInitialSerializeWhereClause(context);
			CustomQueryList allQueryList = CustomQuery.GetCustomQueries(session, CustomQuery.OriginalDocumentQueryCustomQueryCallbackDelegate);

			foreach(GenericDataObject dbObject in dataAccess.LoadAll<customquery>(where)) {
				// LoadAll yields untyped rows, so the number is read by column; it is taken before
				// the try so that the catch can log it.
				long cqNum = Convert.ToInt64(dbObject[customquery.Columns.CQNUM]);
				try {
					var serverRepositoryItem = new ServerRepositoryItemData(cqNum);
					serverRepositoryItem.AddDataObject(dbObject);
					// hasRightsToUser is true only when the query appears in the list returned for
					// this session.
					serverRepositoryItem.SetProperty("hasRightsToUser", allQueryList.Find(cqNum) != null);
					// A query with no tokens gets nothing attached rather than an empty list.
					if(queryTokensByNum.TryGetValue(cqNum, out List<cqquerytokens> tokens)) {
						serverRepositoryItem.AddDataObjects(tokens);
					}
					list.AddItem(serverRepositoryItem);
				} catch(Exception ex) {
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + cqNum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey) {
			if(relationshipKey == RelationshipKeys.Common.CustomQuery.KeywordType) {
				return this.CreateRelationshipList<customkeytype>(
					relationshipKey,
					dataAccess,
					customkeytype.Columns.CQNUM,
					customkeytype.Columns.KEYTYPENUM);
			}
			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}
	}
}
