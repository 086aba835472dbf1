/*
 * Reads approval process configuration from the repository tables into item data for
 * serialization, and applies add, update, delete and membership commands back to those tables.
 * Serialize loads the filtered approval processes and attaches each one's business field rows.
 * SerializeRelationships builds per-process lists for document types, user groups, approval users
 * and notifications. Before anything is written, Validate and ValidateLicensesAndPrivileges check
 * name uniqueness, the workflow configuration permission and the approval management license.
 * ExecuteCommand saves the process row itself or hands the command to a private helper, and each
 * helper resolves IDs through AllocateIDIfRequired, calls WFRepositoryDataAccess and records the
 * process as changed.
 */
#nullable enable
using Meldanix.Common.Core.ChangeControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    /// Registers the handler for the ApprovalProcess item type backed by the approvalprocess table,
    /// with approvalprocnum used as the item ID in Serialize; each RepositoryCommand attribute
    /// names a command that ExecuteCommand dispatches in its switch.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.ApprovalProcess, typeof(approvalprocess), "approvalprocnum", "approvalprocname")]
    [RepositoryCommand(RepositoryCommandType.AddApprovalProcess)]
    [RepositoryCommand(RepositoryCommandType.UpdateApprovalProcess)]
    [RepositoryCommand(RepositoryCommandType.DeleteApprovalProcess)]
    [RepositoryCommand(RepositoryCommandType.AddApprovalUser)]
    [RepositoryCommand(RepositoryCommandType.AddBusinessField)]
    [RepositoryCommand(RepositoryCommandType.AddDocType)]
    [RepositoryCommand(RepositoryCommandType.AddUserGroup)]
    [RepositoryCommand(RepositoryCommandType.RemoveApprovalUser)]
    [RepositoryCommand(RepositoryCommandType.RemoveBusinessField)]
    [RepositoryCommand(RepositoryCommandType.RemoveDocType)]
    [RepositoryCommand(RepositoryCommandType.RemoveUserGroup)]
    [RepositoryCommand(RepositoryCommandType.SetApprovalProcessNotifications)]
    [RepositoryCommand(RepositoryCommandType.AddUnityFormField)]
    [RepositoryCommand(RepositoryCommandType.RemoveUnityFormField)]
    internal class WFApprovalProcessHandler : WFRepositoryItemBase
    {
        #region Constructor

        /// <summary>
        /// All state comes from the repository attribute passed to the base class; the handler
        /// itself keeps no fields.
        /// </summary>
        public WFApprovalProcessHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Produces one ServerRepositoryItemData per approval process, holding the process row
        /// followed by that process's business field rows.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess,
            SerializationContext context)
        {
            var items = new RepositoryItemDataList(ItemType);

            // Preload identifier dictionaries once.
            var busFields = dataAccess.LoadRelatedDataObjects<approvprocxbusfield>(approvprocxbusfield.Columns.APPROVALPROCNUM);

            // The where clause comes from the serialization context, so only the processes it
            // selects are emitted, while business fields were loaded for every process.
            var whereClause = BuildInitialSerializeWhereClause(context);
            // The business field lookup is filled before this loop, so each process costs a
            // dictionary lookup here rather than its own query.
            foreach (var approvprocess in dataAccess.LoadAll2<approvalprocess>(whereClause))
            {
                try
                {
                    var newData = new ServerRepositoryItemData(approvprocess.approvalprocnum);
                    newData.AddDataObject(approvprocess); 
                    // A process with no business fields still gets an item, carrying an empty list
                    // so the item holds only the process row.
                    if (!busFields.TryGetValue(approvprocess.approvalprocnum, out var busFieldsSet))
                    {
                        busFieldsSet = new List<approvprocxbusfield>();
                    }
                    newData.AddDataObjects(busFieldsSet); 
                    items.AddItem(newData);
                }
                catch (Exception ex)
                {
                    // The failing process ID is logged before the rethrow, because the exception
                    // alone does not say which row broke; the rethrow aborts the whole
                    // serialization.
                    ConfigurationLog.Write(
                        $"An error occured while serializing {ItemType} with ID: {approvprocess.approvalprocnum}");
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return items;
        }

        /// <summary>
        /// Each relationship key is matched in turn and returns its own list; keys not handled here
        /// fall through to the base class.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session,
            RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey == RelationshipKeys.WAM.ApprovalProcess.DocumentType)
            {
                // Document types come straight from the link table, keyed by process number with
                // the item type number as the related ID.
                return CreateRelationshipList<approvprocxitemtype>(relationshipKey, dataAccess,
                    approvprocxitemtype.Columns.APPROVALPROCNUM, approvprocxitemtype.Columns.ITEMTYPENUM);
            }

            if (relationshipKey == RelationshipKeys.WAM.ApprovalProcess.UserGroup_ConfigClientRights)
            {
                // User groups are read the same way from their link table, keyed by process number
                // with the user group number as the related ID.
                return CreateRelationshipList<approvprocxusergroup>(relationshipKey, dataAccess,
                    approvprocxusergroup.Columns.APPROVALPROCNUM, approvprocxusergroup.Columns.USERGROUPNUM);
            }

            if (relationshipKey == RelationshipKeys.WAM.ApprovalProcess.ApprovalUsers)
            {
                // Approval users need a per-row type as well as an ID, so this key builds its list
                // by hand instead of using CreateRelationshipList.
                var relItems = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                var apusers = dataAccess.LoadRelatedDataObjects<approvprocxapprovuser>(approvprocxapprovuser.Columns.APPROVALPROCNUM);
                foreach (var kvp in apusers)
                {
                    // One relationship item is created per process number found among the approval
                    // user rows.
                    var newData = new RepositoryRelationshipItemData(kvp.Key);
                    newData.AddRelationships(apusers, (ele, dObj) =>
                    {
                        // The stored approval user type is mapped back to a repository item type;
                        // an unmatched value is sent as Undefined.
                        var type = RepositoryItemType.Undefined;
                        switch (dObj.approvalusertype)
                        {
                            case (int)ApprovalUserType.User:
                                type = RepositoryItemType.User;
                                break;
                            case (int)ApprovalUserType.UserGroup:
                                type = RepositoryItemType.UserGroup;
                                break;
                            case (int)ApprovalUserType.UserGroupMember:
                                // UserGroupMember is the reverse of the VirtualGroup case in
                                // AddApprovalUserToApprovalProcess, so a round trip keeps the
                                // type.
                                type = RepositoryItemType.VirtualGroup;
                                break;
                        }

                        ele[RelationshipProperties.ID] = dObj.approvalusernum;
                        // ApprType is written as the integer of RepositoryItemType, the same form
                        // the add and remove commands read back from their ApprType property.
                        ele[RelationshipProperties.ApprType] = (int)type;
                    });
                    relItems.AddItem(newData);
                }

                return relItems;
            }

            // Both notification keys read the same table; rows flagged IsInitialNotification feed
            // one key and all other rows feed the other.
            if (relationshipKey == RelationshipKeys.WAM.ApprovalProcess.InitialNotification ||
                relationshipKey == RelationshipKeys.WAM.ApprovalProcess.Notifications)
            {
                var relItems = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                // Ordering by SEQNUM makes each process's rows, and therefore the Data lists built
                // below, follow sequence order.
                var orderClause = new OrderClause();
                orderClause.Add(approvalnotification1.Columns.SEQNUM);
                var approvalProcessId2Notifs = dataAccess.LoadRelatedDataObjects<approvalnotification1>(
                    approvalnotification1.Columns.APPROVALPROCNUM,
                    order: orderClause);
                foreach (var relatedFieldToDataObj in approvalProcessId2Notifs)
                {
                    var dObjs = relatedFieldToDataObj.Value;
                    var newData = new RepositoryRelationshipItemData(relatedFieldToDataObj.Key);
                    if (relationshipKey == RelationshipKeys.WAM.ApprovalProcess.InitialNotification)
                    {
                        // Only the first flagged row in sequence order is taken, so at most one
                        // initial notification is emitted per process.
                        var initialNotification = dObjs.FirstOrDefault(o =>
                            FlagUtility.IsFlagSet(o.flags, ApprovalNotificationFlags.IsInitialNotification));
                        // A process without a flagged row still gets an item, with no relationship
                        // in it.
                        if (initialNotification != null)
                        {
                            dObjs.Remove(initialNotification);
                            newData.AddRelationship(initialNotification.notificationid);
                        }
                    }
                    else if (relationshipKey == RelationshipKeys.WAM.ApprovalProcess.Notifications)
                    {
                        // The Data property name is shared by the element list builder and the
                        // relationship element, so the two must stay the same.
                        const string DataPropertyName = "Data";
                        var notifs = dObjs.Where(o =>
                            !FlagUtility.IsFlagSet(o.flags, ApprovalNotificationFlags.IsInitialNotification));

                        // Rows sharing a notification ID are merged: the first row per ID becomes
                        // the relationship, and every row adds its interval and sequence number to
                        // that ID's Data list. For example, rows (ID 5, interval 24, seq 1), (ID
                        // 5, interval 48, seq 2) and (ID 7, interval 12, seq 3) give two
                        // relationships, 5 with two Data entries and 7 with one.
                        var distinctNotifs = new List<approvalnotification1>();
                        var notificationId2ElementList = new Dictionary<long, ElementList>();
                        foreach (var notif in notifs)
                        {
                            if (!notificationId2ElementList.TryGetValue(notif.notificationid,
                                    out var dataAssociatedWithId))
                            {
                                dataAssociatedWithId = new ElementList(DataPropertyName);
                                notificationId2ElementList.Add(notif.notificationid, dataAssociatedWithId);
                                // Adding to distinctNotifs only when the ID is new keeps one
                                // relationship per notification ID, in order of first appearance.
                                distinctNotifs.Add(notif);
                            }

                            var ele = new Element();
                            ele["Interval"] = notif.interval;
                            ele["SeqNum"] = notif.seqnum;
                            dataAssociatedWithId.Add(ele);
                        }

                        // Each distinct notification becomes one element carrying its ID and the
                        // Data list collected for it.
                        newData.AddRelationships(distinctNotifs, (ele, dObj) =>
                        {
                            ele["ID"] = dObj.notificationid;

                            if (notificationId2ElementList.TryGetValue(dObj.notificationid,
                                    out var elementList))
                            {
                                ele[DataPropertyName] = elementList;
                            }
                            else
                            {
                                ele[DataPropertyName] = new ElementList(DataPropertyName);
                            }
                        });
                    }

                    // The item is added even when the process has no rows for this key.
                    relItems.AddItem(newData);
                }

                return relItems;
            }

            // Keys not handled above go to the base class.
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        #endregion

        #region Validation

        /// <summary>
        /// Only AddApprovalProcess and UpdateApprovalProcess are checked, for a clash on the
        /// approval process name; every other command returns null, which means no error.
        /// </summary>
        public override CommandValidationError? Validate(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            switch (command)
            {
                case RepositoryCommandType.AddApprovalProcess:
                case RepositoryCommandType.UpdateApprovalProcess:
                    if (IsUniqueNameViolation<approvalprocess>(context, commandData, out var error))
                    {
                        return error;
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Both checks run and the result is true only when both pass. With throwException set, a
        /// missing permission throws before the license is checked; without it, false is returned
        /// without throwing.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType,
            RepositoryCommandData commandData, bool throwException)
        {
            var hasPriv = ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow(session);
            if (!hasPriv && throwException)
            {
                throw new NotEnoughPermissionException();
            }

            var hasLicense = WorkflowServerUtils.IsApprovalManagementLicensed(session.DataSourceName);
            if (!hasLicense && throwException)
            {
                // A missing license raises the same exception type as a missing permission, so
                // callers cannot tell the two apart.
                throw new NotEnoughPermissionException();
            }

            return hasPriv && hasLicense;
        }

        #endregion

        #region Execution

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation,
            IProgress<RepositoryProgressInfo>? progress)
        {
            // The same workflow data access is fetched again inside each helper, so it is used
            // here only for the insert or update of the process row.
            var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
            
            // Variable will be null for all commands except AddApprovalProcess and UpdateApprovalProcess,
            // as all other commands don't use or specify an approval process object.
            var dataObj = commandData.GetDataObject<approvalprocess>();

            // The process number in an add or update payload is replaced by the value returned
            // from AllocateIDIfRequired, so the insert, the update and the log lines all use that
            // returned ID.
            if (dataObj != null)
            {
                dataObj.approvalprocnum = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                    dataObj.approvalprocnum);
            }

            switch (command)
            {
                case RepositoryCommandType.AddApprovalProcess:
                case RepositoryCommandType.UpdateApprovalProcess:
                    if (dataObj == null)
                    {
                        throw new Exception(
                            "dbObject cannot be null when executing AddApprovalProcess or UpdateApprovalProcess");
                    }

                    // Each saved process is stamped with the studio version from the save context.
                    dataObj.configversion = context.StudioVersionAsInt32;

                    if (command == RepositoryCommandType.AddApprovalProcess)
                    {
                        Log(context.Session, $"Adding approval process [{dataObj.approvalprocnum}] {dataObj.approvalprocname}...");
                    }
                    else
                    {
                        Log(context.Session, $"Updating approval process [{dataObj.approvalprocnum}] {dataObj.approvalprocname}...");
                    }

                    // The content type is set to 1 on every add and update, whatever value the
                    // payload carried.
                    dataObj.wfcontenttype = 1;
                    // The timestamp comes from the data source's clock rather than the local
                    // machine, and the saving session's user is recorded as the editor.
                    dataObj.lastupdated = DataSource.GetDataSourceTime(context.Session.DataSourceName);
                    dataObj.lastupdatedby = context.Session.User.ID;

                    // The same prepared row is inserted for Add and updated for Update; nothing
                    // else separates the two paths after logging.
                    if (command == RepositoryCommandType.AddApprovalProcess)
                    {
                        dataAccess.Insert(dataObj);
                    }
                    else
                    {
                        dataAccess.Update(dataObj);
                    }

                    break;
                case RepositoryCommandType.AddApprovalUser:
                    AddApprovalUserToApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.AddBusinessField:
                    AddBusinessFieldToApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.AddUnityFormField:
                    AddUnityFormFieldToApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.AddDocType:
                    AddDocTypeToApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.AddUserGroup:
                    AddUserGroupToApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.DeleteApprovalProcess:
                    DeleteApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.RemoveApprovalUser:
                    RemoveApprovalUserFromApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.RemoveBusinessField:
                    RemoveBusinessFieldFromApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.RemoveUnityFormField:
                    RemoveUnityFormFieldFromApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.RemoveDocType:
                    RemoveDocTypeFromApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.RemoveUserGroup:
                    RemoveUserGroupFromApprovalProcess(context, commandData);
                    break;
                case RepositoryCommandType.SetApprovalProcessNotifications:
                    SetApprovalProcessNotifications(context, commandData);
                    break;
            }

            // No command here reports extra results, so the return value is always None.
            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Reads the process ID, the approval user's repository type and its ID from the command
        /// properties. The user ID is resolved under whatever type ApprType names.
        /// </summary>
        private void AddApprovalUserToApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));

            var type =
                (RepositoryItemType)commandData.GetProperty("ApprType", 0L);

            var userId = context.AllocateIDIfRequired(type, 0,
                commandData.GetProperty("ApprUserID", 0L));

            // For example, ApprType equal to the integer of VirtualGroup is stored as
            // ApprovalUserType.UserGroupMember. Any type not listed inserts nothing, yet the
            // change below is still recorded.
            switch (type)
            {
                case RepositoryItemType.User:
                    accessLayer.AddApprovalUserToApprovalProcess(processId, ApprovalUserType.User, userId, false);
                    break;
                case RepositoryItemType.UserGroup:
                    accessLayer.AddApprovalUserToApprovalProcess(processId, ApprovalUserType.UserGroup, userId, true);
                    break;
                case RepositoryItemType.VirtualGroup:
                    accessLayer.AddApprovalUserToApprovalProcess(processId, ApprovalUserType.UserGroupMember, userId, false);
                    break;
            }
            // The change is recorded as a modification of the approval process, not of the user
            // that was added.
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));
        }

        /// <summary>
        /// Links a keyword type to the process as a Keyword business field. Both IDs go through
        /// AllocateIDIfRequired for their own item types.
        /// </summary>
        private void AddBusinessFieldToApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));
            var keywordTypeId = context.AllocateIDIfRequired(RepositoryItemType.KeywordType, 0,
                commandData.GetProperty("KeywordTypeID", 0L));

            accessLayer.AddBusinessFieldToApprovalProcess(processId, BusinessFieldType.Keyword, keywordTypeId);          
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));

        }

        /// <summary>
        /// Links a form field to the process as a UnityForm business field. The form type ID and
        /// field key are passed on as given, without AllocateIDIfRequired, and a missing key
        /// becomes an empty string.
        /// </summary>
        private void AddUnityFormFieldToApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));
            var formTypeID = commandData.GetProperty("FormTypeID", 0L);
            var formFieldKey = commandData.GetProperty("FormFieldKey", string.Empty);

            accessLayer.AddBusinessFieldToApprovalProcess(processId, BusinessFieldType.UnityForm, formTypeID,formFieldKey);
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));

        }

        /// <summary>
        /// Links a document type to the process, resolving both IDs under their item types before
        /// the insert.
        /// </summary>
        private void AddDocTypeToApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processID = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));
            var documentTypeID = context.AllocateIDIfRequired(RepositoryItemType.DocumentType, 0,
                commandData.GetProperty("DocumentTypeID", 0L));

            accessLayer.AddDocumentTypeToApprovalProcess(processID, documentTypeID);
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processID, context));
        }

        /// <summary>
        /// Links a user group to the process, resolving both IDs under their item types before the
        /// insert.
        /// </summary>
        private void AddUserGroupToApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));
            var userGroupId = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0,
                commandData.GetProperty("UserGroupID", 0L));

            accessLayer.AddUserGroupToApprovalProcess(processId, userGroupId);
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));
        }

        /// <summary>
        /// Records the Deleted change for the process ID before the data access deletes its rows,
        /// so the change is recorded before the deletion runs.
        /// </summary>
        private void DeleteApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Deleted,
                processId, context));
            accessLayer.DeleteApprovalProcess(processId);
        }
        
        

        /// <summary>
        /// Mirrors AddApprovalUserToApprovalProcess with the same type mapping, but the remove call
        /// takes no extra flag. An unlisted ApprType removes nothing and still records a
        /// modification.
        /// </summary>
        private void RemoveApprovalUserFromApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));

            var type =
                (RepositoryItemType)commandData.GetProperty("ApprType", 0L);

            var userId = context.AllocateIDIfRequired(type, 0,
                commandData.GetProperty("ApprUserID", 0L));
            
            switch (type)
            {
                case RepositoryItemType.User:
                    accessLayer.RemoveApprovalUserFromApprovalProcess(processId, ApprovalUserType.User, userId);
                    break;
                case RepositoryItemType.UserGroup:
                    accessLayer.RemoveApprovalUserFromApprovalProcess(processId, ApprovalUserType.UserGroup, userId);
                    break;
                case RepositoryItemType.VirtualGroup:
                    accessLayer.RemoveApprovalUserFromApprovalProcess(processId, ApprovalUserType.UserGroupMember, userId);
                    break;
            }
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));

        }

        /// <summary>
        /// Removes the Keyword business field for the resolved keyword type ID from the process.
        /// </summary>
        private void RemoveBusinessFieldFromApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));
            var keywordTypeId = context.AllocateIDIfRequired(RepositoryItemType.KeywordType, 0,
                commandData.GetProperty("KeywordTypeID", 0L));

            accessLayer.RemoveBusinessfieldFromApprovalProcess(processId, BusinessFieldType.Keyword,
                keywordTypeId);
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));

        }

        /// <summary>
        /// Removes a UnityForm business field matched by form type ID and field key, both taken as
        /// given like in AddUnityFormFieldToApprovalProcess.
        /// </summary>
        private void RemoveUnityFormFieldFromApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));
            var formTypeID = commandData.GetProperty("FormTypeID", 0L);
            var formFieldKey = commandData.GetProperty("FormFieldKey", string.Empty);

            accessLayer.RemoveBusinessfieldFromApprovalProcess(processId, BusinessFieldType.UnityForm, formTypeID,formFieldKey);
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));

        }

        /// <summary>
        /// Unlinks a document type from the process, resolving both IDs first.
        /// </summary>
        private void RemoveDocTypeFromApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));
            var documentTypeID = context.AllocateIDIfRequired(RepositoryItemType.DocumentType, 0,
                commandData.GetProperty("DocumentTypeID", 0L));

            accessLayer.RemoveDocumentTypeFromApprovalProcess(processId, documentTypeID);
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));
        }

        /// <summary>
        /// Unlinks a user group from the process, resolving both IDs first.
        /// </summary>
        private void RemoveUserGroupFromApprovalProcess(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));
            var userGroupId = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0,
                commandData.GetProperty("UserGroupID", 0L));

            accessLayer.RemoveUserGroupFromApprovalProcess(processId, userGroupId);
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));
        }

        /// <summary>
        /// Builds the full list of notification entries for a process and passes it to the data
        /// access in one call. For example, InitialNotificationID 3 with ReminderNotif_ID [5, 7]
        /// and ReminderNotif_Interval [24, 48] gives entries (3, 0, 1), (5, 24, 0) and (7, 48, 0).
        /// </summary>
        private void SetApprovalProcessNotifications(SaveContext context, RepositoryCommandData commandData)
        {
            var accessLayer = context.GetDataAccess<WFRepositoryDataAccess>();

            var processId = context.AllocateIDIfRequired(RepositoryItemType.ApprovalProcess, 0,
                commandData.GetProperty("ProcessID", 0L));

            var initialNotifId = context.AllocateIDIfRequired(RepositoryItemType.NotificationMethod, 0,
                commandData.GetProperty("InitialNotificationID", 0L));

            // The two arrays are paired by index, so the interval array must be at least as long
            // as the ID array or the loop below throws.
            var reminderNotifIds = commandData.GetInt64ArrayProperty("ReminderNotif_ID");
            var reminderNotifIntervals = commandData.GetInt64ArrayProperty("ReminderNotif_Interval");

            var entries =
                new List<Tuple<long, long, long>>(); // [0]notif ID, [1]reminder interval, [2]is initial notif
            // A missing InitialNotificationID defaults to 0, and any value not above 0 after
            // allocation adds no initial entry. An initial entry always carries an interval of 0
            // and the flag 1.
            if (initialNotifId > 0)
            {
                entries.Add(new Tuple<long, long, long>(initialNotifId, 0, 1));
            }

            for (var i = 0; i < reminderNotifIds.Length; i++)
            {
                // Each reminder notification ID is resolved on its own, while its interval is
                // copied from the matching index unchanged.
                var reminderNotifId = context.AllocateIDIfRequired(RepositoryItemType.NotificationMethod, 0,
                    reminderNotifIds[i]);
                var reminderNotifInterval = reminderNotifIntervals[i];

                entries.Add(new Tuple<long, long, long>(reminderNotifId, reminderNotifInterval, 0));
            }

            accessLayer.SetApprovalProcessNotifications(processId, entries);
            // Recorded as a modification of the process even when the entry list is empty.
            RecordChange(RepositoryItemChanged.FromCommand<approvalprocess>(RepositoryItemType.ApprovalProcess, ChangeType.Modified,
                processId, context));
        }

        #endregion
    }
}
