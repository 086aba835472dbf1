/*
 * Publishes agenda item types to the configuration repository, one item per amagendaitemtype row
 * keyed by its number. It also answers the agenda-text-type relationship from the
 * amaitypextexttype link table. Rows are filtered only by the where clause the base class builds
 * from the serialization context. A failure on any row is logged with its ID and rethrown, so the
 * call fails instead of returning a partial list.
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
	[RepositoryItem(RepositoryItemTypeGroup.EnterpriseObjects, RepositoryItemType.AgendaItemType,
					typeof(amagendaitemtype), nameof(amagendaitemtype.agendaitemtypenum),
					nameof(amagendaitemtype.agendaitemtypname))]
	internal class AgendaItemTypeHandler : RepositoryItemBase {
		public AgendaItemTypeHandler(RepositoryItemAttribute attrib) : base(attrib) {
		}

		public override RepositoryItemDataList Serialize(Session session,
														RepositoryDataAccess dataAccess,
														SerializationContext context) {
			var list = new RepositoryItemDataList(this.ItemType);
			WhereClause where = this.BuildInitialSerializeWhereClause(context);

			foreach(amagendaitemtype dbObject in dataAccess.LoadAll2<amagendaitemtype>(where)) {
				try {
					var serverRepositoryItem = new ServerRepositoryItemData(dbObject.agendaitemtypenum);
					serverRepositoryItem.AddDataObject(dbObject);
					list.AddItem(serverRepositoryItem);
				} catch(Exception ex) {
					ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + dbObject.agendaitemtypenum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey) {
			// Each amaitypextexttype row becomes one pair, agenda item type number to text type
			// number; any other key falls through to the base class.
			if(relationshipKey == RelationshipKeys.Common.AgendaItemType.AgendaTextType) {
				return this.CreateRelationshipList<amaitypextexttype>(
					relationshipKey,
					dataAccess,
					amaitypextexttype.Columns.AGENDAITEMTYPENUM,
					amaitypextexttype.Columns.TEXTTYPENUM);
			}
			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}
	}
}
