/*
 * Reads mask definitions as one repository item per rmmaskdef row, keyed by maskdefid.
 * ExecuteCommand applies create, update or delete to a single definition. It resolves the
 * definition's ID through the save context before writing.
 */
using System;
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
        (RepositoryItemType)WVRepositoryItemType.MaskDefinition,
        typeof(rmmaskdef),
        "maskdefid", "maskdefname")]
    internal class WVAttributeMaskDefinitionHandler : WVRepositoryItemBase
    {
        public WVAttributeMaskDefinitionHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList items = new(ItemType);

            // Which definitions are serialized depends only on the filter the base class builds
            // from the context.
            DynamicQuery query = BuildInitialSerializeWhereClause<rmmaskdef>(context);

            foreach (rmmaskdef maskDefinition in dataAccess.LoadAll2<rmmaskdef>(query, dataAccess.DataSourceName))
            {
                try
                {
                    ServerRepositoryItemData itemData = new(maskDefinition.maskdefid);
                    itemData.AddDataObject(maskDefinition);
                    items.AddItem(itemData);
                }
                catch (Exception ex)
                {
                    // The failure is logged with the definition's ID and rethrown, ending the
                    // whole serialization.
                    ConfigurationLog.Write(string.Format("An error occured while serializing {0} with ID: {1}", ItemType, maskDefinition.maskdefid));
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return items;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            // The result is never replaced, so no command of this handler asks the client to
            // refresh.
            ExecuteCommandResults executeResults = ExecuteCommandResults.None;
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            //This case can happen when we load an export archive using wvservercommand.exe /command=loadfrompath
            rmmaskdef? maskDefinition = commandData.GetDataObject<rmmaskdef>();
            if (maskDefinition != null)
            {
                // The allocated ID replaces maskdefid on the object itself, and that object is
                // then passed to the write below.
                maskDefinition.maskdefid = context.AllocateIDIfRequired(RepositoryItemType.AttributeMaskDefinitionItem, 0, maskDefinition.maskdefid);
            }
            //This case can happen when we load an export archive using either wvServerCommand.exe (/command=loadfrompath) or wv.exe (workview)
            else
            {
                // Without a data object, a new rmmaskdef is built whose only field set here is the
                // ID from the "ID" property, defaulting to 0. This is enough for the delete case.
                maskDefinition = new();
                maskDefinition.maskdefid = context.AllocateIDIfRequired(RepositoryItemType.AttributeMaskDefinitionItem, 0, commandData.GetProperty("ID", 0L));
            }

            // Execute the commands
            switch (command)
            {
                case RepositoryCommandType.CreateItem:
                    dataAccess.CreateWVConfigurationObject(maskDefinition);
                    break;
                case RepositoryCommandType.UpdateItem:
                    dataAccess.UpdateWVConfigurationObject(maskDefinition);
                    break;
                case RepositoryCommandType.DeleteItem:
                    // Any command other than these three falls through the switch without touching
                    // the database.
                    dataAccess.DeleteWVConfigurationObject(maskDefinition);
                    break;
            }
            return executeResults;
        }
    }
}
