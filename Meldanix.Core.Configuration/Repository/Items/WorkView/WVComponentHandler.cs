/*
 * Handles the repository item for WorkView components (table rmcomponent) and the rows hung off
 * each one: properties, styles, scripts, descriptions and, for grids and lists, the screen or view
 * they point to. On save, ExecuteCommand maps incoming IDs through the SaveContext, matches
 * incoming child rows to rows already stored, then creates or updates them. It also records List
 * and Grid changes and handles deletes, re-sequencing and user-group commands. Serialize and the
 * on-demand methods load components by primary component ID and bundle each with its child rows.
 * The static lookup tables built once in the static constructor steer which property values are
 * treated as IDs or description references.
 */
using Meldanix.Common.Core.ChangeControl;
using System;
using Select = Meldanix.Data.DynamicQuery.Select;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.Configuration.Repository.Commands.WorkView;

using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.Configuration.Repository;
using UpdateChildSequenceCommandBase = Meldanix.Configuration.Repository.Commands.UpdateChildSequenceCommandBase;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
	[RepositoryItem(RepositoryItemTypeGroup.WorkView,
		RepositoryItemType.WVComponent,
		typeof(rmcomponent))]
	class WVComponentHandler : WVRepositoryItemBase
	{
		#region Static Members

		public WVComponentHandler(RepositoryItemAttribute attrib) : base(attrib){}

		/// <summary>
		/// The type initializer runs once per application domain, so the lock object exists before
		/// the property tables are built and every static method below can rely on both.
		/// </summary>
		static WVComponentHandler()
		{
			_propTypeCollectionLock = new object();
			initializePropertyCollections();
		}

		/// <summary>
		/// Builds the three static lookups from the property metadata exposed by WVComponentBase.
		/// Static ID and dotted-address properties with a known value type go into the
		/// property-type-to-item-type map. Dynamic ID properties go into their own map, keyed by
		/// property type. All of them feed the list of property types that carry IDs.
		/// </summary>
		private static void initializePropertyCollections()
		{
			if (_propType2StaticItemType == null)
			{
				lock (_propTypeCollectionLock)
				{
					if (_propType2StaticItemType == null)
					{
						// The maps are filled in locals and assigned to the static fields only at
						// the end, so a reader that sees a non-null field sees it complete.
						var propType2StaticItemType = new Dictionary<ComponentProperty, RepositoryItemType>();
						var dynamicPropType2PropInfo = new Dictionary<ComponentProperty, WVDynamicIDPropertyInfo<ComponentProperty>>();
						_propertyTypesRelevantToIDs = new List<ComponentProperty>();

						foreach (var idPropInfo in WVComponentBase.GetAllStaticIDProperties())
						{
							if (idPropInfo.ValueItemType !=
							    RepositoryItemType.Unknown)
							{
								// Dictionary.Add throws if the same property type appears twice,
								// including once as a static ID and once as a dotted address.
								propType2StaticItemType.Add(idPropInfo.PropertyType, idPropInfo.ValueItemType);
								_propertyTypesRelevantToIDs.Add(idPropInfo.PropertyType);
							}
						}
						foreach (var dottedAddrPropInfo in WVComponentBase.GetAllDottedAddressProperties())
						{
							if (dottedAddrPropInfo.ValueItemType !=
							    RepositoryItemType.Unknown)
							{
								propType2StaticItemType.Add(dottedAddrPropInfo.PropertyType, dottedAddrPropInfo.ValueItemType);
								_propertyTypesRelevantToIDs.Add(dottedAddrPropInfo.PropertyType);
							}
						}
						foreach (var dynamicPropInfo in WVComponentBase.GetAllDynamicIDProperties())
						{
							dynamicPropType2PropInfo.Add(dynamicPropInfo.PropertyType, dynamicPropInfo);
							// A dynamic ID property needs its companion type property to resolve
							// its value type, so both are listed as ID-relevant and both get
							// loaded together during serialization.
							_propertyTypesRelevantToIDs.Add(dynamicPropInfo.PropertyType);
							_propertyTypesRelevantToIDs.Add(dynamicPropInfo.TypePropertyType);
						}

						_propType2StaticItemType = propType2StaticItemType;
						_dynamicPropType2PropInfo = dynamicPropType2PropInfo;
					}
				}
			}
		}

		/// <summary>
		/// Removes a component and everything attached to it, in this order: properties (with their
		/// operations and descriptions), styles, scripts, the object-source screen or view for
		/// grids and lists, child components when asked, the component row, and finally the sibling
		/// sequence numbers. The property list is read before its rows are deleted, and the
		/// in-memory list is reused afterwards to find the object source.
		/// </summary>
		internal static void DeleteComponent(
			IWVRepositoryDataAccess dataAccess, rmcomponent componentToDelete,
			bool deleteChildComponents, bool refreshSiblingSequenceIDs)
		{
			//Delete Properties and values
			var compProps = dataAccess
				.GetWVConfigurationObjectByIDList<rmcomponentprop>(
					rmcomponentprop.Columns.RMCOMPONENTID,
					componentToDelete.rmcomponentid);
			deleteComponentProperties(dataAccess, compProps);

			//Delete styles
			var compStyles = dataAccess
				.GetWVConfigurationObjectByIDList<rmcomponentstyles>(
					rmcomponentstyles.Columns.RMCOMPONENTID,
					componentToDelete.rmcomponentid);
			deleteComponentStyles(dataAccess, compStyles);

			//Delete scripts
			var compScripts = dataAccess
				.GetWVConfigurationObjectByIDList<rmcomponentscript>(
					rmcomponentscript.Columns.RMCOMPONENTID,
					componentToDelete.rmcomponentid);
			deleteComponentScripts(dataAccess, compScripts);

			//Delete associated components
			switch ((ComponentType)componentToDelete.rmcomponenttype)
			{
				case ComponentType.Grid:
				case ComponentType.List:
					// Grids and lists read their object source from the property rows loaded
					// above. Those rows are already gone from the database at this point, but the
					// loaded list still holds their values.
					deleteObjectSourceItems(dataAccess, compProps);
					break;
			}

			//Delete child components
			if (deleteChildComponents)
			{
				var childComponents = dataAccess.GetWVConfigurationObjectByIDList<rmcomponent>(
					rmcomponent.Columns.PARENTID,
					componentToDelete.rmcomponentid);
				foreach (var childComponent in childComponents)
				{
					// Children are deleted with sibling refresh off, because every sibling under
					// this parent is being removed as well. Renumbering them one by one would only
					// touch rows about to vanish.
					DeleteComponent(dataAccess, childComponent, deleteChildComponents, false);
				}
			}

			//Delete the component itself
			dataAccess.DeleteWVConfigurationObject(componentToDelete);

			//Refresh the seqNums of siblings
			if (refreshSiblingSequenceIDs)
				refreshChildSequenceIDs(dataAccess, componentToDelete.parentid);
		}

		/// <summary>
		/// Instance entry point used by the Delete command. An ID of zero or below, or one with no
		/// stored row, does nothing. For List and Grid components it records a Deleted change
		/// before the rows are removed, while the name is still available, and then runs the static
		/// cascade.
		/// </summary>
		internal void DeleteComponent(
			IWVRepositoryDataAccess dataAccess, long componentID,
			bool deleteChildComponents, bool refreshSiblingSequenceIDs)
		{
			//Delete the component
			if (componentID > 0)
			{
				var compToDelete = dataAccess.GetWVConfigurationObjectByID<rmcomponent>(rmcomponent.Columns.RMCOMPONENTID.ToString(), componentID);
				if (compToDelete != null)
				{
					if (compToDelete.rmcomponenttype == (int)ComponentType.List)
					{
						RecordChange(
						RepositoryItemChanged.FromCommand(RepositoryItemType.WVList, ChangeType.Deleted, compToDelete.rmcomponentid, compToDelete.rmname));
					}
					else if (compToDelete.rmcomponenttype == (int)ComponentType.Grid)
					{
						RecordChange(
						RepositoryItemChanged.FromCommand(RepositoryItemType.WVGrid, ChangeType.Deleted, compToDelete.rmcomponentid, compToDelete.rmname));
					}
					DeleteComponent(dataAccess, compToDelete, deleteChildComponents, refreshSiblingSequenceIDs);
				}
			}
		}

		/// <summary>
		/// Finds the ObjectSourceType and ObjectSourceID properties among the component's rows. The
		/// cascade runs only when both exist; if a type appears more than once, the last one seen
		/// wins.
		/// </summary>
		private static void deleteObjectSourceItems(
			IWVRepositoryDataAccess dataAccess, IEnumerable<rmcomponentprop> properties)
		{
			rmcomponentprop objectTypeProp = null;
			rmcomponentprop objectSourceIDProp = null;

			foreach (var prop in properties)
			{
				if (prop.rmcomponentproperty == (Int64)ComponentProperty.ObjectSourceType)
					objectTypeProp = prop;
				else if (prop.rmcomponentproperty == (Int64)ComponentProperty.ObjectSourceID)
					objectSourceIDProp = prop;
			}

			if (objectTypeProp != null && objectSourceIDProp != null)
				deleteObjectSourceItems(dataAccess, objectTypeProp, objectSourceIDProp);
		}

		private static void deleteObjectSourceItems(
			IWVRepositoryDataAccess dataAccess, rmcomponentprop objectTypeProp,
			rmcomponentprop objectSourceIDProp)
		{
			long objectType = 0;
			long objectSourceID = 0;
			// Both values must parse as long; if either is blank or non-numeric, nothing attached
			// to the component's object source is removed.
			if (long.TryParse(objectTypeProp.value, out objectType) &&
				long.TryParse(objectSourceIDProp.value, out objectSourceID))
			{
				// Source types other than the two handled below leave no attached rows to clean up
				// here.
				switch ((ComponentDataSourceType)objectType)
				{
					case ComponentDataSourceType.V2Screen:
						// Security entries for the screen are removed by item type WVScreen and
						// the source ID. Display-object properties keyed by that screen ID are
						// removed after the screen itself.
						DeleteSecurityEntries(dataAccess, (long)RepositoryItemType.WVScreen, objectSourceID);
						deleteV2Screen(dataAccess, objectSourceID);
						dataAccess.DeleteWVConfigurationObject<rmdisplayobjprops>(
							rmdisplayobjprops.Columns.SCREENID,
							objectSourceID);
						break;
					case ComponentDataSourceType.V3View:
						DeleteSecurityEntries(dataAccess, (long)RepositoryItemType.WVView, objectSourceID);
						deleteV2View(dataAccess, objectSourceID);
						break;
				}
			}
		}

		/// <summary>
		/// Removes a view and its dependent rows. First the per-item tables, selected by the IDs of
		/// the view's items. Then the view's stylesheet resource and the view row, and then
		/// resource links whose parent is this view. Finally the view's field and client-script
		/// rows, keyed by view ID.
		/// </summary>
		private static void deleteV2View(
			IWVRepositoryDataAccess dataAccess,
			long viewID)
		{
			var viewItems = dataAccess.GetWVConfigurationObjects<rmviewitem>(rmviewitem.Columns.VIEWID, viewID);
			var view = dataAccess.GetWVConfigurationObjectByID<rmview>(rmview.Columns.VIEWID, viewID);
			// With no view items there are no item IDs to filter on, so the whole batch of
			// per-item deletes is skipped.
			if (viewItems.Count() > 0)
			{
				var viewItemIds = viewItems.Select(i => i.viewitemid);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmviewitemattribute>(rmviewitemattribute.Columns.VIEWITEMID, viewItemIds);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmviewitembutton>(rmviewitembutton.Columns.VIEWITEMID, viewItemIds);
				dataAccess
					.DeleteWVConfigurationObjectByIDList<rmviewitemdocument>(rmviewitemdocument.Columns.VIEWITEMID, viewItemIds);
				dataAccess
					.DeleteWVConfigurationObjectByIDList<rmviewitemfilter>(rmviewitemfilter.Columns.VIEWITEMID, viewItemIds);
				dataAccess
					.DeleteWVConfigurationObjectByIDList<rmviewitemfilteraction>(rmviewitemfilteraction.Columns.VIEWITEMID, viewItemIds);
				dataAccess
					.DeleteWVConfigurationObjectByIDList<rmviewitemfolder>(rmviewitemfolder.Columns.VIEWITEMID, viewItemIds);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmviewitem>(rmviewitem.Columns.VIEWITEMID, viewItemIds);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmviewitemhyperlink>(rmviewitemhyperlink.Columns.VIEWITEMID, viewItemIds);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmviewitemlabel>(rmviewitemlabel.Columns.VIEWITEMID, viewItemIds);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmviewitemframe>(rmviewitemframe.Columns.VIEWITEMID, viewItemIds);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmviewitemimage>(rmviewitemimage.Columns.VIEWITEMID, viewItemIds);
				dataAccess
					.DeleteWVConfigurationObjectByIDList<rmviewitemrellist>(rmviewitemrellist.Columns.VIEWITEMID, viewItemIds);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmviewitemsection>(rmviewitemsection.Columns.VIEWITEMID, viewItemIds);
				dataAccess
					.DeleteWVConfigurationObjectByIDList<rmviewitemedfltcol>(rmviewitemedfltcol.Columns.VIEWITEMID, viewItemIds);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmstyle>(rmstyle.Columns.VIEWITEMID, viewItemIds);
			}
			if (view != null)
			{
				// Only the single resource named by the view's stylesheetresourceid is removed,
				// wrapped as a one-element ID list.
				dataAccess
					.DeleteWVConfigurationObjectByIDList<rmresource>(rmresource.Columns.RESOURCEID, view.stylesheetresourceid.AsEnumerable());
				dataAccess.DeleteWVConfigurationObject(view);
			}
			// Resource links are shared across item types, so the filter matches both the parent
			// type WVView and the parent resource ID. A bare ID match could hit links owned by
			// other item kinds.
			var deleteQuery = Delete<rmresourcexresource>.Where.Column(rmresourcexresource.Columns.PARENTTYPE).Equals.ConstantValue(
					(long)RepositoryItemType.WVView).And.Column(
						rmresourcexresource.Columns.PARENTRESOURCEID).Equals.ConstantValue(viewID).EndQuery;
			dataAccess
				.DeleteWVConfigurationObjects<rmresourcexresource>(deleteQuery);
			dataAccess.DeleteWVConfigurationObject<rmviewfields>(rmviewfields.Columns.VIEWID, viewID);
			dataAccess.DeleteWVConfigurationObject<rmclientscript>(rmclientscript.Columns.VIEWID, viewID);
		}

		/// <summary>
		/// Nothing is removed when no screen row exists for the ID. Otherwise the screen's actions
		/// go first through WVActionHandler, then its client scripts, the screen row and its
		/// security entries.
		/// </summary>
		private static void deleteV2Screen(
			IWVRepositoryDataAccess dataAccess,
			long screenID)
		{
			var screen = dataAccess.GetWVConfigurationObjectByID<rmscreen>(rmscreen.Columns.SCREENID,
				screenID);

			if (screen != null)
			{
				var screenActions = dataAccess.GetWVConfigurationObjects<rmscreenaction>(
					rmscreenaction.Columns.SCREENID, screenID);
				WVActionHandler.DeleteAction(screenActions, dataAccess);
				dataAccess.DeleteWVConfigurationObjectByIDList<rmclientscript>(rmclientscript.Columns.SCREENID, screenID.AsEnumerable());
				dataAccess.DeleteWVConfigurationObject(screen);
				DeleteSecurityEntries(dataAccess, (long)RepositoryItemType.WVScreen, screenID);
			}
		}

		/// <summary>
		/// Gathers three ID lists in one pass over the property rows, then deletes in dependency
		/// order: the referenced operations, the referenced descriptions, and the property rows
		/// themselves. Operation IDs of zero or below are skipped.
		/// </summary>
		private static void deleteComponentProperties(
			IWVRepositoryDataAccess dataAccess, IEnumerable<rmcomponentprop> dbObjects)
		{
			var propIds = new List<long>();
			var operationIds = new List<long>();
			var descriptionIds = new List<long>();
			foreach (var compProp in dbObjects)
			{
				propIds.Add(compProp.rmcomponentpropid);
				if (compProp.rmoperationid > 0)
					operationIds.Add(compProp.rmoperationid);

				var propType = (ComponentProperty)compProp.rmcomponentproperty;
				RepositoryItemType propValueItemType;
				// A property's value is treated as a description ID only when the static map lists
				// its type with the WVDescription value type. For example, a property of such a
				// type with value "57" schedules description 57 for deletion, while a value of "0"
				// adds nothing.
				if (_propType2StaticItemType.ContainsKey(propType) &&
				    (propValueItemType = _propType2StaticItemType[propType]) ==
				    RepositoryItemType.WVDescription)
				{
					// Convert.ToInt64 throws on a non-numeric value, which aborts the whole delete
					// before anything below runs.
					var descriptionID = Convert.ToInt64(compProp.value);
					if (descriptionID > 0)
						descriptionIds.Add(descriptionID);
				}
			}

			WVOperationHandler.DeleteOperations(dataAccess, operationIds, false);
			deleteDescriptions(dataAccess, descriptionIds);
			deleteComponentProperties(dataAccess, propIds);
		}

		private static void deleteComponentStyles(
			IWVRepositoryDataAccess dataAccess, IList<rmcomponentstyles> dbObjects)
		{
			// The empty check avoids issuing a delete with an empty ID list. The scripts,
			// properties and descriptions helpers below follow the same pattern.
			if (dbObjects.Count > 0)
			{
				dataAccess.DeleteWVConfigurationObjectByIDList<rmcomponentstyles>(
					rmcomponentstyles.Columns.RMCOMPONENTSTYLEID,
					dbObjects.Select(o => o.rmcomponentstyleid));
			}
		}

		private static void deleteComponentScripts(
			IWVRepositoryDataAccess dataAccess, IList<rmcomponentscript> dbObjects)
		{
			if (dbObjects.Count > 0)
			{
				dataAccess.DeleteWVConfigurationObjectByIDList<rmcomponentscript>(
					rmcomponentscript.Columns.RMCOMPONENTSCRIPTID,
					dbObjects.Select(o => o.rmcomponentscriptid));
			}
		}

		private static void deleteComponentProperties(
			IWVRepositoryDataAccess dataAccess, IList<long> propIDs)
		{
			if (propIDs.Count > 0)
			{
				dataAccess.DeleteWVConfigurationObjectByIDList<rmcomponentprop>(rmcomponentprop.Columns.RMCOMPONENTPROPID,
					propIDs);
			}
		}

		private static void deleteDescriptions(
			IWVRepositoryDataAccess dataAccess, IList<long> descriptionIDs)
		{
			if (descriptionIDs.Count > 0)
			{
				dataAccess.DeleteWVConfigurationObjectByIDList<rmdescription>(rmdescription.Columns.RMDESCRIPTIONID,
					descriptionIDs);
			}
		}

		/// <summary>
		/// Renumbers the remaining children of the given parent through the shared
		/// RefreshChildSeqNums helper. setSeqNum is passed as the callback that writes each new
		/// number onto a component row.
		/// </summary>
		private static void refreshChildSequenceIDs(
			IWVRepositoryDataAccess dataAccess, long parentComponentID)
		{
			RefreshChildSeqNums<rmcomponent>(dataAccess, setSeqNum, parentComponentID, rmcomponent.Columns.PARENTID);
		}

		private static void setSeqNum(rmcomponent comp, long newSeqNum)
		{
			comp.seqnum = newSeqNum;
		}

		#endregion
		#region Instance Members (implementation of abstract members

		/// <summary>
		/// Checks a command against application locks before it runs. Create checks the component
		/// being created, Delete checks the component named by the "ID" property (0 when absent),
		/// and Update checks the incoming component row. Any other command returns null, which
		/// means no error.
		/// </summary>
		public override CommandValidationError Validate(
			RepositoryItemType commandItemType, RepositoryCommandType command,
			SaveContext context, RepositoryCommandData commandData)
		{
			CommandValidationError retVal = null;
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			switch (command)
			{
				case RepositoryCommandType.Create:
					retVal = validateCreateForApplicationLock(dataAccess, commandData);
					break;
				case RepositoryCommandType.Delete:
					retVal = ApplicationLockValidation.ValidateComponent(
						dataAccess,
						commandData.GetProperty("ID", 0L));
					break;
				case RepositoryCommandType.Update:
					var newData = commandData.GetDataObject<rmcomponent>();
					// An Update command that carries no rmcomponent row is not checked.
					if (newData != null)
						retVal = ApplicationLockValidation.ValidateExistingComponent(dataAccess, newData);
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Returns null when the command carries no component row.
		/// </summary>
		private CommandValidationError validateCreateForApplicationLock(
			IWVRepositoryDataAccess dataAccess, RepositoryCommandData commandData)
		{
			CommandValidationError retVal = null;
			var newData = commandData.GetDataObject<rmcomponent>();
			if (newData == null)
				return retVal;

			if (newData.primarycomponentid > FirstResolvedLocalID)
			{
				retVal = ApplicationLockValidation.ValidateComponent(dataAccess,
					newData.primarycomponentid);
			}
			else //Check for create of an ObjectSource (ex: Creating V3 View (aka List/Obj dataobjsource)
			if (newData.primarycomponentid == 0)
			{
				ComponentDataSourceType itemType = 0;
				long dataSourceID;
				if (tryGetDataSourceTypeAndID(commandData, out itemType,
					out dataSourceID) && dataSourceID > 0)
				{
					retVal = ApplicationLockValidation.ValidateComponentDataSource(dataAccess,
						itemType, dataSourceID);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Scans the command's property rows for the DataSourceType and DataSourceID entries and
		/// stops as soon as both are seen. It returns true only when both exist and both values
		/// parse as long. On false, both outputs are set to zero.
		/// </summary>
		private bool tryGetDataSourceTypeAndID(
			RepositoryCommandData commandData, out ComponentDataSourceType itemType,
			out long dataSourceID)
		{
			rmcomponentprop sourceTypeProp = null;
			rmcomponentprop sourceIDProp = null;
			foreach (var dataObject in commandData.GetDataObjects<rmcomponentprop>())
			{
				switch (dataObject.rmcomponentproperty)
				{
					case (long)ComponentProperty.DataSourceType:
						sourceTypeProp = dataObject;
						break;
					case (long)ComponentProperty.DataSourceID:
						sourceIDProp = dataObject;
						break;
				}
				if (sourceTypeProp != null && sourceIDProp != null)
					break;
			}

			long itemTypeID;
			if (sourceTypeProp != null && sourceIDProp != null &&
			    long.TryParse(sourceIDProp.value, out dataSourceID) &&
			    long.TryParse(sourceTypeProp.value, out itemTypeID))
			{
				itemType = (ComponentDataSourceType)itemTypeID;
				return true;
			}
			else
			{
				itemType = 0;
				dataSourceID = 0;
				return false;
			}
		}

		/// <summary>
		/// Loads every property row whose type is in the ID-relevant list, excluding Template
		/// components. It groups the rows by the primarycomponentid of the component that owns
		/// them. For example, rows from components 8 and 9, both with primary component 3, end up
		/// together in one list under key 3.
		/// </summary>
		private Dictionary<long, List<rmcomponentprop>> getPrimaryComponent2Properties(IWVRepositoryDataAccess wvDataAccess)
		{
			var results = wvDataAccess.GetAllPropertiesOfTypesExcludingTypes(
				_propertyTypesRelevantToIDs,
				ComponentType.Template.AsEnumerable());
			var retVal = new Dictionary<long, List<rmcomponentprop>>();
			foreach (var result in results)
			{
				var component = result.GetDataObject<rmcomponent>();
				var primaryComponentID = component.primarycomponentid;
				List<rmcomponentprop> properties;
				if (!retVal.TryGetValue(primaryComponentID, out properties))
				{
					properties = new List<rmcomponentprop>();
					retVal.Add(primaryComponentID, properties);
				}
				properties.Add(result.GetDataObject<rmcomponentprop>());
			}
			return retVal;
		}

		/// <summary>
		/// Full serialization starts from the components whose primary component ID is 0. Each of
		/// them also receives the ID-relevant properties of all components that name it as their
		/// primary component.
		/// </summary>
		public override RepositoryItemDataList Serialize(
			Session session, RepositoryDataAccess dataAccess,
			SerializationContext context)
		{
			var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			var primaryComponent2Property = getPrimaryComponent2Properties(wvDataAccess);
			var retVal = new RepositoryItemDataList(this.ItemType);
			serializeComponentsForPrimaryComponent(retVal, session, dataAccess, context, 0,
				primaryComponent2Property);
			return retVal;
		}

		/// <summary>
		/// Serializes the component trees for each requested WVComponent ID into one shared list.
		/// Requested IDs of any other item type are ignored.
		/// </summary>
		public override IEnumerable<RepositoryItemDataList>
			SerializeRelatedOnDemandItems(
				Session session, RepositoryDataAccess dataAccess,
				SerializationContext context,
				IEnumerable<ItemID> relatedToItemList)
		{
			var retVal = new RepositoryItemDataList(this.ItemType);
			IWVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			foreach (var itemID in relatedToItemList)
			{
				if (itemID.Type == RepositoryItemType.WVComponent)
				{
					serializeComponentsForPrimaryComponent(retVal, session, dataAccess, context,
						itemID.DatabaseID);
				}
			}
			return Meldanix.Scanning.Extensions.AsEnumerable(retVal);

		}

		/// <summary>
		/// Builds one ServerRepositoryItemData per component, holding the component row, its
		/// properties, the descriptions those properties reference, and its styles and scripts.
		/// When supplied, it also holds the ID-relevant properties gathered for it as a primary
		/// component. Components with no entry in a lookup simply get nothing of that kind.
		/// </summary>
		private void serializeComponents(
			RepositoryItemDataList listToPopulate, IEnumerable<rmcomponent> components,
			Dictionary<long, List<rmcomponentprop>> id2ComponentPropList,
			Dictionary<long, List<rmcomponentstyles>> id2ComponentStyleList,
			Dictionary<long, List<rmcomponentscript>> id2ComponentScriptList,
			Dictionary<long, rmdescription> descriptionId2Description,
			Dictionary<long, List<rmcomponentprop>> primaryID2PropList = null)
		{
			foreach (var curComponent in components)
			{
				try
				{
					var item = new ServerRepositoryItemData(curComponent.rmcomponentid);
					item.AddDataObject(curComponent);

					List<rmcomponentprop> compProps;
					if (id2ComponentPropList.TryGetValue(
							curComponent.rmcomponentid, out compProps))
					{
						item.AddDataObjects(compProps);
						foreach (var prop in compProps)
						{
							rmdescription description;
							var propType = (ComponentProperty)prop.rmcomponentproperty;
							RepositoryItemType propValueItemType;
							// A description is attached only for property types mapped to
							// WVDescription whose value names a loaded description. A value that
							// is not numeric throws and is handled by the catch below.
							if (_propType2StaticItemType.ContainsKey(propType) &&
								(propValueItemType = _propType2StaticItemType[propType]) ==
									RepositoryItemType.WVDescription &&
								descriptionId2Description.TryGetValue(Convert.ToInt64(prop.value), out description))
							{
								item.AddDataObject(description);
							}
						}
					}

					List<rmcomponentstyles> componentStyles;
					if (id2ComponentStyleList.TryGetValue(
						curComponent.rmcomponentid, out componentStyles))
					{
						item.AddDataObjects(componentStyles);
					}

					List<rmcomponentscript> componentScripts;
					if (id2ComponentScriptList.TryGetValue(
						curComponent.rmcomponentid, out componentScripts))
					{
						item.AddDataObjects(componentScripts);
					}

					List<rmcomponentprop> primaryComponentProperties;
					if (primaryID2PropList != null && primaryID2PropList.TryGetValue(
							curComponent.rmcomponentid, out primaryComponentProperties))
					{
						item.AddDataObjects(primaryComponentProperties);
					}

					listToPopulate.AddItem(item);
				}
				catch (Exception ex)
				{
					// The failing component's ID is logged before rethrowing, so one bad component
					// stops the whole serialization.
					ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " +
					                       curComponent.rmcomponentid);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Loads the components that share one primary component ID. Their properties, styles and
		/// scripts are fetched in three bulk queries and indexed by component ID, so no
		/// per-component queries are needed. The last argument is forwarded to serializeComponents
		/// unchanged.
		/// </summary>
		private void serializeComponentsForPrimaryComponent(
			RepositoryItemDataList listToPopulate, Session session,
			RepositoryDataAccess dataAccess, SerializationContext context,
			long primaryComponentID,
			Dictionary<long, List<rmcomponentprop>> primaryComponent2Property =
				null)
		{
			var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			// The base clause is extended with a filter on primarycomponentid. With 0, this
			// selects the top-level components.
			var query = this.BuildInitialSerializeWhereClause<rmcomponent>(context);
			query.Add(
				Where.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals
					.ConstantValue(primaryComponentID).End);
			var dataObjects = dataAccess.LoadAll2
				<rmcomponent>(query, dataAccess.DataSourceName);

			var compID2PropList = WVRepositoryDataAccess.CreateRelationshipDictionary
				<long, rmcomponentprop>(wvDataAccess.GetPropertiesForPrimaryComponent(primaryComponentID),
					rmcomponentprop.Columns.RMCOMPONENTID);
			var compID2ComponentStyleList = WVRepositoryDataAccess.CreateRelationshipDictionary
				<long, rmcomponentstyles>(wvDataAccess.GetStylesForPrimaryComponent(primaryComponentID),
					rmcomponentstyles.Columns.RMCOMPONENTID);
			var compID2ComponentScriptList = WVRepositoryDataAccess.CreateRelationshipDictionary
				<long, rmcomponentscript>(wvDataAccess.GetScriptsForPrimaryComponent(primaryComponentID),
					rmcomponentscript.Columns.RMCOMPONENTID);
			var descriptionQuery = new DynamicQuery();
			descriptionQuery.Add(Select.From<rmdescription>().End);
			// Every description row is loaded and keyed by ID, not just those the loaded
			// properties reference. This happens on every call, including once per related item in
			// the on-demand path.
			var descriptionId2Description = dataAccess.LoadAll2
				<rmdescription>(descriptionQuery, dataAccess.DataSourceName)
				.ToDictionary(o => o.rmdescriptionid, o => o);
			serializeComponents(listToPopulate, dataObjects, compID2PropList, compID2ComponentStyleList, compID2ComponentScriptList, descriptionId2Description, primaryComponent2Property);
		}

		/// <summary>
		/// Produces the ChildComponent relationship for the components sharing a primary component
		/// ID, pairing each component's parentid with its rmcomponentid. Rows are ordered by
		/// seqnum, so children come out in their display order.
		/// </summary>
		private RepositoryRelationshipItemDataList serializeChildComponentRelationships(
			RepositoryDataAccess dataAccess, long primaryComponentID)
		{
			var dynamicQuery = new DynamicQuery();
			var select = Select.From<rmcomponent>().End;
			dynamicQuery.Add(select);
			dynamicQuery.Add(Where.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.ConstantValue(primaryComponentID).End);
			dynamicQuery.Add(Order.AscendingBy.Column(rmcomponent.Columns.SEQNUM).End);
			return CreateRelationshipList<rmcomponent>(RelationshipKeys.WorkView.Component.ChildComponent, dataAccess,
			rmcomponent.Columns.PARENTID, rmcomponent.Columns.RMCOMPONENTID, dynamicQuery);
		}


		/// <summary>
		/// Emits one child-component relationship list per requested WVComponent ID and ignores
		/// other item types.
		/// </summary>
		public override IEnumerable<RepositoryRelationshipItemDataList>
			SerializeRelatedOnDemandItemsRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, IEnumerable<ItemID> relatedToItemList)
		{
			var retVal = new List<RepositoryRelationshipItemDataList>();
			foreach (var relatedItem in relatedToItemList)
			{
				if (relatedItem.Type == RepositoryItemType.WVComponent)
				{
					retVal.Add(serializeChildComponentRelationships(dataAccess, relatedItem.DatabaseID));
				}
			}
			return retVal;
		}

		/// <summary>
		/// The UserGroup key maps each List and Grid component to the user group numbers on its
		/// object source. The ChildComponent key gives the relationships for components with
		/// primary component ID 0. Any other key is handed to the base class.
		/// </summary>
		public override RepositoryRelationshipItemDataList SerializeRelationships(
			Session session, RepositoryDataAccess dataAccess, SerializationContext context,
			RepositoryRelationshipKey relationshipKey)
		{
			RepositoryRelationshipItemDataList retVal = null;
			if (relationshipKey == RelationshipKeys.WorkView.Component.UserGroup)
			{
				//Add User Groups for objectsource (List or Grid)
				var result =
					new Dictionary<long, List<long>>();
				var query = new DynamicQuery();
				var select = Select.From<rmcomponentprop>().End;
				query.Add(select);
				query.Add(Where.Column(rmcomponentprop.Columns.RMCOMPONENTPROPERTY).Equals.
					ConstantValue(ComponentProperty.ObjectSourceID).End);
				// Each component ID maps to its ObjectSourceID property rows. The helper below
				// requires exactly one such row for every component it processes.
				var compID2ObjectSourceIDProp =
					dataAccess.LoadRelatedDataObjects<rmcomponentprop>(rmcomponentprop.Columns.RMCOMPONENTID, query);
				addComponentSpecificUserGroups(dataAccess, RepositoryItemType.WVList,
					compID2ObjectSourceIDProp, ref result);
				addComponentSpecificUserGroups(dataAccess, RepositoryItemType.WVGrid,
					compID2ObjectSourceIDProp, ref result);
				retVal = CreateRelationshipList(relationshipKey, result);
			}
			else if (relationshipKey == RelationshipKeys.WorkView.Component.ChildComponent)
			{
				retVal = serializeChildComponentRelationships(dataAccess, 0L);
			}
			else
			{
				retVal = base.SerializeRelationships(session, dataAccess, context, relationshipKey);
			}
			return retVal;
		}

		/// <summary>
		/// Selects the components whose ObjectSourceType property equals the data-source type for
		/// the given item type, written as a numeric string. It then adds an entry to the result
		/// mapping each such component to the user group numbers of the rmusergobject rows whose
		/// object key is that component's source ID. Components whose source has no group rows get
		/// no entry.
		/// </summary>
		private void addComponentSpecificUserGroups(RepositoryDataAccess dataAccess, RepositoryItemType itemType,
			Dictionary<long, List<rmcomponentprop>> componentID2ObjectSourceIDProp, ref Dictionary<long, List<long>> componentID2UserGroups)
		{
			var componentsOfSpecificObjectSource =
				new DynamicQuery();
			var selectComponents = Select.From<rmcomponentprop>().End;
			componentsOfSpecificObjectSource.Add(selectComponents);
			componentsOfSpecificObjectSource.Add(Where.
				Column(rmcomponentprop.Columns.RMCOMPONENTPROPERTY).
				Equals.ConstantValue(ComponentProperty.ObjectSourceType).End);
			componentsOfSpecificObjectSource.Add(Where.Column(rmcomponentprop.Columns.VALUE).Equals.
				ConstantValue(Convert.ToInt64(ComponentDataSourceTypeToRepositoryItemTypeConverter.ConvertToComponentDataSourceType(itemType)).ToString()).End);
			var componentsOfSpecificRepoItemProps =
				dataAccess.LoadAll2<rmcomponentprop>(componentsOfSpecificObjectSource, dataAccess.DataSourceName);
			var userObjGroupQuery =
				new DynamicQuery();
			var selectUserObjs =
				Select.From<rmusergobject>().End;
			userObjGroupQuery.Add(selectUserObjs);
			userObjGroupQuery.Add(Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.
				ConstantValue((long) WorkViewUtilities.GetObjectTypeForRepoItemType(itemType)).End);
			var userObjKey2UserGroupProps =
				dataAccess.LoadRelatedDataObjects<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, userObjGroupQuery);
			foreach (var repoComponent in componentsOfSpecificRepoItemProps)
			{
				List<rmcomponentprop> componentPropForObjectSource;
				componentID2ObjectSourceIDProp.TryGetValue(repoComponent.rmcomponentid, out componentPropForObjectSource);
				// A component with a source type but no source ID property, or with more than one,
				// throws and stops the whole relationship serialization.
				if (componentPropForObjectSource == null || componentPropForObjectSource.Count == 0)
					throw new Exception(string.Format(
							@"rmcomponent should have an objectsourceid property if it has a objecttype property (rmcomponentid = {0}).",
							repoComponent.rmcomponentid));
				if (componentPropForObjectSource.Count > 1)
					throw new Exception(string.Format(@"rmcomponent should only have one objectsourceid property (rmcomponentid = {0}).",
							repoComponent.rmcomponentid));
				var objectSourceID = Convert.ToInt64(componentPropForObjectSource[0].value);
				List<rmusergobject> currentUserGroupObjs;
				if (userObjKey2UserGroupProps.TryGetValue(objectSourceID, out currentUserGroupObjs))
				{
					var userGroups = currentUserGroupObjs.Select(o => o.usergroupnum).ToList();
					// Dictionary.Add throws if the same component ID was already added by an
					// earlier call sharing this dictionary.
					componentID2UserGroups.Add(repoComponent.rmcomponentid, userGroups);
				}

			}
		}

		/// <summary>
		/// Resolves the WorkView data access from the save context and forwards to the overload
		/// that takes it directly.
		/// </summary>
		public override ExecuteCommandResults ExecuteCommand(
			RepositoryItemType commandItemType, RepositoryCommandType command,
			SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			return ExecuteCommand(dataAccess, commandItemType, command, context,
				commandData, cancellation, progress);
		}

		/// <summary>
		/// Runs one save command and always returns ExecuteCommandResults.None. Before dispatching,
		/// the incoming component's own ID, parent ID and primary ID are each passed through
		/// context.AllocateIDIfRequired, and the returned values are what the rest of the command
		/// stores and links against.
		/// </summary>
		public ExecuteCommandResults ExecuteCommand(
			IWVRepositoryDataAccess dataAccess, RepositoryItemType commandItemType,
			RepositoryCommandType command,
			SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			ExecuteCommandResults retVal = ExecuteCommandResults.None;

			var newData = commandData.GetDataObject<rmcomponent>();
			if(newData != null)
			{
				newData.rmcomponentid = context.AllocateIDIfRequired(RepositoryItemType.WVComponent, 0, newData.rmcomponentid);
				newData.parentid = context.AllocateIDIfRequired(RepositoryItemType.WVComponent, 0, newData.parentid);
				newData.primarycomponentid = context.AllocateIDIfRequired(RepositoryItemType.WVComponent, 0, newData.primarycomponentid);
			}

			switch (command)
			{
				case RepositoryCommandType.Create:
					// Lists keep the seqnum they arrive with. Other components are appended after
					// their siblings; for example, if the parent's highest child seqnum is 4, the
					// new component gets 5. A component with no parent gets 1.
					if (newData.rmcomponenttype != (long)ComponentType.List)
					{
						if (newData.parentid != 0)
						{
							newData.seqnum = dataAccess.GetMaximumSeqNum<rmcomponent>(
								rmcomponent.Columns.PARENTID, newData.parentid) + 1;
						}
						else
						{
							newData.seqnum = 1;
						}
					}

					// The component row is written before its scripts, styles and properties,
					// which carry its rmcomponentid.
					dataAccess.CreateWVConfigurationObject(newData);

					if (newData.rmcomponenttype == (int)ComponentType.List)
					{
						RecordChange(
						RepositoryItemChanged.FromCommand(RepositoryItemType.WVList, ChangeType.Added, newData.rmcomponentid, newData.rmname));
					}
					else if (newData.rmcomponenttype == (int)ComponentType.Grid)
					{
						RecordChange(
						RepositoryItemChanged.FromCommand(RepositoryItemType.WVGrid, ChangeType.Added, newData.rmcomponentid, newData.rmname));
					}
					addOrUpdateScripts(newData, context, dataAccess,
						commandData.GetDataObjects<rmcomponentscript>());
					addOrUpdateStyles(newData, context, dataAccess,
						commandData.GetDataObjects<rmcomponentstyles>());
					addOrUpdatePropertiesAndDescriptions(newData, context, dataAccess,
						commandData.GetDataObjects<rmcomponentprop>(),
						commandData.GetDataObjects<rmdescription>());
					break;
				case RepositoryCommandType.Update:
					if (newData.rmcomponenttype == (int)ComponentType.List)
					{
						dataAccess.UpdateWVConfigurationObject(newData);
						RecordChange(
						RepositoryItemChanged.FromCommand(RepositoryItemType.WVList, ChangeType.Updated, newData.rmcomponentid, newData.rmname));
					}
					else
					{
						// For non-List components every column the row carries except SEQNUM is
						// written. An edit therefore cannot overwrite ordering set by a
						// ChangeSequence command.
						var updatedProperties = newData.ColumnValues.Where(o => !String.Equals(o.ColumnName, rmcomponent.Columns.SEQNUM)).Select(o => o.ColumnName).ToArray();
						dataAccess.UpdateWVConfigurationObject(
							newData, updatedProperties);
					}

					// Scripts and styles are only written when the command flags them as changed.
					// The add-or-update helpers delete any stored row not present in the command,
					// so running them without the full set would drop existing scripts or styles.
					if (commandData.GetProperty(
						"ComponentChangeType_ScriptsChanged", false))
					{
						addOrUpdateScripts(newData, context, dataAccess,
							commandData.GetDataObjects<rmcomponentscript>());
					}
					if (commandData.GetProperty(
						"ComponentChangeType_StylesChanged", false))
					{
						addOrUpdateStyles(newData, context, dataAccess,
							commandData.GetDataObjects<rmcomponentstyles>());
					}
					if (newData.rmcomponenttype == (int)ComponentType.Grid)
					{
						RecordChange(
						RepositoryItemChanged.FromCommand(RepositoryItemType.WVGrid, ChangeType.Updated, newData.rmcomponentid, newData.rmname));
					}

					// Properties and descriptions are written on every Update, whether or not they
					// changed.
					addOrUpdatePropertiesAndDescriptions(newData, context, dataAccess,
						commandData.GetDataObjects<rmcomponentprop>(),
						commandData.GetDataObjects<rmdescription>());
					break;
				case RepositoryCommandType.Delete:
					// The ID is mapped through the context before the delete, in case it refers to
					// a component created earlier in the same save.
					var parsedID = context.AllocateIDIfRequired(RepositoryItemType.WVComponent, 0,
						commandData.GetProperty("ID", 0L));
					DeleteComponent(dataAccess, parsedID, true, true);
					break;
				case RepositoryCommandType.ChangeSequence:
					processSequenceCommand(dataAccess, context, commandData);
					break;
				case RepositoryCommandType.AddUserGroup:
					// Grid user groups are stored against the WVScreen object type, while List
					// user groups below use WVView.
					AddUserGroupToItem(
						context, commandData,
						(long)RepositoryItemType.WVScreen,
						RepositoryItemType.WVGrid,
						"ID");
					break;
				case RepositoryCommandType.RemoveUserGroup:
					RemoveUserGroupFromItem(
						context, commandData,
						(long)RepositoryItemType.WVScreen,
						RepositoryItemType.WVGrid,
						"ID");
					break;
				case RepositoryCommandType.AddListUserGroup:
					AddUserGroupToItem(
						context, commandData,
						(long)RepositoryItemType.WVView,
						RepositoryItemType.WVList,
						"ID");
					break;
				case RepositoryCommandType.RemoveListUserGroup:
					RemoveUserGroupFromItem(
						context, commandData,
						(long)RepositoryItemType.WVView,
						RepositoryItemType.WVList,
						"ID");
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Order matters here. Incoming rows are first matched to stored ones so they update
		/// instead of inserting duplicates. Then ID-like property values are mapped, then the
		/// properties are written, and then the descriptions.
		/// </summary>
		private void addOrUpdatePropertiesAndDescriptions(
			rmcomponent dbObject, SaveContext context, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmcomponentprop> componentProperties,
			IEnumerable<rmdescription> componentDescriptions)
		{
			//need to make sure there isn't a currently existing property that has the same primary key, but is 
			// already created and in the db.  This could happen as the assigned primary key is based on the dbob's primary key,
			// plus the prop's type.  Therefore, if you delete a server attached to the component, but leave the grammar script alone, 
			// and then re save it, the server script would be saved with the primary keys that already exist for the Grammar script.  
			// As each client loads only the data required offline, unless there is a nice way of seeing what the client has offline 
			// (perhaps the only items that count are Local Logins?), we need to prevent this before this point.

			// Problem: One pattern we are seeing now is for edit Drawers to be precreated prior to the user hitting save.  
			// This is due to the fact that when the user edits the ObjectSource/View of a drawer, it is best to show the drawer in that new View 
			// highlighted in the Center dockspace.  This means that the drawer must be created at that time.  This causes a problem with the check below 
			// becuase the rmComponenetProp rows that are created for the editDrawer, I.E. views, tabpanels etc., are created with an ID based off the 
			// id of that component prop's value, not the component's id.

			fixPrimaryIDsForExistingPropertiesAndDescriptions(dbObject, dataAccess, componentProperties, componentDescriptions);
			allocateAllPropertyValueIDsIfRequired(componentProperties, context);
			addOrUpdateComponentProperties(context, dataAccess, componentProperties);
			addOrUpdateDescriptions(context, dataAccess, componentDescriptions);
		}

		/// <summary>
		/// Matches incoming styles to stored ones by name, then writes them. Stored styles that do
		/// not appear in the command are deleted.
		/// </summary>
		private void addOrUpdateStyles(
			rmcomponent dbObject, SaveContext context, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmcomponentstyles> componentStyles)
		{
			// See above for same explanation as above
			var existingStyles = dataAccess.GetWVConfigurationObjectByIDList<rmcomponentstyles>(rmcomponentstyles.Columns.RMCOMPONENTID, dbObject.rmcomponentid);
			fixPrimaryIDsForExistingStyles(dbObject, dataAccess, componentStyles, existingStyles);
			addOrUpdateComponentStyles(context, dataAccess, componentStyles, existingStyles);
		}

		/// <summary>
		/// Matches incoming scripts to stored ones by event type and flags, then writes them.
		/// Stored scripts that do not appear in the command are deleted.
		/// </summary>
		private void addOrUpdateScripts(
			rmcomponent dbObject, SaveContext context, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmcomponentscript> componentScripts)
		{
			// See above for same explanation as above
			var existingScripts = dataAccess.GetWVConfigurationObjectByIDList<rmcomponentscript>(rmcomponentscript.Columns.RMCOMPONENTID, dbObject.rmcomponentid);
			fixPrimaryIDsForExistingScripts(dbObject, dataAccess, componentScripts, existingScripts);
			addOrUpdateComponentScripts(context, dataAccess, componentScripts, existingScripts);
		}

		/// <summary>
		/// Only incoming properties whose ID is at or below FirstResolvedLocalID are matched, and a
		/// match needs a stored property of the same property type. For example, an incoming
		/// property with ID -1000005 whose type is already stored as row 312 takes ID 312 and is
		/// later updated instead of inserted. Stored properties absent from the command are left as
		/// they are.
		/// </summary>
		private void fixPrimaryIDsForExistingPropertiesAndDescriptions(
			rmcomponent dbObject, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmcomponentprop> componentProperties,
			IEnumerable<rmdescription> componentDescriptions)
		{
			// See above for same explanation as above
			var existingProperties = dataAccess.GetWVConfigurationObjectByIDList<rmcomponentprop>(rmcomponentprop.Columns.RMCOMPONENTID, dbObject.rmcomponentid);
			foreach (var property in componentProperties)
			{
				if (property.rmcomponentpropid <= FirstResolvedLocalID)
				{
					// If several stored rows share a property type, the first one returned is
					// reused.
					var existingProperty = existingProperties.FirstOrDefault(o => o.rmcomponentproperty == property.rmcomponentproperty);
					if (existingProperty != null)
					{
						property.rmcomponentpropid = existingProperty.rmcomponentpropid;
						var propType = (ComponentProperty) property.rmcomponentproperty;
						//Now for descriptions, if we have one of those:
						RepositoryItemType propValueItemType;
						if (_propType2StaticItemType.ContainsKey(propType) &&
						    (propValueItemType = _propType2StaticItemType[propType]) ==
						    RepositoryItemType.WVDescription)
						{
							// The incoming description of the matching description type is pointed
							// at the ID already stored in the existing property's value, and the
							// property keeps that value, so the old description row is updated in
							// place. If the command carries no description of that type, only the
							// property value is kept.
							var descriptionType = WorkViewUtilities.GetDescriptionTypeFromComponentProperty(propType);
							var existingDescription = componentDescriptions.FirstOrDefault(o => o.descriptiontype == (int) descriptionType);
							var existingId = Convert.ToInt64(existingProperty.value);
							if (existingDescription != null)
								existingDescription.rmdescriptionid = existingId;
							property.value = existingProperty.value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only styles at or below FirstResolvedLocalID are matched against stored styles, by name,
		/// ignoring case: an incoming "Header" takes the ID of a stored "HEADER".
		/// </summary>
		private void fixPrimaryIDsForExistingStyles(
			rmcomponent dbObject, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmcomponentstyles> componentStyles, IEnumerable<rmcomponentstyles> existingStyles)
		{
			foreach (var style in componentStyles)
			{
				if (style.rmcomponentstyleid <= FirstResolvedLocalID)
				{
					var existingStyle = existingStyles.FirstOrDefault(
						o => 
							string.Equals(o.rmname, style.rmname,
								StringComparison.InvariantCultureIgnoreCase));
					if (existingStyle != null)
						style.rmcomponentstyleid = existingStyle.rmcomponentstyleid;
				}
			}
		}

		/// <summary>
		/// Only scripts at or below FirstResolvedLocalID are matched. A match needs both eventtype
		/// and flags equal, so the same event with different flags counts as a separate script.
		/// </summary>
		private void fixPrimaryIDsForExistingScripts(
			rmcomponent dbObject, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmcomponentscript> newScripts, IEnumerable<rmcomponentscript> existingScripts)
		{
			foreach (var script in newScripts)
			{
				if (script.rmcomponentscriptid <= FirstResolvedLocalID)
				{
					var existingScript = existingScripts.FirstOrDefault(
						o => o.eventtype == script.eventtype && o.flags == script.flags);
					if (existingScript != null)
						script.rmcomponentscriptid = existingScript.rmcomponentscriptid;
				}
			}
		}

		#region helpers

		/// <summary>
		/// Indexes the incoming properties by type so that a dynamic ID property can find its
		/// companion type property among them. ToDictionary throws if two incoming properties share
		/// a type.
		/// </summary>
		private void allocateAllPropertyValueIDsIfRequired(
			IEnumerable<rmcomponentprop> properties, SaveContext context)
		{
			var propType2PropValue = properties.ToDictionary(prop => (ComponentProperty)prop.rmcomponentproperty, prop => prop);
            foreach (var componentProp in properties)
            {
                allocateValueIDIfRequired(context, componentProp, propType2PropValue);
            }
		}

		/// <summary>
		/// Foreign keys are mapped first. A property above FirstResolvedLocalID counts as a stored
		/// row and is updated; any other gets a new ID from the context and is inserted.
		/// </summary>
		private void addOrUpdateComponentProperties(
			SaveContext context, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmcomponentprop> propertiesToAddOrUpdate)
		{
			foreach (var prop in propertiesToAddOrUpdate)
			{
				prop.rmoperationid = context.AllocateIDIfRequired(RepositoryItemType.WVOperation, 0, prop.rmoperationid);
				prop.rmcomponentid = context.AllocateIDIfRequired(RepositoryItemType.WVComponent, 0, prop.rmcomponentid);
				if (prop.rmcomponentpropid > FirstResolvedLocalID)
				{
					dataAccess.UpdateWVConfigurationObject(prop);
				}
				else
				{
					prop.rmcomponentpropid = context.AllocateIDIfRequired(RepositoryItemType.WVComponentProperty, 0, prop.rmcomponentpropid);
					dataAccess.CreateWVConfigurationObject(prop);
				}
			}
		}

		private void addOrUpdateComponentStyles(SaveContext context, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmcomponentstyles> stylesToAddOrUpdate, IEnumerable<rmcomponentstyles> existingStyles)
		{
			// Every stored style starts out as stale. Each one the command updates is taken off
			// the list, and whatever remains is deleted. For example, with stored styles 10, 11
			// and 12, and a command that updates 10 and 12 and adds one new style, style 11 is
			// deleted.
			var staleStyleIds = new HashSet<long>(existingStyles.Select(o => o.rmcomponentstyleid));

			foreach (var style in stylesToAddOrUpdate)
			{
				style.rmcomponentid = context.AllocateIDIfRequired(RepositoryItemType.WVComponent, 0, style.rmcomponentid);
				if (style.rmcomponentstyleid > FirstResolvedLocalID)
				{
					dataAccess.UpdateWVConfigurationObject(style);
					staleStyleIds.Remove(style.rmcomponentstyleid);
				}
				else
				{
					style.rmcomponentstyleid = context.AllocateIDIfRequired(RepositoryItemType.WVComponentStyle, 0, style.rmcomponentstyleid);
					dataAccess.CreateWVConfigurationObject(style);
				}
			}
			if (staleStyleIds.Any())
			{
				dataAccess.DeleteWVConfigurationObjectByIDList<rmcomponentstyles>(
					rmcomponentstyles.Columns.RMCOMPONENTSTYLEID, staleStyleIds);
			}
		}

		/// <summary>
		/// Works the same way as the style version: stored scripts the command does not update are
		/// deleted after the loop.
		/// </summary>
		private void addOrUpdateComponentScripts(SaveContext context, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmcomponentscript> scriptsToAddOrUpdate, IEnumerable<rmcomponentscript> existingScripts)
		{
			var staleScriptIds = new HashSet<long>(existingScripts.Select(o => o.rmcomponentscriptid));

			foreach (var script in scriptsToAddOrUpdate)
			{
				script.rmcomponentid = context.AllocateIDIfRequired(RepositoryItemType.WVComponent, 0, script.rmcomponentid);
				if (script.rmcomponentscriptid > FirstResolvedLocalID)
				{
					dataAccess.UpdateWVConfigurationObject(script);
					staleScriptIds.Remove(script.rmcomponentscriptid);
				}
				else
				{
					script.rmcomponentscriptid = context.AllocateIDIfRequired(RepositoryItemType.WVComponentScript, 0, script.rmcomponentscriptid);
					dataAccess.CreateWVConfigurationObject(script);
				}
			}
			if (staleScriptIds.Any())
			{
				dataAccess.DeleteWVConfigurationObjectByIDList<rmcomponentscript>(
					rmcomponentscript.Columns.RMCOMPONENTSCRIPTID, staleScriptIds);
			}
		}

		/// <summary>
		/// Descriptions are never deleted here. Those above FirstResolvedLocalID are updated; the
		/// rest get an allocated ID and are inserted.
		/// </summary>
		private void addOrUpdateDescriptions(
			SaveContext context, IWVRepositoryDataAccess dataAccess,
			IEnumerable<rmdescription> descriptionsToAddOrUpdate)
		{
			foreach (var description in descriptionsToAddOrUpdate)
			{
				// A description that fixPrimaryIDsForExistingPropertiesAndDescriptions pointed at
				// a stored ID lands in the update branch.
				if (description.rmdescriptionid > FirstResolvedLocalID)
				{
					dataAccess.UpdateWVConfigurationObject(description);
				}
				else
				{
					description.rmdescriptionid = context.AllocateIDIfRequired(RepositoryItemType.WVDescription, 0, description.rmdescriptionid);
					dataAccess.CreateWVConfigurationObject(description);
				}
			}
		}

		/// <summary>
		/// Handles ChangeSequence commands. The child type defaults to -1 when absent, and any type
		/// other than WVComponent throws NotImplementedException.
		/// </summary>
		private void processSequenceCommand(
			IWVRepositoryDataAccess dataAccess, SaveContext context,
			RepositoryCommandData seqCommandData)
		{
			var newSequence = seqCommandData.GetInt64ArrayProperty(
				UpdateChildSequenceCommandBase
					.SequenceIDCollectionName);
			var childType =
				(RepositoryItemType)seqCommandData.GetProperty(
					UpdateChildSequenceCommandBase
						.ChildItemType, -1L);
			if (childType == RepositoryItemType.WVComponent)
			{
				updateChildSeqNums(dataAccess, context, newSequence);
			}
			else
			{
				throw new NotImplementedException(string.Format(
					"Child type {0} not handled.", childType));
			}
		}

		/// <summary>
		/// Position in the array becomes the sequence number, starting at 1. For example, [42, 17,
		/// 9] gives component 42 seqnum 1, 17 seqnum 2 and 9 seqnum 3. Each ID is mapped through
		/// the context first, and only the SEQNUM column is written.
		/// </summary>
		private void updateChildSeqNums(
			IWVRepositoryDataAccess dataAccess, SaveContext context,
			long[] newSequence)
		{
			for (int i = 0; i < newSequence.Length; i++)
			{
				var mappedCompId = context.AllocateIDIfRequired(RepositoryItemType.WVComponent, 0, newSequence[i]);
				var dbComp = new rmcomponent
				{
					seqnum = i + 1,
					rmcomponentid = mappedCompId
				};
				dataAccess.UpdateWVConfigurationObject(dbComp,
					new[] { rmcomponent.ColumnNames.SEQNUM });
			}
		}
		/// <summary>
		/// The static map wins when it lists the property type. Otherwise a dynamic ID property
		/// resolves its value type from the value of its companion type property in the same
		/// command. If neither applies, or the companion is missing, the result is Unknown.
		/// </summary>
		private RepositoryItemType resolvePropertyValueItemType(
			rmcomponentprop componentProp,
			Dictionary<ComponentProperty, rmcomponentprop> otherPropValues)
		{
			var compPropType = (ComponentProperty)componentProp.rmcomponentproperty;
			RepositoryItemType retVal;
			if(_propType2StaticItemType.TryGetValue(compPropType, out retVal)) 
				return retVal;
			WVDynamicIDPropertyInfo<ComponentProperty> idPropInfo;
			rmcomponentprop typeValue;
			if(_dynamicPropType2PropInfo.TryGetValue(compPropType, out idPropInfo) &&
				otherPropValues.TryGetValue(idPropInfo.TypePropertyType, out typeValue))
			{
				return idPropInfo.GetRepositoryItemType(typeValue.value);
			}
			return RepositoryItemType.Unknown;
		}

		/// <summary>
		/// Rewrites a property's value when it names another repository item, so that it holds the
		/// allocated ID. A blank value is left alone. FileAttributes values are rewritten as a
		/// whole through WVUtilities. Values of an Unknown type, or that do not parse as long, are
		/// left unchanged.
		/// </summary>
		private void allocateValueIDIfRequired(
			SaveContext context, rmcomponentprop componentProp,
			Dictionary<ComponentProperty, rmcomponentprop> otherPropValues)
		{
			if (string.IsNullOrWhiteSpace(componentProp.value)) 
				return;

			RepositoryItemType propValueItemType = resolvePropertyValueItemType(componentProp, otherPropValues);
			if (propValueItemType == RepositoryItemType.FileAttributes)
			{
				componentProp.value = WVUtilities.GetAttributeUpdatedDataAddress(
					componentProp.value, context);
				return;
			}

			long propValueParsedId;
			if (propValueItemType != RepositoryItemType.Unknown &&
				long.TryParse(componentProp.value,
					out propValueParsedId))
			{
				componentProp.value =
					Convert.ToString(
						context.AllocateIDIfRequired(propValueItemType, 0, propValueParsedId));
			}
		}

		#endregion

		/// <summary>
		/// The boundary used throughout the save path. An ID above it is treated as a stored row
		/// and updated; an ID at or below it is matched against stored rows or allocated and
		/// inserted.
		/// </summary>
		private const long FirstResolvedLocalID = -1000000L;

		/// <summary>
		/// Property types whose value refers to a repository item of a fixed type, built from
		/// static ID and dotted-address properties. It is also used to spot description references.
		/// </summary>
		private static Dictionary<ComponentProperty, RepositoryItemType> _propType2StaticItemType;
		/// <summary>
		/// Dynamic ID properties by property type. Each entry names the companion type property
		/// that decides the value's item type.
		/// </summary>
		private static Dictionary<ComponentProperty, WVDynamicIDPropertyInfo<ComponentProperty>> _dynamicPropType2PropInfo;
		/// <summary>
		/// Property types loaded during full serialization to gather ID-bearing properties per
		/// primary component. It includes each dynamic property's companion type property.
		/// </summary>
		private static List<ComponentProperty> _propertyTypesRelevantToIDs;
        private static readonly object _propTypeCollectionLock;

		#endregion
	}
}
