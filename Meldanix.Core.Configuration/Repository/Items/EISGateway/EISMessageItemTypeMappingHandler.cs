/*
 * Exposes EIS message item type mappings to the configuration repository and applies add, update
 * and delete commands to them. Each mapping row can point at a data blob in the eismsgitemcfgblob
 * table. New content arrives as the "_newBlobData" stream and is inserted as a fresh blob. When
 * content is replaced or the mapping is deleted, the previous blob is removed. Every command also
 * updates the parent message item type's timestamp through UpdateDateTimeMsgType, and every
 * command ends by asking clients to refresh that parent, so mapping changes show up on the message
 * item type.
 */
using System;
using System.Threading;

using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

using System.IO;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// Notes:
    ///		1) The ID field is eismsgitemmapnum.
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemTypeGroup.EIS, RepositoryItemType.EISMessageItemTypeMapping, typeof(eismsgitemmapping), "eismsgitemmapnum", "mappingname")]
    [RepositoryCommandAttribute(RepositoryCommandType.AddEISMessageItemTypeMapping)]
    [RepositoryCommandAttribute(RepositoryCommandType.UpdateEISMessageItemTypeMapping)]
    [RepositoryCommandAttribute(RepositoryCommandType.DeleteEISMessageItemTypeMapping)]
    internal class EISMessageItemTypeMappingHandler : EISGWRepositoryItemBase
    {
        /// <summary>
        /// Name of the blob stream property that carries new mapping data; both add and update read
        /// it.
        /// </summary>
        private const string AddBlobBufferPropName = "_newBlobData";
        /// <summary>
        /// Passed to deleteBlobIfProperty, where the deletion is decided by the blob number alone.
        /// </summary>
        private const string DeleteBlobBufferPropName = "_deleteBlobData";

        /// <summary>Initializes the Serialization Item Object</summary>
        public EISMessageItemTypeMappingHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        /// <summary>
        /// Loads the mapping rows the context selects and keys each one by eismsgitemmapnum; a
        /// failing row is logged and rethrown.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var resultList = new RepositoryItemDataList(ItemType);

            WhereClause where = BuildInitialSerializeWhereClause(context);

            var eismsgitemmappingList = dataAccess.LoadAll2<eismsgitemmapping>(where);
            foreach (eismsgitemmapping item in eismsgitemmappingList)
            {
                try
                {
                    var repItemData = new ServerRepositoryItemData(item.eismsgitemmapnum);
                    repItemData.AddDataObject(item);
                    resultList.AddItem(repItemData);
                }
                catch (Exception e)
                {
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + item.eismsgitemmapnum);
                    ConfigurationLog.Write(e);
                    throw;
                }
            }
            return resultList;
        }

        /// <summary>
        /// Asserts a license is available to perform the command requested
        /// </summary>
        /// <param name="session">The session to work with</param>
        /// <param name="commandType">The command to be processed</param>
        /// <param name="commandData">The extra data about the command</param>
        /// <param name="throwException">Set to False to return the valid result and suppress the exception.  Set to true to throw the exception automatically.</param>
        /// <returns>True if the item is licensed for the command, False if not.</returns>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            // Same license check as the message item type handler, but with its own error text.
            bool IsLicensed = WorkflowServerUtils.IsEISWorkflowMessagingLicensed(session.DataSourceName);
            if (!IsLicensed && throwException)
                throw new Exception("Message Broker license is required for this operation.");

            bool fieldsAreValid = true;

            return IsLicensed && fieldsAreValid;
        }

        /// <summary>
        /// Ids are resolved first, then the command runs, and finally a refresh of the parent
        /// message item type is added to the results.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
            SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults results = new ExecuteCommandResults();
            EISGWRepositoryDataAccess dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();

            eismsgitemmapping eismsgitemmapping_obj = commandData.GetDataObject<eismsgitemmapping>();

            // A negative mapping id or parent type id is replaced through AllocateIDIfRequired, so
            // the parent link points at the parent's resolved id.
            if (eismsgitemmapping_obj != null)
            {
                if (eismsgitemmapping_obj.eismsgitemmapnum < 0)
                {
                    eismsgitemmapping_obj.eismsgitemmapnum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemTypeMapping, 0,
                        eismsgitemmapping_obj.eismsgitemmapnum);
                }

                if (eismsgitemmapping_obj.eismsgitemtypenum < 0)
                {
                    eismsgitemmapping_obj.eismsgitemtypenum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemType, 0,
                        eismsgitemmapping_obj.eismsgitemtypenum);
                }
            }

            switch (command)
            {
                case RepositoryCommandType.AddEISMessageItemTypeMapping:
                    // If no "_newBlobData" stream was sent, mapdatablobnum is set to 0.
                    eismsgitemmapping_obj.mapdatablobnum = insertBlobFromProperty(AddBlobBufferPropName, commandData, context);
                    dataAccess.CreateGISGWDatabaseObject<eismsgitemmapping>(eismsgitemmapping_obj);
                    LogRepositoryItemChange(context, eismsgitemmapping_obj.eismsgitemmapnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    // Updates the timestamp of the parent message item type, so adding a mapping
                    // counts as a change to its parent.
                    dataAccess.UpdateDateTimeMsgType(eismsgitemmapping_obj.eismsgitemtypenum, typeof(eismsgitemtype));
                    results.RefreshClientItem(RepositoryItemType.EISMessageItemTypeMapping, eismsgitemmapping_obj.eismsgitemmapnum);
                    break;

                case RepositoryCommandType.UpdateEISMessageItemTypeMapping:
                    eismsgitemmapping previous_eismsgitemmapping_obj = null;
                    long blobnum = 0;
                    previous_eismsgitemmapping_obj = (eismsgitemmapping)dataAccess.GetGISGWDatabaseObjectByID<eismsgitemmapping>(
                        eismsgitemmapping.Columns.EISMSGITEMMAPNUM, eismsgitemmapping_obj.eismsgitemmapnum);

                    // Without a new stream, the row is saved with whatever mapdatablobnum the
                    // client sent, and no blob is touched.
                    if (commandData.HasBlobStream(AddBlobBufferPropName))
                    {
                        // The old blob is deleted before the new one is inserted; if the stored
                        // row is missing or has no blob, 0 is passed and nothing is deleted.
                        deleteBlobIfProperty(DeleteBlobBufferPropName, context,
                            previous_eismsgitemmapping_obj != null ? previous_eismsgitemmapping_obj.mapdatablobnum : 0);
                        blobnum = insertBlobFromProperty(AddBlobBufferPropName, commandData, context);
                        // Only a nonzero new number replaces the field; for example, a new blob 88
                        // replaces the stored 57, while a return of 0 leaves the client value in
                        // place.
                        if (blobnum != 0) { eismsgitemmapping_obj.mapdatablobnum = blobnum; }
                    }
                    dataAccess.Update<eismsgitemmapping>(eismsgitemmapping_obj);
                    LogRepositoryItemChange(context, eismsgitemmapping_obj.eismsgitemmapnum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    dataAccess.UpdateDateTimeMsgType(eismsgitemmapping_obj.eismsgitemtypenum, typeof(eismsgitemtype));
                    results.RefreshClientItem(RepositoryItemType.EISMessageItemTypeMapping, eismsgitemmapping_obj.eismsgitemmapnum);
                    break;

                case RepositoryCommandType.DeleteEISMessageItemTypeMapping:
                    // The blob number comes from the object sent by the client, not from the
                    // stored row.
                    deleteBlobIfProperty(DeleteBlobBufferPropName, context, eismsgitemmapping_obj.mapdatablobnum);
                    // The mapping's timestamp record is removed first, then the mapping row, and
                    // then the parent's timestamp is updated.
                    dataAccess.DeleteRepositoryItemTimestamp(RepositoryItemType.EISMessageItemTypeMapping, eismsgitemmapping_obj.eismsgitemmapnum);
                    dataAccess.DeleteGISGWDatabaseObject<eismsgitemmapping>(eismsgitemmapping_obj);
                    dataAccess.UpdateDateTimeMsgType(eismsgitemmapping_obj.eismsgitemtypenum, typeof(eismsgitemtype));
                    break;
            }
            // Runs after every command, so the parent message item type is refreshed even on
            // delete, alongside the mapping refresh from add and update.
            results.RefreshClientItem(RepositoryItemType.EISMessageItemType, eismsgitemmapping_obj.eismsgitemtypenum);
            return results;
        }
        /// <summary>
        /// Returns 0 when no stream is present under propName; otherwise it inserts the stream as a
        /// new blob in the save's transaction scope and returns the new number.
        /// </summary>
        private long insertBlobFromProperty(string propName, ServerRepositoryCommandData commandData, SaveContext context)
        {
            long blobnum = 0;
            if (commandData.HasBlobStream(propName))
            {
                using (Stream stream = commandData.GetBlobStream(propName))
                {
                    blobnum = BlobAccess<eismsgitemcfgblob>.InsertBlob(context.TransactionScope, stream);
                }
            }
            return blobnum;
        }

        /// <summary>
        /// Returns whether a blob was deleted; the decision rests on previous_blobnum alone.
        /// </summary>
        private bool deleteBlobIfProperty(string propName, SaveContext context, long previous_blobnum)
        {
            bool status = false;
            // Zero means no blob, so a call with 0 returns false and leaves the blob table
            // unchanged.
            if (previous_blobnum != 0)
            {
                BlobAccess<eismsgitemcfgblob>.DeleteBlob(context.TransactionScope, previous_blobnum);
                status = true;
            }
            return status;
        }
    }
}
