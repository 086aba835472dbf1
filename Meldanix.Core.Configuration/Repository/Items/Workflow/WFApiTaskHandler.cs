/*
 * Serves repository operations for workflow API tasks: serializing wfapitask rows with their
 * mappings and timestamps, serializing their task-list and user-group relationships, checking
 * workflow permissions, validating name uniqueness, and running add, update, delete and user-group
 * link commands. ExecuteCommand first passes every ID on an incoming wfapitask through the save
 * context, then dispatches by command. Add and update go through AddOrUpdateApiTask. On add, that
 * method inserts the two task lists before the task itself. In both cases it then replaces the
 * task's mappings. Deletion is handed to the workflow configuration API inside the save context's
 * transaction.
 */
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using FlagUtility = Meldanix.Common.FlagUtility;
using TaskListFlags2 = Meldanix.Workflow.DatabaseFlags.TaskListFlags2;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
	/// <summary>
	/// The item attribute ties this handler to the wfapitask table, and each command attribute
	/// names one command type that the switch in ExecuteCommand handles.
	/// </summary>
	[RepositoryItemAttribute(RepositoryItemTypeGroup.Workflow, RepositoryItemType.WorkflowApiTask, typeof(wfapitask), "apitasknum", "apitaskname")]
	[RepositoryCommandAttribute(RepositoryCommandType.AddItem)]
	[RepositoryCommandAttribute(RepositoryCommandType.UpdateItem)]
	[RepositoryCommandAttribute(RepositoryCommandType.DeleteApiTask)]
	[RepositoryCommandAttribute(RepositoryCommandType.AddUserGroupToApiTask)]
	[RepositoryCommandAttribute(RepositoryCommandType.RemoveUserGroupFromApiTask)]
	internal class WFApiTaskHandler : WFRepositoryItemBase
	{
		public WFApiTaskHandler( RepositoryItemAttribute attrib )
			: base( attrib )
		{
		}

		public override RepositoryItemDataList Serialize( Session session, RepositoryDataAccess dataAccess, SerializationContext context )
		{
			var itemData = new RepositoryItemDataList( ItemType );
			// Mappings for every API task are loaded once, grouped by APITASKNUM, and then looked
			// up per task, so serialization does not query once per row. A task with no entry
			// simply gets no mappings.
			var allTaskMappings = dataAccess.LoadRelatedDataObjects<wfapitaskmapping>( wfapitaskmapping.Columns.APITASKNUM );

			// Created and last-modified timestamps are also fetched once and looked up per task by
			// apitasknum.
			var timestampMap = GetTimestampMap( context, dataAccess );

			var whereClause = BuildInitialSerializeWhereClause( context );
			foreach( var dbObject in dataAccess.LoadAll2<wfapitask>( whereClause ) )
			{
				try
				{
					var itemDataObj = new ServerRepositoryItemData( dbObject.apitasknum );
					itemDataObj.AddDataObject( dbObject );

					if( allTaskMappings.TryGetValue( dbObject.apitasknum, out var taskMappings ) )
					{
						itemDataObj.AddDataObjects( taskMappings );
					}

					AddItemCreatedAndLastModifiedTimestamps( timestampMap, dbObject.apitasknum, itemDataObj );
					itemData.AddItem( itemDataObj );
				}
				catch( Exception ex )
				{
					// The failing task's ID is logged before rethrowing, so a single bad row
					// aborts the whole serialization rather than being skipped.
					ConfigurationLog.Write( string.Concat( "An error occured while serializing ", ItemType, " with ID: ", dbObject.apitasknum ),Array.Empty<object>() );
					ConfigurationLog.Write( ex );
					throw;
				}
			}
			return itemData;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(
			Session session,
			RepositoryDataAccess dataAccess,
			SerializationContext context,
			RepositoryRelationshipKey relationshipKey )
		{
			// Both task-list relationships come from columns on wfapitask itself, so they share
			// one pass over the tasks.
			if( relationshipKey == RelationshipKeys.Workflow.ApiTask.OnFoundTaskList || relationshipKey == RelationshipKeys.Workflow.ApiTask.OnNotFoundTaskList )
			{
				RepositoryRelationshipItemDataList itemDataList = new RepositoryRelationshipItemDataList( ItemType, relationshipKey );

				var whereClause = BuildInitialSerializeWhereClause( context );
				foreach( wfapitask current in dataAccess.LoadAll2<wfapitask>( whereClause ) )
				{
					// An entry is added for every task even when it gets no relationship. For
					// example, a task whose onfoundtasklistnum is 0 yields an entry with an empty
					// relationship list for OnFoundTaskList.
					RepositoryRelationshipItemData repositoryRelationshipItemData = new RepositoryRelationshipItemData( current.apitasknum );
					if( relationshipKey == RelationshipKeys.Workflow.ApiTask.OnFoundTaskList && current.onfoundtasklistnum != 0L )
					{
						repositoryRelationshipItemData.AddRelationship( current.onfoundtasklistnum );
					}
					else if( relationshipKey == RelationshipKeys.Workflow.ApiTask.OnNotFoundTaskList && current.onnotfoundtasklistnum != 0L )
					{
						repositoryRelationshipItemData.AddRelationship( current.onnotfoundtasklistnum );
					}
					itemDataList.AddItem( repositoryRelationshipItemData );
				}
				return itemDataList;
			}
			if( relationshipKey == RelationshipKeys.Workflow.ApiTask.UserGroups )
			{
				// User groups come from the usergwfapitask link table, pairing APITASKNUM with
				// USERGROUPNUM.
				return CreateRelationshipList<usergwfapitask>( relationshipKey, dataAccess, usergwfapitask.Columns.APITASKNUM, usergwfapitask.Columns.USERGROUPNUM );
			}
			// Any other relationship key is left to the base class.
			return base.SerializeRelationships( session, dataAccess, context, relationshipKey );
		}

		public override bool ValidateLicensesAndPrivileges( Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException )
		{
			// When throwException is false, an unauthorized session gets false back instead of an
			// exception.
			var isAuthorized = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IPermissionService>().CanConfigureWorkflow( session );
			if( !isAuthorized && throwException )
			{
				throw new NotEnoughPermissionException();
			}

			return isAuthorized;
		}

		public override CommandValidationError Validate( RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData )
		{
			if( command == RepositoryCommandType.AddItem || command == RepositoryCommandType.UpdateItem )
			{
				wfapitask dbObject = commandData.GetDataObject<wfapitask>();
				// Only add and update carry a named item, so only they are checked for a duplicate
				// name. Every other command validates as null.
				if( IsUniqueNameViolation<wfapitask>( context, commandData, out CommandValidationError uniqueError ) )
				{
					return uniqueError;
				}
			}
			return null;
		}

		public override ExecuteCommandResults ExecuteCommand( RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress )
		{
			ExecuteCommandResults results = new ExecuteCommandResults();

			var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

			var dbObject = commandData.GetDataObject<wfapitask>();
			if( dbObject != null )
			{
				// IDs are mapped before the switch, so AddOrUpdateApiTask and the mappings it
				// inserts see the mapped task number.
				dbObject.apitasknum = context.AllocateIDIfRequired( RepositoryItemType.WorkflowApiTask, 0, dbObject.apitasknum );
				dbObject.onfoundtasklistnum = context.AllocateIDIfRequired( RepositoryItemType.WorkflowTask, 0, dbObject.onfoundtasklistnum );
				dbObject.onnotfoundtasklistnum = context.AllocateIDIfRequired( RepositoryItemType.WorkflowTask, 0, dbObject.onnotfoundtasklistnum );
				dbObject.portfoliorelnum = context.AllocateIDIfRequired( RepositoryItemType.PortfolioRelationship, 0, dbObject.portfoliorelnum );
				dbObject.itemtypenum = context.AllocateIDIfRequired( RepositoryItemType.ItemType, 0, dbObject.itemtypenum );
				dbObject.rmapplicationid = context.AllocateIDIfRequired( RepositoryItemType.RMApplication, 0, dbObject.rmapplicationid );
				dbObject.classid = context.AllocateIDIfRequired( RepositoryItemType.RMClass, 0, dbObject.classid );
			}

			switch( command )
			{
				case RepositoryCommandType.AddItem:
				case RepositoryCommandType.UpdateItem:
					// Delete and the user-group commands carry no wfapitask, so a null object is
					// tolerated for those cases only.
					if( dbObject == null )
					{
						throw new Exception( string.Format( "dbObject cannot be null when executing {0}", command.ToString() ) );
					}

					results = AddOrUpdateApiTask( command, dbObject, context, commandData );
					break;

				case RepositoryCommandType.DeleteApiTask:
					// ApiTaskID defaults to 0 when the command lacks the property, and that value
					// is still passed through AllocateIDIfRequired.
					var apiTaskID = context.AllocateIDIfRequired( RepositoryItemType.WorkflowApiTask, 0, commandData.GetProperty( "ApiTaskID", 0L ) );
					// The delete runs on the save context's transaction, so it commits or rolls
					// back with the rest of the save.
					ApiFactory.CreateApi( context.Session ).Configuration.DeleteApiTask( context.TransactionScope.Transaction, apiTaskID );
					break;

				case RepositoryCommandType.AddUserGroupToApiTask:
					AddUserGroupToApiTask( dataAccess, context, commandData );
					break;

				case RepositoryCommandType.RemoveUserGroupFromApiTask:
					RemoveUserGroupFromApiTask( dataAccess, context, commandData );
					break;
			}
			return results;
		}

		private ExecuteCommandResults AddOrUpdateApiTask( RepositoryCommandType command, wfapitask dbObject, SaveContext context, RepositoryCommandData commandData )
		{
			ExecuteCommandResults results = new ExecuteCommandResults();

			if( command == RepositoryCommandType.AddItem )
			{
				Log( context.Session, string.Concat( new object[]
				{
					"Adding API task [",
					dbObject.apitasknum,
					"] ",
					dbObject.apitaskname,
					"..."
				} ) );
			}
			else
			{
				Log( context.Session, string.Concat( new object[]
				{
					"Updating API task [",
					dbObject.apitasknum,
					"] ",
					dbObject.apitaskname,
					"..."
				} ) );
			}

			// The studio version is stamped on add and on update alike.
			dbObject.configversion = context.StudioVersionAsInt32;
			var dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
			if( command == RepositoryCommandType.AddItem )
			{
				// On add, the command carries the two task lists as named data objects. Each gets
				// its IDs mapped and the studio version, plus a flag that tells the found-results
				// list from the no-results list. Both are inserted before the API task row. An
				// update leaves the task lists untouched.
				var dataObject = commandData.GetDataObject<tasklist>( "OnFoundTaskList" );
				WFTaskListHandler.AllocateIDsIfRequired( context, dataObject );
				dataObject.configversion = context.StudioVersionAsInt32;
				dataObject.flags2 = FlagUtility.SetFlag( dataObject.flags2, TaskListFlags2.FoundResults, true );
				dataAccess.Insert<tasklist>( dataObject );

				var notFoundTaskList = commandData.GetDataObject<tasklist>( "OnNotFoundTaskList" );
				WFTaskListHandler.AllocateIDsIfRequired( context, notFoundTaskList );
				notFoundTaskList.configversion = context.StudioVersionAsInt32;
				notFoundTaskList.flags2 = FlagUtility.SetFlag( notFoundTaskList.flags2, TaskListFlags2.NoResultsFound, true );
				dataAccess.Insert<tasklist>( notFoundTaskList );
			}

			if( command == RepositoryCommandType.AddItem )
			{
				dataAccess.Insert<wfapitask>( dbObject );
				LogRepositoryItemChange( context, dbObject.apitasknum, results, RepositoryItemChangeType.Created );
				// Created entries for the two task lists are logged using the numbers held on the
				// API task, not on the task-list objects.
				LogRepositoryItemChange( context, RepositoryItemType.WorkflowTask, dbObject.onfoundtasklistnum, results, RepositoryItemChangeType.Created );
				LogRepositoryItemChange( context, RepositoryItemType.WorkflowTask, dbObject.onnotfoundtasklistnum, results, RepositoryItemChangeType.Created );
			}
			else
			{
				dataAccess.Update<wfapitask>( dbObject );
				LogRepositoryItemChange( context, dbObject.apitasknum, results, RepositoryItemChangeType.Modified );
			}

			// mappings
			dataAccess.DeleteApiTaskMappings( dbObject.apitasknum );

			var taskMappings = commandData.GetDataObjects<wfapitaskmapping>();
			foreach( var taskMapping in taskMappings )
			{
				// Each mapping is pointed at the task's mapped number before insertion, whatever
				// apitasknum it arrived with.
				taskMapping.apitasknum = dbObject.apitasknum;
				dataAccess.Insert( taskMapping );
			}

			return results;
		}

		private void AddUserGroupToApiTask( WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData )
		{
			// Both IDs are read from command properties that default to 0, then mapped through the
			// save context like the other IDs.
			var apiTaskID = context.AllocateIDIfRequired( RepositoryItemType.WorkflowApiTask, 0, commandData.GetProperty( "ApiTaskID", 0L ) );
			var userGroupID = context.AllocateIDIfRequired( RepositoryItemType.UserGroup, 0, commandData.GetProperty( "UserGroupID", 0L ) );

			// The link row is added through the workflow data access from the save context that
			// ExecuteCommand passes in.
			dataAccess.InsertApiTask2UserGroupLink( apiTaskID, userGroupID );
		}

		private void RemoveUserGroupFromApiTask( WFRepositoryDataAccess dataAccess, SaveContext context, RepositoryCommandData commandData )
		{
			var apiTaskID = context.AllocateIDIfRequired( RepositoryItemType.WorkflowApiTask, 0, commandData.GetProperty( "ApiTaskID", 0L ) );
			var userGroupID = context.AllocateIDIfRequired( RepositoryItemType.UserGroup, 0, commandData.GetProperty( "UserGroupID", 0L ) );

			// The same ID mapping as in AddUserGroupToApiTask is applied, so removal targets the
			// same pair that a matching add would have linked.
			dataAccess.RemoveApiTask2UserGroupLink( apiTaskID, userGroupID );
		}
	}
}
