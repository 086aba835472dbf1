/*
 * Stores XPath expressions for message item types, with the expression text held in a separate
 * blob. Serialize loads every matching record; when a record has a positive blob number, it reads
 * the blob as text into an "Expression" property. ExecuteCommand resolves negative ids through the
 * save context, then creates, updates or deletes the row. The blob is inserted, updated in place
 * or deleted depending on the command and on two property-bag entries. Blob calls get the save
 * context's TransactionScope. Every command updates the owning message item type's timestamp and
 * queues it for client refresh.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Meldanix.Configuration.Repository;
using System;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Logging;
using Meldanix.Workflow.Core;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// Registers this handler for XPath items and their save, save-changes and delete commands,
    /// naming the record type and two of its columns.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.EISMessageItemTypeXPath, typeof(eismsgitemxpath), "eismsgitemxpthnum", "xpathname")]
    [RepositoryCommand(RepositoryCommandType.EISMessageItemTypeXPathSave)]
    [RepositoryCommand(RepositoryCommandType.EISMessageItemTypeXPathSaveChanges)]
    [RepositoryCommand(RepositoryCommandType.EISMessageItemTypeXPathDelete)]
    internal class EISMessageItemTypeXPathHandler : EISGWRepositoryItemBase
    {
        /// <summary>
        /// Property-bag key under which the client sends the expression text as a blob stream.
        /// </summary>
        private const string ExpressionBufferPropName = "_newExpressionData";
        /// <summary>
        /// Boolean property-bag flag; when true, SaveChanges drops the expression blob whatever
        /// else was sent.
        /// </summary>
        private const string IsExpressionRemovedPropName = "_isExpressionRemoved";

        public EISMessageItemTypeXPathHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        #region Serialization

        /// <summary>
        /// The expression travels as a string property, so clients get the text itself rather than
        /// a blob number to resolve.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var itemDataList = new RepositoryItemDataList(this.ItemType);

            var whereClause = BuildInitialSerializeWhereClause(context);
            foreach (eismsgitemxpath msg in dataAccess.LoadAll2<eismsgitemxpath>(whereClause))
            {
                try
                {
                     var ritd = new ServerRepositoryItemData(msg.eismsgitemxpthnum);
                     ritd.AddDataObject(msg);

                    //add blob expression xpath if present
                    if (msg.expressionblobnum > 0)
                    {
                        // The blob is read through the session's data source, not a save
                        // transaction, and the stream and reader are disposed after the full text
                        // is read.
                        using (var blobStream = BlobAccess<eismsgitemcfgblob>.ReadBlob(session.DataSourceName, msg.expressionblobnum))
                        using (var streamReader = new StreamReader(blobStream))
                        {
                            var xpathExpressionData = streamReader.ReadToEnd();
                            ritd.SetProperty("Expression", xpathExpressionData);
                        }
                    }

                    itemDataList.AddItem(ritd);
                }
                catch (Exception e)
                {
                    // The failing record's id is logged and the exception rethrown, so
                    // serialization stops at the first bad record.
                    ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + msg.eismsgitemxpthnum);
                    ConfigurationLog.Write(e);
                    throw;
                }
            }
            return itemDataList;
        }
        #endregion

        #region Validation

        /// <summary>
        /// serverPriviledged is fixed at true, so only the messaging license decides the result.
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
        /// Unlike the transformation handler, the XPath item is refreshed only by Save and
        /// SaveChanges; Delete refreshes just the parent message item type.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var executeResults = new ExecuteCommandResults();
            EISGWRepositoryDataAccess dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();

            FenteLor.eismsgitemxpath msgTypeXPath = commandData.GetDataObject<FenteLor.eismsgitemxpath>();

            if (msgTypeXPath != null)
            {
                // Only negative ids are replaced; non-negative values pass through unchanged.
                if (msgTypeXPath.eismsgitemxpthnum < 0)
                {
                    msgTypeXPath.eismsgitemxpthnum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemTypeXPath, 0, msgTypeXPath.eismsgitemxpthnum);
                }
                if (msgTypeXPath.eismsgitemtypenum < 0)
                {
                    msgTypeXPath.eismsgitemtypenum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemType, 0, msgTypeXPath.eismsgitemtypenum);
                }
            }

            switch (command)
            {
                // With no expression stream, expressionblobnum is set to 0 before the row is
                // created.
                case RepositoryCommandType.EISMessageItemTypeXPathSave:
                {
                    //insert blob from the property bag containing xpath expression to the DB if any present from client.
                    msgTypeXPath.expressionblobnum = insertBlobFromProperty(ExpressionBufferPropName, commandData, context);
                    dataAccess.CreateGISGWDatabaseObject(msgTypeXPath);
                    LogRepositoryItemChange(context, msgTypeXPath.eismsgitemxpthnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    dataAccess.UpdateDateTimeMsgType(msgTypeXPath.eismsgitemtypenum, typeof(FenteLor.eismsgitemtype));
                    executeResults.RefreshClientItem(RepositoryItemType.EISMessageItemTypeXPath, msgTypeXPath.eismsgitemxpthnum);
                    break;
                }

                case RepositoryCommandType.EISMessageItemTypeXPathSaveChanges:
                {
                    FenteLor.eismsgitemxpath currentMsgTypeXpath = null;
                    // The stored record is read first so that a missing blob number on the
                    // client's copy can be filled in from the database.
                    currentMsgTypeXpath = dataAccess.GetGISGWDatabaseObjectByID<FenteLor.eismsgitemxpath>(FenteLor.eismsgitemxpath.Columns.EISMSGITEMXPTHNUM, msgTypeXPath.eismsgitemxpthnum);

                    //if we are passing no new blob through bag, we will reuse the existing blob
                    if (msgTypeXPath.expressionblobnum <= 0)
                    {
                        // A value of 0 or less from the client means "keep the stored blob", so
                        // the existing number is carried over before the branches below decide
                        // what to do with it.
                        msgTypeXPath.expressionblobnum = currentMsgTypeXpath.expressionblobnum;
                    }

                    //If expression is removed from client, remove blob if present from file system and reset on the database object.
                    if (commandData.GetProperty(IsExpressionRemovedPropName, false))
                    {
                        // The removal flag wins over any expression stream that was also sent; the
                        // blob number is cleared so the updated row no longer points at the
                        // deleted blob.
                        BlobAccess<eismsgitemcfgblob>.DeleteBlob(context.TransactionScope, msgTypeXPath.expressionblobnum);
                        msgTypeXPath.expressionblobnum = 0;
                    }
                    else if (commandData.HasBlobStream(ExpressionBufferPropName))
                    {
                        //insert blob from the property bag containing modified expression xpath to the DB if any present.
                        if (msgTypeXPath.expressionblobnum > 0)
                        {
                            // Overwrites the existing blob in place, so the row keeps its blob
                            // number. For example, client 0 and stored 42 give 42, and blob 42
                            // receives the new text.
                            updateBlobFromProperty(ExpressionBufferPropName, commandData, context, currentMsgTypeXpath?.expressionblobnum ?? 0);
                        }
                        else
                        {
                            // Reached only when neither the client nor the database had a blob
                            // number, so a fresh blob is created and its number stored.
                            msgTypeXPath.expressionblobnum = insertBlobFromProperty(ExpressionBufferPropName, commandData, context);
                        }
                    }

                    // The row update always runs, carrying the blob number chosen above along with
                    // any other edited fields.
                    dataAccess.Update(msgTypeXPath);
                    LogRepositoryItemChange(context, msgTypeXPath.eismsgitemxpthnum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    dataAccess.UpdateDateTimeMsgType(msgTypeXPath.eismsgitemtypenum, typeof(FenteLor.eismsgitemtype));
                    executeResults.RefreshClientItem(RepositoryItemType.EISMessageItemTypeXPath, msgTypeXPath.eismsgitemxpthnum);
                    break;
                }
                case RepositoryCommandType.EISMessageItemTypeXPathDelete:
                {
                    //Remove the xpath expression blob from DB if any presenet in directory structure.
                    BlobAccess<eismsgitemcfgblob>.DeleteBlob(context.TransactionScope, msgTypeXPath.expressionblobnum);

                    // The timestamp entry is removed before the row, and the parent type's
                    // timestamp is touched afterwards.
                    dataAccess.DeleteRepositoryItemTimestamp(RepositoryItemType.EISMessageItemTypeXPath, msgTypeXPath.eismsgitemxpthnum);
                    dataAccess.DeleteGISGWDatabaseObject(msgTypeXPath);
                    dataAccess.UpdateDateTimeMsgType(msgTypeXPath.eismsgitemtypenum, typeof(FenteLor.eismsgitemtype));
                    break;
                }
            }

            // Runs after every command, so the parent message item type is refreshed even on
            // Delete.
            executeResults.RefreshClientItem(RepositoryItemType.EISMessageItemType, msgTypeXPath.eismsgitemtypenum);

            return executeResults;
        }

        /// <summary>
        /// Replaces the content of blob number blobnum with the property's stream. Callers must
        /// check HasBlobStream first, because this method does not.
        /// </summary>
        private void updateBlobFromProperty(string propName, ServerRepositoryCommandData commandData, SaveContext context, long blobnum)
        {
            using (var blobStream = commandData.GetBlobStream(propName))
            {
                BlobAccess<eismsgitemcfgblob>.UpdateBlob(context.TransactionScope, blobStream, blobnum);
            }
        }

        /// <summary>
        /// Returns 0 when propName carries no blob stream; otherwise it inserts the stream and
        /// returns the new blob number.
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

        #endregion
    }
}
