/*
 * Exports scan queue rows as repository items and applies repository commands that create, update
 * or delete queues and link them to user groups and document types. Serialize loads the queue rows
 * selected by the context's where clause and turns each into one item keyed by queuenum; required
 * queues also carry one default step entry per batch document action. ExecuteCommand takes a
 * ScanQueueRepositoryDataAccess from the save context and hands each command to one private
 * method. Queue IDs in create and in the link commands pass through the context's ID allocator,
 * while update and delete use the values as sent. SerializeRelationships exports the three link
 * tables and leaves any other key to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Batch;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.Workflow;
using Meldanix.Core.Scanning;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
    /// <summary>
    /// Registers the handler for the ScanQueue item type in the general group, with scanqueue as
    /// its row type and queuenum and queuename as the ID and display name columns.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.General, RepositoryItemType.ScanQueue, typeof(scanqueue), "queuenum", "queuename")]
    internal class ScanQueueHandler : RepositoryItemBase
    {
        public ScanQueueHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        /// <summary>
        /// Builds one item per loaded row. A row that fails is logged and rethrown, so the export
        /// stops at the first failing queue and never returns a partial list.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList repositoryItemDataList = new RepositoryItemDataList(this.ItemType);

            WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);

            foreach (scanqueue dataObject in dataAccess.LoadAll2<scanqueue>(whereClause))
            {
                try
                {
                    // The item is keyed by the queue number, the same value used in the error log
                    // below.
                    ServerRepositoryItemData data = new ServerRepositoryItemData(dataObject.queuenum);
                    data.AddDataObject(dataObject, string.Empty);

                    // Only queues flagged as required scan queues export their default step
                    // settings.
                    bool isRequired = Meldanix.Common.FlagUtility.IsFlagSet(dataObject.scanflags7, ScanFlags7.SCANFLAG7_REQUIRED_SCAN_QUEUE);

                    if (isRequired)
                    {
                        // The queue is rebuilt from the row and the session's data source name so
                        // the reconciler can read each action's step settings from it.
                        Meldanix.Core.Batch.ScanQueue queue = new Meldanix.Core.Batch.ScanQueue(dataObject, session.DataSourceName);

                        List<DefaultScanQueueStepInfo> steps = new List<DefaultScanQueueStepInfo>();

                        // One step entry is built for every BatchDocumentAction value, so adding a
                        // value to that enum adds an exported step.
                        foreach (BatchDocumentAction action in Enum.GetValues(typeof(BatchDocumentAction)))
                        {
                            DefaultScanQueueStepInfo info = new DefaultScanQueueStepInfo();
                            // The action is stored as its numeric enum value, not its name.
                            info.BatchDocumentActionType = (long)action;
                            info.Settings = Meldanix.Core.Scanning.ScanProcessReconciler.GetBatchDocumentStepSettingsByAction(action, queue);
                            steps.Add(info);
                        }
                        // All step entries go onto the item as one list; queues that are not
                        // required carry no list at all.
                        data.AddObject<DefaultScanQueueStepInfo>(steps);
                    }

                    repositoryItemDataList.AddItem(data);
                }
                catch (Exception exception)
                {
                    // The message names the item type and queue number before the exception itself
                    // is logged, and the bare throw keeps the original stack trace.
                    ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + dataObject.queuenum);
                    ConfigurationLog.Write(exception);
                    throw;
                }
            }

            return repositoryItemDataList;
        }

        /// <summary>
        /// Null command data or a command type not listed in the switch does nothing and returns
        /// empty results; only create asks the client to refresh.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, System.IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults executeCommandResults = new ExecuteCommandResults();

            // All command methods below share this data access object from the save context.
            ScanQueueRepositoryDataAccess dataAccess = context.GetDataAccess<ScanQueueRepositoryDataAccess>();

            if (null != commandData)
            {
                // The scanqueue object is read for every command, but only update and create use
                // it; the link commands and delete read properties instead.
                scanqueue dataObject = commandData.GetDataObject<scanqueue>();

                switch (command)
                {
                    case RepositoryCommandType.ScanQue_Update:
                        // Update writes the row from the command data as sent; its queuenum is
                        // only logged and is not mapped through the allocator.
                        this.UpdateScanQueue(dataAccess, dataObject, context);
                        break;
                    case RepositoryCommandType.ScanQue_AddUserGroup:
                        this.addUserGroupToScanQueue(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.ScanQue_RemoveUserGroup:
                        this.removeUserGroupFromScanQueue(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.ScanQue_AddDocType:
                        this.addDocTypeToScanQueue(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.ScanQue_RemoveDocType:
                        this.removeDocTypeFromScanQueue(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.ScanQue_Create:
                        this.createScanQueue(dataAccess, commandData, context);
                        // After creation the client is told to refresh the item, using queuenum
                        // from the object read before createScanQueue ran.
                        executeCommandResults.RefreshClientItem(commandItemType, dataObject.queuenum);
                        break;
                    case RepositoryCommandType.ScanQue_Delete:
                        this.deleteScanQueue(dataAccess, commandData, context);
                        break;
                }
            }

            return executeCommandResults;
        }

        /// <summary>
        /// Writes one link row between the queue and the user group. If the ID property is absent,
        /// 0 is handed to the allocator.
        /// </summary>
        private void addUserGroupToScanQueue(ScanQueueRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            // The queue ID goes through the allocator so links can be added to a queue created
            // earlier in the same save; the group ID is used as sent.
            long sqid = context.AllocateIDIfRequired(this.ItemType, 0, commandData.GetProperty("ID", 0));
            // A missing UserGroupID yields 0, which is then written into the link.
            long usergroupid = commandData.GetProperty("UserGroupID", 0);
            this.Log(context.Session, string.Format("Adding User Group #'{0}' to scan queue # '{1}'", usergroupid, sqid));
            dataAccess.SaveQueueToUserGroupLink(sqid, usergroupid);
        }

        private void removeUserGroupFromScanQueue(ScanQueueRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            // The queue ID is mapped the same way as when the link is added, so a link added and
            // removed in the same save refers to the same queue.
            long sqid = context.AllocateIDIfRequired(this.ItemType, 0, commandData.GetProperty("ID", 0));
            long usergroupid = commandData.GetProperty("UserGroupID", 0);
            this.Log(context.Session, string.Format("Removing User Group #'{0}' from scan queue # '{1}'", usergroupid, sqid));
            dataAccess.RemoveQueueToUserGroupLink(sqid, usergroupid);
        }

        private void addDocTypeToScanQueue(ScanQueueRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            // Mapped like the user group commands; the document type ID is taken without mapping.
            long sqid = context.AllocateIDIfRequired(this.ItemType, 0, commandData.GetProperty("ID", 0));
            long docid = commandData.GetProperty("DocumentTypeID", 0);
            this.Log(context.Session, string.Format("Adding Document Type #'{0}' to scan queue # '{1}'", docid, sqid));
            dataAccess.SaveQueueToDocTypeLink(sqid, docid);
        }

        private void removeDocTypeFromScanQueue(ScanQueueRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            // Missing ID or DocumentTypeID properties default to 0.
            long sqid = context.AllocateIDIfRequired(this.ItemType, 0, commandData.GetProperty("ID", 0));
            long docid = commandData.GetProperty("DocumentTypeID", 0);
            this.Log(context.Session, string.Format("Removing Document Type #'{0}' from scan queue # '{1}'", docid, sqid));
            dataAccess.RemoveQueueToDocTypeLink(sqid, docid);
        }

        /// <summary>
        /// Logs the queue number and writes the whole row through the data access update.
        /// </summary>
        private void UpdateScanQueue(ScanQueueRepositoryDataAccess dataAccess, scanqueue dataObject, SaveContext context)
        {
            this.Log(context.Session, string.Format("Updating scan queue # '{0}'", dataObject.queuenum));
            dataAccess.Update(dataObject);
        }

        /// <summary>
        /// Relationship keys are compared in turn; the first match returns, and unmatched keys go
        /// to the base implementation.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            // Each relationship key maps to its link table, with the queue column first and the
            // related item's column second.
            if (relationshipKey == RelationshipKeys.Scanning.ScanQueue.ScanProcess)
            {
                // Each call names the link row type and the two columns that pair the queue with
                // the related item.
                return CreateRelationshipList<scanprocessxsq>(relationshipKey, dataAccess,
                    scanprocessxsq.Columns.SCANQUEUENUM, scanprocessxsq.Columns.SCANPROCESSXSQNUM);
            }
            if (relationshipKey == RelationshipKeys.Scanning.ScanQueue.UserGroup)
            {
                return CreateRelationshipList<usergscanqueue>(relationshipKey, dataAccess,
                    usergscanqueue.Columns.QUEUENUM, usergscanqueue.Columns.USERGROUPNUM);
            }
            if (relationshipKey == RelationshipKeys.Scanning.ScanQueue.DocumentType)
            {
                return CreateRelationshipList<scanqueuexit>(relationshipKey, dataAccess,
                    scanqueuexit.Columns.QUEUENUM, scanqueuexit.Columns.ITEMTYPENUM);
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        /// <summary>
        /// Reads the scanqueue from the command data, maps its ID, and inserts it.
        /// </summary>
        private void createScanQueue(ScanQueueRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            scanqueue sq = commandData.GetDataObject<scanqueue>();
            // A new queue takes an allocated ID when the client sent a placeholder.
            sq.queuenum = context.AllocateIDIfRequired(RepositoryItemType.ScanQueue, 0, sq.queuenum);

            this.Log(context.Session, string.Format("Creating ScanQueue # '{0}'", sq.queuenum));
            // The insert runs after the ID is mapped, so the row is stored under the allocated
            // number.
            dataAccess.Insert(sq);
        }

        /// <summary>
        /// Deletes a queue found by the ID property, which is not passed through the allocator. If
        /// no row matches, for example when the ID is missing and defaults to 0, nothing is logged
        /// or deleted.
        /// </summary>
        private void deleteScanQueue(ScanQueueRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            var scanQueue = dataAccess.GetScanQueueByID(commandData.GetProperty("ID", 0));

            if (scanQueue != null)
            {
                this.Log(context.Session, string.Format("Deleting ScanQueue # '{0}'", scanQueue.queuenum));

                // Image and custom processing tables are cleaned up only when the queue row was
                // actually deleted.
                if (dataAccess.Delete(scanQueue))
                {
                    // Cleanup uses the queue number of the row that was loaded and deleted, not
                    // the raw command property.
                    dataAccess.CleanupImageProcessingTablesForScanQueue(scanQueue.queuenum);
                    dataAccess.CleanupCustomProcessingTablesForScanQueue(scanQueue.queuenum);
                }
            }
        }
    }
}
