/*
 * Persists gateway operations together with their child operation items. Serialize groups items
 * and message types by operation number and emits only operations that have a message-type entry,
 * attaching their items under "OPITEMS". ExecuteCommand always runs the operation number through
 * AllocateIDIfRequired and stamps lastmodified with the database time. It then branches on the
 * command: Save creates the operation and each item, SaveChanges updates only the operation row,
 * and Delete passes the resolved items to UpdateOpItems. Commands without a matching case return
 * ExecuteCommandResults.None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Core;

using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Logging;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// SaveAs is registered here but has no case in ExecuteCommand, so for it only the id
    /// allocation and lastmodified assignment run, and None is returned.
    /// </summary>
    [RepositoryCommand(RepositoryCommandType.EISMessagingOperationSave)]
    [RepositoryCommand(RepositoryCommandType.EISMessagingOperationSaveAs)]
    [RepositoryCommand(RepositoryCommandType.EISMessagingOperationDelete)]
    [RepositoryCommand(RepositoryCommandType.EISMessagingOperationSaveChanges)]
    internal class EISMessagingOperationHandler : EISGWRepositoryItemBase
    {

        public EISMessagingOperationHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        #region Serialization

        /// <summary>
        /// Both related lookups are loaded once, before the loop, and indexed by operation number
        /// for each operation.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var itemDataList = new RepositoryItemDataList(this.ItemType);

            var whereClause = BuildInitialSerializeWhereClause(context);
            var opItemDictionary = dataAccess.LoadRelatedDataObjects<eisgwopitem>(FenteLor.eisgwopitem.Columns.EISGWOPERATIONNUM);
            var msgTypeDictionary = dataAccess.LoadRelatedDataObjects<eismbmsgtype>(FenteLor.eisgwopitem.Columns.EISGWOPERATIONNUM);
            foreach (eisgwoperation op in dataAccess.LoadAll2<eisgwoperation>(whereClause))
            {
                try
                {
                    List<eismbmsgtype> msgTypes;
                    // An operation with no message-type entry is left out of the result entirely;
                    // the op items alone do not make it appear.
                    if (msgTypeDictionary.TryGetValue(op.eisgwoperationnum, out msgTypes))
                    {
                        var ritd = new ServerRepositoryItemData(op.eisgwoperationnum);
                        List<eisgwopitem> opItems;
                        if (opItemDictionary.TryGetValue(op.eisgwoperationnum, out opItems))
                        {
                            // Items go under the "OPITEMS" key, the same key ExecuteCommand reads
                            // them from.
                            ritd.AddDataObjects(opItems, "OPITEMS");
                        }
                        ritd.AddDataObject(op);
                        itemDataList.AddItem(ritd);
                    }
                }
                catch (Exception e)
                {
                    ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + op.eisgwoperationnum);
                    ConfigurationLog.Write(e);
                    throw;
                }
            }
            return itemDataList;
        }
        #endregion

        #region Validation

        /// <summary>
        /// Uses the message broker license check rather than the workflow messaging check used by
        /// the other handlers; serverPriviledged is always true.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            bool isLicensed = WorkflowServerUtils.IsEISMessageBrokerLicensed(session.DataSourceName);

            if (!isLicensed && throwException)
                throw new Exception("Enterprise Integration Server License is missing");

            bool serverPriviledged = true;
            return isLicensed && serverPriviledged;
        }
        #endregion

        #region Command Execution
        /// <summary>
        /// ExecuteCommandResults.None is returned unless SaveChanges, or Delete with items,
        /// replaces it with a refresh result.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            EISGWRepositoryDataAccess dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();
            ExecuteCommandResults executeResults = ExecuteCommandResults.None;
            
            eisgwoperation op = commandData.GetDataObject<eisgwoperation>();
            // Unlike the other handlers, this runs without a negative check, so the allocation
            // decision is left entirely to AllocateIDIfRequired.
            op.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EISGatewayOperation, 0, op.eisgwoperationnum);
            op.lastmodified = dataAccess.GetDatabaseDateTime();

            IEnumerable<eisgwopitem> opItems = null;
            // An empty item list leaves opItems null, so the branches below skip item handling.
            if (commandData.GetDataObjects<eisgwopitem>("OPITEMS").Any())
            {
                opItems = commandData.GetDataObjects<eisgwopitem>("OPITEMS");
            }

            switch (command)
            {
                case RepositoryCommandType.EISMessagingOperationSave:
                {
                    dataAccess.CreateGISGWDatabaseObject(op);
                    LogRepositoryItemChange(context, op.eisgwoperationnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);

                    // Each item's own id, operation id and parent id are resolved before the
                    // insert, so items can reference the operation and other items that are new in
                    // the same save.
                    if (opItems != null)
                    {
                        foreach (eisgwopitem opItem in opItems)
                        {
                            opItem.eisgwopitemnum = context.AllocateIDIfRequired(RepositoryItemType.EISOperationItem, 0, opItem.eisgwopitemnum);
                            opItem.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EISGatewayOperation, 0, opItem.eisgwoperationnum);
                            opItem.eisgwparentopnum = context.AllocateIDIfRequired(RepositoryItemType.EISOperationItem, 0, opItem.eisgwparentopnum);

                            dataAccess.CreateGISGWDatabaseObject(opItem);
                        }
                    }

                    break;
                }

                // Items sent with the command are not touched here; only the operation row is
                // updated, and the operation is refreshed on the client.
                case RepositoryCommandType.EISMessagingOperationSaveChanges:
                {
                    dataAccess.Update(op);
                    LogRepositoryItemChange(context, op.eisgwoperationnum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);

                    executeResults = new ExecuteCommandResults();
                    executeResults.RefreshClientItem(RepositoryItemType.EISGatewayOperation, op.eisgwoperationnum);

                    break;
                }

                // This case resolves item ids the same way as Save, then hands them to
                // UpdateOpItems with the operation number. With no items it does nothing and
                // returns None.
                case RepositoryCommandType.EISMessagingOperationDelete:
                {
                    if (opItems != null)
                    {
                        foreach (eisgwopitem opItem in opItems)
                        {
                            opItem.eisgwopitemnum = context.AllocateIDIfRequired(RepositoryItemType.EISOperationItem, 0, opItem.eisgwopitemnum);
                            opItem.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EISGatewayOperation, 0, opItem.eisgwoperationnum);
                            opItem.eisgwparentopnum = context.AllocateIDIfRequired(RepositoryItemType.EISOperationItem, 0, opItem.eisgwparentopnum);
                        }
                        dataAccess.UpdateOpItems(op.eisgwoperationnum, opItems);

                        executeResults = new ExecuteCommandResults();
                        executeResults.RefreshClientItem(RepositoryItemType.EISGatewayOperation, op.eisgwoperationnum);
                    }
                    break;
                }

            }

            return executeResults;
        }
        #endregion
    }
}
