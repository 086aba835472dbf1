/*
 * Exports dashboardinfo rows as reporting-dashboard repository items and a dashboard-to-user
 * relationship built from the same table. Rows arrive as GenericDataObject from LoadAll, not as
 * typed objects, so the dashboard number is read by column name. SerializeRelationships handles
 * only the ReportingDashboards key and passes any other key to the base class.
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
	/// Reporting dashboard
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.All, RepositoryItemType.ReportingDashboard,
		typeof(dashboardinfo), "dashboardnum", "dashboardname")]
	class ReportingDashboardHandler : RepositoryItemBase
	{
		/// <summary>
		/// Constructs the handler
		/// </summary>
		/// <param name="attribute"></param>
		public ReportingDashboardHandler(RepositoryItemAttribute attribute) : base(attribute)
		{ }

		/// <summary>
		/// <inheritdoc cref="RepositoryItemHandlerBase.Serialize"/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dataAccess"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess,
			SerializationContext context)
		{
			RepositoryItemDataList listItem = new RepositoryItemDataList(ItemType);

			WhereClause where = BuildInitialSerializeWhereClause(context);
			// LoadAll yields untyped rows, so columns are reached by string name rather than by
			// properties.
			foreach (GenericDataObject dashboard in dataAccess.LoadAll<dashboardinfo>(where))
			{
				// The number is read before the try so the catch can log it. A null value converts
				// to 0. A DBNull or non-numeric value throws here, outside the try, so that
				// failure is not logged with an ID.
				long dashboardNum = Convert.ToInt64(dashboard["dashboardnum"]);
				try
				{
					ServerRepositoryItemData item = new ServerRepositoryItemData(dashboardNum);
					item.AddDataObject(dashboard);
					listItem.AddItem(item);
				}
				catch (Exception ex)
				{
					// The dashboard number is logged, then the exception is rethrown, so one
					// failing row ends the serialize.
					ConfigurationLog.Write("An error occurred while serializing " + ItemType + " with ID: " + dashboardNum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}

			return listItem;
		}

		/// <summary>
		/// <inheritdoc cref="RepositoryItemHandlerBase.SerializeRelationships"/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dataAccess"></param>
		/// <param name="context"></param>
		/// <param name="relationshipKey"></param>
		/// <returns></returns>
		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session,
			RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			// Only this key is handled here. Every other key falls to the base call below.
			if (relationshipKey == RelationshipKeys.Common.ReportingDashboard.ReportingDashboards)
			{
				// Both columns come from dashboardinfo itself: dashboardnum is paired with the
				// usernum column, named by string literal. Each dashboard row therefore yields one
				// dashboard-to-user link without a separate link table.
				return CreateRelationshipList<dashboardinfo>(relationshipKey, dataAccess,
					dashboardinfo.Columns.DASHBOARDNUM, "usernum");
			}
			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}
	}
}
