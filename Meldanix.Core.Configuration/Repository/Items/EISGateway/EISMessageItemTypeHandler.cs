/*
 * Exposes EIS message item types to the configuration repository and applies their commands: add,
 * update and delete of the type itself, and adding or removing a user group link. Serialize loads
 * the rows matching the context and wraps each one under eismsgitemtypenum. SerializeRelationships
 * returns one of four link tables, covering user groups, transformations, mappings and XPaths.
 * ExecuteCommand first resolves ids and stamps the row with the database time, then dispatches on
 * the command. Add and update store the XSD schema carried in the "_newXsdData" blob stream in the
 * eismsgitemcfgblob table, inside the save's transaction. After every command, the message item
 * type list is evicted from both the data-source-wide cache and the session cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;


namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// Notes:
    ///		1) The ID field is eismsgitemtypenum.
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemTypeGroup.EIS, RepositoryItemType.EISMessageItemType, typeof(eismsgitemtype), "eismsgitemtypenum", "eismsgitemtypename")]
    [RepositoryCommandAttribute(RepositoryCommandType.AddEISMessageItemType)]
    [RepositoryCommandAttribute(RepositoryCommandType.UpdateEISMessageItemType)]
    [RepositoryCommandAttribute(RepositoryCommandType.DeleteEISMessageItemType)]
    [RepositoryCommandAttribute(RepositoryCommandType.AddUserGroupToMessageItemType)]
    [RepositoryCommandAttribute(RepositoryCommandType.DeleteUserGroupFromMessageItemType)]
    internal class EISMessageItemTypeHandler : EISGWRepositoryItemBase
    {
        /// <summary>
        /// Name of the blob stream property in the command data that carries new XSD content; add
        /// inserts it as a new blob, and update overwrites the existing blob in place.
        /// </summary>
        private const string XsdBufferPropName = "_newXsdData";

        /// <summary>Initializes the Serialization Item Object</summary>
        public EISMessageItemTypeHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var resultList = new RepositoryItemDataList(ItemType);

            // The where clause comes from the serialization context; an empty result yields an
            // empty list.
            WhereClause where = BuildInitialSerializeWhereClause(context);

            var eiswsMsgItemTypeList = dataAccess.LoadAll2<eismsgitemtype>(where);
            foreach (eismsgitemtype item in eiswsMsgItemTypeList)
            {
                try
                {
                    var repItemData = new ServerRepositoryItemData(item.eismsgitemtypenum);
                    repItemData.AddDataObject(item);
                    resultList.AddItem(repItemData);
                }
                catch (Exception e)
                {
                    // The row is logged by its numeric id and the exception is rethrown, so one
                    // bad row aborts the whole list.
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + item.eismsgitemtypenum);
                    ConfigurationLog.Write(e);
                    throw;
                }
            }
            return resultList;
        }


        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess,
            SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            // Each branch returns the pairs of parent column and child column for one link table,
            // with eismsgitemtypenum always as the parent side; an unmatched key goes to the base
            // class.
            if (relationshipKey == RelationshipKeys.EIS.MessageItemType.UserGroup)
            {
                // The client only needs the top level model objects to rebuild the database objects.
                return CreateRelationshipList<eismsgitemtypexusergrp>(
                    relationshipKey,
                    dataAccess,
                    eismsgitemtypexusergrp.Columns.EISMSGITEMTYPENUM,
                    eismsgitemtypexusergrp.Columns.USERGROUPNUM);
            }

            if (relationshipKey == RelationshipKeys.EIS.MessageItemType.MsgItemTypeTransformation)
            {
                // The client only needs the top level model objects to rebuild the database objects.
                return CreateRelationshipList<eismsgitemtrnsfrm>(
                    relationshipKey,
                    dataAccess,
                    eismsgitemtrnsfrm.Columns.EISMSGITEMTYPENUM,
                    eismsgitemtrnsfrm.Columns.EISMSGITEMTRFMNUM);
            }

            if (relationshipKey == RelationshipKeys.EIS.MessageItemType.MsgItemTypeMapping)
            {
                // The client only needs the top level model objects to rebuild the database objects.
                return CreateRelationshipList<eismsgitemmapping>(
                    relationshipKey,
                    dataAccess,
                    eismsgitemmapping.Columns.EISMSGITEMTYPENUM,
                    eismsgitemmapping.Columns.EISMSGITEMMAPNUM);
            }
            
            if (relationshipKey == RelationshipKeys.EIS.MessageItemType.MsgItemTypeXPath)
            {
                // The client only needs the top level model objects to rebuild the database objects.
                return CreateRelationshipList<eismsgitemxpath>(
                    relationshipKey,
                    dataAccess,
                    eismsgitemxpath.Columns.EISMSGITEMTYPENUM,
                    eismsgitemxpath.Columns.EISMSGITEMXPTHNUM);
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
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
            // Only the workflow messaging license is checked here, unlike the web service handler,
            // which accepts either of two licenses.
            bool IsLicensed = WorkflowServerUtils.IsEISWorkflowMessagingLicensed(session.DataSourceName);
            if (!IsLicensed && throwException)
                throw new Exception("Serialization type is not licensed.");

            // Never set to false, so the return value is just IsLicensed; passing throwException
            // false turns the failure into a false result.
            bool fieldsAreValid = true;

            return IsLicensed && fieldsAreValid;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
            SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            // A fresh results object collects client refresh requests; add and update register the
            // changed item in it.
            var results = new ExecuteCommandResults();

            EISGWRepositoryDataAccess dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();

            eismsgitemtype eismsgitemtype_obj = commandData.GetDataObject<eismsgitemtype>();

            // The id fixes are applied only when a data object was sent; the user group commands
            // further down take their ids from named properties instead.
            if (eismsgitemtype_obj != null)
            {
                // The row is stamped with database time before the switch, so added and updated
                // rows both carry it.
                eismsgitemtype_obj.lastmodified = dataAccess.GetDatabaseDateTime(); ;
                // Only negative ids are passed to AllocateIDIfRequired; zero or positive ids are
                // kept as sent.
                if (eismsgitemtype_obj.eismsgitemtypenum < 0)
                {
                    eismsgitemtype_obj.eismsgitemtypenum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemType, 0,
                        eismsgitemtype_obj.eismsgitemtypenum);
                }
                // The serialization rule id follows the same pattern, allocated under the
                // EISMessageItemTypeRule item type.
                if (eismsgitemtype_obj.eisserliznrulenum < 0)
                {
                    eismsgitemtype_obj.eisserliznrulenum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemTypeRule, 0,
                        eismsgitemtype_obj.eisserliznrulenum);
                }
            }
            switch (command)
            {
                case RepositoryCommandType.AddEISMessageItemType:
                    // Only format type 1 gets an XSD blob; for other format types, xsdblobnum
                    // keeps whatever value the client sent.
                    if (eismsgitemtype_obj.formattype == 1)
                    {
                        // If no "_newXsdData" stream was sent, the helper returns 0, so xsdblobnum
                        // becomes 0.
                        eismsgitemtype_obj.xsdblobnum = insertBlobFromProperty(XsdBufferPropName, commandData, context);
                    }
                    dataAccess.CreateGISGWDatabaseObject<eismsgitemtype>(eismsgitemtype_obj);
                    LogRepositoryItemChange(context, eismsgitemtype_obj.eismsgitemtypenum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    results.RefreshClientItem(RepositoryItemType.EISMessageItemType, eismsgitemtype_obj.eismsgitemtypenum);
                    break;

                case RepositoryCommandType.UpdateEISMessageItemType:
                    eismsgitemtype previous_eismsgitemtype_obj = null;
                    // Loads the stored row so that its blob number can be carried over when the
                    // client does not send one.
                    previous_eismsgitemtype_obj = (eismsgitemtype)dataAccess.GetGISGWDatabaseObjectByID<eismsgitemtype>(
                        eismsgitemtype.Columns.EISMSGITEMTYPENUM, eismsgitemtype_obj.eismsgitemtypenum);
                    // A client value of 0 means "keep the stored blob": for example, incoming 0
                    // with a stored value of 57 saves the row with 57.
                    if (eismsgitemtype_obj.xsdblobnum == 0) { eismsgitemtype_obj.xsdblobnum = previous_eismsgitemtype_obj.xsdblobnum; }
                    // New XSD content overwrites the stored blob under its existing number rather
                    // than creating a new blob, so xsdblobnum does not change.
                    if (commandData.HasBlobStream(XsdBufferPropName))
                    {
                        updateBlobFromProperty(XsdBufferPropName, commandData, context,
                            previous_eismsgitemtype_obj != null ? previous_eismsgitemtype_obj.xsdblobnum : 0);
                    }
                    // The row is written after the blob work, so the blob write and the row update
                    // happen in the same save.
                    dataAccess.Update<eismsgitemtype>(eismsgitemtype_obj);
                    LogRepositoryItemChange(context, eismsgitemtype_obj.eismsgitemtypenum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    results.RefreshClientItem(RepositoryItemType.EISMessageItemType, eismsgitemtype_obj.eismsgitemtypenum);
                    break;

                case RepositoryCommandType.DeleteEISMessageItemType:
                    // Delete hands the whole object to DeleteMsgItemType and logs no repository
                    // change here.
                    dataAccess.DeleteMsgItemType(eismsgitemtype_obj);
                    break;

                case RepositoryCommandType.AddUserGroupToMessageItemType:
                    // The message item type id comes from the "MessageItemTypeNum" property
                    // (default 0) and goes through AllocateIDIfRequired before the link is made.
                    long messageItemTypeNum = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemType, 0,
                        commandData.GetProperty("MessageItemTypeNum", 0L));

                    // The userGroup id will already have been taken care of at this point
                    long UserGroupNum = context.AllocateIDIfRequired(RepositoryItemType.WFUserGroup, 0,
                        commandData.GetProperty("UserGroupID", 0L));
                    // Adding a user group counts as a modification of the message item type, so
                    // the change is logged against that id.
                    LogRepositoryItemChange(context, messageItemTypeNum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    // Inserts the link row between the message item type and the user group.
                    dataAccess.InsertUserGroupToEISMessageItemType(messageItemTypeNum, UserGroupNum);
                    break;

                case RepositoryCommandType.DeleteUserGroupFromMessageItemType:
                    // Removal resolves both ids the same way as the add case before deleting the
                    // link.
                    long msgItemType = context.AllocateIDIfRequired(RepositoryItemType.EISMessageItemType, 0,
                        commandData.GetProperty("MessageItemTypeNum", 0L));

                    // The userGroup id will already have been taken care of at this point
                    long usergroup = context.AllocateIDIfRequired(RepositoryItemType.WFUserGroup, 0,
                        commandData.GetProperty("UserGroupID", 0L));
                    // Logged as a modification of the message item type, before the link row is
                    // removed.
                    LogRepositoryItemChange(context, msgItemType, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    dataAccess.RemoveUserGroupFromEISMessageItemType(msgItemType, usergroup);
                    break;
            }

            //reset the cache for the Message Dictionary that are stored in session.Cache or session.Globals
            Meldanix.Core.Globals.GetCache(context.Session.DataSourceName).RemoveItem(CacheKeys.WFEISMessageItemTypeList, true);
            // The list is also dropped from this session's own cache, since clearing the global
            // cache for the data source alone would leave the session copy in place.
            context.Session.Cache.RemoveItem(CacheKeys.WFEISMessageItemTypeList, true);
            // Delete and the two user group commands return results with no refresh registered,
            // while add and update return one refresh for the item.
            return results;
        }

        /// <summary>
        /// Passes straight through to the base implementation with the same arguments.
        /// </summary>
        public override void ExecuteAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
            SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries)
        {
            base.ExecuteAlterCommand(commandItemType, command, context, commandData, successfulAlterQueries);
        }

        /// <summary>
        /// Rollback likewise passes straight through to the base implementation.
        /// </summary>
        public override void RollBackAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
            SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries)
        {
            base.RollBackAlterCommand(commandItemType, command, context, commandData, successfulAlterQueries);
        }

        /// <summary>
        /// Overwrites the content of an existing eismsgitemcfgblob row in place; the caller must
        /// make sure the stream exists and supply the blob number to overwrite.
        /// </summary>
        private void updateBlobFromProperty(string propName, ServerRepositoryCommandData commandData, SaveContext context, long blobnum)
        {
            using (Stream stream = commandData.GetBlobStream(propName))
            {
                // The write runs in the save's transaction scope, so it commits or rolls back
                // together with the row update.
                BlobAccess<eismsgitemcfgblob>.UpdateBlob(context.TransactionScope, stream, blobnum);
            }
        }

        /// <summary>
        /// Returns 0 when the property carries no blob stream, which callers use to mean that no
        /// blob was stored.
        /// </summary>
        private long insertBlobFromProperty(string propName, ServerRepositoryCommandData commandData, SaveContext context)
        {
            long blobnum = 0;
            if (commandData.HasBlobStream(propName))
            {
                using (Stream stream = commandData.GetBlobStream(propName))
                {
                    // The new blob number is produced inside the save's transaction scope, and the
                    // stream is disposed when the using block ends.
                    blobnum = BlobAccess<eismsgitemcfgblob>.InsertBlob(context.TransactionScope, stream);
                }
            }
            return blobnum;
        }
    }
}
