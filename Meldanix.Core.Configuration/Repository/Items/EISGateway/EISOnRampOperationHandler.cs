/*
 * Manages EIS on-ramp operations. Serialize preloads operation items and on-ramp options keyed by
 * operation number, then emits one item per stored operation that has an on-ramp options row, with
 * its operation items attached when there are any. ExecuteCommand handles add, which creates the
 * operation row and its items, and delete, which removes the item timestamp and then calls
 * DeleteOnRampWebOperation with the operation number.
 */
namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Configuration.Repository;
    using Meldanix.Configuration.Shared;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Common.Core.Integrations;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Core.Configuration.Repository.Data;
    using FenteLor;
    using System.Threading;

    [RepositoryCommand(RepositoryCommandType.AddEisOnRampOperation)]
    [RepositoryCommand(RepositoryCommandType.DeleteEisOnRampOperation)]
    class EISOnRampOperationHandler : EISGWRepositoryItemBase
    {
        public EISOnRampOperationHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var retVal = new RepositoryItemDataList(this.ItemType);

            var where = BuildInitialSerializeWhereClause(context);
            // Both lookups are loaded once for all operations, not filtered by the where clause,
            // and are then read by operation number inside the loop.
            var dictOpItems = dataAccess.LoadRelatedDataObjects<eisgwopitem>(eisgwopitem.Columns.EISGWOPERATIONNUM, null, null);
            var dictOnRampWeboptions = dataAccess.LoadRelatedDataObjects<eisgwonrampoptions>(eisgwonrampoptions.Columns.EISGWOPERATIONNUM, null, null);

            foreach (var op in dataAccess.LoadAll2<eisgwoperation>(where))
            {
                try
                {                    
                    // Operations with no on-ramp options row are left out, so only on-ramp
                    // operations are serialized; the options rows themselves are not added to the
                    // item.
                    if (dictOnRampWeboptions.TryGetValue(op.eisgwoperationnum, out var onRampWebOptions))
                    {
                        var operationData = new ServerRepositoryItemData(op.eisgwoperationnum);

                        if (dictOpItems.TryGetValue(op.eisgwoperationnum, out var opItems))
                        {
                            // Items are attached only when the operation has at least one; an
                            // operation without items still gets serialized.
                            operationData.AddDataObjects(opItems, Constants.EisOpItem.EisOpItem_Bindings);
                        }

                        operationData.AddDataObject(op, Constants.EisOnRampOperation.EisOnRampOperation_Binding);

                        retVal.AddItem(operationData);
                    }
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write($"An error occured while serializing {this.ItemType} with ID: {op.eisgwoperationnum}");
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return retVal;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var dao = context.GetDataAccess<EISGWRepositoryDataAccess>();
            // The result stays None on every path, so no client refresh is requested by this
            // handler.
            var commandResults = ExecuteCommandResults.None;
            var op = commandData.GetDataObject<eisgwoperation>(Constants.EisOnRampOperation.EisOnRampOperation_Binding);
            // Unlike the negative-number checks in the other handlers, the operation number is
            // always passed to allocation, and lastmodified is taken from the database clock.
            op.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EisOnRampOperation, default, op.eisgwoperationnum);                        
            op.lastmodified = dao.GetDatabaseDateTime();

            IEnumerable<eisgwopitem> opItemDataObjects = null;

            // The list is kept null when the binding holds no items, so the add branch creates
            // only the operation row.
            if (commandData.GetDataObjects<eisgwopitem>(Constants.EisOpItem.EisOpItem_Bindings).Any())
            {
                opItemDataObjects = commandData.GetDataObjects<eisgwopitem>(Constants.EisOpItem.EisOpItem_Bindings);
            }

            switch (command)
            {
                case RepositoryCommandType.AddEisOnRampOperation:
                    dao.CreateGISGWDatabaseObject(op);
                    LogRepositoryItemChange(context, op.eisgwoperationnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);

                    if(opItemDataObjects != null)
                    {
                        foreach (var opItem in opItemDataObjects)
                        {
                            // Each item gets its own number, and its operation number is resolved
                            // under EisOnRampOperation from the item's own value rather than
                            // copied from op.
                            opItem.eisgwopitemnum = context.AllocateIDIfRequired(RepositoryItemType.EisOpItem, default, opItem.eisgwopitemnum);
                            opItem.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EisOnRampOperation, default, opItem.eisgwoperationnum);
                            dao.CreateGISGWDatabaseObject(opItem);
                        }
                    }                    
                    break;
                // Delete writes no change log entry and leaves item rows to
                // DeleteOnRampWebOperation.
                case RepositoryCommandType.DeleteEisOnRampOperation:    
                    dao.DeleteRepositoryItemTimestamp(RepositoryItemType.EisOnRampOperation, op.eisgwoperationnum);
                    dao.DeleteOnRampWebOperation(op.eisgwoperationnum);
                    break;
            }

            return commandResults;
        }
    }    
}
