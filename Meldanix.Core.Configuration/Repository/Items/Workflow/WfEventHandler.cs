/*
 * Serializes, validates and executes repository commands for workflow event rows (wfevent) and
 * their property rows (wfeventprops). Serialize and SerializeRelationships read events through the
 * data access: the property rows, and the task-list and work-item-type links stored in other
 * tables. ExecuteCommand first resolves the incoming event's event and task-list IDs through the
 * save context, then dispatches on the command type to AddWorkflowEvent, UpdateWorkflowEvent,
 * DeleteWorkflowEvent or a direct data-access call. Afterwards it logs a Created or Modified
 * change. Add and Update share one pattern: they write the event row, delete all of its property
 * rows and insert the command's property rows again under the event's number.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Data.Legacy;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Services;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
	/// <summary>
	/// The eight RepositoryCommand attributes match the eight cases handled by the switch in
	/// ExecuteCommand; the table is wfevent, keyed by wfeventnum and named by wfeventname.
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.WorkflowConfiguration, RepositoryItemType.WorkflowEventBlock, typeof(Schema.wfevent), "wfeventnum", "wfeventname")]
	[RepositoryCommand(RepositoryCommandType.CreateWorkflowEvent)]
	[RepositoryCommand(RepositoryCommandType.UpdateWorkflowEvent)]
	[RepositoryCommand(RepositoryCommandType.AddExistingWorkflowEventToQueue)]
	[RepositoryCommand(RepositoryCommandType.CreateWorkflowEventFromOtherLifeCycle)]
	[RepositoryCommand(RepositoryCommandType.RemoveWorkflowEventFromLifeCycle)]
	[RepositoryCommand(RepositoryCommandType.RemoveWorkflowEventFromQueue)]
	[RepositoryCommand(RepositoryCommandType.SetWorkItemTypesForWorkflowSystemEvent)]
	[RepositoryCommand(RepositoryCommandType.DeleteWorkflowEvent)]
	internal class WFEventHandler : WFRepositoryItemBase
	{
		public WFEventHandler(RepositoryItemAttribute attrib) : base(attrib)
		{

		}

		/// <summary>
		/// Builds one item data per wfevent row matched by the context's where clause, holding the
		/// event row, its property rows and its created and last-modified timestamps.
		/// </summary>
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			var itemDataList = new RepositoryItemDataList(ItemType);

			//get attached data
			var attachedData = dataAccess.LoadRelatedDataObjects<Schema.wfeventprops>(Schema.wfeventprops.Columns.WFEVENTNUM, null);

			var timestampMap = GetTimestampMap(context, dataAccess);
			var whereClause = BuildInitialSerializeWhereClause(context);
			foreach (var item in dataAccess.LoadAll2<Schema.wfevent>(whereClause))
			{
				try
				{
					var itemData = new ServerRepositoryItemData((long)item.wfeventnum);

					itemData.AddDataObject(item);
					List<Schema.wfeventprops> attached;
					// An event with no property rows is serialized with the event row alone.
					if (attachedData.TryGetValue((long)item.wfeventnum, out attached))
					{
						itemData.AddDataObjects(attached);
					}

					AddItemCreatedAndLastModifiedTimestamps(timestampMap, item.wfeventnum, itemData);
					itemDataList.AddItem(itemData);
				}
				catch (Exception e)
				{
					// The failing event's ID is logged before the exception is rethrown, so one
					// bad row stops the whole serialization.
					ConfigurationLog.Write(String.Format("An error occured while serializing {0} with ID: {1}", ItemType, item.wfeventnum));
					ConfigurationLog.Write(e);
					throw;
				}
			}

			return itemDataList;
		}

		/// <summary>
		/// Handles the TaskList and SourceIDs relationship keys here; any other key goes to the
		/// base class.
		/// </summary>
		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			if (relationshipKey == RelationshipKeys.Workflow.Event.TaskList)
			{
				RepositoryRelationshipItemDataList relationshipList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

				//loop through wf events and create a relationship item data for all event item data
				var whereClause = BuildInitialSerializeWhereClause(context);
				foreach (var item in dataAccess.LoadAll2<Schema.wfevent>(whereClause))
				{
					// A tasklistnum of 0 means no task list is attached, so the event yields no
					// relationship entry.
					if (item.tasklistnum == 0)
					{
						continue;
					}

					var relationships = new RepositoryRelationshipItemData(item.wfeventnum);
					relationships.AddRelationship(item.tasklistnum);

					relationshipList.AddItem(relationships);
				}

				return relationshipList;
			}
			//WI Types Source IDs we want only get collection events
			else if (relationshipKey == RelationshipKeys.Workflow.Event.SourceIDs)
			{
				RepositoryRelationshipItemDataList relationshipList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

				//Get workitemtypexwfevent entries table
				Dictionary<long, List<Schema.workitemtypexwfevent>> allListsXTypes = dataAccess.LoadRelatedDataObjects<Schema.workitemtypexwfevent>(Schema.workitemtypexwfevent.Columns.WFEVENTNUM, null);

				//loop through wf events and create a relationship item data for all event item data
				var whereClause = new WhereClause();
				// Unlike the TaskList branch, this branch ignores the context's where clause and
				// reads only events whose SCOPE column is 0.
				whereClause.Add(Schema.wfevent.Columns.SCOPE, 0);
				foreach (Schema.wfevent item in dataAccess.LoadAll2<Schema.wfevent>(whereClause))
				{
					// Events without a task list are skipped here too, even if they have work item
					// type links.
					if (item.tasklistnum == 0)
					{
						continue;
					}

					var relationships = new RepositoryRelationshipItemData(item.wfeventnum);

					// The element type comes from the content type unless the event source
					// overrides it, for example a source of 6 gives TypePanel and 7 gives
					// DashboardType, matching the mapping in ExecuteCommand.
					WorkItemType contentType = (WorkItemType)item.wfcontenttype;
					long wiType = (long)contentType.GetRepositoryItemType();
					if (item.wfeventsource == 6)
					{
						wiType = (long)RepositoryItemType.TypePanel;
					}
					else if (item.wfeventsource == 7)
					{
						wiType = (long)RepositoryItemType.DashboardType;
					}
					// Each linked row becomes an element with ID set to its workitemtypenum and
					// TYPE set to this event's wiType; wiType is declared inside the loop, so each
					// lambda captures its own event's value.
					relationships.AddRelationships(allListsXTypes,
						(element, val) =>
						{
							element["ID"] = val.workitemtypenum;
							element["TYPE"] = wiType;
						});

					relationshipList.AddItem(relationships);
				}

				return relationshipList;
			}

			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}

		/// <summary>
		/// Returns null when the command carries no wfevent or no rule is broken; otherwise returns
		/// the first uniqueness error found.
		/// </summary>
		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			var dataObject = commandData.GetDataObject<Schema.wfevent>();
			if (dataObject == null)
			{
				return null;
			}

			CommandValidationError retVal;

			WFEventScopeType scopeType = (WFEventScopeType)dataObject.scopetype;

			// The conditions are tested in order, so a Queue-scope event always takes this generic
			// unique-name check, even for CreateWorkflowEventFromOtherLifeCycle, and never reaches
			// the queue-name check below.
			if (command == RepositoryCommandType.AddExistingWorkflowEventToQueue ||
				command == RepositoryCommandType.CreateWorkflowEvent ||
				(command == RepositoryCommandType.UpdateWorkflowEvent && scopeType == WFEventScopeType.Collection) ||
				scopeType == WFEventScopeType.Queue)
			{
				//Check for unique names
				if (IsUniqueNameViolation<Schema.wfevent>(context, 
					commandData, 
					RepositoryItemType.WorkflowLifeCycle, 
					Schema.wfevent.Columns.SCOPE, 
					null, 
					out retVal))
				{
					return retVal;
				}

			}
			else if (command == RepositoryCommandType.CreateWorkflowEventFromOtherLifeCycle || 
				(command == RepositoryCommandType.UpdateWorkflowEvent && 
				scopeType == WFEventScopeType.Life))
			{
				// The queue-name check runs only when the command carries a LifeCycleID greater
				// than 0; a missing property reads as 0 and skips it.
				var LCNum = commandData.GetProperty(CommandProperties.WorkflowEvent.LifeCycleID, 0L);
				if (LCNum > 0)
				{
					// For updates, the event's own resolved number is excluded so that keeping its
					// current name does not collide with itself; creates exclude nothing (0).
					var excludeNum = command == RepositoryCommandType.UpdateWorkflowEvent ? context.AllocateIDIfRequired(RepositoryItemType.WorkflowEventBlock, 0, dataObject.wfeventnum) : 0;
					//Validate the name is unique across other events in the queue
					bool inUse = context.GetDataAccess<WFRepositoryDataAccess>().InWFQueueEventNameInUse(LCNum, dataObject.wfeventname, excludeNum);
					if (inUse)
					{
						return new CommandValidationError(new ItemID(RepositoryItemType.WorkflowEventBlock, dataObject.wfeventnum), CommandValidationErrorType.NameUniqueConstraint);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Only the workflow-configuration permission is consulted, whatever the command type;
		/// throwException chooses between throwing and returning false.
		/// </summary>
		public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
		{
			var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
			bool hasPrivileges = permissionService.CanConfigureWorkflow(session);

			if (!hasPrivileges && throwException)
			{
				throw new NotEnoughPermissionException();
			}

			return hasPrivileges;
		}

		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			ExecuteCommandResults results = new ExecuteCommandResults();

			long eventNum = 0;
			var dac = context.GetDataAccess<WFRepositoryDataAccess>();

			var dbObject = commandData.GetDataObject<Schema.wfevent>();

			if (dbObject != null)
			{
				// IDs are resolved before the switch so that every branch and the change logging
				// at the end see the resolved event number; seqnum is set equal to that number.
				dbObject.wfeventnum = context.AllocateIDIfRequired(RepositoryItemType.WorkflowEventBlock, 0, dbObject.wfeventnum);
				dbObject.seqnum = dbObject.wfeventnum;

				// The resolved task list number may be replaced in AddWorkflowEvent when the
				// command also carries a task list row.
				dbObject.tasklistnum = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0, dbObject.tasklistnum);

				eventNum = dbObject.wfeventnum;
			}

			switch (command)
			{
				// Delete reads the event ID from a command property, so it does not need a wfevent
				// data object.
				case RepositoryCommandType.DeleteWorkflowEvent:
					DeleteWorkflowEvent(context, commandData);
					break;
				case RepositoryCommandType.CreateWorkflowEvent:
					// Create, add and update need the wfevent row and fail early without it,
					// before anything is written.
					if (dbObject == null)
					{
						throw new InvalidOperationException("The database object could not be found");
					}
					results.Merge(AddWorkflowEvent(dbObject, command, context, commandData));
					break;
				case RepositoryCommandType.CreateWorkflowEventFromOtherLifeCycle:
				case RepositoryCommandType.AddExistingWorkflowEventToQueue:
					if (dbObject == null)
					{
						throw new InvalidOperationException("The database object could not be found");
					}
					results.Merge(AddWorkflowEvent(dbObject, command, context, commandData));
					break;
				case RepositoryCommandType.UpdateWorkflowEvent:
					if (dbObject == null)
					{
						throw new InvalidOperationException("The database object could not be found");
					}
					results.Merge(UpdateWorkflowEvent(dbObject, context, commandData));
					break;
				case RepositoryCommandType.RemoveWorkflowEventFromLifeCycle:
					{
						// The remove commands carry only IDs; the owning lifecycle is recorded as
						// modified before the link is removed.
						eventNum = context.AllocateIDIfRequired(RepositoryItemType.WorkflowEventBlock, 0, commandData.GetProperty(CommandProperties.WorkflowEvent.EventID, 0L));
						var LCNum = context.AllocateIDIfRequired(RepositoryItemType.WorkflowLifeCycle, 0, commandData.GetProperty(CommandProperties.WorkflowEvent.LifeCycleID, 0L));
						RecordChange(RepositoryItemChanged.FromCommand<Schema.lifecycle>(RepositoryItemType.WorkflowLifeCycle, ChangeType.Modified, LCNum, context));
						dac.RemoveWorkflowEventFromLifeCycle(eventNum, LCNum);
					}
					break;
				case RepositoryCommandType.RemoveWorkflowEventFromQueue:
					{
						// Same pattern as the lifecycle removal, with the owning queue recorded as
						// modified.
						eventNum = context.AllocateIDIfRequired(RepositoryItemType.WorkflowEventBlock, 0, commandData.GetProperty(CommandProperties.WorkflowEvent.EventID, 0L));
						var queueNum = context.AllocateIDIfRequired(RepositoryItemType.WorkflowQueue, 0, commandData.GetProperty(CommandProperties.WorkflowEvent.QueueID, 0L));
						RecordChange(RepositoryItemChanged.FromCommand<Schema.lcstate>(RepositoryItemType.WorkflowQueue, ChangeType.Modified, queueNum, context));
						dac.RemoveWorkflowEventFromQueue(eventNum, queueNum);
					}
					break;
				case RepositoryCommandType.SetWorkItemTypesForWorkflowSystemEvent:
					{
						eventNum = context.AllocateIDIfRequired(RepositoryItemType.WorkflowEventBlock, 0, commandData.GetProperty(CommandProperties.WorkflowEvent.EventID, 0L));
						var contentType = commandData.GetProperty(CommandProperties.WorkflowEvent.ContentType, 0L);
						long eventSource = commandData.GetProperty(CommandProperties.WorkflowEvent.EventSource, 0L);

						RepositoryItemType childType = RepositoryItemType.Unknown;

						// The event source picks the item type used to resolve the IDs below; any
						// source not listed is treated as DocumentType.
						switch (eventSource)
						{
							case 4L://WFEventSource.BrowserCustomButtons
								childType = RepositoryItemType.WorkItemType;
								break;
							case 6L://WFEventSource.TypePanel
								childType = RepositoryItemType.TypePanel;
								break;
							case 7L://WFEventSource.DashboardType
								childType = RepositoryItemType.DashboardType;
								break;
							default:
								childType = RepositoryItemType.DocumentType;
								break;
						}

						var wiTypeIDs = commandData.GetInt64ArrayProperty(CommandProperties.WorkflowEvent.EventSourceIDs);

						// Each ID is resolved in place. Negative IDs of type panels and work item
						// types also queue a client refresh of the allocated ID: for example, if
						// -3 resolves to 1205, the client is told to refresh 1205 and the array
						// holds 1205.
						for (var z = 0; z < wiTypeIDs.Length; z++)
						{
							//The commandDataConverter wont know about client side ids.
							//we don't set the refresh id or delete remote because this event is watched by the configService, not the client.
							//there is no reconcile of this item in local server where the local id is zero.
							if (childType == RepositoryItemType.TypePanel)
							{ //if panel
								if (wiTypeIDs[z] < 0)
								{ //and new
									results.RefreshClientItem(RepositoryItemType.TypePanel, context.AllocateIDIfRequired(childType, 0, wiTypeIDs[z])); //refresh it
								}
							}
							else if (childType == RepositoryItemType.WorkItemType)
							{ //if work item type
								if (wiTypeIDs[z] < 0)
								{ //and new
									results.RefreshClientItem(RepositoryItemType.WorkItemType, context.AllocateIDIfRequired(childType, 0, wiTypeIDs[z])); //refresh it
								}
							}

							wiTypeIDs[z] = context.AllocateIDIfRequired(childType, 0, wiTypeIDs[z]);

						}

						// The event is then linked to the resolved IDs, so no negative ID reaches
						// the data access.
						dac.SetWorkItemTypesForWorkflowSystemEvent(eventNum, eventSource, wiTypeIDs);
					}
					break;

			}

			// The three add commands log Created using dbObject's number, which the earlier checks
			// guarantee is set. Removals and deletes log nothing here because they record their
			// own changes. Every other command logs Modified only when it produced a positive
			// event number.
			if (command == RepositoryCommandType.CreateWorkflowEvent ||
				command == RepositoryCommandType.CreateWorkflowEventFromOtherLifeCycle ||
				command == RepositoryCommandType.AddExistingWorkflowEventToQueue)
			{
				LogRepositoryItemChange(context, dbObject.wfeventnum, results, RepositoryItemChangeType.Created);
			} //don't do this stuff if we are going to delete it
			else if (command != RepositoryCommandType.RemoveWorkflowEventFromQueue &&
					   command != RepositoryCommandType.RemoveWorkflowEventFromLifeCycle &&
					   command != RepositoryCommandType.DeleteWorkflowEvent && eventNum > 0)
			{
				LogRepositoryItemChange(context, eventNum, results, RepositoryItemChangeType.Modified);
			}

			return results;
		}

		private ExecuteCommandResults AddWorkflowEvent(Schema.wfevent dbObject, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			// Collects results such as the lifecycle config version update made through
			// UpdateLifeCycleConfigVersion.
			ExecuteCommandResults results = new ExecuteCommandResults();
			var wfAccess = context.GetDataAccess<WFRepositoryDataAccess>();

			//tasklist
			var tasklist = commandData.GetDataObject<Schema.tasklist>();
			// An optional task list row is inserted first and flagged as a system task list, so
			// its number can be stored on the event before the event row is inserted.
			if (tasklist != null)
			{
				WFTaskListHandler.AllocateIDsIfRequired(context, tasklist);
				tasklist.flags = FlagUtility.SetFlag(tasklist.flags, TaskListFlags.SystemTaskList, true);
				wfAccess.Insert(tasklist);
				//attach the task list id to the event
				dbObject.tasklistnum = tasklist.tasklistnum;
			}

			UpdateLifeCycleConfigVersion(results, dbObject.scope);

			// For Create the scope is resolved as a lifecycle ID, for CreateFromOtherLifeCycle as
			// a queue ID, and for AddExisting the scope is inserted as given.
			if (command == RepositoryCommandType.CreateWorkflowEvent)
			{
				dbObject.scope = context.AllocateIDIfRequired(RepositoryItemType.WorkflowLifeCycle, 0, dbObject.scope);
				wfAccess.Insert(dbObject);
			}
			else if (command == RepositoryCommandType.CreateWorkflowEventFromOtherLifeCycle)
			{
				dbObject.scope = context.AllocateIDIfRequired(RepositoryItemType.WorkflowQueue, 0, dbObject.scope);
				wfAccess.Insert(dbObject);
			}
			else
			{
				wfAccess.Insert(dbObject);
			}
			//clear out existing properties
			wfAccess.DeleteAllWorkflowEventConfigurationProperties(dbObject.wfeventnum);

			//write them one by one.
			foreach (Schema.wfeventprops dbProp in commandData.GetDataObjects<Schema.wfeventprops>())
			{
				// Every property row is re-pointed at the resolved event number; the old rows were
				// deleted just above, so the command's list replaces the stored properties rather
				// than merging with them.
				dbProp.wfeventnum = dbObject.wfeventnum;
				wfAccess.Insert(dbProp);
			}


			return results;
		}

		/// <summary>
		/// Updates the event row in place and then replaces its property rows the same way
		/// AddWorkflowEvent does; no task list row is handled here.
		/// </summary>
		private ExecuteCommandResults UpdateWorkflowEvent(Schema.wfevent dbObject, SaveContext context, RepositoryCommandData commandData)
		{
			ExecuteCommandResults results = new ExecuteCommandResults();
			var wfAccess = context.GetDataAccess<WFRepositoryDataAccess>();

			UpdateLifeCycleConfigVersion(results, dbObject.scope);

			wfAccess.Update(dbObject);
			//clear out existing properties
			wfAccess.DeleteAllWorkflowEventConfigurationProperties(dbObject.wfeventnum);

			//write them one by one.
			foreach (Schema.wfeventprops dbProp in commandData.GetDataObjects<Schema.wfeventprops>())
			{
				// Same replace step as in AddWorkflowEvent: all rows are removed, then each row
				// sent with the command is inserted under this event's number.
				dbProp.wfeventnum = dbObject.wfeventnum;
				wfAccess.Insert(dbProp);
			}

			return results;
		}

		/// <summary>
		/// Records the deletion, then removes the event either by a row delete or through the API,
		/// depending on its scope type.
		/// </summary>
		private void DeleteWorkflowEvent(SaveContext context, RepositoryCommandData commandData)
		{
			var wfAccess = context.GetDataAccess<WFRepositoryDataAccess>();
			long eventNum = context.AllocateIDIfRequired(RepositoryItemType.WorkflowEventBlock, 0, commandData.GetProperty(CommandProperties.WorkflowEvent.EventID, 0L));
			// This may return null when no row has the resolved number.
			var dbObject = wfAccess.GetDataObjectByID<Schema.wfevent>(Schema.wfevent.Columns.WFEVENTNUM, eventNum);

			MigrationItemType migrationItemType = MigrationItemType.CollectionWorkflowEvent;
			string objectName = string.Empty;
			if (dbObject != null)
			{
				objectName = dbObject.wfeventname;
				// The migration type follows the event source: lifecycle, queue, or collection for
				// anything else, including a missing row.
				migrationItemType = dbObject.wfeventsource == (long)WFEventSource.WorkflowLifeCycle ?
																				MigrationItemType.LifeCycleWorkflowEvent :
																				dbObject.wfeventsource == (long)WFEventSource.WorkflowQueue ?
																				MigrationItemType.QueueWorkflowEvent :
																				MigrationItemType.CollectionWorkflowEvent;
			}
			// The change is recorded even for a missing row, with an empty name and the collection
			// migration type.
			RecordChange(RepositoryItemChanged.FromCommand<Schema.wfevent>(RepositoryItemType.WorkflowEventBlock, ChangeType.Deleted, eventNum, objectName, migrationItemType));

			// A missing event leaves dbObject null here, so there is nothing left to delete once
			// the change has been recorded above.
			if (dbObject == null)
			{
				return;
			}

			// A positive scopetype means the event belongs
			// to a lifecycle or queue and gets a plain row delete; zero or below goes through the
			// API delete for system events.
			if (dbObject.scopetype > 0)
			{//don't do smart system delete of lifecycle or queue events
				wfAccess.DeleteWorkflowEvent(eventNum);
			}
			else //This is a system event. Must use the smart delete to unhook it correctly.
			{
				// The system-event delete runs inside the save's own transaction, so it commits or
				// rolls back together with the rest of the command.
				var api = ApiFactory.CreateApi(context.Session);
				api.Configuration.DeleteSystemEvent(context.TransactionScope.Transaction, eventNum);
			}

			return;
		}

	}
}
