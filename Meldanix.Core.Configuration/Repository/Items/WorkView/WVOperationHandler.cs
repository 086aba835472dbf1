/*
 * Handles WorkView operation repository items: it serializes an app's operations and their
 * parent-child links on demand, applies create, update, delete and resequence commands, and
 * validates those commands against the owning mobile app. Serialization gathers both the fab
 * operations and the mobile component operations of each related WVApp. ExecuteCommand first
 * passes the operation's IDs and references through the save context, then branches on the
 * command. Deletion walks down the child tree. Both resequencing paths give seqnum values 1..n
 * under one parent.
 */
using static Meldanix.Scanning.Extensions;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Items are keyed by the rmoperationid column. The extra command attribute routes
    /// WorkviewOperationSpecialDeployUpdate to ExecuteCommand.
    /// </summary>
    [RepositoryItem( RepositoryItemTypeGroup.WorkView, RepositoryItemType.WVOperation, typeof( rmoperation ), "rmoperationid" )]
    [RepositoryCommand( RepositoryCommandType.WorkviewOperationSpecialDeployUpdate )]
    internal class WVOperationHandler : WVRepositoryItemBase
    {
        public WVOperationHandler( RepositoryItemAttribute attrib )
            : base( attrib )
        {
        }

        /// <summary>
        /// Plain serialization returns an empty list, so operations are exported only through
        /// SerializeRelatedOnDemandItems.
        /// </summary>
        public override RepositoryItemDataList Serialize( Session session, RepositoryDataAccess dataAccess, SerializationContext context )
        {
            return new RepositoryItemDataList( ItemType );
        }

        /// <summary>
        /// Only WVApp entries contribute, and other item types are skipped. Every app's operations
        /// go into one list, so the result always holds exactly one list, even when no apps match.
        /// </summary>
        public override IEnumerable<RepositoryItemDataList> SerializeRelatedOnDemandItems( Session session, RepositoryDataAccess dataAccess, SerializationContext context, IEnumerable<ItemID> relatedToItemList )
        {
            var outList = new RepositoryItemDataList( ItemType );
            var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            foreach ( var item in relatedToItemList )
            {
                if ( item.Type == RepositoryItemType.WVApp )
                {
                    serializeOperationsForApp( outList, wvDataAccess, item.DatabaseID );
                }
            }

            return outList.AsEnumerable();
        }

        /// <summary>
        /// The two query results are joined and each row's rmoperation is added under an
        /// empty-string key. A failure is logged with the operation ID and then rethrown, so one
        /// bad operation stops the whole serialization.
        /// </summary>
        private void serializeOperationsForApp( RepositoryItemDataList listToPopulate, WVRepositoryDataAccess wvDataAccess, long appID )
        {
            var fabOperations = wvDataAccess.GetFabOperationsForApp( appID );
            var mobileCompOperations = wvDataAccess.GetMobileComponentOperationsForApp( appID );

            foreach ( var result in fabOperations.Concat( mobileCompOperations ) )
            {
                var operation = result.GetDataObject<rmoperation>();
                try
                {
                    var serverData = new ServerRepositoryItemData();
                    serverData.AddDataObject( operation, "" );
                    listToPopulate.AddItem( serverData );
                }
                catch ( Exception ex )
                {
                    ConfigurationLog.Write( $"An error occured while serializing {ItemType} with ID: {operation.rmoperationid}" );
                    ConfigurationLog.Write( ex );
                    throw;
                }
            }   
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships( Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey )
        {
            // This is the relationship counterpart of Serialize, and it likewise returns an empty
            // list.
            return new RepositoryRelationshipItemDataList( ItemType, relationshipKey );
        }

        /// <summary>
        /// The same WVApp filter as SerializeRelatedOnDemandItems applies, but one relationship
        /// list is added per matching app rather than merging them into one.
        /// </summary>
        public override IEnumerable<RepositoryRelationshipItemDataList> SerializeRelatedOnDemandItemsRelationships( Session session, RepositoryDataAccess dataAccess, SerializationContext context, IEnumerable<ItemID> relatedToItemList )
        {
            var relationshipItemsList = new List<RepositoryRelationshipItemDataList>();
            var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            foreach ( var item in relatedToItemList )
            {
                if ( item.Type == RepositoryItemType.WVApp )
                {
                    relationshipItemsList.AddRange( serializeOperationRelationshipsForApp( wvDataAccess, item.DatabaseID ) );
                }
            }

            return relationshipItemsList;
        }

        private IEnumerable<RepositoryRelationshipItemDataList> serializeOperationRelationshipsForApp( WVRepositoryDataAccess wvDataAccess, long appID )
        {
            var relationshipList = new List<RepositoryRelationshipItemDataList>();
            var fabOperations = wvDataAccess.GetFabOperationsForApp( appID );
            var mobileCompOperations = wvDataAccess.GetMobileComponentOperationsForApp( appID );

            // It uses the same two operation sets as serializeOperationsForApp and pairs each
            // operation's parentid with its rmoperationid under the ChildOperation key.
            var childOperations = WVRepositoryDataAccess.CreateRelationshipList<rmoperation>(
                ItemType,
                RelationshipKeys.WorkView.Operation.ChildOperation,
                fabOperations.Concat( mobileCompOperations ),
                o => o.parentid, o => o.rmoperationid
            );
            relationshipList.Add( childOperations );

            return relationshipList;
        }

        public override ExecuteCommandResults ExecuteCommand( RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress )
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            var operation = commandData.GetDataObject<rmoperation>();
            // The operation is null when the command data carries no rmoperation object. In that
            // case the command works only from properties, such as the ID for a delete or the
            // ParentOperationID and Sequence for a resequence.
            if ( operation != null )
            {
                // The own ID, description, parent, object key, test data address and value are all
                // run through the save context before the switch. This way create, update and the
                // parent seqnum lookup all use the context's IDs.
                operation.rmoperationid = context.AllocateIDIfRequired( RepositoryItemType.WVOperation, 0, operation.rmoperationid );
                operation.rmdescriptionid = context.AllocateIDIfRequired( RepositoryItemType.WVDescription, 0, operation.rmdescriptionid );
                operation.parentid = context.AllocateIDIfRequired( RepositoryItemType.WVOperation, 0, operation.parentid );
                operation.rmobjectkey = WVUtilities.GetRelevantObjectID( operation.rmobjectkey, ( ObjectType )operation.rmobjecttype, context );
                if ( !string.IsNullOrWhiteSpace( operation.testdataaddress ) )
                {
                    operation.testdataaddress = WVUtilities.GetAttributeUpdatedDataAddress(operation.testdataaddress, context);
                }

                // This call throws for an unhandled operation property or a value that cannot be
                // parsed, which aborts the command before any write.
                AllocateValueID( operation, context );
            }

            switch ( command )
            {
                case RepositoryCommandType.WorkviewOperationSpecialDeployUpdate:
                    {
                        UpdateChildSequenceIDs( context, commandData );
                        break;
                    }
                case RepositoryCommandType.CreateOperation:
                    {
                        // A child is appended after its siblings: if the largest seqnum under its
                        // parent is 3, it gets 4. An operation with no parent always gets 0.
                        if ( operation.parentid != 0 )
                        {
                            operation.seqnum = dataAccess.GetMaximumSeqNum<rmoperation>(
                                rmoperation.Columns.PARENTID, operation.parentid ) + 1;
                        }
                        else
                        {
                            operation.seqnum = 0;
                        }

                        dataAccess.CreateWVConfigurationObject( operation );
                        break;
                    }
                case RepositoryCommandType.UpdateOperation:
                    {
                        // Every column except SEQNUM is updated. An update therefore never changes
                        // the ordering, which only the resequence and delete paths set.
                        var changedColumns = operation.ColumnValues
                            .Where( o => !string.Equals( o.ColumnName, ( DatabaseColumn ) rmoperation.Columns.SEQNUM ) )
                            .Select( o => o.ColumnName ).ToArray();
                        dataAccess.UpdateWVConfigurationObjectLegacy( operation, null, changedColumns );
                        break;
                    }
                case RepositoryCommandType.DeleteOperation:
                    {
                        // The ID comes from the "ID" property, defaulting to 0. DeleteOperation
                        // does nothing for a non-positive ID, and it refreshes the deleted
                        // operation's siblings.
                        var operationID = context.AllocateIDIfRequired( RepositoryItemType.WVOperation, 0, commandData.GetProperty( "ID", 0L ) );
                        DeleteOperation( dataAccess, operationID, true );
                        break;
                    }
            }

            // Every command reports no extra results, and an unmatched command falls through
            // without any write.
            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// The command is valid unless the operation resolves to a mobile app that
        /// MobileAppLockValidation reports as having errors. The IDs here are read raw from the
        /// command data, with no allocation through the context.
        /// </summary>
        public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData )
        {
            var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            CommandValidationError outError = null;
            rmoperation operation = commandData.GetDataObject<rmoperation>();

            switch ( command )
            {
                case RepositoryCommandType.WorkviewOperationSpecialDeployUpdate:
                {
                    var parentOperationID = commandData.GetProperty( "ParentOperationID", 0L );
                    // For a resequence, the parent operation is the one checked, because its
                    // children are the rows being renumbered.
                    operation = wvDataAccess.GetWVConfigurationObjectByID<rmoperation>( ( string )( DatabaseColumn )rmoperation.Columns.RMOPERATIONID, parentOperationID );
                    break;
                }
                case RepositoryCommandType.CreateOperation:
                case RepositoryCommandType.UpdateOperation:
                {
                    operation = commandData.GetDataObject<rmoperation>();
                    break;
                }
                case RepositoryCommandType.DeleteOperation:
                {
                    var operationID = commandData.GetProperty( "ID", 0L );
                    operation = wvDataAccess.GetWVConfigurationObjectByID<rmoperation>( ( string )( DatabaseColumn )rmoperation.Columns.RMOPERATIONID, operationID );
                    break;
                }
            }

            // This check is skipped when no mobile app is found for the operation, and also when
            // the operation lookup returned null, if GetMobileApp yields no app for it.
            var mobileApp = MobileAppLockValidation.GetMobileApp( wvDataAccess, operation );
            if ( mobileApp != null &&
                MobileAppLockValidation.MobileAppHasErrors( context.Session, wvDataAccess, mobileApp, out outError ) )
            {
                return outError;
            }

            return null;
        }

        /// <summary>
        /// The string value holds the ID of a page, action or process, depending on
        /// operationproperty. For example, Page with value "42" becomes the context's ID for page
        /// 42, written back as a string. Plugin and Help values are left unchanged. A Page, Action
        /// or Process value that is not a long leaves idAllocated false and throws.
        /// </summary>
        private void AllocateValueID( rmoperation operation, SaveContext context )
        {
            var idAllocated = false;
            var operationType = ( OperationProperty )operation.operationproperty;
            switch ( operationType )
            {
                case OperationProperty.Page:
                {
                    long pageID;
                    if ( long.TryParse( operation.value, out pageID ) )
                    {
                        operation.value = Convert.ToString( context.AllocateIDIfRequired( RepositoryItemType.WVPage, 0, pageID ) );
                        idAllocated = true;
                    }
                    break;
                }
                case OperationProperty.Plugin:
                {
                    idAllocated = true;
                    break;
                }
                case OperationProperty.Action:
                {
                    long actionID;
                    if ( long.TryParse( operation.value, out actionID ) )
                    {
                        operation.value = Convert.ToString( context.AllocateIDIfRequired( RepositoryItemType.WVAction, 0, actionID ) );
                        idAllocated = true;
                    }
                    break;
                }
                case OperationProperty.Process:
                {
                    long processID;
                    if ( long.TryParse( operation.value, out processID ) )
                    {
                        operation.value = Convert.ToString( context.AllocateIDIfRequired( RepositoryItemType.WVProcess, 0, processID ) );
                        idAllocated = true;
                    }
                    break;
                }
                case OperationProperty.Help:
                {
                    idAllocated = true;
                    break;
                }
                default:
                {
                    throw new Exception( $"The operation property of type {operationType} is unhandled" );
                }
            }

            if ( !idAllocated )
            {
                throw new Exception($"The ID allocation for type {operationType} failed");
            }
        }

        /// <summary>
        /// The delete is depth-first: each child subtree is removed with refresh off, since all of
        /// those rows go. Then the operation's comments are deleted, and then the operation itself.
        /// Only the outermost call, when asked, renumbers the siblings left under its parentid.
        /// </summary>
        public static void DeleteOperation( IWVRepositoryDataAccess dataAccess, rmoperation operation, bool refreshSiblingSequenceIDs )
        {
            foreach ( var childOperation in dataAccess.GetWVConfigurationObjectByIDList<rmoperation>( ( DatabaseColumn )rmoperation.Columns.PARENTID, operation.rmoperationid ) )
            {
                DeleteOperation( dataAccess, childOperation, false );
            }

            dataAccess.DeleteObjectComment( operation.rmoperationid, ObjectCommentsObjectType.Operation );
            dataAccess.DeleteWVConfigurationObject( operation );
            if ( refreshSiblingSequenceIDs )
            {
                RefreshChildSequenceIDs( dataAccess, operation.parentid );
            }
        }

        /// <summary>
        /// This overload works from an ID. It silently ignores non-positive IDs and IDs with no
        /// stored row.
        /// </summary>
        public static void DeleteOperation( WVRepositoryDataAccess dataAccess, long operationID, bool refreshSiblingSequenceIDs )
        {
            if ( operationID > 0 )
            {
                var operation = dataAccess.GetWVConfigurationObjectByID<rmoperation>( ( string )( DatabaseColumn )rmoperation.Columns.RMOPERATIONID, operationID );
                if ( operation != null )
                {
                    DeleteOperation( dataAccess, operation, refreshSiblingSequenceIDs );
                }
            }
        }

        /// <summary>
        /// The Any check skips the lookup for an empty ID list. Each fetched operation is deleted
        /// with the same refresh flag, so its siblings are renumbered after each delete when that
        /// flag is true.
        /// </summary>
        public static void DeleteOperations( IWVRepositoryDataAccess dataAccess, IEnumerable<long> operationIDs, bool refreshSiblingSequenceIDs )
        {
            if ( operationIDs.Any() )
            {
                foreach ( var operation in dataAccess.GetWVConfigurationObjectByIDList<rmoperation>( ( DatabaseColumn )rmoperation.Columns.RMOPERATIONID, operationIDs ) )
                {
                    DeleteOperation( dataAccess, operation, refreshSiblingSequenceIDs );
                }
            }
        }

        /// <summary>
        /// Top-level operations, with a parent of 0 or below, are never renumbered.
        /// </summary>
        public static void RefreshChildSequenceIDs( IWVRepositoryDataAccess dataAccess, long parentOperationId )
        {
            if ( parentOperationId <= 0 )
            {
                return;
            }

            var siblingOperations = dataAccess.GetSeqNumOrderedChildren<rmoperation>
                ( rmoperation.Columns.PARENTID, parentOperationId );
            // Children keep their current seqnum order but are renumbered from 1 with no gaps.
            // After the middle one of 1, 2, 3 is deleted, the remaining two become 1 and 2.
            for ( var newSeqNumber = 0; newSeqNumber < siblingOperations.Count; newSeqNumber++ )
            {
                var operation = siblingOperations[newSeqNumber];
                operation.seqnum = ( newSeqNumber + 1 );
                dataAccess.UpdateWVConfigurationObject( operation );
            }
        }

        /// <summary>
        /// The "Sequence" property lists child operation IDs in their new order, and the entry at
        /// index i gets seqnum i+1. Each ID is first passed through the context, like the parent
        /// ID.
        /// </summary>
        private void UpdateChildSequenceIDs( SaveContext context, RepositoryCommandData commandData )
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            var parentOperationID = context.AllocateIDIfRequired( RepositoryItemType.WVOperation, 0,
                commandData.GetProperty( "ParentOperationID", 0L ) );
            var childSequenceIDs = commandData.GetInt64ArrayProperty( "Sequence" );
            for ( var index = 0; index < childSequenceIDs.Length; index++ )
            {
                var operationID = context.AllocateIDIfRequired( RepositoryItemType.WVOperation, 0, childSequenceIDs[index] );
                // The data object is built with only seqnum set and is marked as not new, so the
                // update writes the sequence number for the matched row.
                var adminOperation = new rmoperation();
                adminOperation.seqnum = ( index + 1 );
                adminOperation.IsNew = false;
                // The filter matches on both the operation ID and the parent ID. A listed ID that
                // is not a child of this parent matches no row and is left unchanged.
                var query = Meldanix.Data.Update<rmoperation>.Set.DataObject( adminOperation ).Where.Column(
                    rmoperation.Columns.RMOPERATIONID ).Equals.ConstantValue( operationID ).And.Column(
                        rmoperation.Columns.PARENTID ).Equals.ConstantValue( parentOperationID ).EndQuery;
                dataAccess.UpdateWVConfigurationObjectLegacy( dataAccess.DataSourceName, query );
            }
        }
    }
}
