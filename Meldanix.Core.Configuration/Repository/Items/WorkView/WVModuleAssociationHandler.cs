/*
 * Handles module association repository items: it serializes every association row, serializes the
 * user-group relationship, and runs create, update, delete and child commands. The user-group
 * relationship is read from rmusergobject rows whose object type is 104, and the child commands
 * add or remove user groups under the same type. IDs in command data go through the save context
 * before any write, and deleting an association also removes its security entries.
 */
using System;
using System.Threading;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using FenteLor;
using Meldanix.WorkView;
using ServerRepositoryCommandData = Meldanix.Configuration.Repository.ServerRepositoryCommandData;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    [RepositoryItem(RepositoryItemTypeGroup.Core, RepositoryItemType.WVModuleAssociation, typeof(rmmoduleassociation), "moduleassocid", "rmname")]
    internal class WVModuleAssociationHandler : WVRepositoryItemBase
    {
        public WVModuleAssociationHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            return this.SerializeAllRows<rmmoduleassociation>( session, dataAccess, context );
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            // Only the user-group key is handled here; every other relationship key falls through
            // to the base class.
            if (relationshipKey == RelationshipKeys.WorkView.ModuleAssociation.UserGroup)
            {
                DynamicQuery objectTypeConditionQuery = new DynamicQuery();
                objectTypeConditionQuery.Add(Select.From<rmusergobject>().End);
                objectTypeConditionQuery.Add(
                    Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue(104L).End);

                // The relationship list is built from the filtered rmusergobject rows, with
                // RMOBJECTKEY and USERGROUPNUM as its two column arguments.
                return CreateRelationshipList<rmusergobject>(
                    relationshipKey,
                    dataAccess,
                    rmusergobject.Columns.RMOBJECTKEY,
                    rmusergobject.Columns.USERGROUPNUM,
                    objectTypeConditionQuery);
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmmoduleassociation dataObject = commandData.GetDataObject<rmmoduleassociation>();
            if( dataObject != null )
            {
                dataObject.moduleassocid = context.AllocateIDIfRequired(RepositoryItemType.WVModuleAssociation, 0, dataObject.moduleassocid);
                // The item type used for rmobjectkey comes from the row's rmobjecttype, so the key
                // is allocated under the type of object it refers to.
                dataObject.rmobjectkey = context.AllocateIDIfRequired(WorkViewUtilities.GetRepoItemTypeForObjectType((ObjectType)dataObject.rmobjecttype), 0, dataObject.rmobjectkey);
            }
            // Cancellation is checked once, after ID allocation and before any write; no check
            // follows inside the switch.
            cancellation.ThrowIfCancellationRequested();

            switch (command)
            {
                case RepositoryCommandType.CreateItem:
                    dataAccess.CreateWVConfigurationObject(dataObject);
                    break;

                case RepositoryCommandType.UpdateItem:
                    dataAccess.UpdateWVConfigurationObject(dataObject);
                    break;

                case RepositoryCommandType.DeleteItem:
                    long deleteID = context.AllocateIDIfRequired(RepositoryItemType.WVModuleAssociation, 0, commandData.GetProperty("ID", (long)0));

                    // Deletes through a one-element ID list, then removes the security entries for
                    // the same ID and object type, so no user-group rows stay behind for it.
                    dataAccess.DeleteWVConfigurationObjectByIDList<rmmoduleassociation>(rmmoduleassociation.Columns.MODULEASSOCID, deleteID.AsEnumerable());
                    DeleteSecurityEntries(dataAccess, 104, deleteID);
                    break;
                case RepositoryCommandType.CreateChildItem:
                    // Child commands manage the user groups of the association and return directly
                    // instead of reaching the shared return below.
                    AddUserGroupToItem(context, commandData, 104, RepositoryItemType.WVModuleAssociation);
                    return ExecuteCommandResults.None;
                case RepositoryCommandType.DeleteChildItem:
                    RemoveUserGroupFromItem(context, commandData, 104, RepositoryItemType.WVModuleAssociation);
                    return ExecuteCommandResults.None;
            }

            return ExecuteCommandResults.None;
        }
    }
}
