/*
 * Handles add, update and delete commands for rmitemeventxwftask rows, which pair an item with an
 * event, and serializes every such row through the shared base helper. ExecuteCommand first takes
 * the row from the command data and passes its itemxtaskid through the save context's ItemEvent
 * allocation. It then routes that same object to the create, update or delete call that matches
 * the command.
 */
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Common.Core.Repository;
using FenteLor;
using System;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using IDataAccess = Meldanix.Core.Configuration.Repository.Data.WVRepositoryDataAccess;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Provides repository services for an event made up of an item, event combination
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView,
		WVRepositoryItemType.ClassEvent, typeof(rmitemeventxwftask),
		nameof(rmitemeventxwftask.itemxtaskid),
                nameof(rmitemeventxwftask.eventid))]
    [RepositoryCommand(RepositoryCommandType.AddItemEvent)] // AddItemEvent = 193
    [RepositoryCommand(RepositoryCommandType.DeleteItemEvent)] // DeleteItemEvent = 194
    [RepositoryCommand(RepositoryCommandType.UpdateItemEvent)] // UpdateItemEvent = 195
    internal class WVClassEventHandler : WVRepositoryItemBase
    {
        public WVClassEventHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        /// <summary>
        /// Performs serialization to the given dataset
        /// </summary>
        /// <param name="session">Session requesting the serialization</param>
        /// <param name="dataAccess">Database to serialize from</param>
        /// <param name="context">Context for the serialization operation</param>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // Every column and row of the table is handed to the base helper; no ordering or
            // related-row loading is added here.
            return SerializeAllRows<rmitemeventxwftask>(session, dataAccess, context);
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
            SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var wvDataAccess = context.GetDataAccess<IDataAccess>();

            rmitemeventxwftask dbObject = commandData.GetDataObject<rmitemeventxwftask>();
            if (dbObject != null)
            {
                // The ID is replaced with whatever the save context returns for it under the
                // ItemEvent type, so the later create, update or delete uses that value rather
                // than the one sent in the command.
                dbObject.itemxtaskid = context.AllocateIDIfRequired(WVRepositoryItemType.ItemEvent, 0, dbObject.itemxtaskid);
            }

            switch (command)
            {
                case RepositoryCommandType.AddItemEvent:
                    wvDataAccess.CreateWVConfigurationObject(dbObject);
                    break;

                case RepositoryCommandType.UpdateItemEvent:
                    wvDataAccess.UpdateWVConfigurationObject(dbObject);
                    break;

                case RepositoryCommandType.DeleteItemEvent:
                    wvDataAccess.DeleteWVConfigurationObject(dbObject);
                    break;
            }
            // The result is the same for all three commands, and any other command value falls
            // through the switch without touching the database.
            return ExecuteCommandResults.None;
        }
    }
}
