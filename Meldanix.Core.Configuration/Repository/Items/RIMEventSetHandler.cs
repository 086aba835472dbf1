/*
 * Exports rimeventset rows as repository items and, on request, their links to rimevents rows.
 * Serialize loads the rows selected by the context's initial where clause and keys each item by
 * eventsetnum. SerializeRelationships answers only the RIMEvents key itself and hands any other
 * key to the base class.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Handles serialization of RIM Event Sets
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.All, RepositoryItemType.RIMEventSet, typeof(rimeventset), "eventsetnum", "eventsetname")]
	class RIMEventSetHandler : RepositoryItemBase
	{
		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="attrib"></param>
		public RIMEventSetHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{ }

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dataAccess"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList listItem = new RepositoryItemDataList(ItemType);

			WhereClause where = BuildInitialSerializeWhereClause(context);
			foreach (rimeventset eventSet in dataAccess.LoadAll2<rimeventset>(where))
			{
				try
				{
					// eventsetnum is the item ID, the same column the attribute names as the key.
					ServerRepositoryItemData item = new ServerRepositoryItemData(eventSet.eventsetnum);
					item.AddDataObject(eventSet);
					listItem.AddItem(item);
				}
				catch (Exception ex)
				{
					// The failing set's ID is logged, then the exception is rethrown, so
					// serialization stops at the first bad row.
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + eventSet.eventsetnum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}

			return listItem;
		}

		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dataAccess"></param>
		/// <param name="context"></param>
		/// <param name="relationshipKey"></param>
		/// <returns></returns>
		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session,
			RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			// Only this one key is built here. Any other key falls through to the base
			// implementation.
			if (relationshipKey == RelationshipKeys.Common.RIMEventSet.RIMEvents)
			{
				// eventsetnum is passed first and eventtypenum second. As in the other handlers,
				// this handler's own key column comes first and the related item's column second.
				return CreateRelationshipList<rimevents>(relationshipKey, dataAccess,
					rimevents.Columns.EVENTSETNUM,
					rimevents.Columns.EVENTTYPENUM);
			}

			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}
	}
}
