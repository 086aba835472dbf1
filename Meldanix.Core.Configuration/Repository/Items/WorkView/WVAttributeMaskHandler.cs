/*
 * Serializes masks so that each item carries the mask row plus only those mask definitions that
 * the mask's pattern refers to. Commands create, update or delete a single rmmask after its ID has
 * been resolved through the save context. Validate blocks a command when any attribute using the
 * mask fails the application lock check.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using Meldanix.Data.DynamicQuery;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    [RepositoryItemAttribute(
        RepositoryItemTypeGroup.Attributes,
        (RepositoryItemType)WVRepositoryItemType.Mask,
        typeof(rmmask),
        "maskid", "maskname")]
    internal class WVAttributeMaskHandler : WVRepositoryItemBase
    {
        public WVAttributeMaskHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }


        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList items = new RepositoryItemDataList(ItemType);

            //We must load all rmmaskdef first.  if we don't we will run into an exception about the same
            //connection being used at the same time.
            DynamicQuery rmmaskdefsQuery = new DynamicQuery();
            // Only the MASKDEFID and MASKDEFPLACEHOLDER columns are selected. Any other field is
            // whatever the loader leaves unset.
            rmmaskdefsQuery.Add(Select.Columns(rmmaskdef.Columns.MASKDEFID, rmmaskdef.Columns.MASKDEFPLACEHOLDER).From<rmmaskdef>().End);
            // The definitions are loaded once, before the mask loop, and the same sequence is
            // scanned again for every mask.
            IEnumerable<rmmaskdef> rmmaskdefs = dataAccess.LoadAll2<rmmaskdef>(rmmaskdefsQuery, dataAccess.DataSourceName);

            // The filter applies to masks only. Every definition stays a candidate for matching.
            DynamicQuery query = BuildInitialSerializeWhereClause<rmmask>(context);

            foreach (rmmask mask in dataAccess.LoadAll2<rmmask>(query, dataAccess.DataSourceName))
            {
                try
                {
                    ServerRepositoryItemData itemData = new ServerRepositoryItemData(mask.maskid);
                    itemData.AddDataObject(mask);
                    //We must serialize the masks that are relevant.  Can't do the whole list - Will get Duplicate error when 
                    //saving the xml file
                    List<rmmaskdef> dataObjects = new List<rmmaskdef>();
                    // A definition is attached when its placeholder text occurs anywhere in the
                    // pattern. For example, a pattern "(###)" picks up a definition whose
                    // placeholder is "#". A pattern using no placeholders attaches none.
                    foreach (rmmaskdef instance in rmmaskdefs)
                    {
                        if (mask.maskpattern.Contains(instance.maskdefplaceholder))
                        {
                            dataObjects.Add(instance);
                        }
                    }
                    // The matched list may be empty, in which case the item holds only the mask
                    // row.
                    itemData.AddDataObjects(dataObjects);
                    items.AddItem(itemData);
                }
                catch (Exception ex)
                {
                    // The failure is logged with the mask's ID and rethrown, ending the whole
                    // serialization.
                    ConfigurationLog.Write(string.Format("An error occured while serializing {0} with ID: {1}", ItemType, mask.maskid));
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

            //This case can happen when we load an export archive using wvservercommand.exe /command=loadfrompath
            rmmask? mask = commandData.GetDataObject<rmmask>();
            if (mask != null)
            {
                // The "ID" property takes precedence over the object's own maskid, which is used
                // only when the property is absent. The result is then resolved through the save
                // context.
                mask.maskid = context.AllocateIDIfRequired(RepositoryItemType.AttributeMaskItem, 0, commandData.GetProperty("ID", mask.maskid));
            }
            //This case can happen when we load an export archive using either wvServerCommand.exe (/command=loadfrompath) or wv.exe (workview)
            else
            {
                mask = new();
                // Without a data object, a blank rmmask carrying only the ID is used, which is
                // what the delete branch needs.
                mask.maskid = context.AllocateIDIfRequired(RepositoryItemType.AttributeMaskItem, 0, commandData.GetProperty("ID", 0L));
            }
               
            // Execute the commands
            switch (command)
            {
                case RepositoryCommandType.CreateItem:
                    dataAccess.CreateWVConfigurationObject(mask);
                    break;
                case RepositoryCommandType.UpdateItem:
                    dataAccess.UpdateWVConfigurationObject(mask);
                    break;
                case RepositoryCommandType.DeleteItem:
                    dataAccess.DeleteWVConfigurationObject(mask);
                    break;
            }
            // Always None, so no client refresh is requested by this handler.
            return executeResults;
        }

        public override CommandValidationError? Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmmask? rmMask = commandData.GetDataObject<rmmask>();
            // The mask ID stays 0 when the command carries no mask, and then no attributes are
            // checked.
            long maskid = 0;
            if (rmMask != null)
            {
                maskid = rmMask.maskid;
                // The attributes checked are those whose RMMASKID equals this mask's ID, so every
                // attribute that uses the mask is covered.
                IEnumerable<rmattribute> attributes = dataAccess.GetWVConfigurationObjects<rmattribute>(rmattribute.Columns.RMMASKID, maskid);
                foreach (rmattribute attribute in attributes)
                {
                    // The first attribute that fails the lock check stops the loop, and its error
                    // is returned. If every attribute passes, null is returned below.
                    CommandValidationError? validationError = WVDataBaseValidation.ApplicationLockValidation.ValidateAttribute(dataAccess, attribute.attributeid);
                    if (validationError != null)
                    {
                        return validationError;
                    }
                }
            }
            return null;
        }
    }
}
