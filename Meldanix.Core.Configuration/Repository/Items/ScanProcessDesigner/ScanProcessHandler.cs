/*
 * Serializes scan process records for the repository and applies New, Edit and Delete commands to
 * them. Serialize reconciles processes for the session, then loads the scanprocessxsq rows that
 * match the context's where clause into a list keyed by each row's number. SerializeRelationships
 * handles the status step relationship itself and passes every other key to the base class.
 * ExecuteCommand takes a scan-process data access from the save context and hands the command to a
 * private helper. The pre-execute, alter and rollback hooks only forward to the base class.
 */
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using FenteLor;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using System;
using System.Threading;
using Meldanix.Configuration;
using Meldanix.Data.Legacy;
using SerializationContext = Meldanix.Core.Configuration.Repository.SerializationContext;

namespace Meldanix.Core.Configuration.Repository.Items.ScanProcessDesigner
{
    internal class ScanProcessHandler : RepositoryItemBase
    {
        public ScanProcessHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        public override RepositoryItemDataList Serialize(Meldanix.Core.Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // Reconciliation runs on every serialize call, before any rows are loaded.
            ScanProcessManager.ReconcileProcesses(session);
            var itemList = new RepositoryItemDataList(ItemType);

            WhereClause where = BuildInitialSerializeWhereClause(context);

            // The where clause comes from the context, so only matching rows are read; if no row
            // matches, the list of this item type is returned empty.
            foreach (var dataObject in dataAccess.LoadAll2<scanprocessxsq>(where))
            {
                try
                {
                    // Each item is keyed by the row's scan process number and carries that single
                    // row as its data object.
                    var itemData = new ServerRepositoryItemData(dataObject.scanprocessxsqnum);
                    itemData.AddDataObject(dataObject, "");
                    itemList.AddItem(itemData);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + dataObject.scanprocessxsqnum);
                    ConfigurationLog.Write(ex);
                    // The error is logged with the failing row's ID and rethrown, so a failure on
                    // any row aborts the whole serialization and no partial list is returned.
                    throw;
                }
            }

            return itemList;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Meldanix.Core.Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey == RelationshipKeys.Scanning.ScanProcess.StatusStep)
            {
                // Status steps are listed using their scan process number column and their own
                // status step number column.
                return CreateRelationshipList<statusstep>(relationshipKey, dataAccess, statusstep.Columns.SCANPROCESSXSQNUM, statusstep.Columns.STATUSSTEPNUM);
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            // Validation reports no error for any command, so every command goes on to execution.
            return null;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults results = new ExecuteCommandResults();

            ScanProcessRepositoryDataAccess dataAccess = context.GetDataAccess<ScanProcessRepositoryDataAccess>();

            // With null command data, empty results are returned and nothing is written. Command
            // types other than New, Edit and Delete match no case and have no effect.
            if (commandData != null)
            {
                scanprocessxsq dataObject = commandData.GetDataObject<scanprocessxsq>();

                switch (command)
                {
                    case RepositoryCommandType.New:
                        CreateNewScanProcess(dataAccess, dataObject, context);
                        // Only New asks the client to refresh the item, using the process number
                        // that CreateNewScanProcess wrote back onto the data object.
                        results.RefreshClientItem(commandItemType, dataObject.scanprocessxsqnum);
                        break;
                    case RepositoryCommandType.Edit:
                        UpdateScanProcess(dataAccess, dataObject, context);
                        break;
                    case RepositoryCommandType.Delete:
                        DeleteScanProcess(dataAccess, commandData, context);
                        break;
                }
            }

            return results;
        }

        public override void PreExecute(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            base.PreExecute(commandItemType, command, context, commandData);
        }

        public override void ExecuteAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries)
        {
            base.ExecuteAlterCommand(commandItemType, command, context, commandData, successfulAlterQueries);
        }

        public override void RollBackAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries)
        {
            base.RollBackAlterCommand(commandItemType, command, context, commandData, successfulAlterQueries);
        }

        #region Helper Methods

        private void CreateNewScanProcess(ScanProcessRepositoryDataAccess dataAccess, scanprocessxsq dataObject, SaveContext context)
        {
            // The process and queue numbers are settled first because the revision lookup on the
            // next line uses the final queue number.
            dataObject.scanprocessxsqnum = context.AllocateIDIfRequired(RepositoryItemType.ScanQueueProcess, 0, dataObject.scanprocessxsqnum);
            dataObject.scanqueuenum = context.AllocateIDIfRequired(RepositoryItemType.ScanQueue, 0, dataObject.scanqueuenum);
            dataObject.revisionnum = dataAccess.GetNextRevisionIDForScanQueue(dataObject.scanqueuenum);
            Log(context.Session, $"Adding scan process # '{dataObject.scanprocessxsqnum}' for scan queue #'{dataObject.scanqueuenum}'...");
            dataAccess.InsertCustomScanProcess(dataObject);

            // The row is inserted before the lock is attempted. A failed lock throws with the
            // process number and name, and the lock status value is discarded.
            if (!ScanQueueProcess.TryLock(context.Session, dataObject.scanprocessxsqnum, out ScanQueueProcess.LockStatus _))
            {
                throw new Exception($"Failed to lock new scan process [{dataObject.scanprocessxsqnum}] {dataObject.processname}");
            }
        }

        private void UpdateScanProcess(ScanProcessRepositoryDataAccess dataAccess, scanprocessxsq dataObject, SaveContext context)
        {
            // The whole data object sent by the client is written back through the data access.
            Log(context.Session, $"Setting scan process # '{dataObject.scanprocessxsqnum}' to active for scan queue # '{dataObject.scanqueuenum}'...");
            dataAccess.Update(dataObject);
        }

        private void DeleteScanProcess(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            // Delete reads the ID property from the command data, which defaults to 0 when absent,
            // and loads the stored row. The values that are logged and deleted come from that
            // stored row, not from the client's object.
            var deletingItem = dataAccess.GetScanProcessByID(commandData.GetProperty("ID", 0L));
            Log(context.Session, $"Deleting scan process #'{deletingItem.scanprocessxsqnum}' for scan queue #'{deletingItem.scanqueuenum}'...");
            dataAccess.Delete(deletingItem);
        }
        #endregion
    }
}
