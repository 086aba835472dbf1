/*
 * Stores message item type transformations, each with an optional XSLT blob, and lists them for
 * clients. Serialize loads every record that matches the initial where clause and wraps each one,
 * keyed by its transformation number. ExecuteCommand first resolves negative ids through the save
 * context. It then creates, updates or deletes the row, inserting or deleting the XSLT blob named
 * in the command's property bag. Every blob call is passed the save context's TransactionScope.
 * After each command the owning message item type's timestamp is updated, and both the
 * transformation and that item type are queued for client refresh.
 */
using System;
using System.Linq;
using System.Threading;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Core;

using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Logging;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// Registers this handler for transformation items and for the save, save-changes and delete
    /// commands. The record type and the two column names passed here are the ones Serialize and
    /// ExecuteCommand work with.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.EISMessageItemTypeTransformation, typeof(eismsgitemtrnsfrm), "eismsgitemtrfmnum", "eismsgitemtypenum")]
    [RepositoryCommand(RepositoryCommandType.EISMessageItemTypeTransformationSave)]
    [RepositoryCommand(RepositoryCommandType.EISMessageItemTypeTransformationSaveChanges)]
    [RepositoryCommand(RepositoryCommandType.EISMessageItemTypeTransformationDelete)]
    internal class EISMessageItemTypeTransformationHandler : EISGWRepositoryItemBase
    {
        /// <summary>
        /// Property-bag key for the XSLT stream on a new transformation; only the Save command
        /// reads it.
        /// </summary>
        private const string AddBlobBufferPropName = "_newTransformationBlobData";
        /// <summary>
        /// Property-bag key for the Delete command; the stored blob is removed only if this key
        /// holds a stream or a non-blank string.
        /// </summary>
        private const string DeleteBlobBufferPropName = "_deleteTransformationBlobData";
        /// <summary>
        /// Property-bag key for the SaveChanges command; its presence as a blob stream is what
        /// marks the XSLT as modified.
        /// </summary>
        private const string EditBlobBufferPropName = "_editTransformationBlobData";


        public EISMessageItemTypeTransformationHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        #region Serialization

        /// <summary>
        /// Each record becomes one item whose only data object is the record itself; the XSLT blob
        /// is not read here.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var itemDataList = new RepositoryItemDataList(this.ItemType);

            var whereClause = BuildInitialSerializeWhereClause(context);
            foreach (eismsgitemtrnsfrm msg in dataAccess.LoadAll2<eismsgitemtrnsfrm>(whereClause))
            {
                try
                {
                     var ritd = new ServerRepositoryItemData(msg.eismsgitemtrfmnum);
                     ritd.AddDataObject(msg);
                     itemDataList.AddItem(ritd);
                }
                catch (Exception e)
                {
                    // The failing record's id is logged before the exception is rethrown, so one
                    // bad record stops the whole serialization instead of being skipped.
                    ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + msg.eismsgitemtrfmnum);
                    ConfigurationLog.Write(e);
                    throw;
                }
            }
            return itemDataList;
        }

        #endregion

        #region Validation

        /// <summary>
        /// serverPriviledged is always true, so the result equals the license check alone; with
        /// throwException false an unlicensed source just yields false.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            bool isLicensed = WorkflowServerUtils.IsEISWorkflowMessagingLicensed(session.DataSourceName);
            if (!isLicensed && throwException)
                throw new Exception("Message Broker license is required for this operation.");

            bool serverPriviledged = true;
            return isLicensed && serverPriviledged;
        }
        #endregion

        #region Command Execution

        /// <summary>
        /// Reads the transformation from the command data, fixes up its ids, applies the command,
        /// then returns results that refresh the transformation and its message item type.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var executeResults = new ExecuteCommandResults();
            EISGWRepositoryDataAccess dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();

            FenteLor.eismsgitemtrnsfrm msgTypeTransformation = commandData.GetDataObject<FenteLor.eismsgitemtrnsfrm>();

            if (msgTypeTransformation != null)
            {
                // Only negative numbers are handed to AllocateIDIfRequired; zero and positive ids
                // are kept as sent.
                if (msgTypeTransformation.eismsgitemtrfmnum < 0)
                {
                    msgTypeTransformation.eismsgitemtrfmnum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemTypeTransformation, 0, msgTypeTransformation.eismsgitemtrfmnum);
                }
                if (msgTypeTransformation.eismsgitemtypenum < 0)
                {
                    msgTypeTransformation.eismsgitemtypenum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemType, 0, msgTypeTransformation.eismsgitemtypenum);
                }
                // The target message item type reference is resolved the same way as the source
                // one, against the EISMessageItemType id space.
                if (msgTypeTransformation.targeteismsgitemtypenum < 0)
                {
                    msgTypeTransformation.targeteismsgitemtypenum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemType, 0, msgTypeTransformation.targeteismsgitemtypenum);
                }                
            }

            switch (command)
            {
                // xsltblobnum is always overwritten here: it becomes the new blob number, or 0
                // when no add stream was sent.
                case RepositoryCommandType.EISMessageItemTypeTransformationSave:
                {
                    //insert blob from the property bag containing xslt to the DB if any present.
                    msgTypeTransformation.xsltblobnum = insertBlobFromProperty(AddBlobBufferPropName, commandData, context);

                    // The blob is inserted before the row so the row is created with its final
                    // xsltblobnum; the parent type's timestamp is touched last.
                    dataAccess.CreateGISGWDatabaseObject(msgTypeTransformation);
                    LogRepositoryItemChange(context, msgTypeTransformation.eismsgitemtrfmnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    dataAccess.UpdateDateTimeMsgType(msgTypeTransformation.eismsgitemtypenum, typeof(FenteLor.eismsgitemtype));

                    break;
                }

                case RepositoryCommandType.EISMessageItemTypeTransformationSaveChanges:
                {
                    // The stored record supplies the blob number to delete, because the client's
                    // copy of xsltblobnum may not match what is in the database.
                    FenteLor.eismsgitemtrnsfrm currentMsgTypeTransformation = null;
                    long blobnum = 0;

                    //read the current active transformation from the database.
                    currentMsgTypeTransformation = dataAccess.GetGISGWDatabaseObjectByID<FenteLor.eismsgitemtrnsfrm>(FenteLor.eismsgitemtrnsfrm.Columns.EISMSGITEMTRFMNUM, msgTypeTransformation.eismsgitemtrfmnum);

                    //blob in edit mode indicates if the transormation xslt blob is modified or not.
                    if (commandData.HasBlobStream(EditBlobBufferPropName))
                    {
                        //This will remove any existing blob if present, will return true  if it finds and delete the xslt blob successfully.
                        //the blobnumber  used which is from the blob that has been read from the database.
                        deleteBlobIfProperty(EditBlobBufferPropName, commandData, context, currentMsgTypeTransformation?.xsltblobnum ?? 0);

                        //inserts a new blob for the modified xslt blob and returns the blobnum.
                        blobnum = insertBlobFromProperty(EditBlobBufferPropName, commandData, context);

                        // When nothing was inserted, the client's xsltblobnum is left as sent.
                        if (blobnum != 0)
                        {
                            //update the transformation object with the new blobnum.
                            msgTypeTransformation.xsltblobnum = blobnum;
                        }
                    }
                    // Runs whether or not the XSLT changed, so edits to other fields are saved
                    // even without an edit stream.
                    dataAccess.Update(msgTypeTransformation);
                    LogRepositoryItemChange(context, msgTypeTransformation.eismsgitemtrfmnum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    dataAccess.UpdateDateTimeMsgType(msgTypeTransformation.eismsgitemtypenum, typeof(FenteLor.eismsgitemtype));
                    break;
                }

                // The blob number comes from the client's object here, not from a fresh database
                // read as in SaveChanges.
                case RepositoryCommandType.EISMessageItemTypeTransformationDelete:
                {
                    //Remove the xslt blob from DB if any presenet in directory structure.
                    deleteBlobIfProperty(DeleteBlobBufferPropName, commandData, context, msgTypeTransformation.xsltblobnum);
                    // The repository timestamp entry is removed before the row itself is deleted.
                    dataAccess.DeleteRepositoryItemTimestamp(RepositoryItemType.EISMessageItemTypeTransformation, msgTypeTransformation.eismsgitemtrfmnum);
                    dataAccess.DeleteGISGWDatabaseObject(msgTypeTransformation);
                    dataAccess.UpdateDateTimeMsgType(msgTypeTransformation.eismsgitemtypenum, typeof(FenteLor.eismsgitemtype));
                    break;
                }
            }
            // Runs for all three commands, including Delete, so the client refreshes even an item
            // that was just removed.
            executeResults.RefreshClientItem(RepositoryItemType.EISMessageItemTypeTransformation, msgTypeTransformation.eismsgitemtrfmnum);
            executeResults.RefreshClientItem(RepositoryItemType.EISMessageItemType, msgTypeTransformation.eismsgitemtypenum);
            return executeResults;
        }

        /// <summary>
        /// Returns 0 when propName has no blob stream; otherwise it returns the new blob's number.
        /// The stream is disposed once the insert returns.
        /// </summary>
        private long insertBlobFromProperty(string propName, ServerRepositoryCommandData commandData, SaveContext context)
        {
            long blobnum = 0;

            //nothing to do if the property does not exist in the commandData
            if (commandData.HasBlobStream(propName))
            {
                using (var blobStream = commandData.GetBlobStream(propName))
                {
                    blobnum = BlobAccess<eismsgitemcfgblob>.InsertBlob(context.TransactionScope, blobStream);
                }
            }
            return blobnum;
        }

        /// <summary>
        /// Deletes previous_blobnum only when it is non-zero and the client sent propName, either
        /// as a blob stream or as a non-whitespace string. It returns true only in that case. For
        /// example, with previous_blobnum 0 it returns false without looking at the command data.
        /// </summary>
        private bool deleteBlobIfProperty(string propName, ServerRepositoryCommandData commandData, SaveContext context, long previous_blobnum)
        {            
            //nothing to do if there is not an existing blob to remove
            var bSuccess = false;

            if (previous_blobnum != 0)
            {
                bool isRemovedFromClient = commandData.HasBlobStream(propName) || !string.IsNullOrWhiteSpace(commandData.GetProperty(propName, ""));
                if (isRemovedFromClient)
                {
                    BlobAccess<eismsgitemcfgblob>.DeleteBlob(context.TransactionScope, previous_blobnum);
                    bSuccess = true;
                }
            }

            return bSuccess;
        }

        #endregion
    }
}
