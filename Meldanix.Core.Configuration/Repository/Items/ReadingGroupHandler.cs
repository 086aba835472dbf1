/*
 * Exports readinggroup rows as repository items and, on request, their approval-group links from
 * rgapprovalgroup. Serialize loads the rows selected by the context's initial where clause and
 * keys each item by readinggroupnum. SerializeRelationships builds the RGApprovalGroup list itself
 * and defers every other relationship key to the base class.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Handles serialization of Reading Groups
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.All, RepositoryItemType.ReadingGroup, typeof(readinggroup), "readinggroupnum", "readinggroupname")]
	class ReadingGroupHandler : RepositoryItemBase
	{
		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		/// <param name="attrib"></param>
		public ReadingGroupHandler(RepositoryItemAttribute attrib)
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
			// The context's where clause decides which reading groups are exported.
			foreach (readinggroup readingGroup in dataAccess.LoadAll2<readinggroup>(where))
			{
				try
				{
					ServerRepositoryItemData item = new ServerRepositoryItemData(readingGroup.readinggroupnum);
					item.AddDataObject(readingGroup);
					listItem.AddItem(item);
				}
				catch (Exception ex)
				{
					// The failing group's number is written to the configuration log before
					// rethrowing, so the whole serialize fails at that row.
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + readingGroup.readinggroupnum);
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
			// This handler builds only this one relationship. Any other key goes to the base
			// implementation on the last line.
			if (relationshipKey == RelationshipKeys.DKT.ReadingGroup.RGApprovalGroup)
				return CreateRelationshipList<rgapprovalgroup>(relationshipKey, dataAccess,
					rgapprovalgroup.Columns.READINGGROUPNUM,
					rgapprovalgroup.Columns.APPROVALGROUPNUM);

			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}
	}
}
