/*
 * Turns workflow action rows into repository item data, and applies add, update and delete
 * commands back to the database. Serialize loads the action rows and attaches each one's studio
 * task configuration and its timestamps. SerializeRelationships links actions to their pre-action
 * test rules. ExecuteCommand first maps the action, scope, rule and subscope IDs through the save
 * context. For add and update it hands off to AddOrUpdateAction, which converts the client
 * configuration to the stored typed form and then inserts or updates the row. For delete it
 * records the change and removes the action through the workflow API.
 */
using System;
using System.Threading;

using Meldanix.ChangeControl.Shared;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Configuration.Repository.Workflow;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;


namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    ///     Represents a IdleQueue Action or a QueueMove Action in a Flowchart in the Repository
    /// </summary>
    [RepositoryItemAttribute( RepositoryItemTypeGroup.Workflow,
        RepositoryItemType.Action,
        typeof( FenteLor.action ),
        nameof( action.actionnum ), nameof( action.actionname ) )]
    [RepositoryCommandAttribute( RepositoryCommandType.AddItem )]
    [RepositoryCommandAttribute( RepositoryCommandType.UpdateItem )]
    [RepositoryCommandAttribute( RepositoryCommandType.DeleteItem )]
    internal class WFActionHandler : WFRepositoryItemBase
    {
        #region Constructors

        /// <summary>
        /// Passes the attribute describing this item type and its key and name columns straight to
        /// the base class.
        /// </summary>
        public WFActionHandler( RepositoryItemAttribute attrib ) : base( attrib ) { }
        #endregion

        #region Serializer

        /// <summary>
        ///     Serialize the action
        /// </summary>
        public override RepositoryItemDataList Serialize( Session session, RepositoryDataAccess dataAccess, SerializationContext context, CancellationToken cancellation )
        {
            // Receives one entry per action that is serialized; skipped rows add nothing.
            var actions = new RepositoryItemDataList( this.ItemType );

            // Looked up later by actionnum to attach created and last-modified times to each item.
            var timestampMap = this.GetTimestampMap( context, dataAccess );
            // The where clause built from the context limits which action rows are loaded below.
            var wc = BuildInitialSerializeWhereClause( context );

            var taskManager = ServiceProvider.GetRequiredService<ITaskManagerService>();
            var configurationProvider = ServiceProvider.GetRequiredService<ITaskConfigurationProvider>();
            // One cache per data source is shared by every configuration lookup in the loop.
            var taskConfigurationCache = configurationProvider.CreateCache( session.DataSourceName );
            var iteration = 0L;

            // Passed to each configuration lookup with ThrowOnTaskLoadFailure set to false.
            var options = new Meldanix.Workflow.GetTaskConfigurationOptions { ThrowOnTaskLoadFailure = false };

            foreach ( var effRecord in dataAccess.LoadAll2<action>( wc ) )
            {
                // Cancellation is checked only when iteration is a multiple of 500 (0, 500,
                // 1000…). Iteration advances only for serialized actions, so skipped rows do not
                // move it forward.
                if ( iteration % 500 == 0 )
                {
                    cancellation.ThrowIfCancellationRequested();
                }

                try
                {
                    // Rows with scope 0 or -1 and a subscope of 0 are skipped; for example, scope
                    // -1 with subscope 0 is skipped, while scope -2 with subscope 0 is kept.
                    if ( ( effRecord.scope == 0 || effRecord.scope == -1 ) && effRecord.subscope == 0 )
                    {
                        continue;
                    }

                    // Each item is keyed by actionnum, the same ID that timestamps and
                    // relationships use.
                    var serverRID = new ServerRepositoryItemData( effRecord.actionnum );

                    serverRID.AddDataObject( effRecord );

                    Guid addInId;
                    //if this is DocumentURLs action we will not have one in database, seed it in
                    if ( effRecord.actiontype == (long) ActionType.DocumentUrls )
                    {
                        // For DocumentUrls actions the stored addintypeid is kept if it parses as
                        // a Guid. Otherwise the DocumentUrls type ID is used.
                        if ( !Guid.TryParse( effRecord.addintypeid, out addInId ) )
                        {
                            addInId = WorkflowUtils.GetActionTypeID( ActionType.DocumentUrls );
                        }
                    }
                    else
                    {
                        // For every other action type the stored addintypeid is ignored, and the
                        // ID is derived from actiontype alone.
                        addInId = WorkflowUtils.GetActionTypeID( (ActionType) effRecord.actiontype );
                    }
                    // The record's addintypeid is overwritten with the primary task type ID.
                    // AddOrUpdateAction later parses this value back into a Guid.
                    effRecord.addintypeid = taskManager.GetPrimaryTaskTypeID( addInId ).ToString();
                    
                    // The configuration is stored under the element name "Configuration", which is
                    // the name AddOrUpdateAction reads back on save.
                    Element actionConfiguration = (Element) ( (TaskConfigurationImpl) configurationProvider.GetStudioTaskConfiguration<action>( taskConfigurationCache, effRecord.actionnum, options ) ).ToElement();
                    serverRID.AddElement( "Configuration", actionConfiguration );

                    AddItemCreatedAndLastModifiedTimestamps( timestampMap, effRecord.actionnum, serverRID );

                    actions.AddItem( serverRID );
                    iteration++;
                }
                catch ( Exception ex )
                {
                    // The failing actionnum is logged and the exception rethrown, so one bad
                    // action aborts the whole serialization.
                    ConfigurationLog.Write( "An error occured while serializing " + ItemType + " with ID: " + effRecord.actionnum );
                    ConfigurationLog.Write( ex );
                    throw;
                }
            }

            return actions;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey )
        {
            // Only the PreActionTest relationship is built here; every other key goes to the base
            // implementation.
            if ( relationshipKey == RelationshipKeys.Workflow.Action.PreActionTest )
            {
                var result = new RepositoryRelationshipItemDataList( ItemType, relationshipKey );
                
                var actionWhere = new WhereClause();
                // Selects actions whose rulenum is not 0. Each one yields a relationship from
                // actionnum to its rulenum.
                actionWhere.Add( action.Columns.RULENUM, 0, Operator.IsNot );

                foreach ( var action in dataAccess.LoadAll2<action>( actionWhere ) )
                {
                    var actionRelData = new RepositoryRelationshipItemData( action.actionnum );
                    actionRelData.AddRelationship( action.rulenum );
                    result.AddItem( actionRelData );
                }

                return result;
            }

            return base.SerializeRelationships( session, dataAccess, context, relationshipKey );
        }
        #endregion

        #region Add/Update
        /// <summary>
        /// Only add and update are checked, for unique action names; any other command returns
        /// null, meaning no validation error.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData )
        {
            if ( command == RepositoryCommandType.AddItem || command == RepositoryCommandType.UpdateItem )
            {
                if ( IsWFActionOrRuleUniqueNameViolation<action>( context, commandData, out var validationError ) )
                {
                    return validationError;
                }
            }

            return null;

        }

        /// <summary>
        ///     Validates that the session has permission and a license to configure workflow
        /// </summary>
        public override bool ValidateLicensesAndPrivileges( Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException )
        {
            // Without permission, this either throws or returns false, depending on
            // throwException.
            bool hasPermission = ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow( session );
            if ( !hasPermission && throwException )
            {
                throw new NotEnoughPermissionException();
            }

            return hasPermission;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress )
        {
            var results = ExecuteCommandResults.None;
            var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            var action = commandData.GetDataObject<action>();

            if ( action != null )
            {
                // All IDs are mapped through the context before any use, so the later steps work
                // with target IDs rather than incoming ones.
                action.actionnum = context.AllocateIDIfRequired( RepositoryItemType.Action, 0, action.actionnum );
                action.scope = context.AllocateIDIfRequired( RepositoryItemType.FlowChart, 0, action.scope );
                action.rulenum = context.AllocateIDIfRequired( RepositoryItemType.Rule, 0, action.rulenum );

                // How subscope is read depends on scope: -2 means a lifecycle, -1 a lifecycle
                // status, and 0 an idle queue. Any other scope leaves subscope unchanged.
                if ( action.scope == -2 )
                {
                    action.subscope = context.AllocateIDIfRequired( RepositoryItemType.LifeCycle, 0, action.subscope );
                }
                else if ( action.scope == -1 )
                {
                    action.subscope = context.AllocateIDIfRequired( RepositoryItemType.LifeCycleStatus, 0, action.subscope );
                }
                else if ( action.scope == 0 )
                {
                    action.subscope = context.AllocateIDIfRequired( RepositoryItemType.IdleQueue, 0, action.subscope );
                }
            }

            if ( command == RepositoryCommandType.AddItem || command == RepositoryCommandType.UpdateItem )
            {
                // Add and update need the data object; delete does not use it.
                if ( action == null ) //Should not ever happen, making compiler happy.
                {
                    throw new Exception( "dbObject cannot be null when Adding or Updating an action" );
                }

                results = AddOrUpdateAction( command, action, context, commandData );
            }
            else if ( command == RepositoryCommandType.DeleteItem )
            {
                // Delete takes its ID from the ActionID property rather than from a data object,
                // mapped the same way as the other IDs.
                var actionID = context.AllocateIDIfRequired( RepositoryItemType.Action, 0, commandData.GetProperty( "ActionID", 0L ) );
                action effRecord = dataAccess.GetDataObjectByID<action>( action.Columns.ACTIONNUM, actionID );

                // If the row is not found, the change is recorded with an empty name and the
                // generic Action type.
                var effGlobal = string.Empty;
                MigrationItemType actionTypeEnum = MigrationItemType.Action;
                if ( effRecord != null )
                {
                    effGlobal = effRecord.actionname;
                    if ( effRecord.scope <= 0 )
                    {
                        // Scope 0 gives TaskListAction, -1 gives FlowchartAction, and anything
                        // below -1 gives AgentAction. Positive scopes stay Action.
                        actionTypeEnum = effRecord.scope == 0 ? MigrationItemType.TaskListAction
                            : effRecord.scope == -1 ? MigrationItemType.FlowchartAction
                            : MigrationItemType.AgentAction;
                    }
                }

                // The change is recorded before the delete call is made.
                RecordChange( RepositoryItemChanged.FromCommand<FenteLor.action>( RepositoryItemType.Action, ChangeType.Deleted, actionID, effGlobal, actionTypeEnum ) );

                ApiFactory.CreateApi( context.Session ).Configuration.DeleteAction( context.TransactionScope.Transaction, actionID );
            }

            // For delete, and for commands that match no branch, results stays None.
            return results;
        }

        private ExecuteCommandResults AddOrUpdateAction( RepositoryCommandType command, action dbObject, SaveContext context, RepositoryCommandData commandData )
        {
            var results = new ExecuteCommandResults();
            if ( command == RepositoryCommandType.AddItem )
            {
                Log( context.Session, string.Format( "Adding action [{0}] {1}...", dbObject.actionnum, dbObject.actionname ) );
                // Both branches set configversion to the studio version; only the log message
                // differs.
                dbObject.configversion = context.StudioVersionAsInt32;
            }
            else
            {
                Log( context.Session, string.Format( "Updating action [{0}] {1}...", dbObject.actionnum, dbObject.actionname ) );
                dbObject.configversion = context.StudioVersionAsInt32;
            }

            // Scope is passed to UpdateLifeCycleConfigVersion along with results, which that call
            // may add to.
            UpdateLifeCycleConfigVersion( results, dbObject.scope );

            //cast to wfrda
            var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            if ( command == RepositoryCommandType.AddItem )
            {
                // Only on add: a nonzero ParentTaskListID, mapped as an idle queue ID, links the
                // action at the next sequence number in that task list.
                var idleQueueID = context.AllocateIDIfRequired( RepositoryItemType.IdleQueue, 0, commandData.GetProperty( "ParentTaskListID", 0L ) );
                if ( idleQueueID != 0 )
                {
                    var nextSeqNum = dataAccess.GetNextTaskSeqNumInTaskList( idleQueueID );
                    dataAccess.InsertTaskList2TaskLink( idleQueueID, dbObject.actionnum, TaskListxTaskFlags.OnTaskListList, nextSeqNum );
                }
            }

            //now, set some bits that may have changed based on values found in the target environment.
            long oldEffFlags = dbObject.flags & ( (long) ActionFlags.OnlyResubmitProc | (long) ActionFlags.CanTransferAttributes | (long) ActionFlags.MustTransferAttributes );

            // addintypeid must be a valid Guid or this throws. actiontype is then recomputed from
            // it, the reverse of the mapping used in Serialize.
            var taskTypeId = new Guid( dbObject.addintypeid );
            dbObject.actiontype = (long) global::Meldanix.Workflow.Core.WorkflowUtils.GetActionTypeFromActionTypeID( taskTypeId );

            // Rebuilds the client configuration from the "Configuration" element, resolving
            // portfolio relations through the save context.
            TaskConfigurationImpl clientTaskConfig = new TaskConfigurationImpl( commandData.GetElement( "Configuration" ), element => PortfolioRelationSerializer.DeserializeToIPortfolioRelation( context, (Element) element ) );
            var taskManagerService = ServiceProvider.GetRequiredService<ITaskManagerService>();
            var taskConfigurationProvider = ServiceProvider.GetRequiredService<ITaskConfigurationProvider>();

            try
            {
                // Perform any "client" conversions for the task
                PreprocessTaskConfiguration( context, clientTaskConfig );

                // The type service is optional. When present, it can rewrite the configuration,
                // using the context to allocate IDs. A true result sends the changed configuration
                // back to the client.
                if ( taskManagerService.TryGetServiceForTaskType<ITaskTypeConfigurationService2>( taskTypeId, out var service ) )
                {
                    var taskArgs = new PreDatabaseSaveConfigurationArgs( clientTaskConfig, ( itemType, id ) => context.AllocateIDIfRequired( itemType, default, id ) );
                    if ( service.OnPreDatabaseSaveConfiguration( taskArgs ) )
                    {
                        // It changed config, so update it in the client
                        context.RefreshClientTaskConfiguration( new ItemID( RepositoryItemType.Action, dbObject.actionnum ), clientTaskConfig );
                    }
                }

                // Convert the client config to the stored format
                if ( service is null || service.ConfigurationType is null )
                {
                    // With no service or no ConfigurationType, an add still proceeds but stores no
                    // typed configuration, while an update fails.
                    if ( command != RepositoryCommandType.AddItem )
                    {
                        // Action type does not have a configuration type defined, fail
                        throw new Exception( $"Action type {taskTypeId} does not support saving its configuration using {nameof( ITaskConfigurationProvider )}" );
                    }
                }
                else
                {
                    // The configuration type is created through dependency injection. If it does
                    // not implement IStudioTaskConfigurationConversion, the same add/update rule
                    // applies.
                    if ( Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance( ServiceProvider.Provider, service.ConfigurationType ) is not IStudioTaskConfigurationConversion conversion )
                    {
                        if ( command != RepositoryCommandType.AddItem )
                        {
                            // Action type does not support configuration conversion, fail
                            throw new Exception( $"Action type {taskTypeId} does not support converting its studio configuration to the typed configuration" );
                        }
                    }
                    else
                    {
                        // Generic configurations receive a fresh TaskConfigurationImpl before
                        // conversion fills it in.
                        if ( conversion is GenericTaskConfigurationBase genericConfiguration )
                        {
                            // This is the opposite of the conversion in the save handler
                            genericConfiguration.TaskConfiguration = new TaskConfigurationImpl();
                        }

                        // Fills the typed configuration from the client configuration, which
                        // SetTaskConfiguration then stores for this action and task type.
                        conversion.ConvertFromStudioTaskConfiguration( TaskConfigurationSerializationContext.Instance, clientTaskConfig );

                        // The converted config version gets serialized to JSON and stored in whr_action or the appropriate add-in table
                        taskConfigurationProvider.SetTaskConfiguration( context.TransactionScope, dbObject.actionnum, taskTypeId, dbObject, conversion );
                    }
                }
            }
            catch ( Exception innerEx )
            {
                // add real context to the exception by adding the action num and description
                throw new SetActionConfigurationException( dbObject.actionnum, dbObject.actionname, innerEx );
            }

            //copy over any bits that are already set that have changed.
            dbObject.flags = Meldanix.Common.FlagUtility.SetFlag( dbObject.flags, ActionFlags.OnlyResubmitProc, Meldanix.Common.FlagUtility.IsFlagSet( oldEffFlags, ActionFlags.OnlyResubmitProc ) );
            // The three flag bits were captured from dbObject.flags before the configuration steps
            // and are written back here. Any change those steps made to OnlyResubmitProc,
            // CanTransferAttributes or MustTransferAttributes is therefore undone.
            dbObject.flags = Meldanix.Common.FlagUtility.SetFlag( dbObject.flags, ActionFlags.CanTransferAttributes, Meldanix.Common.FlagUtility.IsFlagSet( oldEffFlags, ActionFlags.CanTransferAttributes ) );
            dbObject.flags = Meldanix.Common.FlagUtility.SetFlag( dbObject.flags, ActionFlags.MustTransferAttributes, Meldanix.Common.FlagUtility.IsFlagSet( oldEffFlags, ActionFlags.MustTransferAttributes ) );

            // Add inserts and logs the item as Created; update updates and logs it as Modified.
            switch ( command )
            {
                case RepositoryCommandType.AddItem:
                    dataAccess.Insert( dbObject );
                    LogRepositoryItemChange( context, dbObject.actionnum, results, RepositoryItemChangeType.Created );
                    break;

                case RepositoryCommandType.UpdateItem:
                    dataAccess.Update( dbObject );
                    LogRepositoryItemChange( context, dbObject.actionnum, results, RepositoryItemChangeType.Modified );
                    break;
            }

            // Returns whatever UpdateLifeCycleConfigVersion and LogRepositoryItemChange added to
            // results.
            return results;
        }

        #endregion
    }
}
