/*
 * Repository handler for workflow rules. It serializes rule rows with their task configuration and
 * their on-true and on-false task list links, validates names, and executes add, import-copy,
 * update and delete. ExecuteCommand first maps the rule, workspace, task list and scope-dependent
 * subscope IDs through the save context, then hands add, import and update to AddOrUpdateRule.
 * That method inserts the two task lists for new rules, converts the incoming studio configuration
 * into the rule type's typed configuration and saves it, restores three rule flags, and inserts or
 * updates the row. Delete records the change before removing the rule through the configuration
 * API.
 */
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Configuration.Repository.Workflow;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.Core.Configuration;
using Meldanix.Workflow.Core.Tasks;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using DatabaseFlags = Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
	[RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.Rule, typeof(ruletable), "rulenum", "rulename")]
	[RepositoryCommand(RepositoryCommandType.AddRule)]
	[RepositoryCommand(RepositoryCommandType.ImportCopyRule)]
	[RepositoryCommand(RepositoryCommandType.UpdateRule)]
	[RepositoryCommand(RepositoryCommandType.DeleteRule)]
	internal class WFRuleHandler : WFRepositoryItemBase
	{
		public WFRuleHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		/// <summary>
		/// Builds one item per kept rule, holding its row, a "Configuration" element and
		/// created/modified timestamps. The task configuration cache is created once for the data
		/// source and reused for every rule.
		/// </summary>
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context, System.Threading.CancellationToken cancellation)
		{
			RepositoryItemDataList list = new RepositoryItemDataList(ItemType);
			RepositoryItemTimestampMap timestampMap = GetTimestampMap(context, dataAccess);
			WhereClause where = BuildInitialSerializeWhereClause(context);
			ITaskManagerService requiredService = ServiceProvider.GetRequiredService<ITaskManagerService>();
			ITaskConfigurationProvider requiredService2 = ServiceProvider.GetRequiredService<ITaskConfigurationProvider>();
			var appCache = requiredService2.CreateCache(session.DataSourceName);
			long num = 0L;
			var options = new GetTaskConfigurationOptions { ThrowOnTaskLoadFailure = false };
			foreach (ruletable item in dataAccess.LoadAll2<ruletable>(where))
			{
				// num counts only rules added to the list. Cancellation is therefore checked at 0,
				// 500, 1000 added rules, and again on every skipped row while the count sits on
				// such a multiple, including all rows before the first one is added.
				if (num % 500 == 0L)
				{
					cancellation.ThrowIfCancellationRequested();
				}
				try
				{
					// Rows whose scope is 0 or -1 and whose subscope is 0 are left out of the list
					// entirely.
					if ((item.scope == 0 || item.scope == -1) && item.subscope == 0)
					{
						continue;
					}
					ServerRepositoryItemData serverRepositoryItemData = new ServerRepositoryItemData(item.rulenum);
					serverRepositoryItemData.AddDataObject(item);
					Guid guid;
					// A rule of type Any takes its type from the stored addintypeid, falling back
					// to the random-outcome conditional type when that text is not a valid GUID.
					// Every other rule type maps directly to its fixed type ID.
					if (item.ruletype == (long)RuleType.Any)
					{
						if (!Guid.TryParse(item.addintypeid, out guid))
						{
							guid = WorkflowUtils.GetRuleTypeID(RuleType.Conditional_RandomOutcome);
						}
					}
					else
					{
						guid = WorkflowUtils.GetRuleTypeID((RuleType)item.ruletype);
					}
					// The row's addintypeid is overwritten with the primary task type ID for that
					// GUID, so the string it carries from here on is the primary ID.
					item.addintypeid = requiredService.GetPrimaryTaskTypeID(guid).ToString();
					Element configuration = ((TaskConfigurationImpl)requiredService2.GetStudioTaskConfiguration<ruletable>(appCache, item.rulenum, options)).ToElement();
					serverRepositoryItemData.AddElement("Configuration", configuration);
					AddItemCreatedAndLastModifiedTimestamps(timestampMap, item.rulenum, serverRepositoryItemData);
					list.AddItem(serverRepositoryItemData);
					num++;
				}
				catch (Exception ex)
				{
					// Logs which rule failed, then rethrows, so one failing rule stops the whole
					// serialization.
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + item.rulenum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return list;
		}

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			// Only the on-true and on-false task list keys are handled here. Each rule yields one
			// entry, holding the matching task list number, or no relationship when that number is
			// 0. Other keys go to the base class.
			if (relationshipKey == RelationshipKeys.Workflow.Rule.OnTrueTaskList || relationshipKey == RelationshipKeys.Workflow.Rule.OnFalseTaskList)
			{
				RepositoryRelationshipItemDataList repositoryRelationshipItemDataList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
				WhereClause where = BuildInitialSerializeWhereClause(context);
				foreach (ruletable item in dataAccess.LoadAll2<ruletable>(where))
				{
					RepositoryRelationshipItemData repositoryRelationshipItemData = new RepositoryRelationshipItemData(item.rulenum);
					if (relationshipKey == RelationshipKeys.Workflow.Rule.OnTrueTaskList)
					{
						if (item.succactionlistnum != 0)
						{
							repositoryRelationshipItemData.AddRelationship(item.succactionlistnum);
						}
					}
					else if (relationshipKey == RelationshipKeys.Workflow.Rule.OnFalseTaskList && item.failactionlistnum != 0)
					{
						repositoryRelationshipItemData.AddRelationship(item.failactionlistnum);
					}
					repositoryRelationshipItemDataList.AddItem(repositoryRelationshipItemData);
				}
				return repositoryRelationshipItemDataList;
			}
			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}

		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			// Delete is not validated. The other three commands fail on a duplicate rule name.
			if (command == RepositoryCommandType.AddRule || command == RepositoryCommandType.ImportCopyRule || command == RepositoryCommandType.UpdateRule)
			{
				if (IsWFActionOrRuleUniqueNameViolation<ruletable>(context, commandData, out var commandValidationError))
				{
					return commandValidationError;
				}
			}
			return null;
		}

		public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
		{
			// This is the same check as the repository property handler's. False is returned, or
			// raised as NotEnoughPermissionException when throwException is set.
			bool num = ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow(session);
			if (!num && throwException)
			{
				throw new NotEnoughPermissionException();
			}
			return num;
		}

		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, System.IProgress<RepositoryProgressInfo> progress)
		{
			ExecuteCommandResults result = ExecuteCommandResults.None;
			WFRepositoryDataAccess wFRepositoryDataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
			ruletable dataObject = commandData.GetDataObject<ruletable>();
			// Each ID passes through AllocateIDIfRequired before any command runs. AddOrUpdateRule
			// and the insert then see allocated database IDs for the rule, its workspace scope and
			// both task lists.
			if (dataObject != null)
			{
				dataObject.rulenum = context.AllocateIDIfRequired(RepositoryItemType.Rule, 0L, dataObject.rulenum);
				dataObject.scope = context.AllocateIDIfRequired(RepositoryItemType.Workspace, 0L, dataObject.scope);
				dataObject.succactionlistnum = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0L, dataObject.succactionlistnum);
				dataObject.failactionlistnum = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0L, dataObject.failactionlistnum);
				// The subscope's item type depends on scope: -2 maps it as a remote user space, -1
				// as a life cycle and 0 as a task list. Any other scope leaves subscope unchanged.
				if (dataObject.scope == -2)
				{
					dataObject.subscope = context.AllocateIDIfRequired(RepositoryItemType.WorkflowRemoteUserSpace, 0L, dataObject.subscope);
				}
				else if (dataObject.scope == -1)
				{
					dataObject.subscope = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0L, dataObject.subscope);
				}
				else if (dataObject.scope == 0)
				{
					dataObject.subscope = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0L, dataObject.subscope);
				}
			}
			switch (command)
			{
			case RepositoryCommandType.AddRule:
			case RepositoryCommandType.ImportCopyRule:
			case RepositoryCommandType.UpdateRule:
				// Without a data object these three commands do nothing and return None.
				if (dataObject != null)
				{
					result = AddOrUpdateRule(command, dataObject, context, commandData);
				}
				break;
			case RepositoryCommandType.DeleteRule:
			{
				// Delete reads the rule ID from the RuleID property rather than from a data
				// object, and maps it through the same allocation.
				long id = context.AllocateIDIfRequired(RepositoryItemType.Rule, 0L, commandData.GetProperty("RuleID", 0L));
				ruletable dataObjectByID = wFRepositoryDataAccess.GetDataObjectByID<ruletable>(ruletable.Columns.RULENUM, id);
				MigrationItemType itemType = MigrationItemType.Unknown;
				string itemName = string.Empty;
				// The row is read before deletion so the change record can carry its name and a
				// migration type. Scope 0 gives TaskList, -1 gives LifeCycle, and any other
				// negative scope gives RemoteScopeTaskList; a positive scope or a missing row
				// leaves Unknown.
				if (dataObjectByID != null)
				{
					itemName = dataObjectByID.rulename;
					if (dataObjectByID.scope <= 0)
					{
						itemType = ((dataObjectByID.scope == 0L) ? MigrationItemType.TaskList : ((dataObjectByID.scope != -1) ? MigrationItemType.RemoteScopeTaskList : MigrationItemType.LifeCycle));
					}
				}
				RecordChange(RepositoryItemChanged.FromCommand<ruletable>(RepositoryItemType.Rule, Meldanix.Common.Core.ChangeControl.ChangeType.Deleted, id, itemName, itemType));
				// The rule is deleted within the save context's transaction, and Delete returns
				// None.
				ApiFactory.CreateApi(context.Session).Configuration.DeleteRule(context.TransactionScope.Transaction, id);
				break;
			}
			}
			return result;
		}

		/// <summary>
		/// Returns its own results object, which carries the life-cycle callback and the change log
		/// entries added below.
		/// </summary>
		private ExecuteCommandResults AddOrUpdateRule(RepositoryCommandType command, ruletable dbObject, SaveContext context, RepositoryCommandData commandData)
		{
			ExecuteCommandResults executeCommandResults = new ExecuteCommandResults();
			if (command == RepositoryCommandType.AddRule)
			{
				Log(context.Session, "Adding rule [" + dbObject.rulenum + "] " + dbObject.rulename + "...");
			}
			else
			{
				Log(context.Session, "Updating rule [" + dbObject.rulenum + "] " + dbObject.rulename + "...");
			}
			// The rule row, and below it any new task lists, are stamped with the studio version
			// of this save.
			dbObject.configversion = context.StudioVersionAsInt32;
			// The rule's scope is passed as the life-cycle ID, so a scope of 0 or -1 queues no
			// callback.
			UpdateLifeCycleConfigVersion(executeCommandResults, dbObject.scope);
			WFRepositoryDataAccess dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
			// Only new and imported rules get their two task lists. Each comes from the command
			// data under OnTrueTaskList or OnFalseTaskList, gets its IDs allocated, and is
			// inserted before the rule row itself.
			if (command == RepositoryCommandType.AddRule || command == RepositoryCommandType.ImportCopyRule)
			{
				tasklist dataObject = commandData.GetDataObject<tasklist>("OnTrueTaskList");
				WFTaskListHandler.AllocateIDsIfRequired(context, dataObject);
				dataObject.configversion = context.StudioVersionAsInt32;
				dataAccess.Insert(dataObject);
				tasklist dataObject2 = commandData.GetDataObject<tasklist>("OnFalseTaskList");
				WFTaskListHandler.AllocateIDsIfRequired(context, dataObject2);
				dataObject2.configversion = context.StudioVersionAsInt32;
				dataAccess.Insert(dataObject2);
				long num = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0L, commandData.GetProperty("ParentTaskListID", 0L));
				// A parent task list ID of 0 means no parent link. Otherwise an added rule is
				// appended as a task at the parent's next sequence number, while an imported copy
				// is linked as a filter rule.
				if (num != 0)
				{
					if (command == RepositoryCommandType.AddRule)
					{
						long nextTaskSeqNumInTaskList = dataAccess.GetNextTaskSeqNumInTaskList(num);
						dataAccess.InsertTaskList2TaskLink(num, dbObject.rulenum, Meldanix.Core.Workflow.Common.Flags.TaskListxTaskFlags.TASKXPARENT, nextTaskSeqNumInTaskList);
					}
					else
					{
						dataAccess.InsertFilterRuleLink(num, dbObject.rulenum);
					}
				}
			}
			// The incoming flags are kept in incomingRuleFlags because the configuration save can change
			// dbObject.flags. The three rule flags read below are copied back from this copy
			// afterwards.
			long incomingRuleFlags = dbObject.flags & 671744L;
			// The stored rule type is derived from this GUID, so ruletype always follows
			// addintypeid. A malformed GUID throws here, outside the try, so that error is not
			// wrapped in SetRuleConfigurationException.
			Guid ruleTypeID = new Guid(dbObject.addintypeid);
			dbObject.ruletype = (int)global::Meldanix.Workflow.Core.WorkflowUtils.GetRuleTypeFromRuleTypeID(ruleTypeID);
			// Portfolio relation elements inside the configuration are deserialized through the
			// save context.
			ITaskConfiguration taskConfiguration = new TaskConfigurationImpl(commandData.GetElement("Configuration"), (Meldanix.Public.IElement element) => PortfolioRelationSerializer.DeserializeToIPortfolioRelation(context, (Element)element));
			ITaskManagerService requiredService = ServiceProvider.GetRequiredService<ITaskManagerService>();
			ITaskConfigurationProvider requiredService2 = ServiceProvider.GetRequiredService<ITaskConfigurationProvider>();
			try
			{
				// Temporary item IDs inside the configuration are replaced before the type service
				// sees it.
				PreprocessTaskConfiguration(context, taskConfiguration);
				ITaskTypeConfigurationService2 service;
				if (requiredService.TryGetServiceForTaskType<ITaskTypeConfigurationService2>(ruleTypeID, out service))
				{
					PreDatabaseSaveConfigurationArgs preDatabaseSaveConfigurationArgs = new PreDatabaseSaveConfigurationArgs(taskConfiguration, (RepositoryItemType t, long i) => context.AllocateIDIfRequired(t, 0L, i));
					// The type service may rewrite the configuration, allocating IDs through the
					// same context. When it reports a change, the client is sent the updated
					// configuration for this rule.
					if (service.OnPreDatabaseSaveConfiguration(preDatabaseSaveConfigurationArgs))
					{
						context.RefreshClientTaskConfiguration(new ItemID(RepositoryItemType.Rule, dbObject.rulenum), taskConfiguration);
					}
				}
				// If the rule type has no configuration service or no typed configuration, new and
				// imported rules are saved without a typed configuration, but an update throws.
				if (service == null || service.ConfigurationType == null)
				{
					if (command != RepositoryCommandType.AddRule && command != RepositoryCommandType.ImportCopyRule)
					{
						throw new Exception($"Rule type {ruleTypeID} does not support saving its configuration using ITaskConfigurationProvider");
					}
				}
				else if (!(Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance(ServiceProvider.Provider, service.ConfigurationType) is IStudioTaskConfigurationConversion studioTaskConfigurationConversion))
				{
					// The same split applies when the created configuration object cannot convert
					// from the studio form.
					if (command != RepositoryCommandType.AddRule && command != RepositoryCommandType.ImportCopyRule)
					{
						throw new Exception($"Rule type {ruleTypeID} does not support converting its studio configuration to the typed configuration");
					}
				}
				else
				{
					if (studioTaskConfigurationConversion is GenericTaskConfigurationBase genericTaskConfigurationBase)
					{
						// A generic configuration gets a fresh empty TaskConfiguration before the
						// conversion fills it.
						genericTaskConfigurationBase.TaskConfiguration = new TaskConfigurationImpl();
					}
					studioTaskConfigurationConversion.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, taskConfiguration);
					// The typed configuration is written within the save's transaction scope for
					// this rule number and type.
					requiredService2.SetTaskConfiguration(context.TransactionScope, dbObject.rulenum, ruleTypeID, dbObject, (ITaskTypeConfiguration)studioTaskConfigurationConversion);
				}
			}
			catch (Exception ex)
			{
				// Any failure in preprocessing, conversion or saving, including the two exceptions
				// thrown above, is rethrown with the rule's number and name.
				throw new SetRuleConfigurationException(dbObject.rulenum, dbObject.rulename, ex);
			}
			// Each of the three flags is set or cleared to match its bit in incomingRuleFlags. All
			// other bits keep whatever the configuration save left in dbObject.flags.
			dbObject.flags = FlagUtility.SetFlag(dbObject.flags, DatabaseFlags.RuleTableFlags.CONTINUEIFRULECHANGES, FlagUtility.IsFlagSet(incomingRuleFlags, DatabaseFlags.RuleTableFlags.CONTINUEIFRULECHANGES));
			dbObject.flags = FlagUtility.SetFlag(dbObject.flags, DatabaseFlags.RuleTableFlags.SKIPACTIONSONFAILURE, FlagUtility.IsFlagSet(incomingRuleFlags, DatabaseFlags.RuleTableFlags.SKIPACTIONSONFAILURE));
			dbObject.flags = FlagUtility.SetFlag(dbObject.flags, DatabaseFlags.RuleTableFlags.WAITFORACTIONTOFINISH, FlagUtility.IsFlagSet(incomingRuleFlags, DatabaseFlags.RuleTableFlags.WAITFORACTIONTOFINISH));
			// New and imported rules are logged as created, together with both task lists. An
			// update logs only the rule, as modified.
			if (command == RepositoryCommandType.AddRule || command == RepositoryCommandType.ImportCopyRule)
			{
				dataAccess.Insert(dbObject);
				LogRepositoryItemChange(context, dbObject.rulenum, executeCommandResults, RepositoryItemChangeType.Created);
				LogRepositoryItemChange(context, RepositoryItemType.TaskList, dbObject.succactionlistnum, executeCommandResults, RepositoryItemChangeType.Created);
				LogRepositoryItemChange(context, RepositoryItemType.TaskList, dbObject.failactionlistnum, executeCommandResults, RepositoryItemChangeType.Created);
			}
			else
			{
				dataAccess.Update(dbObject);
				LogRepositoryItemChange(context, dbObject.rulenum, executeCommandResults, RepositoryItemChangeType.Modified);
			}
			return executeCommandResults;
		}
	}
}
