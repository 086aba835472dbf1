/*
 * Stores and loads the floating action buttons of a mobile app as repository items, together with
 * each button's property rows. Buttons are serialized only on demand, for a related mobile app,
 * from records that pair each button with its properties. Validation finds the affected button and
 * rejects the command when its mobile app reports errors. Commands pass every ID column through
 * the save context before writing the button row and then create or update its properties.
 * Deletion removes the button's comments, its row, its operation and its properties, and can then
 * renumber the remaining buttons of the same component.
 */
using static Meldanix.Scanning.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using FenteLor;
using ServerRepositoryCommandData = Meldanix.Configuration.Repository.ServerRepositoryCommandData;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    [RepositoryItem(RepositoryItemTypeGroup.Core, RepositoryItemType.WVMobileFloatingActionButton, typeof(rmmobilefab), "mobilefabid")]
    internal class WVMobileFloatingActionButtonHandler : WVRepositoryItemBase
    {
        public WVMobileFloatingActionButtonHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        /// <summary>
        /// Returns an empty list for this item type, so buttons reach the output only through
        /// SerializeRelatedOnDemandItems.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var items = new RepositoryItemDataList(this.ItemType);
            
            return items;
        }

        public override IEnumerable<RepositoryItemDataList> SerializeRelatedOnDemandItems(Session session, RepositoryDataAccess dataAccess, SerializationContext context, IEnumerable<ItemID> relatedToItemList)
        {
            var items = new RepositoryItemDataList(this.ItemType);
            var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            // Related items of any type other than a mobile app are skipped, and the buttons of
            // all requested apps go into the same list.
            foreach (var item in relatedToItemList)
            {
                // Serialize the fabs that belong to the mobile app.
                if (item.Type == RepositoryItemType.WVMobileApp)
                {
                    serializeFabsForApp(items, wvDataAccess, item.DatabaseID);
                }
            }
            return items.AsEnumerable();
        }

        private void serializeFabsForApp(RepositoryItemDataList listToPopulate, WVRepositoryDataAccess wvDataAccess, long appID)
        {
            // One button can come back in several aggregate records, so this set lets each button
            // ID be serialized only once; for example, three records for button 7 still give one
            // item.
            HashSet<long> serializedFabs = new HashSet<long>();
            var dbRecords = wvDataAccess.GetFabAndPropertiesForMobileApp(appID);
            // Groups the property objects found in the records by their MOBILEFABID, so each
            // button's properties are looked up once instead of scanned per record.
            var propDictionary = WVRepositoryDataAccess.CreateRelationshipDictionary<long, rmmobilefabprop>(
                dbRecords, rmmobilefabprop.Columns.MOBILEFABID);
            foreach (AggregateDataObject dbRecord in dbRecords)
            {
                var fab = dbRecord.GetDataObject<rmmobilefab>();
                // Records without a button object are ignored, and Add returns false for a button
                // ID that was already serialized.
                if (null != fab && serializedFabs.Add(fab.mobilefabid))
                {
                    try
                    {
                        var data = new ServerRepositoryItemData();
                        data.AddDataObject(fab);
                        // A button with no property rows is still serialized, holding only its own
                        // data object.
                        if (propDictionary.TryGetValue(fab.mobilefabid, out List<rmmobilefabprop> props))
                        {
                            data.AddDataObjects(props);
                        }

                        listToPopulate.AddItem(data);
                    }
                    catch (Exception err)
                    {
                        // Logs which button failed and then rethrows, so the error ends the whole
                        // serialization.
                        ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + fab.mobilefabid);
                        ConfigurationLog.Write(err);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no mobile app is found for the button or the app has no errors;
        /// otherwise returns the error that MobileAppHasErrors produced.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            CommandValidationError errorMessage = null;
            rmmobilefab fab = null;
            switch( command )
            {
                case RepositoryCommandType.CreateItem:
                case RepositoryCommandType.UpdateItem:
                    fab = commandData.GetDataObject<rmmobilefab>();
                    break;
                case RepositoryCommandType.DeleteItem:
                    long fabID = commandData.GetProperty("ID", (long)0);
                    fab = dataAccess.GetWVConfigurationObjectByID<rmmobilefab>(rmmobilefab.Columns.MOBILEFABID, fabID);
                    break;
                case RepositoryCommandType.ReorderChildItems:
                case RepositoryCommandType.UpdateItemProperties:
                    // For reorder and property commands, the ParentComponentID property is read
                    // and looked up as a button ID.
                    long mobileComponentID = commandData.GetProperty("ParentComponentID", (long)0);
                    fab = dataAccess.GetWVConfigurationObjectByID<rmmobilefab>(rmmobilefab.Columns.MOBILEFABID, mobileComponentID);
                    break;
            }
            rmmobileapp mobileApp = MobileAppLockValidation.GetMobileApp(dataAccess, fab);
            if (mobileApp != null && MobileAppLockValidation.MobileAppHasErrors(context.Session, dataAccess, mobileApp, out errorMessage))
            {
                return errorMessage;
            }
            return null;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmmobilefab fab = commandData.GetDataObject<rmmobilefab>();
            if ( fab != null )
            {
                // Each ID column is passed through AllocateIDIfRequired under its own item type
                // before any write, so the rows stored below hold the values the context returns.
                fab.mobilefabid = context.AllocateIDIfRequired(RepositoryItemType.WVMobileFloatingActionButton, 0, fab.mobilefabid);
                fab.mobilecomponentid = context.AllocateIDIfRequired(RepositoryItemType.WVMobileComponent, 0, fab.mobilecomponentid);
                fab.rmoperationid = context.AllocateIDIfRequired(RepositoryItemType.WVOperation, 0, fab.rmoperationid);
                fab.rmdescriptionid = context.AllocateIDIfRequired(RepositoryItemType.WVDescription, 0, fab.rmdescriptionid);
            }
            switch ( command )
            {
                case RepositoryCommandType.CreateItem:
                    // Places a new button after its siblings of the same component: with a stored
                    // maximum of 4 it gets sequence number 5.
                    fab.seqnum = dataAccess.GetMaximumSeqNum<rmmobilefab>(rmmobilefab.Columns.MOBILECOMPONENTID, fab.mobilecomponentid) + 1;
                    dataAccess.CreateWVConfigurationObject( fab );
                    AddOrUpdateFabProperties(fab, context, dataAccess, commandData);
                    break;
                case RepositoryCommandType.UpdateItem:
                    // Writes every column except SEQNUM, so an update keeps the button's stored
                    // position.
                    string[] columns = fab.ColumnValues.Where(o => !string.Equals(o.ColumnName, rmmobilefab.Columns.SEQNUM)).Select(o => o.ColumnName).ToArray();
                    dataAccess.UpdateWVConfigurationObjectLegacy(fab, null,  columns);
                    AddOrUpdateFabProperties(fab, context, dataAccess, commandData);
                    break;
                case RepositoryCommandType.DeleteItem:
                    // The ID is resolved through the context in the same way as the IDs in command
                    // data.
                    long fabID = context.AllocateIDIfRequired(RepositoryItemType.WVMobileFloatingActionButton, 0, commandData.GetProperty("ID", (long)0));
                    // Sibling refresh is requested here so the remaining buttons of the component
                    // are renumbered after the delete.
                    DeleteFloatingActionButton(dataAccess, fabID, refreshSiblingSequenceIDs: true);
                    break;
            }

            return ExecuteCommandResults.None;
        }

        private void AddOrUpdateFabProperties(rmmobilefab fab, SaveContext context, WVRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData)
        {
            // Stored properties are loaded once, before the loop, so properties created inside the
            // loop are not in this list.
            var existingProps = dataAccess.GetWVConfigurationObjectByIDList<rmmobilefabprop>(rmmobilefabprop.Columns.MOBILEFABID, fab.mobilefabid);
            foreach (var property in commandData.GetDataObjects<rmmobilefabprop>())
            {
                property.mobilefabid = context.AllocateIDIfRequired(RepositoryItemType.WVMobileFloatingActionButton, 0, property.mobilefabid);
                // A property is updated when its ID is above -1000000 or a stored property already
                // has the same mobilefabproperty; for example, ID -1000005 with a stored name is
                // updated, and the same ID with a new name is created.
                if (property.mobilefabpropid > -1000000L || existingProps.Any(o => o.mobilefabproperty == property.mobilefabproperty))
                {
                    if (property.mobilefabpropid <= -1000000L)
                    {
                        // Takes the ID of the stored property with that name so the update below
                        // targets the existing row.
                        property.mobilefabpropid = existingProps.First(o => o.mobilefabproperty == property.mobilefabproperty).mobilefabpropid;
                    }
                    // The update matches the row by MOBILEFABPROPID only.
                    IModifierQuery query = Update<rmmobilefabprop>.Set.DataObject(property).Where
                    .Column(rmmobilefabprop.Columns.MOBILEFABPROPID).Equals.ConstantValue(property.mobilefabpropid)
                    .EndQuery;
                    dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, query);
                }
                else
                {
                    // Only new properties get a database ID here; updated ones keep their stored
                    // ID.
                    property.mobilefabpropid = context.AllocateIDIfRequired(RepositoryItemType.WVMobileFloatingActionButtonProperty, 0, property.mobilefabpropid);
                    dataAccess.CreateWVConfigurationObject(property);
                }
            }
        }

        public static void DeleteFloatingActionButton(WVRepositoryDataAccess dataAccess, rmmobilefab fab, bool refreshSiblingSequenceIDs)
        {
            // A null button or a button ID of 0 does nothing.
            if( null == fab || fab.mobilefabid == 0 )
            {
                return;
            }

            // delete comments
            dataAccess.DeleteObjectComment( fab.mobilefabid, ObjectCommentsObjectType.MobileSubMenuItem );

            // Delete floating action button
            dataAccess.DeleteWVConfigurationObject( fab );

            // Delete floating action button operation
            WVOperationHandler.DeleteOperation( dataAccess, fab.rmoperationid, false );

            // Delete floating action button properties
            IModifierQuery propertiesQuery = Delete<rmmobilefabprop>.Where
                .Column( rmmobilefabprop.Columns.MOBILEFABID ).Equals.ConstantValue( fab.mobilefabid )
                .EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmmobilefabprop>(propertiesQuery, dataAccess.DataSourceName);

            // Reassign seq nums
            if (refreshSiblingSequenceIDs)
            {
                // Uses the component ID from the button object read before deletion, since its row
                // is gone by now.
                WVMobileComponentHandler.RefreshFabSequenceIDs(dataAccess, fab.mobilecomponentid);
            }
        }

        public static void DeleteFloatingActionButton(WVRepositoryDataAccess dataAccess, long fabID, bool refreshSiblingSequenceIDs)
        {
            // IDs of 0 or less, and IDs with no stored button, do nothing.
            if( fabID > 0 )
            {
                var fab = dataAccess.GetWVConfigurationObjectByID<rmmobilefab>(rmmobilefab.Columns.MOBILEFABID, fabID);
                if( null != fab )
                {
                    DeleteFloatingActionButton( dataAccess, fab, refreshSiblingSequenceIDs );
                }
            }
        }
    }
}
