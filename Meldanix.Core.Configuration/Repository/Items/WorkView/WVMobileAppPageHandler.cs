/*
 * Serializes, validates and saves mobile app page records and the user group rights on pages.
 * Serialize builds two lookups up front, component properties and operations grouped under the
 * primarycomponentid of their component, and attaches each group to the page whose mobileapppageid
 * matches. Validate finds the page, from the command payload or from the stored row for deletes,
 * and rejects the command when its owning mobile app reports lock errors. ExecuteCommand resolves
 * IDs, then creates, updates or deletes. Deletion cascades through the page's components and
 * position rows and can renumber the sibling pages.
 */
using System;
using Select = Meldanix.Data.DynamicQuery.Select;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
	/// <summary>
	/// Registers the handler for MobileAppPage items backed by rmmobileapppage rows keyed on
	/// mobileapppageid.
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.MobileAppPage, typeof(rmmobileapppage), "mobileapppageid")]
	class WVMobileAppPageHandler : WVRepositoryItemBase
	{
		public WVMobileAppPageHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		#region Serialize / extract

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess,
			SerializationContext context)
		{
			RepositoryItemDataList retVal = new RepositoryItemDataList(ItemType);

			WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			// Both lookups are built once before the page loop, so each page costs two dictionary
			// lookups rather than extra queries.
			Dictionary<long, List<rmmobilecomponentprop>> componentsReferencingIDsByPage =
				getComponentsReferencingIDsByPage(wvDataAccess);
			Dictionary<long, List<rmoperation>> operationsReferencingIDsByPage = getOperationsReferencingIDsByPage(wvDataAccess);

			foreach (rmmobileapppage appPage in dataAccess.LoadAll2<rmmobileapppage>(BuildInitialSerializeWhereClause<rmmobileapppage>(context), dataAccess.DataSourceName))
			{
				try
				{
					ServerRepositoryItemData newRIData = new ServerRepositoryItemData();
					newRIData.AddDataObject(appPage);

					// A page with no matching entries is still emitted, carrying only its own row.
					if (componentsReferencingIDsByPage.TryGetValue(appPage.mobileapppageid,
						out List<rmmobilecomponentprop> componentRefs))
					{
						newRIData.AddDataObjects(componentRefs);
					}

					if (operationsReferencingIDsByPage.TryGetValue(appPage.mobileapppageid,
						out List<rmoperation> operationRefs))
					{
						newRIData.AddDataObjects(operationRefs);
					}

					retVal.AddItem(newRIData);
				}
				catch (Exception ex)
				{
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + appPage.mobileappid);
					ConfigurationLog.Write(ex);
					// Rethrowing after logging means one failing page aborts the whole
					// serialization instead of being skipped.
					throw;
				}
			}

			return retVal;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session,
			RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			// Only the page-to-user-group relationship is built here; any other key falls through
			// to the base handler.
			if (relationshipKey == RelationshipKeys.WorkView.MobilePage.UserGroup)
			{
				RepositoryRelationshipItemDataList retVal = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

				DynamicQuery extractionQuery = new DynamicQuery();
				extractionQuery.Add(
					Select.From<rmusergobject>()
						.End);
				// Restricts the rmusergobject rows to those whose object type is MobilePage; the
				// load groups the matches by their RMOBJECTKEY value.
				extractionQuery.Add(
					Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue((long) RepositoryItemType.MobilePage)
						.End);
				Dictionary<long, List<rmusergobject>> relationships =
					dataAccess.LoadRelatedDataObjects<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, extractionQuery);

				foreach (KeyValuePair<long, List<rmusergobject>> relationship in relationships)
				{
					RepositoryRelationshipItemData relationshipItemData =
						new RepositoryRelationshipItemData(relationship.Key);
					relationshipItemData.AddRelationships(relationships, (ele, ugObj) =>
					{
						// Each user group row becomes one element holding the group number as ID
						// and its rights.
						ele["ID"] = ugObj.usergroupnum;
						ele["Rights"] = ugObj.rights;
					});
					retVal.AddItem(relationshipItemData);
				}

				return retVal;
			}

			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}

		#endregion

		#region Save

		public override CommandValidationError Validate(RepositoryItemType commandItemType,
			RepositoryCommandType command,
			SaveContext context, RepositoryCommandData commandData)
		{
			WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			CommandValidationError validationErrors = null;

			rmmobileapppage dbObject = null;
			// Install and Update check the incoming page object, while Delete loads the stored row
			// by the ID property, which defaults to 0. Any other command leaves dbObject null when
			// it reaches GetMobileApp.
			switch (command)
			{
				case RepositoryCommandType.Install:
				case RepositoryCommandType.Update:
					dbObject = commandData.GetDataObject<rmmobileapppage>();
					break;
				case RepositoryCommandType.Delete:
					long id = commandData.GetProperty(RepositoryToDataModel.Elements.ID, 0L);
					dbObject = wvDataAccess.GetWVConfigurationObjectByID<rmmobileapppage>(
						rmmobileapppage.Columns.MOBILEAPPPAGEID,
						id);
					break;
			}

			rmmobileapp dbRelatedMobileApp =
				WVDataBaseValidation.MobileAppLockValidation.GetMobileApp(wvDataAccess, dbObject);

			// An error is returned only when a related app is found and reports errors; a null
			// result lets the command proceed.
			if (dbRelatedMobileApp is object &&
				WVDataBaseValidation.MobileAppLockValidation.MobileAppHasErrors(context.Session, wvDataAccess,
					dbRelatedMobileApp, out validationErrors))
			{
				return validationErrors;
			}

			return null;
		}

		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
			RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

			rmmobileapppage dbObject = commandData.GetDataObject<rmmobileapppage>();
			// The page, component and app IDs are each passed through AllocateIDIfRequired with
			// their own item type before anything is written. Delete commands may carry no data
			// object, so this step is skipped for them.
			if (dbObject is object)
			{
				dbObject.mobileapppageid =
					context.AllocateIDIfRequired(RepositoryItemType.MobileAppPage, 0, dbObject.mobileapppageid);
				dbObject.mobilecomponentid = context.AllocateIDIfRequired(RepositoryItemType.MobileComponent, 0,
					dbObject.mobilecomponentid);
				dbObject.mobileappid = context.AllocateIDIfRequired(RepositoryItemType.MobileApp, 0, dbObject.mobileappid);
			}

			switch (command)
			{
				case RepositoryCommandType.Install:
					// A new page goes after the app's existing pages: if the highest seqnum for
					// that mobileappid is 3, the page gets 4.
					dbObject.seqnum = wvDataAccess.GetMaximumSeqNum<rmmobileapppage>(rmmobileapppage.Columns.MOBILEAPPID,
						dbObject.mobileappid) + 1;
					wvDataAccess.CreateWVConfigurationObject(dbObject);
					break;
				case RepositoryCommandType.Update:
					// Update writes every column except SEQNUM, so an update never changes the
					// page's stored position.
					string[] columns = dbObject.ColumnValues
						.Where(o => !string.Equals(o.ColumnName, rmmobileapppage.Columns.SEQNUM))
						.Select(o => o.ColumnName)
						.ToArray();
					wvDataAccess.UpdateWVConfigurationObjectLegacy(dbObject, null, columns);
					break;
				case RepositoryCommandType.Delete:
					// Delete takes its ID from the ID property rather than a data object, removes
					// position rows and renumbers the remaining sibling pages.
					long appPageIDToDelete = context.AllocateIDIfRequired(RepositoryItemType.MobileAppPage, 0,
						commandData.GetProperty(RepositoryToDataModel.Elements.ID, 0L));
					DeleteMobileAppPage(wvDataAccess, appPageIDToDelete, true, true);
					break;
			}

			return ExecuteCommandResults.None;
		}

		#endregion

		/// <summary>
		/// Groups component properties of the ID-relevant property types under the
		/// primarycomponentid of the component that owns them. Serialize looks these groups up by
		/// page ID. Keys appear only when at least one property exists.
		/// </summary>
		private Dictionary<long, List<rmmobilecomponentprop>>
			getComponentsReferencingIDsByPage(WVRepositoryDataAccess wvDataAccess)
		{
			IEnumerable<AggregateDataObject> allPropTypeData =
				wvDataAccess.GetAllPropertyTypesForMobile(WVMobileComponentHandler.PropertyTypesRelevantToIDs);
			Dictionary<long, List<rmmobilecomponentprop>> retVal =
				new Dictionary<long, List<rmmobilecomponentprop>>();

			foreach (AggregateDataObject propTypeData in allPropTypeData)
			{
				long primaryComponentID = propTypeData.GetDataObject<rmmobilecomponent>().primarycomponentid;
				// The list is created on the first row for a key, and later rows append to it.
				if (!retVal.TryGetValue(primaryComponentID, out var propDataForPage))
				{
					propDataForPage = new List<rmmobilecomponentprop>();
					retVal.Add(primaryComponentID, propDataForPage);
				}

				propDataForPage.Add(propTypeData.GetDataObject<rmmobilecomponentprop>());
			}

			return retVal;
		}

		/// <summary>
		/// Uses the same grouping as the property lookup, but over operations from two sources
		/// concatenated. A single page's list can therefore hold both kinds, fab operations first.
		/// </summary>
		private Dictionary<long, List<rmoperation>>
			getOperationsReferencingIDsByPage(WVRepositoryDataAccess wvDataAccess)
		{
			Dictionary<long, List<rmoperation>> retVal =
				new Dictionary<long, List<rmoperation>>();

			IEnumerable<AggregateDataObject> fabProperties = wvDataAccess.GetFabOperationsReferencingIDs();
			IEnumerable<AggregateDataObject> componentProperties =
				wvDataAccess.GetMobileComponentOperationsReferencingIDs();

			foreach (AggregateDataObject propTypeData in fabProperties.Concat(componentProperties))
			{
				long primaryComponentID = propTypeData.GetDataObject<rmmobilecomponent>().primarycomponentid;
				if (!retVal.TryGetValue(primaryComponentID, out var propDataForPage))
				{
					propDataForPage = new List<rmoperation>();
					retVal.Add(primaryComponentID, propDataForPage);
				}

				propDataForPage.Add(propTypeData.GetDataObject<rmoperation>());
			}

			return retVal;
		}

		#region Static deletion methods (for re-use of this code in other save scopes)

		/// <summary>
		/// Shared cascade, internal so other save scopes can reuse it. Child components go first,
		/// each with both of its own flags off. Then position rows (when requested) and the page
		/// row are removed. Renumbering runs last, so it counts only the pages that remain.
		/// </summary>
		internal static void DeleteMobileAppPage(WVRepositoryDataAccess dataAccess, rmmobileapppage dbObject,
			bool refreshSiblingSequenceIDs, bool deletePagePositionData)
		{
			foreach (rmmobilecomponent component in dataAccess.GetWVConfigurationObjectByIDList<rmmobilecomponent>(
				rmmobilecomponent.Columns.PRIMARYCOMPONENTID, dbObject.mobileapppageid))
			{
				WVMobileComponentHandler.DeleteMobileComponent(dataAccess, component, false, false);
			}

			if (deletePagePositionData)
			{
				dataAccess.DeleteWVConfigurationObject<rmapppageposition>(rmapppageposition.Columns.MOBILEAPPPAGEID,
					dbObject.mobileapppageid);
			}

			dataAccess.DeleteWVConfigurationObject<rmmobileapppage>(rmmobileapppage.Columns.MOBILEAPPPAGEID, dbObject.mobileapppageid);

			if (refreshSiblingSequenceIDs)
			{
				WVMobileAppHandler.RefreshPageSequenceIDs(dataAccess, dbObject.mobileappid);
			}
		}

		/// <summary>
		/// By-ID overload: IDs of zero or less and IDs with no stored page are silently ignored, so
		/// a repeated delete is harmless.
		/// </summary>
		private static void DeleteMobileAppPage(WVRepositoryDataAccess dataAccess, long appPageID,
			bool refreshSiblingSequenceIDs, bool deletePagePositionData)
		{
			if (appPageID > 0)
			{
				rmmobileapppage dbObject =
					dataAccess.GetWVConfigurationObjectByID<rmmobileapppage>(rmmobileapppage.Columns.MOBILEAPPPAGEID,
						appPageID);
				if (dbObject is object)
				{
					DeleteMobileAppPage(dataAccess, dbObject, refreshSiblingSequenceIDs, deletePagePositionData);
				}
			}
		}

		#endregion
	}
}
