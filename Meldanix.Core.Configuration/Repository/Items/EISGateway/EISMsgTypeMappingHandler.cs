/*
 * Manages the EIS message-type mapping repository item. Serialize turns each stored
 * eismbmsgtypemapping that matches the base where clause into one client item under the mapping
 * binding. ExecuteCommand applies add, update and delete inside a SaveContext. Each mapping's data
 * lives in a separate eismbblobdata blob whose number is kept in mapdatablobnum;
 * insertBlobFromProperty and deleteBlobIfProperty write and remove that blob in the context's
 * transaction scope and log each blob operation through MessageBrokerLogger. Each of the three
 * commands also updates the parent message type's last-modified value and asks the client to
 * refresh that message type.
 */
namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    using System;
    using System.IO;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Configuration.Repository;
    using Meldanix.Configuration.Shared;
    using Meldanix.Core.Audit;
    using Meldanix.Core.Configuration.Repository.Data;
    using Meldanix.Data;
    using Meldanix.Integrations.EISWorkflowMessaging;
    using FenteLor;

    [RepositoryItem(RepositoryItemTypeGroup.EIS,
        RepositoryItemType.EisMsgTypeMapping,
        typeof(eismbmsgtypemapping),
        Constants.EISMbMsgTypeMapping.EISMbMsgTypMapNum,
        Constants.EISMbMsgTypeMapping.EISMsgTypeNum)]
    [RepositoryCommand(RepositoryCommandType.AddEisMsgTypeMapping)]
    [RepositoryCommand(RepositoryCommandType.UpdateEisMsgTypeMapping)]
    [RepositoryCommand(RepositoryCommandType.DeleteEisMsgTypeMapping)]
    internal class EISMsgTypeMappingHandler : EISGWRepositoryItemBase
    {
        /// <summary>
        /// Name of the command property that carries the new mapping blob as a stream; on update
        /// its presence alone decides whether the stored blob is replaced.
        /// </summary>
        private const string AddBlobBufferPropName = "_newBlobData";
        private const string DeleteBlobBufferPropName = "_deleteBlobData";

        /// <summary>
        /// Operation labels written to the message broker blob log, one for inserts and one for
        /// deletes.
        /// </summary>
        private const string ADDBLOBMSGTYPEMAPPINGLOG = "AddMsgTypeMapping";
        private const string DELETEBLOBMSGTYPEMAPPINGLOG = "DeleteMsgTypeMapping";

        public EISMsgTypeMappingHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var retVal = new RepositoryItemDataList(this.ItemType);

            // The where clause comes from the base class and depends on the serialization context,
            // so the loop may cover only some of the stored mappings.
            var where = BuildInitialSerializeWhereClause(context);

            foreach (var mapping in dataAccess.LoadAll2<eismbmsgtypemapping>(where))
            {
                try
                {
                    var mappingData = new ServerRepositoryItemData(mapping.eismbmsgtypmapnum);
                    mappingData.AddDataObject(mapping, Constants.EISMbMsgTypeMapping.EisMbMsgTypeMapping_Binding);
                    retVal.AddItem(mappingData);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write($"An error occured while serializing {this.ItemType} with ID: {mapping.eismbmsgtypmapnum}");
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Privilege is fixed to true, so the result matches the license state alone; with
        /// throwException false a missing license returns false instead of throwing.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            var hasWorkflowLicense = WorkflowServerUtils.IsEISMessageBrokerLicensed(session.DataSourceName);
            if (!hasWorkflowLicense && throwException)
            {
                throw new Exception("Enterprise Integration Server License is missing");
            }

            var hasPrivilege = true;

            return hasWorkflowLicense && hasPrivilege;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var commandResults = new ExecuteCommandResults();

            var dao = context.GetDataAccess<EISGWRepositoryDataAccess>();

            // The binding may yield no mapping, in which case no IDs are allocated.
            var mapping = commandData.GetDataObject<eismbmsgtypemapping>(Constants.EISMbMsgTypeMapping.EisMbMsgTypeMapping_Binding);
            if (mapping != null)
            {
                // Only a negative mapping number is sent through allocation, so an existing
                // non-negative number is kept as the client sent it.
                if (mapping.eismbmsgtypmapnum < 0)
                {
                    mapping.eismbmsgtypmapnum = context.AllocateIDIfRequired(RepositoryItemType.EisMsgTypeMapping, default, mapping.eismbmsgtypmapnum);
                }

                // The parent message type number is allocated under EisMsgType rather than the
                // mapping type when it is negative.
                if (mapping.eismsgtypenum < 0)
                {
                    mapping.eismsgtypenum = context.AllocateIDIfRequired(RepositoryItemType.EisMsgType, default, mapping.eismsgtypenum);
                }
            }

            switch (command)
            {
                // The blob is inserted before the row is created so the row stores its number;
                // with no blob stream the number is 0.
                case RepositoryCommandType.AddEisMsgTypeMapping:
                    //create blob from property stream
                    mapping.mapdatablobnum = this.insertBlobFromProperty(
                        AddBlobBufferPropName,
                        commandData,
                        context);

                    dao.CreateGISGWDatabaseObject(mapping);
                    LogRepositoryItemChange(context, mapping.eismbmsgtypmapnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);                    

                    //Update eismsgtype lastmodified
                    dao.UpdateDateTimeMsgType(mapping.eismsgtypenum, typeof(eismbmsgtype));
                    commandResults.RefreshClientItem(RepositoryItemType.EisMsgTypeMapping, mapping.eismbmsgtypmapnum);

                    break;

                case RepositoryCommandType.UpdateEisMsgTypeMapping:
                    // The stored row is read to find the old blob number; if no row exists the ??
                    // 0 makes deleteBlobIfProperty do nothing.
                    eismbmsgtypemapping previous = null;
                    long newBlobNum = 0;
                    //bring back previous blob number if there is one
                    previous = dao.GetGISGWDatabaseObjectByID<eismbmsgtypemapping>(Constants.EISMbMsgTypeMapping.EISMbMsgTypMapNum, mapping.eismbmsgtypmapnum);

                    // The blob is replaced only when a new stream arrives; otherwise
                    // mapdatablobnum stays as sent. Example: stored blob 42 and a new stream give
                    // delete of blob 42, then a new blob whose number replaces 42 on the mapping.
                    if (commandData.HasBlobStream(AddBlobBufferPropName))
                    {
                        //Delete the previous blob, if the change is update or delete
                        //We don't delete if the change is an add
                        deleteBlobIfProperty(DeleteBlobBufferPropName, context, mapping.eismbmsgtypmapnum, previous?.mapdatablobnum ?? 0);

                        //Insert the new blob from stream
                        newBlobNum = this.insertBlobFromProperty(
                            AddBlobBufferPropName,
                            commandData,
                            context);

                        //if there is a new blob set mapping blob num with new blob num
                        if (newBlobNum != 0)
                        {
                            mapping.mapdatablobnum = newBlobNum;
                        }
                    }

                    // The row is written with the client's values plus any new blob number.
                    dao.Update(mapping);
                    LogRepositoryItemChange(context, mapping.eismbmsgtypmapnum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);                    

                    //Update eismsgtype lastmodified
                    dao.UpdateDateTimeMsgType(mapping.eismsgtypenum, typeof(eismbmsgtype));
                    commandResults.RefreshClientItem(RepositoryItemType.EisMsgTypeMapping, mapping.eismbmsgtypmapnum);

                    break;

                // The blob goes first, then the item timestamp and the mapping row, and the
                // parent's last-modified is updated; no refresh for the mapping itself is
                // requested here.
                case RepositoryCommandType.DeleteEisMsgTypeMapping:
                    //Delete the blob
                    deleteBlobIfProperty(DeleteBlobBufferPropName, context, mapping.eismsgtypenum, mapping.mapdatablobnum);

                    dao.DeleteRepositoryItemTimestamp(RepositoryItemType.EisMsgTypeMapping, mapping.eismbmsgtypmapnum);

                    //Delete mapping
                    dao.DeleteGISGWDatabaseObject(mapping);

                    //Update eismsgtype lastmodified
                    dao.UpdateDateTimeMsgType(mapping.eismsgtypenum, typeof(eismbmsgtype));

                    break;
            }
            // Runs after every branch so the client reloads the parent message type whose
            // last-modified value changed.
            commandResults.RefreshClientItem(RepositoryItemType.EisMsgType, mapping.eismsgtypenum);

            return commandResults;
        }

        /// <summary>
        /// Returns 0 when no stream exists under propName. Otherwise the stream is inserted as an
        /// eismbblobdata blob in the transaction scope and disposed, and the insert is logged
        /// against the mapping number read again from the command data.
        /// </summary>
        private long insertBlobFromProperty(
            string propName,
            ServerRepositoryCommandData commandData,
            SaveContext context)
        {
            var mapblob_num = default(long);

            if (commandData.HasBlobStream(propName))
            {
                using (Stream blobStream = commandData.GetBlobStream(propName))
                {
                    mapblob_num = BlobAccess<eismbblobdata>.InsertBlob(context.TransactionScope, blobStream);
                }

                var msg = ADDBLOBMSGTYPEMAPPINGLOG;
                if (!string.IsNullOrEmpty(msg))
                {
                    MessageBrokerLogger.LogBlobDataOperation(context.Session, mapblob_num, msg, commandData.GetDataObject<eismbmsgtypemapping>(Constants.EISMbMsgTypeMapping.EisMbMsgTypeMapping_Binding).eismbmsgtypmapnum, MessageBrokerTxLogManager.BlobDataOperation.BlobAction.Insert);
                }
            }
            return mapblob_num;
        }

        /// <summary>
        /// Acts only on previous_blobnum: a value of 0 means there is no blob and nothing is
        /// deleted or logged. Returns whether a delete ran.
        /// </summary>
        private bool deleteBlobIfProperty(
            string propName,
            SaveContext context,
            long eismbmsgtypenum,
            long previous_blobnum)
        {
            var deleted = false;
            if (previous_blobnum != 0)
            {
                BlobAccess<eismbblobdata>.DeleteBlob(context.TransactionScope, previous_blobnum);
                deleted = true;

                var msg = DELETEBLOBMSGTYPEMAPPINGLOG;
                if (!string.IsNullOrEmpty(msg))
                {
                    MessageBrokerLogger.LogBlobDataOperation(context.Session, previous_blobnum, msg, eismbmsgtypenum, MessageBrokerTxLogManager.BlobDataOperation.BlobAction.Delete);
                }
            }
            return deleted;
        }
    }
}
