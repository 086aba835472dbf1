/*
 * Handles WorkView mobile components as repository items. It serializes them together with their
 * property rows, applies Add, Edit, Delete and resequencing commands to the database, and
 * validates those commands against the owning mobile app. Serialize emits only top-level
 * components; children, floating action buttons and the links between them are serialized on
 * demand, one mobile app at a time. Commands pass incoming IDs through the SaveContext before
 * writing. Deletes cascade from a component's properties and their operations to its child
 * components, its floating action buttons and its comment before the component's own row. A static
 * map, built once when the type is first used, records which property values hold IDs of other
 * item types, so that those values can be remapped on save.
 */
using static Meldanix.Scanning.Extensions;
using Meldanix.Common.Core.Repository;
using Select = Meldanix.Data.DynamicQuery.Select;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using WVMobileComponent = Meldanix.Configuration.Repository.Items.WVMobileComponent;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Provides the ability to handle the each RepositoryItemType.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.MobileComponent, typeof(rmmobilecomponent), rmmobilecomponent.ColumnNames.MOBILECOMPONENTID)]
    class WVMobileComponentHandler : WVRepositoryItemBase
    {
        /// <summary>
        /// Holds the property types whose value refers to another repository item, filled in the
        /// same pass as the map below. Property types whose value item type is Unspecified are left
        /// out.
        /// </summary>
        internal static IReadOnlyList<MobileComponentProperty> PropertyTypesRelevantToIDs { get; private set; }

        /// <summary>
        /// Guards the one-time build of the two static collections.
        /// </summary>
        private static object _propTypeCollectionLock = new object();
        /// <summary>
        /// Maps each ID-bearing property type to the item type its value points at.
        /// resolvePropertyValueItemType reads it to decide how a saved value is remapped.
        /// </summary>
        private static Dictionary<MobileComponentProperty, RepositoryItemType> _propType2StaticItemType;

        /// <summary>
        /// Fills local collections from the static ID properties and then from the dotted-address
        /// properties, and assigns the static map only after both loops finish. Dictionary.Add
        /// throws if a property type appears in both sources or twice in one, and that exception
        /// would surface from type initialization.
        /// </summary>
        private static void initializePropertyCollections()
        {
            if (_propType2StaticItemType == null)
            {
                lock (_propTypeCollectionLock)
                {
                    if (_propType2StaticItemType == null)
                    {
                        List<MobileComponentProperty> propTypesRelevantToIDs = new List<MobileComponentProperty>();
                        Dictionary<MobileComponentProperty, RepositoryItemType> propType2StaticItemType = new Dictionary<MobileComponentProperty, RepositoryItemType>();

                        foreach(WVIDPropertyInfo<MobileComponentProperty> staticIDPropertyInfo in WVMobileComponent.GetAllStaticIDProperties())
                        {
                            if(staticIDPropertyInfo.ValueItemType != RepositoryItemType.Unspecified)
                            {
                                propType2StaticItemType.Add(staticIDPropertyInfo.PropertyType, staticIDPropertyInfo.ValueItemType);
                                propTypesRelevantToIDs.Add(staticIDPropertyInfo.PropertyType);
                            }
                        }

                        foreach (WVDottedAddressPropertyInfo<MobileComponentProperty> staticDottedAddressPropertyInfo in WVMobileComponent.GetAllDottedAddressProperties())
                        {
                            if (staticDottedAddressPropertyInfo.ValueItemType != RepositoryItemType.Unspecified)
                            {
                                propType2StaticItemType.Add(staticDottedAddressPropertyInfo.PropertyType, staticDottedAddressPropertyInfo.ValueItemType);
                                propTypesRelevantToIDs.Add(staticDottedAddressPropertyInfo.PropertyType);
                            }
                        }

                        _propType2StaticItemType = propType2StaticItemType;
                        PropertyTypesRelevantToIDs = propTypesRelevantToIDs;
                    }
                }
            }
        }

        /// <summary>
        /// Runs once, before the type is first used, so the map is ready for the first save.
        /// </summary>
        static WVMobileComponentHandler()
        {
            initializePropertyCollections();
        }

        public WVMobileComponentHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        /// <summary>
        /// Loads every property row up front, grouped by component ID, then queries the components
        /// and attaches each one's properties to its item data. A component with no property rows
        /// is still serialized, on its own.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList retVal = new RepositoryItemDataList(this.ItemType);
            // The mapping is keyed by mobilecomponentid, which the TryGetValue on each component's
            // ID below relies on.
            var mobileCompPropsMapping = dataAccess.LoadRelatedDataObjects<rmmobilecomponentprop>(rmmobilecomponentprop.Columns.MOBILECOMPONENTID);
            // The shared initial where clause is narrowed to parentid 0, so only top-level
            // components are emitted here; nested components are serialized through
            // SerializeRelatedOnDemandItems.
            DynamicQuery dq = BuildInitialSerializeWhereClause<rmmobilecomponent>(context);
            var parentIdIsZero = Where
               .Column(rmmobilecomponent.Columns.PARENTID)
               .Equals.ConstantValue(0)
               .End;
            dq.Add(parentIdIsZero);
            foreach (rmmobilecomponent rmmc in dataAccess.LoadAll2<rmmobilecomponent>(dq, dataAccess.DataSourceName))
            {
                try
                {
                    ServerRepositoryItemData itemData = new ServerRepositoryItemData();
                    itemData.AddDataObject(rmmc);
                    if (mobileCompPropsMapping.TryGetValue(rmmc.mobilecomponentid, out var mobileComponentProps))
                    {
                        itemData.AddDataObjects(mobileComponentProps);
                    }
                    retVal.AddItem(itemData);
                }
                catch (Exception ex)
                {
                    // The failing component's ID is logged and the exception is rethrown, so one
                    // bad row aborts the whole serialization.
                    ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + rmmc.mobilecomponentid);
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Only MobileApp entries produce output; related items of any other type are skipped. The
        /// components of all listed apps are collected into a single list.
        /// </summary>
        public override IEnumerable<RepositoryItemDataList> SerializeRelatedOnDemandItems(Session session, RepositoryDataAccess dataAccess, SerializationContext context, IEnumerable<Common.Core.Configuration.ItemID> relatedToItemList)
        {
            RepositoryItemDataList retVal = new RepositoryItemDataList(this.ItemType);
            WVRepositoryDataAccess dataAccessCast = context.GetDataAccess<WVRepositoryDataAccess>();
            foreach(Common.Core.Configuration.ItemID itemID in relatedToItemList)
            {
                switch(itemID.Type)
                {
                    case RepositoryItemType.MobileApp:
                        serializeComponentsForApp(retVal, dataAccessCast, itemID.DatabaseID);
                        break;
                }
            }
            
            return retVal.AsEnumerable();
        }

        /// <summary>
        /// Fetches aggregate rows that hold an app's components and their properties, and groups
        /// the property rows by component ID. It then adds one item per distinct component, each
        /// carrying its own properties.
        /// </summary>
        private void serializeComponentsForApp(RepositoryItemDataList listToPopulate, WVRepositoryDataAccess wvDataAccess, long appID)
        {
            // Records the component IDs already added for this app, so a component that appears in
            // several aggregate rows is added only once. The set is local to one call, so a
            // component reached through two apps is added once per app.
            HashSet<long> appItems = new HashSet<long>();
            IEnumerable<AggregateDataObject> appComponents = wvDataAccess.GetComponentsAndPropertiesForMobileApp(appID);
            var mobileCompPropsMapping = WVRepositoryDataAccess.CreateRelationshipDictionary<long, rmmobilecomponentprop>(appComponents, rmmobilecomponentprop.Columns.MOBILECOMPONENTID);
            foreach (AggregateDataObject adoItem in appComponents)
            {
                // Aggregates that carry no component object are skipped.
                rmmobilecomponent c = adoItem.GetDataObject<rmmobilecomponent>(null);
                if (c != null)
                {
                    if (appItems.Add(c.mobilecomponentid))
                    {
                        try
                        {
                            ServerRepositoryItemData itemData = new ServerRepositoryItemData();
                            itemData.AddDataObject(c);

                            if (mobileCompPropsMapping.TryGetValue(c.mobilecomponentid, out var mobileComponentProps))
                            {
                                itemData.AddDataObjects(mobileComponentProps);
                            }

                            listToPopulate.AddItem(itemData);
                        }
                        catch (Exception ex)
                        {
                            ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + c.mobilecomponentid);
                            ConfigurationLog.Write(ex);
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list for every key, because component relationships are only produced
        /// per app through SerializeRelatedOnDemandItemsRelationships.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            return new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
        }

        /// <summary>
        /// As with SerializeRelatedOnDemandItems, only MobileApp entries contribute, and each
        /// contributes two relationship lists.
        /// </summary>
        public override IEnumerable<RepositoryRelationshipItemDataList> SerializeRelatedOnDemandItemsRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, IEnumerable<Common.Core.Configuration.ItemID> relatedToItemList)
        {
            List<RepositoryRelationshipItemDataList> retVal = new List<RepositoryRelationshipItemDataList>();
            WVRepositoryDataAccess dataAccessCast = context.GetDataAccess<WVRepositoryDataAccess>();
            foreach (Common.Core.Configuration.ItemID itemID in relatedToItemList)
            {
                switch (itemID.Type)
                {
                    case RepositoryItemType.MobileApp:
                        retVal.AddRange(serializeRelationshipsForApp(dataAccessCast, itemID.DatabaseID));
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds two relationship lists for one app. The first links each component to its
        /// floating action buttons, using each FAB row's mobilecomponentid and mobilefabid. The
        /// second links each parent component to its children, using each component row's parentid
        /// and mobilecomponentid.
        /// </summary>
        private IEnumerable<RepositoryRelationshipItemDataList> serializeRelationshipsForApp(WVRepositoryDataAccess wvDataAccess, long appID)
        {
            List<RepositoryRelationshipItemDataList> lists = new List<RepositoryRelationshipItemDataList>();

            IEnumerable<AggregateDataObject> appFabs = wvDataAccess.GetFabsForMobileApp(appID);
            var fabList = WVRepositoryDataAccess.CreateRelationshipList<rmmobilefab>(this.ItemType, RelationshipKeys.WorkView.MobileComponent.MobileFloatingActionButton, appFabs, (o) => o.mobilecomponentid, (o) => o.mobilefabid);
            lists.Add(fabList);

            IEnumerable<AggregateDataObject> appComponents = wvDataAccess.GetComponentsForMobileApp(appID);
            var compList = WVRepositoryDataAccess.CreateRelationshipList<rmmobilecomponent>(this.ItemType, RelationshipKeys.WorkView.MobileComponent.ChildComponent, appComponents, (o) => o.parentid, (o) => o.mobilecomponentid);
            lists.Add(compList);

            return lists;
        }

        /// <summary>
        /// Renumbers a parent's children to 1..n in their current seqnum order, closing gaps; for
        /// example, stored seqnums 2, 5 and 9 become 1, 2 and 3. A parent ID of zero or below
        /// returns at once, so top-level components are never renumbered here. Every row is written
        /// back, even when its number does not change.
        /// </summary>
        public static void RefreshChildSequenceIDs(WVRepositoryDataAccess dataAccess, long parentComponentId)
        {
            if (parentComponentId <= 0)
            {
                return;
            }
            var dbObjectWhere = new DynamicQuery();
            var dbObjectsSelect = Select
                .From<rmmobilecomponent>()
                .End;
            dbObjectWhere.Add(dbObjectsSelect);
            var componentParentIDWhere = Where
               .Column(rmmobilecomponent.Columns.PARENTID)
               .Equals.ConstantValue(parentComponentId)
               .End;
            dbObjectWhere.Add(componentParentIDWhere);
            // All selected rows share one parentid, so the seqnum order below decides the
            // numbering.
            dbObjectWhere.Add(Order
                .AscendingBy
                .Column(rmmobilecomponent.Columns.PARENTID)
                .End);
            dbObjectWhere.Add(Order
                .AscendingBy
                .Column(rmmobilecomponent.Columns.SEQNUM)
                .End);
            IEnumerable<rmmobilecomponent> rows = dataAccess.GetWVConfigurationObjectByIDList<rmmobilecomponent>(dbObjectWhere, dataAccess.DataSourceName);
            for (int i = 0; i < rows.Count(); i++)
            {
                rmmobilecomponent row = rows.ElementAt(i);
                row.seqnum = i + 1;
                dataAccess.UpdateWVConfigurationObject<rmmobilecomponent>(row);
            }
        }

        /// <summary>
        /// Applies the same renumbering as RefreshChildSequenceIDs to the floating action buttons
        /// attached to one component, ordered by their current seqnum.
        /// </summary>
        public static void RefreshFabSequenceIDs(WVRepositoryDataAccess dataAccess, long parentComponentID)
        {
            if (parentComponentID <= 0)
            {
                return;
            }
            var dbObjectWhere = new DynamicQuery();
            var dbObjectsSelect = Select
                .From<rmmobilefab>()
                .End;
            dbObjectWhere.Add(dbObjectsSelect);
            var componentParentIDWhere = Where
               .Column(rmmobilefab.Columns.MOBILECOMPONENTID)
               .Equals.ConstantValue(parentComponentID)
               .End;
            dbObjectWhere.Add(componentParentIDWhere);
            dbObjectWhere.Add(Order
                .AscendingBy
                .Column(rmmobilefab.Columns.MOBILECOMPONENTID)
                .End);
            dbObjectWhere.Add(Order
                .AscendingBy
                .Column(rmmobilefab.Columns.SEQNUM)
                .End);
            IEnumerable<rmmobilefab> rows = dataAccess.GetWVConfigurationObjectByIDList<rmmobilefab>(dbObjectWhere, dataAccess.DataSourceName);
            for (int i = 0; i < rows.Count(); i++)
            {
                rmmobilefab row = rows.ElementAt(i);
                row.seqnum = i + 1;
                dataAccess.UpdateWVConfigurationObject<rmmobilefab>(row);
            }
        }

        /// <summary>
        /// Deletes a component in this order: its property rows and their operations, then every
        /// child component recursively when asked, then its floating action buttons, its object
        /// comment and finally its own row. Children are deleted with sibling renumbering turned
        /// off, since their whole sibling group goes with the parent; renumbering runs only for the
        /// siblings of the component passed in.
        /// </summary>
        internal static void DeleteMobileComponent(WVRepositoryDataAccess dataAccess, rmmobilecomponent dbObject,
           bool deleteChildComponents, bool refreshSiblingSequenceIDs)
        {

            var where = new DynamicQuery();
            var select = Select.From<rmmobilecomponentprop>().End;
            where.Add(select);
            var sourceIDWhere = Where
                .Column(rmmobilecomponentprop.Columns.MOBILECOMPONENTID)
                .Equals.ConstantValue(dbObject.mobilecomponentid)
                .End;
            where.Add(sourceIDWhere);
            var components = dataAccess.GetWVConfigurationObjectByIDList<rmmobilecomponentprop>(where, dataAccess.DataSourceName);
            // Property rows are removed first, together with the operations they reference.
            DeleteMobileComponentProperties(dataAccess, components);

            if (deleteChildComponents)
            {
                var compWhere = new DynamicQuery();
                var compSelect = Select.From<rmmobilecomponent>().End;
                compWhere.Add(compSelect);
                var compIDWhere = Where
                    .Column(rmmobilecomponent.Columns.PARENTID)
                    .Equals.ConstantValue(dbObject.mobilecomponentid)
                    .End;
                compWhere.Add(compIDWhere);

                var childComponents = dataAccess.GetWVConfigurationObjectByIDList<rmmobilecomponent>(compWhere, dataAccess.DataSourceName);
                foreach (var childComponent in childComponents)
                {
                    // Inside this branch deleteChildComponents is true, so the recursion removes
                    // the whole subtree.
                    DeleteMobileComponent(dataAccess, childComponent, deleteChildComponents, false);
                }
            }

            var fabWhere = new DynamicQuery();
            var fabSelect = Select.From<rmmobilefab>().End;
            fabWhere.Add(fabSelect);
            var fabIDWhere = Where
                .Column(rmmobilefab.Columns.MOBILECOMPONENTID)
                .Equals.ConstantValue(dbObject.mobilecomponentid)
                .End;
            fabWhere.Add(fabIDWhere);
            var fabs = dataAccess.GetWVConfigurationObjectByIDList<rmmobilefab>(fabWhere, dataAccess.DataSourceName);
            foreach (var fab in fabs)
            {
                // Each button is deleted without renumbering its siblings, because every button of
                // this component is removed.
                WVMobileFloatingActionButtonHandler.DeleteFloatingActionButton(dataAccess, fab, false);
            }

            dataAccess.DeleteObjectComment(dbObject.mobilecomponentid, Core.Workflow.Common.Enumerations.ObjectCommentsObjectType.mobilecomponent);

            dataAccess.DeleteWVConfigurationObject<rmmobilecomponent>(dbObject);

            // dbObject.parentid is read from the object already in memory after its row is
            // deleted. A parentid of zero makes the refresh return without doing any work.
            if (refreshSiblingSequenceIDs)
            {
                RefreshChildSequenceIDs(dataAccess, dbObject.parentid);
            }
        }

        /// <summary>
        /// Collects the property row IDs and every linked operation ID greater than zero. It
        /// deletes the operations through WVOperationHandler first, then deletes the property rows
        /// by ID.
        /// </summary>
        private static void DeleteMobileComponentProperties(WVRepositoryDataAccess dataAccess, IEnumerable<rmmobilecomponentprop> dbObjects)
        {

            List<long> mobileComponentPropIDToDeleteList = new List<long>();
            List<long> operationIDsToDelete = new List<long>();

            foreach (rmmobilecomponentprop dbObject in dbObjects)
            {
                mobileComponentPropIDToDeleteList.Add(dbObject.mobilecomppropid);
                if (dbObject.rmoperationid > 0)
                {
                    operationIDsToDelete.Add(dbObject.rmoperationid);
                }
            }

            WVOperationHandler.DeleteOperations(dataAccess, operationIDsToDelete, false);
            // The argument is a List<long>, so this call resolves to the ID-list overload below
            // rather than recursing.
            DeleteMobileComponentProperties(dataAccess, mobileComponentPropIDToDeleteList);
        }

        /// <summary>
        /// An empty ID list skips the delete call entirely.
        /// </summary>
        private static void DeleteMobileComponentProperties(WVRepositoryDataAccess dataAccess, IEnumerable<long> mobileComponentPropertyIDs)
        {
            if(mobileComponentPropertyIDs.Any())
            {
                dataAccess.DeleteWVConfigurationObjectByIDList<rmmobilecomponentprop>(rmmobilecomponentprop.Columns.MOBILECOMPPROPID, mobileComponentPropertyIDs);
            }
        }

        /// <summary>
        /// Looks up a component by ID and deletes it. An ID of zero or below, or an ID with no
        /// stored row, does nothing.
        /// </summary>
        internal static void DeleteAppComponent(WVRepositoryDataAccess dataAccess, long componentID, bool deleteChildComponents, bool refreshSiblingSequenceIDs)
        {
            if (componentID > 0)
            {
                var component = dataAccess.GetWVConfigurationObjectByID<rmmobilecomponent>(rmmobilecomponent.Columns.MOBILECOMPONENTID, componentID);
                if (component != null)
                {
                    DeleteMobileComponent(dataAccess, component, deleteChildComponents, refreshSiblingSequenceIDs);
                }
            }
        }

        /// <summary>
        /// Resolves the incoming component's IDs through the context, then applies the command. Add
        /// appends the component after its siblings, Edit updates the row and its properties, the
        /// two sequence commands reorder children or buttons, and Delete removes the component with
        /// its subtree and renumbers its siblings. Any other command does nothing, and the result
        /// is always None.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
                    SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            var componentData = commandData.GetDataObject<rmmobilecomponent>();
            if(componentData != null)
            {
                // Each ID is passed through AllocateIDIfRequired under the item type it refers to,
                // so the rows written below hold the IDs the context resolves.
                componentData.mobilecomponentid = context.AllocateIDIfRequired(RepositoryItemType.MobileComponent, 0, componentData.mobilecomponentid);
                componentData.parentid = context.AllocateIDIfRequired(RepositoryItemType.MobileComponent, 0, componentData.parentid);
                componentData.primarycomponentid = context.AllocateIDIfRequired(RepositoryItemType.MobileOperation, 0, componentData.primarycomponentid);
                componentData.rmdescriptionid = context.AllocateIDIfRequired(RepositoryItemType.RMDescription, 0, componentData.rmdescriptionid);
            }

            switch (command)
            {
                case RepositoryCommandType.Add:
                    {
                        // A child gets one more than the largest seqnum among its siblings; for
                        // example, siblings at 1, 2 and 4 give 5. A top-level component always
                        // gets 1.
                        if(componentData.parentid != 0)
                        {
                            componentData.seqnum = dataAccess.GetMaximumSeqNum<rmmobilecomponent>(rmmobilecomponent.Columns.PARENTID, componentData.parentid) + 1;
                        }
                        else
                        {
                            componentData.seqnum = 1;
                        }
                        dataAccess.CreateWVConfigurationObject<rmmobilecomponent>(componentData);
                        AddOrUpdateMobileComponentProperties(componentData, context, dataAccess, commandData.GetDataObjects<rmmobilecomponentprop>());
                    }
                    break;
                case RepositoryCommandType.Edit:
                    {
                        // Collects the name of every column present in componentData except SEQNUM
                        // and passes them as the third argument of the legacy update.
                        string[] excludeEditColumns = componentData.ColumnValues.Where(o => !string.Equals(o.ColumnName, rmmobilecomponent.Columns.SEQNUM)).Select(o => o.ColumnName).ToArray();
                        dataAccess.UpdateWVConfigurationObjectLegacy<rmmobilecomponent>(componentData, null, excludeEditColumns);
                        AddOrUpdateMobileComponentProperties(componentData, context, dataAccess, commandData.GetDataObjects<rmmobilecomponentprop>());
                    }
                    break;
                case RepositoryCommandType.UpdateChildSequenceIDs:
                    {
                        UpdateChildSequenceIds(context, commandData);
                    }
                    break;
                case RepositoryCommandType.UpdateFabSequenceIDs:
                    {
                        UpdateFabSequenceIDs(context, commandData);
                    }
                    break;
                case RepositoryCommandType.Delete:
                    {
                        // A missing ID property defaults to 0 before it is resolved;
                        // DeleteAppComponent ignores IDs of zero or below.
                        var ID = context.AllocateIDIfRequired(RepositoryItemType.MobileComponent, 0, commandData.GetProperty("ID", 0L));
                        DeleteAppComponent(dataAccess, ID, true, true);
                    }
                    break;
                default:
                    break;
            }
            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Looks up the property type in the static map and returns the item type its value refers
        /// to, or Unspecified when the type is not mapped.
        /// </summary>
        private RepositoryItemType resolvePropertyValueItemType(rmmobilecomponentprop componentProp, Dictionary<MobileComponentProperty, rmmobilecomponentprop> otherPropValues)
        {
            var componentPropAsMobileCompProp = (MobileComponentProperty)componentProp.componentproperty;
            if (_propType2StaticItemType.TryGetValue(componentPropAsMobileCompProp, out var mappedItemType))
            {
                return mappedItemType;
            }
            return RepositoryItemType.Unspecified;
        }

        /// <summary>
        /// Rewrites an ID-bearing property value so that it refers to the resolved item; empty
        /// values are left alone. Attribute values go through
        /// WVUtilities.GetAttributeUpdatedDataAddress with the context. For any other mapped type,
        /// the value is parsed as a long, resolved through the context and stored back as its
        /// decimal string. A value that does not parse, or a property type that is not mapped, is
        /// left unchanged.
        /// </summary>
        private void AllocateValueIDIfRequired(SaveContext context, rmmobilecomponentprop componentProp, Dictionary<MobileComponentProperty, rmmobilecomponentprop> otherPropValues)
        {
            if (string.IsNullOrEmpty(componentProp.value))
            {
                return;
            }

            var propValueItemType = resolvePropertyValueItemType(componentProp, otherPropValues);
            if(propValueItemType == RepositoryItemType.Attribute)
            {
                //Attribute is special because it has a crummy value that needs manual parsing vs being a single id that can be updated mechanically
                componentProp.value = WVUtilities.GetAttributeUpdatedDataAddress(componentProp.value, context);
            }
            else
            {
                if(propValueItemType != RepositoryItemType.Unspecified && long.TryParse(componentProp.value, out long existingValue))
                {
                    componentProp.value = Convert.ToString(context.AllocateIDIfRequired(propValueItemType, 0, existingValue));
                }
            }
        }

        /// <summary>
        /// Saves a component's incoming property rows, updating rows that already exist and
        /// inserting the rest. ToDictionary throws ArgumentException if two incoming rows share a
        /// componentproperty.
        /// </summary>
        private void AddOrUpdateMobileComponentProperties(rmmobilecomponent component, SaveContext context, WVRepositoryDataAccess dataAccess, IEnumerable<rmmobilecomponentprop> propertiesToAddOrUpdate)
        {
            var otherProps = propertiesToAddOrUpdate.ToDictionary(prop => (MobileComponentProperty) prop.componentproperty);

            var where = new DynamicQuery();
            var select = Select.From<rmmobilecomponentprop>().End;
            where.Add(select);
            var sourceIDWhere = Where
                .Column(rmmobilecomponentprop.Columns.MOBILECOMPONENTID)
                .Equals.ConstantValue(component.mobilecomponentid)
                .End;
            where.Add(sourceIDWhere);
            // The stored rows are read once, before the loop, so rows inserted during the loop are
            // not seen by later matches.
            var inputPropSet = dataAccess.GetWVConfigurationObjectByIDList<rmmobilecomponentprop>(where, dataAccess.DataSourceName);

            foreach (var property in propertiesToAddOrUpdate)
            {
                // The operation, component and value IDs are resolved before the existence check,
                // so both the update and the insert write resolved IDs.
                property.rmoperationid = context.AllocateIDIfRequired(RepositoryItemType.Operation, 0, property.rmoperationid);
                property.mobilecomponentid = context.AllocateIDIfRequired(RepositoryItemType.MobileComponent, 0, property.mobilecomponentid);
                AllocateValueIDIfRequired(context, property, otherProps);
                // A mobilecomppropid above -1000000 is treated as a row that already exists;
                // values at or below it are placeholders that get a real ID from the context
                // before insert. A row stored under the same componentproperty for this component
                // also counts as existing and is updated under its stored ID, so the same property
                // type is not inserted twice.
                if (property.mobilecomppropid > -1000000 // Check if existing item
                || inputPropSet.Any((o) => o.componentproperty == property.componentproperty)) //Check if already present
                {
                    // An incoming ID at or below the threshold that matched a stored row takes
                    // that row's ID; for example, an incoming -1000003 whose property type is
                    // stored as row 55 is updated as row 55. First picks the first stored row of
                    // that type.
                    if (property.mobilecomppropid <= -1000000)
                    {
                        property.mobilecomppropid = inputPropSet.First(o => o.componentproperty == property.componentproperty).mobilecomppropid;
                    }
                    //Item already exists, update it.
                    IModifierQuery updQuery = Update<rmmobilecomponentprop>.Set
                                        .Column(rmmobilecomponentprop.Columns.COMPONENTPROPERTY).Equals.ConstantValue(property.componentproperty)
                                        .Column(rmmobilecomponentprop.Columns.VALUE).Equals.ConstantValue(property.value)
                                        .Column(rmmobilecomponentprop.Columns.FLAGS).Equals.ConstantValue(property.flags)
                                        .Column(rmmobilecomponentprop.Columns.MOBILECOMPONENTID).Equals.ConstantValue(property.mobilecomponentid)
                                        .Column(rmmobilecomponentprop.Columns.RMOPERATIONID).Equals.ConstantValue(property.rmoperationid)
                                        .Where
                                        .Column(rmmobilecomponentprop.Columns.MOBILECOMPPROPID).Equals.ConstantValue(property.mobilecomppropid)
                                    .EndQuery;
                    // The query rewrites the type, value, flags, component and operation of the
                    // row whose mobilecomppropid matches.
                    dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updQuery);
                }
                else
                {
                    //Item didn't already exist, add it to the database
                    property.mobilecomppropid = context.AllocateIDIfRequired(RepositoryItemType.MobileComponentProperty, 0, property.mobilecomppropid);
                    dataAccess.CreateWVConfigurationObject<rmmobilecomponentprop>(property);
                }
            }
        }

        /// <summary>
        /// Sets each child's seqnum to its 1-based position in the Sequence array; for example,
        /// Sequence [30, 10, 20] gives 30 seqnum 1, 10 seqnum 2 and 20 seqnum 3. The update also
        /// matches parentid, so an ID that is not a child of the given parent changes nothing.
        /// Children left out of the array keep their old seqnum.
        /// </summary>
        private void UpdateChildSequenceIds(SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            var parentComponentId = context.AllocateIDIfRequired(RepositoryItemType.MobileComponent, 0, commandData.GetProperty("ParentComponentID", 0L));
            var newChildSequence = commandData.GetInt64ArrayProperty("Sequence");
            for (int i = 0; i < newChildSequence.Length; i++)
            {
                var newChildId = context.AllocateIDIfRequired(RepositoryItemType.MobileComponent, 0, newChildSequence[i]);
                // The new object only carries the seqnum value into the query; it is never saved
                // itself.
                rmmobilecomponent dbObject = new rmmobilecomponent();
                dbObject.seqnum = i + 1;
                IModifierQuery updQuery = Update<rmmobilecomponent>.Set
                    .Column(rmmobilecomponent.Columns.SEQNUM).Equals.ConstantValue(dbObject.seqnum)
                .Where
                    .Column(rmmobilecomponent.Columns.MOBILECOMPONENTID).Equals.ConstantValue(newChildId)
                .And
                    .Column(rmmobilecomponent.Columns.PARENTID).Equals.ConstantValue(parentComponentId)
                .EndQuery;
                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updQuery);
            }
        }

        /// <summary>
        /// Performs the same reordering as UpdateChildSequenceIds for floating action buttons,
        /// matching each update on both the button ID and the owning component ID.
        /// </summary>
        private void UpdateFabSequenceIDs(SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            var parentComponentId = context.AllocateIDIfRequired(RepositoryItemType.MobileComponent, 0, commandData.GetProperty("ParentComponentID", 0L));
            var newFabSequence = commandData.GetInt64ArrayProperty("Sequence");
            for (int i = 0; i < newFabSequence.Length; i++)
            {
                var newFabId = context.AllocateIDIfRequired(RepositoryItemType.MobileFloatingActionButton, 0, newFabSequence[i]);
                rmmobilefab dbObject = new rmmobilefab();
                dbObject.seqnum = i + 1;
                IModifierQuery updQuery = Update<rmmobilefab>.Set
                    .Column(rmmobilefab.Columns.SEQNUM).Equals.ConstantValue(dbObject.seqnum)
                .Where
                    .Column(rmmobilefab.Columns.MOBILECOMPONENTID).Equals.ConstantValue(parentComponentId).And
                    .Column(rmmobilefab.Columns.MOBILEFABID).Equals.ConstantValue(newFabId)
                .EndQuery;

                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updQuery);
            }
        }

        #region Validations

        /// <summary>
        /// Picks the component the command concerns: the incoming row for Add and Edit, the stored
        /// row for Delete, and the stored parent for the two sequence commands; any other command
        /// leaves it null. The component's mobile app is then looked up. If the app reports errors
        /// through MobileAppLockValidation, that error is returned; otherwise the command passes
        /// and the method returns null.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            CommandValidationError validationError = null;

            rmmobilecomponent workView = null;
            switch (command)
            {
                case RepositoryCommandType.Add:
                case RepositoryCommandType.Edit:
                    workView = commandData.GetDataObject<rmmobilecomponent>();
                    break;
                case RepositoryCommandType.Delete:
                    long componentId = commandData.GetProperty("ID", 0L);
                    workView = dataAccess.GetWVConfigurationObjectByID<rmmobilecomponent>(rmmobilecomponent.Columns.MOBILECOMPONENTID, componentId);
                    break;
                case RepositoryCommandType.UpdateFabSequenceIDs:
                case RepositoryCommandType.UpdateChildSequenceIDs:
                    long parentComponentId = commandData.GetProperty("ParentComponentID", 0L);
                    workView = dataAccess.GetWVConfigurationObjectByID<rmmobilecomponent>(rmmobilecomponent.Columns.MOBILECOMPONENTID, parentComponentId);
                    break;
                default:
                    break;
            }
            var app = Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation.MobileAppLockValidation.GetMobileApp(dataAccess, workView);
            if (app != null && Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation.MobileAppLockValidation.MobileAppHasErrors(context.Session, dataAccess, app, out validationError))
            {
                return validationError;
            }

            return null;
        }
        #endregion
    }
}
