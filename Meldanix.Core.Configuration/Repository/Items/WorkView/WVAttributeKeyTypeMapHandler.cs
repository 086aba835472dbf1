/*
 * Reads attribute key type maps out of the WorkView configuration tables and writes them back.
 * Serialize emits one item per map, keyed by keymapid. Each item holds the map row followed by its
 * key type rows. ExecuteCommand allocates IDs before dispatching, so every later step sees the
 * final keymapid. On create or update, the command's key types become the map's complete ordered
 * list. Rows left out are deleted and the survivors are renumbered. Validate refuses the command
 * when the map's class fails the application lock check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using Meldanix.Data.DynamicQuery;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Data;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    [RepositoryItemAttribute(
        RepositoryItemTypeGroup.Attributes,
        (RepositoryItemType)WVRepositoryItemType.AttributeKeyTypeMap,
        typeof(rmattributekeytypemap),
        "keymapid", "rmname")]
    internal class WVAttributeKeyTypeMapHandler : WVRepositoryItemBase
    {
        public WVAttributeKeyTypeMapHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // Filled in map order; a map with no key type rows still gets an item holding only the
            // map row.
            RepositoryItemDataList items = new(ItemType);

            //We must load all rmattributekeytype first.  if we don't we will run into an exception about the same
            //connection being used at the same time.
            DynamicQuery rmattributekeytypeQuery = new();
            // All key type rows of every map are read in one query. They are grouped by KEYMAPID
            // into a dictionary that the map loop below only reads from.
            rmattributekeytypeQuery.Add(Select.From<rmattributekeytype>().End);
            // Ordering by map and then by SEQUENCEID puts each map's key types in the same order
            // in which AddOrUpdateKeyTypeMap numbered them.
            rmattributekeytypeQuery.Add(Order.AscendingBy.Column(rmattributekeytype.Columns.KEYMAPID).End);
            rmattributekeytypeQuery.Add(Order.AscendingBy.Column(rmattributekeytype.Columns.SEQUENCEID).End);
            Dictionary<long, List<rmattributekeytype>> rmattributekeytypes = dataAccess.LoadRelatedDataObjects<rmattributekeytype>(rmattributekeytype.Columns.KEYMAPID, rmattributekeytypeQuery);

            // The base class builds the filter from the serialization context, so only the
            // selected maps are loaded, while the key type query above is unfiltered.
            DynamicQuery query = BuildInitialSerializeWhereClause<rmattributekeytypemap>(context);

            foreach (rmattributekeytypemap keyTypeMap in dataAccess.LoadAll2<rmattributekeytypemap>(query, dataAccess.DataSourceName))
            {
                try
                {
                    ServerRepositoryItemData itemData = new(keyTypeMap.keymapid);
                    itemData.AddDataObject(keyTypeMap);
                    // A map with no stored key types has no dictionary entry, so TryGetValue fails
                    // and no key types are added.
                    if (rmattributekeytypes.TryGetValue(keyTypeMap.keymapid, out List<rmattributekeytype>? keyTypes))
                    {
                        itemData.AddDataObjects(keyTypes);
                    }
                    items.AddItem(itemData);
                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown, so one failing map aborts the whole
                    // serialization instead of skipping that map.
                    ConfigurationLog.Write(string.Format("An error occured while serializing {0} with ID: {1}", ItemType, Convert.ToInt64(keyTypeMap.keymapid)));
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return items;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults executeResults = ExecuteCommandResults.None;
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmattributekeytypemap? rmAttributekeytypemap = commandData.GetDataObject<rmattributekeytypemap>();
            if (rmAttributekeytypemap != null)
            {
                // The values returned for classid and keymapid are written back into the map
                // object. This happens before the switch, so AddOrUpdateKeyTypeMap stamps each key
                // type with the map's final keymapid.
                rmAttributekeytypemap.classid = context.AllocateIDIfRequired(RepositoryItemType.ClassItem, 0, rmAttributekeytypemap.classid);
                rmAttributekeytypemap.keymapid = context.AllocateIDIfRequired(RepositoryItemType.KeyTypeMapItem, 0, rmAttributekeytypemap.keymapid);
            }
            else if (command is RepositoryCommandType.CreateItem or RepositoryCommandType.UpdateItem)
            {
                throw new Exception(string.Format("dbObject cannot be null when executing {0} or {1}", RepositoryCommandType.CreateItem, RepositoryCommandType.UpdateItem));
            }
            switch (command)
            {
                case RepositoryCommandType.CreateItem:
                case RepositoryCommandType.UpdateItem:
                    // The null-forgiving operator is sound here: a null map with either of these
                    // commands has already thrown above.
                    executeResults = AddOrUpdateKeyTypeMap(command, dataAccess, rmAttributekeytypemap!, context, commandData);
                    break;
                case RepositoryCommandType.DeleteItem:
                    // A delete leaves executeResults as None, so no client refresh is requested.
                    DeleteKeyTypeMap(commandData, dataAccess, context);
                    break;
            }
            return executeResults;
        }

        /// <summary>
        /// Creates or updates the attribute key type map and its key types, and deletes the key types
        /// that are no longer referenced by the map.
        /// </summary>
        /// <param name="command">Command type.</param>
        /// <param name="dataAccess">WVRepositoryDataAccess instance.</param>
        /// <param name="dbObject">Attribute key type map instance.</param>
        /// <param name="context">Save context.</param>
        /// <param name="commandData">RepositoryCommandData object being passed in. This will contain all keytypes to save/update.</param>
        private ExecuteCommandResults AddOrUpdateKeyTypeMap(RepositoryCommandType command, WVRepositoryDataAccess dataAccess, rmattributekeytypemap dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            ExecuteCommandResults executeResults = ExecuteCommandResults.None;

            // create or update the attribute key type map
            if (command == RepositoryCommandType.CreateItem)
            {
                dataAccess.CreateWVConfigurationObject(dbObject);
            }
            else if (command == RepositoryCommandType.UpdateItem)
            {
                dataAccess.UpdateWVConfigurationObject(dbObject);
            }

            // now udpate the attrkeytype maps
            rmattributekeytype[] newKeyTypes = commandData.GetDataObjects<rmattributekeytype>().ToArray();
            List<long> existingKeyTypes = new();
            // Set whenever the server changes or creates something the client sent, that is, a
            // rewritten data address or a newly generated attrkeytypeid.
            bool bUpdateClient = false;
            bool bDeleteCalendarKeytypes = false;

            for (int current = 0; current < newKeyTypes.Length; current++)
            {
                rmattributekeytype kt = newKeyTypes[current];
                kt.keymapid = dbObject.keymapid;
                kt.sequenceid = current + 1;
                // An empty or null data address is left as it is. Only a non-empty one is passed
                // through WVUtilities.GetAttributeUpdatedDataAddress, using the save context.
                if (StringUtils.IsNotNullOrEmpty(kt.dataaddress))
                {
                    string dataAddress = WVUtilities.GetAttributeUpdatedDataAddress(kt.dataaddress, context);
                    // The client is asked to refresh only if the address actually changed. An
                    // unchanged address leaves bUpdateClient as it was.
                    if (!kt.dataaddress.Equals(dataAddress))
                    {
                        bUpdateClient = true;
                        kt.dataaddress = dataAddress;
                    }
                }

                if (command == RepositoryCommandType.CreateItem)
                {
                    // On create, every key type gets a freshly generated ID, whatever
                    // attrkeytypeid it arrived with.
                    kt.attrkeytypeid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmattributekeytype>(false).TableName);
                    dataAccess.CreateWVConfigurationObject(kt);
                    bUpdateClient = true;
                }
                else if (command == RepositoryCommandType.UpdateItem)
                {
                    // Zero marks a key type that has no stored row yet. It is inserted, while a
                    // key type with any other ID updates the existing row.
                    if (kt.attrkeytypeid == 0)
                    {
                        //Could be the create case where we just need to create the keypairs
                        //Or a user (in the worst case) could add to the keytypemap a new record that doesn't exist, so going to create it.
                        kt.attrkeytypeid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmattributekeytype>(false).TableName);
                        dataAccess.CreateWVConfigurationObject(kt);
                        bUpdateClient = true;
                    }
                    else
                    {
                        dataAccess.UpdateWVConfigurationObject(kt);
                    }
                }
                // The list holds the IDs of every key type that the command keeps. It is collected
                // only after creation, so it includes the IDs generated above.
                existingKeyTypes.Add(kt.attrkeytypeid);
            }

            //we now need to delete rmattributekeytype that isn't being referenced anymore
            if (command == RepositoryCommandType.UpdateItem && existingKeyTypes.Count > 0)
            {
                // The query is restricted to this map's rows by KEYMAPID. The IDs just kept are
                // passed in, and the returned IDs are the rows the existing comment above calls no
                // longer referenced.
                List<long> ktIdsToDelete = dataAccess.GetToBeDeletedIds<rmattributekeytype>(
                    new Tuple<DatabaseColumn, object>(rmattributekeytype.Columns.KEYMAPID, dbObject.keymapid),
                    new Tuple<DatabaseColumn, List<long>>(rmattributekeytype.Columns.ATTRKEYTYPEID, existingKeyTypes)
                    );
                if (ktIdsToDelete != null && ktIdsToDelete.Count() > 0)
                {
                    dataAccess.DeleteWVConfigurationObjectByIDList<rmattributekeytype>(rmattributekeytype.Columns.ATTRKEYTYPEID, ktIdsToDelete);
                    // Deleting rows can leave gaps in SEQUENCEID, for example 1, 2, 4 after the
                    // third is removed, so a renumber is scheduled.
                    bDeleteCalendarKeytypes = true;
                }
            }
            else if (command == RepositoryCommandType.UpdateItem && existingKeyTypes.Count == 0)
            {
                //delete all of the keyids
                dataAccess.DeleteWVConfigurationObjectByIDList<rmattributekeytype>(rmattributekeytype.Columns.KEYMAPID, dbObject.keymapid.AsEnumerable());
            }

            if (bDeleteCalendarKeytypes)
            {
                RefreshCalendarFilterSequence(dbObject.keymapid, dataAccess);
            }

            if (bUpdateClient)
            {
                executeResults = new();
                // The refresh is requested for this map's keymapid, so the client can reload the
                // IDs and data addresses the server assigned.
                executeResults.RefreshClientItem(RepositoryItemType.KeyTypeMapItem, dbObject.keymapid);
            }

            return executeResults;
        }
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmattributekeytypemap? rmAttributeKeyTypeMap = commandData.GetDataObject<rmattributekeytypemap>();
            if (rmAttributeKeyTypeMap != null)
            {
                // Only the map's class is checked. The first lock error is returned, and a command
                // without a map object always passes.
                CommandValidationError? validationError = WVDataBaseValidation.ApplicationLockValidation.ValidateClass(dataAccess, rmAttributeKeyTypeMap.classid);
                if (validationError != null)
                {
                    return validationError;
                }
            }
            return null;
        }

        private void DeleteKeyTypeMap(RepositoryCommandData commandData, WVRepositoryDataAccess dataAccess, SaveContext context)
        {
            // The ID comes from the command's "ID" property, defaulting to 0, and is passed
            // through the same allocation as in ExecuteCommand.
            long keyTypeMapId = context.AllocateIDIfRequired(RepositoryItemType.KeyTypeMapItem, 0, commandData.GetProperty("ID", 0L));
            // Key type rows are removed by KEYMAPID before the map row itself is deleted.
            dataAccess.DeleteWVConfigurationObject<rmattributekeytype>(rmattributekeytype.Columns.KEYMAPID, keyTypeMapId);
            dataAccess.DeleteWVConfigurationObjectByIDList<rmattributekeytype>(rmattributekeytype.Columns.KEYMAPID, keyTypeMapId.AsEnumerable());
            dataAccess.DeleteWVConfigurationObjectByIDList<rmattributekeytypemap>(rmattributekeytypemap.Columns.KEYMAPID, keyTypeMapId.AsEnumerable());
        }

        /// <summary>
        /// Renumbers the key types of the given key type map so that their sequence is contiguous.
        /// </summary>
        private void RefreshCalendarFilterSequence(long keyMapId, WVRepositoryDataAccess dataAccess)
        {
            DynamicQuery calendarAttrTypesDQ = new();
            calendarAttrTypesDQ.Add(Select.From<rmattributekeytype>().End);
            calendarAttrTypesDQ.Add(Where.Column(rmattributekeytype.Columns.KEYMAPID).Equals.ConstantValue(keyMapId).End);
            // Rows are read for one map only and ordered by SEQUENCEID, so the loop below keeps
            // their relative order.
            calendarAttrTypesDQ.Add(Order.AscendingBy.Column(rmattributekeytype.Columns.KEYMAPID).End);
            calendarAttrTypesDQ.Add(Order.AscendingBy.Column(rmattributekeytype.Columns.SEQUENCEID).End);
            IEnumerable<rmattributekeytype> keyTypes = dataAccess.GetWVConfigurationObjectByIDList<rmattributekeytype>(calendarAttrTypesDQ, dataAccess.DataSourceName);

            // Positions are rewritten as 1 to n and every row is saved: stored sequences 1, 3, 4
            // become 1, 2, 3.
            for (int i = 0; i < keyTypes.Count(); i++)
            {
                rmattributekeytype keyType = keyTypes.ElementAt(i);
                keyType.sequenceid = i + 1;
                dataAccess.UpdateWVConfigurationObject(keyType);
            }
        }
    }
}
