using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Services;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    // Binds this handler to the TASKLIST item type and the tasklist data class, with the
    // tasklistnum and tasklistname column names. Each RepositoryCommand attribute names one
    // command type that the switch in ExecuteCommand handles.
    [RepositoryItem(RepositoryItemTypeGroup.WORKFLOW_DEFINITION, RepositoryItemType.TASKLIST, typeof(tasklist), "tasklistnum", "tasklistname")]
    [RepositoryCommand(RepositoryCommandType.AddTaskList)]
    [RepositoryCommand(RepositoryCommandType.UpdateTaskList)]
    [RepositoryCommand(RepositoryCommandType.DeleteTaskList)]
    [RepositoryCommand(RepositoryCommandType.AddTaskListToTaskList)]
    [RepositoryCommand(RepositoryCommandType.RemoveTaskListFromTaskList)]
    [RepositoryCommand(RepositoryCommandType.AddAdHocTask)]
    [RepositoryCommand(RepositoryCommandType.AddLoadBalancingWorkTaskList)]
    [RepositoryCommand(RepositoryCommandType.AddOnAbortTaskList)]
    [RepositoryCommand(RepositoryCommandType.AddSystemTask)]
    [RepositoryCommand(RepositoryCommandType.AddActionToTaskList)]
    [RepositoryCommand(RepositoryCommandType.AddFilterRuleToTaskList)]
    [RepositoryCommand(RepositoryCommandType.AddOnAbortTaskListToTaskList)]
    [RepositoryCommand(RepositoryCommandType.AddRuleToTaskList)]
    [RepositoryCommand(RepositoryCommandType.AddUserGroupToTaskList)]
    [RepositoryCommand(RepositoryCommandType.DeleteLoadBalancingWorkTaskList)]
    [RepositoryCommand(RepositoryCommandType.DeleteSystemTask)]
    [RepositoryCommand(RepositoryCommandType.RemoveActionFromTaskList)]
    [RepositoryCommand(RepositoryCommandType.RemoveAdHocTaskFromQueue)]
    [RepositoryCommand(RepositoryCommandType.RemoveFilterRuleFromTaskList)]
    [RepositoryCommand(RepositoryCommandType.RemoveOnAbortTaskListFromTaskList)]
    [RepositoryCommand(RepositoryCommandType.RemoveRuleFromTaskList)]
    [RepositoryCommand(RepositoryCommandType.RemoveUserGroupFromTaskList)]
    [RepositoryCommand(RepositoryCommandType.UpdateTaskListTasksSequence)]
    [RepositoryCommand(RepositoryCommandType.SetDocumentTypeIDsForSystemTask)]
    [RepositoryCommand(RepositoryCommandType.SetTaskListShortcut)]
    internal class WFTaskListHandler : WFRepositoryItemBase
    {
        #region Constructor

        // Takes the registration attribute and passes it to the base class unchanged. The
        // constructor holds no state of its own.
        public WFTaskListHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        #endregion

        #region Serialization

        // Loads the shortcut properties and the timestamp map once, before the loop, and then
        // builds one item per qualifying task list from lookups into those maps. This avoids a
        // query per task list.
        public override RepositoryItemDataList Serialize(Session session,
                                                         RepositoryDataAccess dataAccess,
                                                         SerializationContext context)
        {
            // The returned list is tagged with this handler's item type. It stays empty when no
            // task list passes the filters below.
            var repositoryItemDataList = new RepositoryItemDataList(ItemType);

            // The clause starts empty, and the loop fills it with one property-name condition per
            // entry.
            var wc = new WhereClause();
            // Only the Shortcut property is loaded. Each additional name in this array is OR-ed
            // into the filter.
            string[] tasklistProps = new[]
            {
                Shortcut
            };
            foreach (var tasklistProp in tasklistProps)
            {
                // With the single Shortcut entry, the filter is PROPERTYNAME = Shortcut. Adding a
                // second name would also load rows whose name matches either value.
                wc.Add(tasklistprops.Columns.PROPERTYNAME, tasklistProp, Connector.Or);
            }

            // The result is a map from tasklistnum to that list's matching property rows. It is
            // read below with TryGetValue, so lists with no shortcut row have no key.
            var taskListPropMap =
                dataAccess.LoadRelatedDataObjects<tasklistprops>(
                                                                 tasklist.Columns.TASKLISTNUM,
                                                                 wc);

            // This map holds the created and modified timestamps that are attached to each
            // exported item below.
            var timestampMap = GetTimestampMap(context, dataAccess);

            // The base clause comes from the serialization context, so only the rows it selects
            // reach the scope and flag filters of the loop below.
            var whereClause = BuildInitialSerializeWhereClause(context);

            // Worked cases for the scope filter: scope 5 with subscope 0 is exported, scope 0 with
            // subscope 12 is exported, and scope -1 with subscope 0 is skipped. Scope -2 with
            // subscope 0 is also exported, because only 0 and -1 count as having no scope.
            var taskList = dataAccess.LoadAll2<tasklist>(whereClause);
            // Only task lists with a real lifecycle scope, or with a non-zero subscope, are
            // exported. A task list whose scope is 0 or -1 and whose subscope is 0 is skipped, and
            // so is any list flagged INTERNAL.
            foreach (var dbTaskList in
                     from t in taskList
                     where !(t.scope == 0L || t.scope == -1L) ||
                           !(t.subscope == 0L)
                     where !t.flags.IsFlagSet(TaskListFlags.INTERNAL)
                     select t)
            {
                // The try covers a single task list, so the catch below can name the id that
                // failed.
                try
                {
                    // Each exported item is keyed by the task list's own number, which is the
                    // value that relationship lists refer to.
                    var itemData = new ServerRepositoryItemData(dbTaskList.tasklistnum);

                    // The full tasklist row is attached, so every column of the row travels with
                    // the item.
                    itemData.AddDataObject(dbTaskList);

                    // The shortcut step is skipped both when the map has no entry for the id and
                    // when the entry holds no rows.
                    if (taskListPropMap.TryGetValue(dbTaskList.tasklistnum,
                                                    out var props) && props.Any())
                    {
                        // The raw property rows are wrapped so that the shortcut can be read by
                        // name.
                        var taskListProps = new ConfigurationProperties(props);
                        var shortcut =
                            taskListProps.GetPropertyAsString(Shortcut);
                        // A blank or whitespace-only shortcut is not exported.
                        if (!string.IsNullOrWhiteSpace(shortcut))
                        {
                            itemData.SetProperty(Shortcut,
                                                 shortcut);
                        }
                    }

                    // Timestamps are looked up by tasklistnum in the preloaded map and added to
                    // the item.
                    AddItemCreatedAndLastModifiedTimestamps(timestampMap,
                                                            dbTaskList.tasklistnum,
                                                            itemData);

                    // The item is added only after all of its parts are built, so a failure above
                    // leaves no half-built item in the list.
                    repositoryItemDataList.AddItem(itemData);
                }
                catch (Exception ex)
                {
                    // The message names the item type and the failing tasklistnum. The exception
                    // itself is logged on the next line.
                    ConfigurationLog.Write(
                                           $"An error occured while serializing {ItemType} with ID: {dbTaskList.tasklistnum}");
                    ConfigurationLog.Write(ex);
                    // The error is logged with the failing id and then rethrown, so one bad task
                    // list stops the whole export.
                    throw;
                }
            }

            // Items appear in the order the rows were loaded and then filtered.
            return repositoryItemDataList;
        }

        #endregion

        #region Serialize Relationships

        // Each supported relationship key is tested in turn, and the first match builds and
        // returns its list. A key that matches none of them is passed to the base class at the
        // end.
        public override RepositoryRelationshipItemDataList SerializeRelationships(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context,
            RepositoryRelationshipKey relationshipKey)
        {
            // User group links come straight from usergxtasklist through the base helper, using
            // TASKLISTNUM as the owning column and USERGROUPNUM as the linked column.
            if (relationshipKey == RelationshipKeys.Workflow.TaskList.UserGroups)
            {
                return CreateRelationshipList<usergxtasklist>(relationshipKey,
                                                              dataAccess,
                                                              usergxtasklist.Columns
                                                                  .TASKLISTNUM,
                                                              usergxtasklist.Columns
                                                                  .USERGROUPNUM);
            }

            // Filter rules are not read from a link table. They are tasklistprops rows named
            // FilterRule, each holding one rule id in propertyvalue.
            if (relationshipKey == RelationshipKeys.Workflow.TaskList.FilterRules)
            {
                // Only rows whose property name is FilterRule are selected.
                var whereClause =
                    new WhereClause
                    {
                        {
                            tasklistprops.Columns.PROPERTYNAME,
                            FilterRule
                        }
                    };

                // Sorting by ELEMENTLOC makes the exported rule order match the stored element
                // positions.
                var orderClause = new OrderClause
                {
                    tasklistprops.Columns.ELEMENTLOC
                };

                // The result maps each tasklistnum to its FilterRule rows, already in ELEMENTLOC
                // order.
                var taskListPropMap =
                    dataAccess.LoadRelatedDataObjects<tasklistprops>(
                                                                     tasklist.Columns
                                                                         .TASKLISTNUM,
                                                                     whereClause,
                                                                     orderClause);

                // Each propertyvalue is parsed with Convert.ToInt64. A value that is not numeric
                // throws and stops the whole export. The order follows ELEMENTLOC because of the
                // order clause above.
                var relationshipListData =
                    new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                // One entry is written per task list that has at least one FilterRule row. For
                // rows at ELEMENTLOC 1 with value "17" and ELEMENTLOC 2 with value "41", the entry
                // lists 17 and then 41.
                foreach (var item in taskListPropMap)
                {
                    // The entry is keyed by the owning tasklistnum taken from the map key.
                    var data = new RepositoryRelationshipItemData(item.Key);
                    // Every row's value becomes one relationship. A null value yields 0 under
                    // Convert.ToInt64.
                    data.AddRelationships(item.Value.Select(o =>
                                                                Convert
                                                                    .ToInt64(o
                                                                                .propertyvalue)));
                    relationshipListData.AddItem(data);
                }

                return relationshipListData;
            }

            // Exports at most one on-abort task list per parent task list.
            if (relationshipKey == RelationshipKeys.Workflow.TaskList.OnAbortTaskList)
            {
                // On-abort links are the tasklistxtask rows stored with seqnum -1.
                var whereClause =
                    new WhereClause
                    {
                        {
                            tasklistxtask.Columns.SEQNUM, -1
                        }
                    };

                // The map is keyed by the parent TASKLISTNUM and holds only that parent's seqnum
                // -1 rows.
                var taskListxTasks =
                    dataAccess.LoadRelatedDataObjects<tasklistxtask>(
                                                                     tasklistxtask.Columns
                                                                         .TASKLISTNUM,
                                                                     whereClause);

                var relationshipListData =
                    new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                // Every parent that has seqnum -1 rows is examined, but only parents with a
                // TASKLIST-flagged row are added below.
                foreach (var item in taskListxTasks)
                {
                    // The entry is created for each parent, but it is added to the list only
                    // inside the flag check.
                    var relationshipData = new RepositoryRelationshipItemData(item.Key);

                    foreach (var itemValue in item.Value)
                    {
                        // Only the first TASKLIST-flagged row is taken, and the break stops after
                        // it. This gives each parent at most one on-abort relationship. A parent
                        // with no such row gets no entry at all.
                        if ((itemValue.flags & (long) TaskListxTaskFlags.TASKLIST) ==
                            (long) TaskListxTaskFlags.TASKLIST)
                        {
                            // For an on-abort link, tasknum holds the id of the on-abort task
                            // list.
                            relationshipData.AddRelationship(itemValue.tasknum);
                            // The entry is added at the moment of the match, so it holds exactly
                            // one relationship.
                            relationshipListData.AddItem(relationshipData);
                            // Once a match is found, any later seqnum -1 rows of the same parent
                            // are ignored.
                            break;
                        }
                    }
                }

                return relationshipListData;
            }

            // Exports each task list's ordered child items, tagged by kind, from every
            // tasklistxtask row.
            if (relationshipKey == RelationshipKeys.Workflow.TaskList.TaskItems)
            {
                // No where clause is passed here, so every tasklistxtask row is loaded, on-abort
                // rows included. Those rows are filtered out inside the loop.
                var taskListxTasks =
                    dataAccess.LoadRelatedDataObjects<tasklistxtask>(
                                                                     tasklistxtask.Columns
                                                                         .TASKLISTNUM);

                var relationshipListData =
                    new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                // Every parent in the map gets an entry, even one whose rows are all skipped. Such
                // a parent ends up with an empty item list.
                foreach (var item in taskListxTasks)
                {
                    // The entry is keyed by the parent tasklistnum.
                    var relationshipData = new RepositoryRelationshipItemData(item.Key);

                    // Each pair holds the child's repository item type and its id, so that
                    // importers can tell rules, actions and nested lists apart.
                    var itemList =
                        new List<Tuple<RepositoryItemType, long>>();
                    // Items are exported in seqnum order, so the ordered list keeps the run order
                    // stored in tasklistxtask.
                    foreach (var itemValue in item.Value.OrderBy(o => o.seqnum)) // Orders by sequence number
                    {
                        // The type is set by exactly one of the branches below. Otherwise the row
                        // is skipped before it is used.
                        RepositoryItemType itemType;
                        // The TASKLIST bits are masked first, so NONTASK, ACTION and TASKLIST are
                        // compared as separate values within the same bit field. A NONTASK link
                        // exports as a filter rule, an ACTION link as a task list action, and a
                        // TASKLIST link as a nested task list.
                        if ((itemValue.flags & (long) TaskListxTaskFlags.TASKLIST) ==
                            (long) TaskListxTaskFlags.NONTASK)
                        {
                            // A NONTASK link is the shape written by AddRuleToTaskList, so rules
                            // come back as FILTER_RULE items.
                            itemType = RepositoryItemType.FILTER_RULE;
                        }
                        else if ((itemValue.flags & (long) TaskListxTaskFlags.TASKLIST) ==
                                 (long) TaskListxTaskFlags.ACTION)
                        {
                            // An ACTION link is the shape written by AddActionToTaskList.
                            itemType = RepositoryItemType.TASKLIST_ACTION;
                        }
                        else if ((itemValue.flags & (long) TaskListxTaskFlags.TASKLIST) ==
                                 (long) TaskListxTaskFlags.TASKLIST &&
                                 itemValue.seqnum != -1)
                        {
                            // The seqnum -1 check drops on-abort rows, which share the TASKLIST
                            // flag but are exported through the OnAbortTaskList key.
                            itemType = RepositoryItemType.TASKLIST;
                        }
                        else
                        {
                            // Rows that are on-abort links or that carry any other masked flag
                            // value are left out of the exported sequence.
                            continue; // Not a valid TaskListxTask link, skip it
                        }

                        // Only the child id is kept, and its seqnum is not exported. The order of
                        // the list stands in for the seqnum.
                        itemList.Add(new Tuple<RepositoryItemType, long>(itemType,
                                                    itemValue.tasknum));
                    }

                    // All of the child links are added at once, in the seqnum order built above.
                    relationshipData.AddRelationships(itemList);

                    relationshipListData.AddItem(relationshipData);
                }

                return relationshipListData;
            }

            // Exports which document types or work item types each content-typed system task is
            // assigned to.
            if (relationshipKey == RelationshipKeys.Workflow.TaskList.AssignedTo)
            {
                var relationshipListData =
                    new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                // The workflow data access object is needed here because
                // GetSystemTasksWithContentType is only found there.
                var dal = context.GetDataAccess<WFRepositoryDataAccess>();

                // Both link tables are loaded once, before the loop, keyed by TASKLISTNUM.
                var itemTypeTaskLinks =
                    dataAccess.LoadRelatedDataObjects<itemtypextasklist>(itemtypextasklist
                                                                             .Columns.TASKLISTNUM);
                // Work item type links are kept apart from the document type links above, because
                // the branch below picks one of the two maps for each system task.
                var workItemTypeTaskLinks =
                    dataAccess.LoadRelatedDataObjects<workitemtypextasklist>(workitemtypextasklist
                                                                                 .Columns.TASKLISTNUM);

                // Each returned system task gets exactly one entry, added in whichever branch
                // applies.
                foreach (var taskList in dal.GetSystemTasksWithContentType())
                {
                    // The entry is keyed by the system task's own tasklistnum.
                    var data = new RepositoryRelationshipItemData(taskList.tasklistnum);

                    // Work-item content lists take their TYPE from the list's own wfcontenttype
                    // and are linked through workitemtypextasklist. All other lists are treated as
                    // DOCUMENT content and linked through itemtypextasklist.
                    if (taskList.flags.IsFlagSet(TaskListFlags.WORKITEM_CONTENT))
                    {
                        // wfcontenttype is read as a WorkItemType, so every linked item is tagged
                        // with the repository type of that content type.
                        var contentType = (WorkItemType) taskList.wfcontenttype;
                        // The whole link map is passed along with a callback that fills ID from
                        // itemtypenum and TYPE from the content type for each link row that is
                        // used.
                        data.AddRelationships(workItemTypeTaskLinks,
                                              (element, val) =>
                                              {
                                                  element["ID"] = val.itemtypenum;
                                                  element["TYPE"] =
                                                      (long) contentType.GetRepositoryItemType();
                                              });

                        relationshipListData.AddItem(data);
                    }
                    else
                    {
                        // DOCUMENT is fixed here, so every linked item type in this branch is
                        // tagged with the repository type for documents.
                        var contentType = WorkItemType.DOCUMENT;

                        data.AddRelationships(itemTypeTaskLinks,
                                              (element, val) =>
                                              {
                                                  element["ID"] = val.itemtypenum;
                                                  element["TYPE"] =
                                                      (long) contentType.GetRepositoryItemType();
                                              });

                        relationshipListData.AddItem(data);
                    }
                }

                return relationshipListData;
            }

            // Relationship keys not handled above, if any, are served by the base implementation.
            return base.SerializeRelationships(session,
                                               dataAccess,
                                               context,
                                               relationshipKey);
        }
        #endregion

        #region Validation
        // Returns null for every command, whatever the command type or flags. A null result passes
        // the command on to execution.
        public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // Only the add, update and system task commands inspect the task list. Every other
            // command goes straight to the null return.
            switch (command)
            {
                // These three commands share the flag inspection below.
                case RepositoryCommandType.AddTaskList:
                case RepositoryCommandType.UpdateTaskList:
                case RepositoryCommandType.AddSystemTask:
                    // Check if it's not an adhoc or load balancing work task list.  We've split out their commands, so we need to adjust their validation.
                    var taskList = commandData.GetDataObject<tasklist>();

                    // The special-purpose list kinds are excluded here. Even so, this method never
                    // returns an error, whatever the flags.
                    if (!taskList.flags.IsFlagSet(TaskListFlags.ADHOC) &&
                        !taskList.flags.IsFlagSet(TaskListFlags
                                                      .EVENTWORKTASKLIST_EXTERNAL) &&
                        !taskList.flags.IsFlagSet(TaskListFlags
                                                      .EVENTWORKTASKLIST_INTERNAL) &&
                        !taskList.flags.IsFlagSet(TaskListFlags.EVENTLOGABORTHANDLER) &&
                        !taskList.flags.IsFlagSet(TaskListFlags.EVENTHANDLER) &&
                        !taskList.flags.IsFlagSet(TaskListFlags.LOADBALANCING) &&
                        !taskList.flags.IsFlagSet(TaskListFlags.EVENTABORT) &&
                        !taskList.flags.IsFlagSet(TaskListFlags.EVENTLOG) &&
                        !taskList.flags.IsFlagSet(TaskListFlags.EVENTQUERY) &&
                        !taskList.flags.IsFlagSet(TaskListFlags.SYSTEMEVENTTASK) &&
                        !taskList.flags2.IsFlagSet(TaskListFlags2.SYSTEMVERIFICATIONTASK) &&
                        !taskList.flags2.IsFlagSet(TaskListFlags2.SYSTEMVERIFICATIONBACKUP))
                    {
                        // At this time, no validation for adding a task list
                    }
                    // The break leaves the switch without setting any error.
                    break;
            }
            // A null result is returned for every command.
            return null;
        }
        #endregion

        #region Validate licenses and privileges

        // Only checks the session's right to configure workflow. The command type and command data
        // are not consulted.
        public override bool ValidateLicensesAndPrivileges(
            Session session,
            RepositoryCommandType commandType,
            RepositoryCommandData commandData,
            bool throwException)
        {
            // The permission service is resolved from the global service provider on every call.
            var hasPrivileges = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow(session);
            // When throwException is false, a caller without the privilege gets false back instead
            // of an exception.
            if (!hasPrivileges && throwException)
            {
                // The exception is raised only when the caller asked for one and the privilege is
                // missing.
                throw new NotEnoughPermissionException();
            }

            // The returned value is the privilege check itself, so a caller with the privilege
            // gets true in both modes.
            return hasPrivileges;
        }

        #endregion

        #region Execute Command

        // Runs one command in three stages: it prepares the task list object if one was sent,
        // dispatches on the command type, and then logs the repository change. The dispatched
        // methods share the SaveContext, its transaction and the results object.
        public override ExecuteCommandResults ExecuteCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            ServerRepositoryCommandData commandData,
            CancellationToken cancellation,
            IProgress<RepositoryProgressInfo> progress)
        {
            // This one results object collects merged results and logged changes, and it is what
            // the method returns.
            var results = new ExecuteCommandResults();

            // The workflow data access object is obtained once and passed to most of the command
            // methods.
            var dal = context.GetDataAccess<WFRepositoryDataAccess>();
            // Commands that only link or unlink items may arrive without a tasklist object, so
            // this can be null.
            var dbObject = commandData.GetDataObject<tasklist>();

            // The preparation steps run only when a task list object was sent. Link-only commands
            // skip them.
            if (dbObject != null)
            {
                // IDs are resolved before any other step, so every command below and the change
                // log work with final tasklistnum and scope values, not client placeholders.
                AllocateIDsIfRequired(context, dbObject);

                // The object is stamped with the running studio version on every command that
                // carries a task list, updates as well as adds.
                dbObject.configversion = context.StudioVersionAsInt32;

                // This uses the scope after allocation, so a placeholder scope has already been
                // replaced.
                UpdateLifeCycleConfigVersion(results, dbObject.scope);
            }

            // Every command listed in the class attributes has a case here. A command type with no
            // case does nothing in the switch but still reaches the logging below.
            switch (command)
            {
                // Add and update share one method, which branches on the command type.
                case RepositoryCommandType.AddTaskList:
                case RepositoryCommandType.UpdateTaskList:
                    if (dbObject == null)
                    {
                        // The message names the command, for example "dbObject cannot be null when
                        // executing UpdateTaskList".
                        throw new Exception(String.Format(
                                                          "dbObject cannot be null when executing {0}",
                                                          command.ToString()));
                    }

                    // The helper's results are merged into the shared results object.
                    results.Merge(AddOrUpdateTaskList(command, 
                                                      dbObject, 
                                                      context, 
                                                      commandData));

                    break;
                // A task list delete needs the tasklist object for its id.
                case RepositoryCommandType.DeleteTaskList:
                    if (dbObject == null)
                    {
                        throw new Exception(String.Format(
                                                          "dbObject cannot be null when executing {0}",
                                                          command.ToString()));
                    }

                    // The delete runs through the API inside the current save transaction, so it
                    // is committed or rolled back together with the rest of the save.
                    ApiFactory.CreateApi(context.Session).Configuration.DeleteTaskList(
                     context.TransactionScope.Transaction,
                     dbObject.tasklistnum);

                    // The delete is listed in isProcessedChange below, so no Modified change is
                    // logged for it afterwards.
                    break;
                // Adding and removing a nested list share one method, with the tasklist object as
                // the child and the ParentTaskListID property as the parent.
                case RepositoryCommandType.AddTaskListToTaskList:
                case RepositoryCommandType.RemoveTaskListFromTaskList:
                    if (dbObject == null)
                    {
                        throw new Exception(String.Format(
                                                          "dbObject cannot be null when executing {0}",
                                                          command.ToString()));
                    }

                    // The workflow data access object is passed in, rather than looked up again
                    // inside the method.
                    AddOrRemoveTaskListToTaskList(command,
                                                  dal,
                                                  dbObject,
                                                  context,
                                                  commandData);
                    break;
                // Ad hoc tasks are inserted and then linked to a queue if one is given.
                case RepositoryCommandType.AddAdHocTask:
                    if (dbObject == null)
                    {
                        throw new Exception(String.Format(
                                                          "dbObject cannot be null when executing {0}",
                                                          command.ToString()));
                    }

                    // A Created change is logged for this command after the switch.
                    AddAdhocTask(dbObject, context, commandData);

                    break;
                // The load-balancing list is inserted, and then its queue is pointed at it.
                case RepositoryCommandType.AddLoadBalancingWorkTaskList:
                    if (dbObject == null)
                    {
                        throw new Exception(String.Format(
                                                          "dbObject cannot be null when executing {0}",
                                                          command.ToString()));
                    }

                    // A Created change is logged for this command after the switch.
                    AddLoadBalancingWorkTaskList(dbObject, context, commandData);

                    break;
                // The on-abort list is inserted, and then it is linked to its parent.
                case RepositoryCommandType.AddOnAbortTaskList:
                    if (dbObject == null)
                    {
                        throw new Exception(String.Format(
                                                          "dbObject cannot be null when executing {0}",
                                                          command.ToString()));
                    }

                    // A Created change is logged for this command after the switch.
                    AddOnAbortTaskList(dbObject, context, commandData);

                    break;
                // System tasks are inserted with the SYSTEMTASK flag forced on.
                case RepositoryCommandType.AddSystemTask:
                    if (dbObject == null)
                    {
                        throw new Exception(String.Format(
                                                          "dbObject cannot be null when executing {0}",
                                                          command.ToString()));
                    }

                    // A Created change is logged for this command after the switch.
                    AddSystemTask(dal, dbObject, context, commandData);

                    break;
                // The commands from here on do not check dbObject for null. They read their ids
                // from command properties instead, so a null dbObject is allowed for them.
                case RepositoryCommandType.AddActionToTaskList:
                    // The action id and the parent id both come from command properties.
                    AddActionToTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.AddFilterRuleToTaskList:
                    AddFilterRuleToTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.AddOnAbortTaskListToTaskList:
                    // The parent and the on-abort list ids both come from command properties.
                    AddOnAbortTaskListToTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.AddRuleToTaskList:
                    AddRuleToTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.AddUserGroupToTaskList:
                    // This command reads TaskListID rather than ParentTaskListID for the list it
                    // links.
                    AddUserGroupToTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.DeleteLoadBalancingWorkTaskList:
                    // Listed in isProcessedChange, so no Modified change is logged after the
                    // switch.
                    DeleteLoadBalancingWorkTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.DeleteSystemTask:
                    // Listed in isProcessedChange. DeleteSystemTask records its own Deleted
                    // change.
                    DeleteSystemTask(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.RemoveAdHocTaskFromQueue:
                    // The queue and task list ids come from command properties.
                    RemoveAdhocTaskFromQueue(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.RemoveFilterRuleFromTaskList:
                    RemoveFilterRuleFromTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.RemoveOnAbortTaskListFromTaskList:
                    RemoveOnAbortTaskListFromTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.RemoveRuleFromTaskList:
                    RemoveRuleFromTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.RemoveUserGroupFromTaskList:
                    RemoveUserGroupFromTaskList(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.UpdateTaskListTasksSequence:
                    // The new order is taken from the two paired array properties.
                    UpdateTaskListTasksSequence(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.SetDocumentTypeIDsForSystemTask:
                    // The content type ids are allocated in place before they are stored.
                    SetDocumentTypeIDsForSystemTask(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.SetTaskListShortcut:
                    // The existing shortcut is replaced or cleared.
                    SetTaskListShortcut(dal, dbObject, context, commandData);
                    break;
                case RepositoryCommandType.RemoveActionFromTaskList:
                    // The change is recorded inside the method before the link is removed.
                    RemoveActionFromTaskList(dal, dbObject, context, commandData);
                    break;
            }

            // We don't need to record repository change events for commands that delete the item
            var isProcessedChange = command ==
                RepositoryCommandType.DeleteTaskList ||
                command == RepositoryCommandType.DeleteLoadBalancingWorkTaskList ||
                command == RepositoryCommandType.DeleteSystemTask ||
                command == RepositoryCommandType.DeleteAdHocTask;

            // For these commands, an edit to an event's system task is logged against the event
            // instead of the task list.
            var isTaskOrTaskListChange = command ==
                RepositoryCommandType.AddActionToTaskList ||
                command == RepositoryCommandType.AddRuleToTaskList ||
                command == RepositoryCommandType.AddTaskListToTaskList ||
                command == RepositoryCommandType.RemoveActionFromTaskList ||
                command == RepositoryCommandType.RemoveRuleFromTaskList ||
                command == RepositoryCommandType.RemoveTaskListFromTaskList;

            // The five add commands log a Created change for the object that was just inserted.
            if (command == RepositoryCommandType.AddTaskList ||
                command == RepositoryCommandType.AddAdHocTask ||
                command == RepositoryCommandType.AddLoadBalancingWorkTaskList ||
                command == RepositoryCommandType.AddOnAbortTaskList ||
                command == RepositoryCommandType.AddSystemTask)
            {
                // The add commands throw on a null object before this point, so this check guards
                // only the logging call.
                if (dbObject != null)
                {
                    // The id logged here is the allocated tasklistnum, not the one the client
                    // sent.
                    LogRepositoryItemChange(context,
                                            dbObject.tasklistnum,
                                            results,
                                            RepositoryItemChangeType.Created);
                }
            }
            else if (!isProcessedChange)
            {
                // When no task list object was sent, the parent id from the command is what gets
                // logged. If that property is absent it falls back to 0 after allocation.
                var tasklistnum = dbObject != null
                    ? dbObject.tasklistnum
                    : context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                        0,
                                                        commandData.GetProperty<long>(
                                                             ParentTaskListIDKey));

                // We want to log the system task's Event Task List as the task instead of the work item
                if (isTaskOrTaskListChange)
                {
                    // An event task is detected from the sent object when there is one, and
                    // otherwise from the stored row.
                    var isEventTask = false;
                    // For AddTaskListToTaskList and RemoveTaskListFromTaskList the sent object is
                    // the child list, so its flags decide the outcome.
                    if (dbObject != null)
                    {
                        isEventTask =
                            dbObject.flags.IsFlagSet(
                                                     TaskListFlags
                                                         .SYSTEMEVENTTASK);
                    }
                    else
                    {
                        // When no object was sent, the row is loaded by the id worked out above,
                        // which comes from ParentTaskListID.
                        var task = dal.GetDataObjectByID<tasklist>(
                                                                  tasklist.Columns
                                                                      .TASKLISTNUM,
                                                                  tasklistnum);
                        // A missing row leaves isEventTask false, so the change is logged against
                        // the task list id.
                        if (task != null)
                        {
                            isEventTask =
                                task.flags.IsFlagSet(
                                                     TaskListFlags
                                                         .SYSTEMEVENTTASK);
                        }
                    }

                    // Event tasks are logged as a Modified event, and all other task lists as a
                    // Modified task list.
                    if (isEventTask)
                    {
                        // If no event is found for the event task, nothing is logged for this
                        // change.
                        if (dal.TryGetEventForEventTask(tasklistnum,
                                                        out var 
                                                            event_))
                        {
                            // The change is logged under the EVENT item type, using the event's
                            // own wfeventnum.
                            LogRepositoryItemChange(context,
                                                    RepositoryItemType.EVENT,
                                                    event_.wfeventnum,
                                                    results,
                                                    RepositoryItemChangeType.Modified);
                        }
                    }
                    else
                    {
                        // A change to a task list that is not an event task is logged as Modified
                        // under its own id.
                        LogRepositoryItemChange(context,
                                                tasklistnum,
                                                results,
                                                RepositoryItemChangeType.Modified);
                    }
                }
                else
                {
                    // Commands outside the task-or-list set that are neither adds nor deletes,
                    // such as user group or shortcut changes, always log Modified against
                    // tasklistnum.
                    LogRepositoryItemChange(context,
                                            tasklistnum,
                                            results,
                                            RepositoryItemChangeType.Modified);
                }
            }

            // The returned results hold whatever the command merged plus the change that was
            // logged.
            return results;
        }

        // The scope decides what kind of id the subscope holds. Scope -2 means a private global
        // id, -1 means an event, and 0 means a parent task list. A positive scope is a lifecycle
        // id, and its subscope is left as it is.
        internal static void AllocateIDsIfRequired(SaveContext context, tasklist dbObject)
        {
            // The tasklistnum is replaced by the value returned from allocation, and that value is
            // what every later step uses.
            dbObject.tasklistnum = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          dbObject.tasklistnum);
            // Scope is allocated as a lifecycle id. Special values such as -2, -1 and 0 are
            // expected to come through unchanged, because the branches below test the result.
            dbObject.scope = context.AllocateIDIfRequired(RepositoryItemType.LIFECYCLE,
                                                    0,
                                                    dbObject.scope);

            // Worked case: scope -2 with subscope 8 has its subscope allocated as a
            // PRIVATE_GLOBAL_ID.
            if (dbObject.scope == -2L)
            {
                // Each branch passes the current subscope and stores the returned value back into
                // it.
                dbObject.subscope = context.AllocateIDIfRequired(RepositoryItemType.PRIVATE_GLOBAL_ID,
                                                           0,
                                                           dbObject.subscope);
            }
            else if (dbObject.scope == -1L)
            {
                // Worked case: scope -1 with subscope 42 has its subscope allocated as an EVENT
                // id.
                dbObject.subscope = context.AllocateIDIfRequired(RepositoryItemType.EVENT,
                                                           0,
                                                           dbObject.subscope);
            }
            else if (dbObject.scope == 0L)
            {
                // Worked case: scope 0 has its subscope allocated as a TASKLIST id. A positive
                // scope such as 7 leaves the subscope untouched.
                dbObject.subscope = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                           0,
                                                           dbObject.subscope);
            }
        }

        // Inserts or updates the tasklist row and, for an add with a parent, appends a nesting
        // link. It returns a new, empty results object, which ExecuteCommand merges.
        private ExecuteCommandResults AddOrUpdateTaskList(
            RepositoryCommandType command,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // Nothing is added to this object before it is returned.
            var results = new ExecuteCommandResults();

            // Only the log message depends on this first test. The write itself is chosen by the
            // second test below.
            if (command == RepositoryCommandType.AddTaskList)
            {
                // The log line uses the allocated id and the name from the sent object.
                Log(context.Session,
                    "Adding task list [" + dbObject.tasklistnum + "] " +
                    dbObject.tasklistname + "...");
            }
            else
            {
                Log(context.Session,
                    "Updating task list [" + dbObject.tasklistnum + "] " +
                    dbObject.tasklistname + "...");
            }

            // The data access object is looked up from the context here, not passed in by the
            // caller.
            var dal = context.GetDataAccess<WFRepositoryDataAccess>();

            // An add inserts a new row, and any other command given to this method updates the
            // existing row.
            if (command == RepositoryCommandType.AddTaskList)
            {
                // The row is inserted before any parent link is written, so the link refers to a
                // stored task list.
                dal.Insert(dbObject);

                // If we specify a parent, we need to insert the TaskList2Link table values:
                var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                              0,
                                                              commandData.GetProperty<long>(
                                                                   ParentTaskListIDKey));
                // A parent id of 0 means that no nesting link is written.
                if (parentTaskListId != 0)
                {
                    // The new child is appended after the parent's existing items using the next
                    // free sequence number.
                    var taskListSequenceNumber = dal.GetNextTaskSeqNumInTaskList(parentTaskListId);
                    // The link is flagged TASKLIST, so TaskItems serialization reads it back as a
                    // nested list, because its seqnum is not -1.
                    dal.InsertTaskList2TaskLink(
                        parentTaskListId,
                        dbObject.tasklistnum,
                        TaskListxTaskFlags.TASKLIST,
                        taskListSequenceNumber);
                }
            }
            else
            {
                // An update changes only the tasklist row. Parent links are left as they are.
                dal.Update(dbObject);
            }

            // The results object is always empty at this point.
            return results;
        }

        // Inserts an ad hoc task list and, when a queue is given, appends it to that queue's ad
        // hoc tasks.
        private void AddAdhocTask(
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The log line uses the allocated id.
            Log(context.Session,
                $"Adding ad hoc task [{dbObject.tasklistnum}] {dbObject.tasklistname}...");
            var dal = context.GetDataAccess<WFRepositoryDataAccess>();

            // The insert comes first, so the queue link refers to a stored row.
            dal.Insert(dbObject);

            // A queue id of 0 leaves the ad hoc task unlinked to any queue.
            var queueId = context.AllocateIDIfRequired(RepositoryItemType.QUEUE,
                                                 0,
                                                 commandData.GetProperty<long>(nameof(QueueID)));
            if (queueId != 0)
            {
                // The next free ad hoc sequence number in the queue places the new task after the
                // queue's existing ones.
                var taskSeq = dal.GetNextAdHocTaskSeqNumInQueue(queueId);
                // The link ties the queue, the new task list and its sequence position together.
                dal.InsertQueue2AdhocAPITaskListLink(queueId, dbObject.tasklistnum, taskSeq);
            }
        }

        // Inserts a load-balancing work task list and then makes it the target of the queue's
        // load-balancing reference.
        private void AddLoadBalancingWorkTaskList(
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The data access object is taken from the context.
            var dal = context.GetDataAccess<WFRepositoryDataAccess>();

            // The LOADBALANCING flag is set here, so a client does not have to send it. Insert
            // must follow this line for the flag to be stored.
            dbObject.flags = dbObject.flags.SetFlag(TaskListFlags.LOADBALANCING, true);

            // The row is stored with the LOADBALANCING flag set just above.
            dal.Insert(dbObject);

            // The queue id comes from the QueueID command property and goes through QUEUE
            // allocation.
            var queueId = context.AllocateIDIfRequired(RepositoryItemType.QUEUE,
                                                 0,
                                                 commandData.GetProperty<long>(nameof(QueueID)));
            // Unlike ad hoc tasks, there is no zero check here. The queue update runs even when
            // QueueID is missing.
            dal.UpdateQueueLoadBalancingWorkTaskListID(queueId, dbObject.tasklistnum);
        }

        // Inserts an on-abort task list and links it to its parent as the parent's abort handler.
        private void AddOnAbortTaskList(tasklist dbObject,
                                        SaveContext context,
                                        RepositoryCommandData commandData)
        {
            // The data access object is taken from the context.
            var dal = context.GetDataAccess<WFRepositoryDataAccess>();

            // The EVENTABORT flag has to be set before Insert so the stored row is marked as an
            // abort handler.
            dbObject.flags = dbObject.flags.SetFlag(TaskListFlags.EVENTABORT, true);

            // The row is inserted before the link, so the link refers to a stored task list.
            dal.Insert(dbObject);

            // The parent comes from ParentTaskListID. Unlike AddOrUpdateTaskList, there is no zero
            // check before the link is written.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));

            // This writes the on-abort link for the parent and the new list.
            dal.InsertTaskListOnAbortTaskListLink(parentTaskListId, dbObject.tasklistnum);
        }

        // Nests a task list under a parent, or removes that nesting, depending on the command. The
        // sent object is always the child.
        private void AddOrRemoveTaskListToTaskList(
            RepositoryCommandType command,
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The parent is resolved the same way for both directions.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));

            // Any command other than AddTaskListToTaskList takes the remove branch.
            if (command == RepositoryCommandType.AddTaskListToTaskList)
            {
                // The child is appended after the parent's last item.
                var taskListSequenceNumber =
                    dataAccess.GetNextTaskSeqNumInTaskList(parentTaskListId);
                // The TASKLIST flag together with a normal seqnum makes TaskItems serialization
                // export this link as a nested list.
                dataAccess.InsertTaskList2TaskLink(
                    parentTaskListId,
                    dbObject.tasklistnum,
                    TaskListxTaskFlags.TASKLIST,
                    taskListSequenceNumber);
            }
            else
            {
                // Removal needs only the parent and child ids, with no sequence number.
                dataAccess.RemoveTaskList2TaskListLink(parentTaskListId, dbObject.tasklistnum);
            }
        }

        // Inserts a task list marked as a system task. No links are written.
        private void AddSystemTask(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The log line uses the allocated id.
            Log(context.Session,
                "Adding system task [" + dbObject.tasklistnum + "] " +
                dbObject.tasklistname + "...");

            // The SYSTEMTASK flag is set before Insert so the row is stored as a system task.
            dbObject.flags =
                dbObject.flags.SetFlag(TaskListFlags.SYSTEMTASK, true);

            // The row is stored with the SYSTEMTASK flag set above.
            dataAccess.Insert(dbObject);
        }

        // Appends an action to a parent task list's sequence as an ACTION link.
        private void AddActionToTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The action id goes through TASKLIST_ACTION allocation, the same type that TaskItems
            // serialization assigns to ACTION links.
            var actionId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST_ACTION,
                                                  0,
                                                  commandData.GetProperty<long>(
                                                       nameof(ActionID)));
            // The parent id comes from ParentTaskListID.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));

            // The next sequence number puts the action after the parent's existing items.
            var taskListSeqNum = dataAccess.GetNextTaskSeqNumInTaskList(parentTaskListId);
            // The ACTION flag is what makes TaskItems serialization export this link as
            // TASKLIST_ACTION.
            dataAccess.InsertTaskList2TaskLink(
                parentTaskListId,
                actionId,
                TaskListxTaskFlags.ACTION,
                taskListSeqNum);
        }

        // Links a filter rule to a task list, but only when both ids are non-zero.
        private void AddFilterRuleToTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The parent id comes from ParentTaskListID.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));
            // The rule id goes through FILTER_RULE allocation.
            var filterRuleId = context.AllocateIDIfRequired(RepositoryItemType.FILTER_RULE,
                                                      0,
                                                      commandData.GetProperty<long>(
                                                           nameof(FilterRuleID)));
            
            // The filter rule link is written only when both ids are non-zero. A missing property
            // therefore has no effect.
            if ((parentTaskListId != 0) && (filterRuleId != 0))
            {
                // This link is not written into the task sequence, so no sequence number is
                // needed.
                dataAccess.InsertFilterRuleLink(parentTaskListId, filterRuleId);
            }
        }

        // Links an existing task list to a parent as its on-abort handler. No zero checks are
        // made.
        private void AddOnAbortTaskListToTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The parent id comes from ParentTaskListID.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));
            // The on-abort list is allocated as a TASKLIST, because it is itself a task list.
            var onAbortTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                           0,
                                                           commandData.GetProperty<long>(
                                                                nameof(OnAbortTaskListID)));

            // Both ids are passed to the link insert as they came back from allocation.
            dataAccess.InsertTaskListOnAbortTaskListLink(parentTaskListId, onAbortTaskListId);
        }

        // Appends a rule to the parent's task sequence.
        private void AddRuleToTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The rule id comes from the RuleID property but is allocated as a FILTER_RULE.
            var ruleId = context.AllocateIDIfRequired(RepositoryItemType.FILTER_RULE,
                                                0,
                                                commandData.GetProperty<long>(nameof(RuleID)));
            // The parent id comes from ParentTaskListID.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));

            // The rule is stored as a NONTASK link in the task sequence. Serialization reads such
            // links back as filter-rule items.
            var seqNum = dataAccess.GetNextTaskSeqNumInTaskList(parentTaskListId);
            // The NONTASK flag is what separates a rule link from an action or nested-list link.
            dataAccess.InsertTaskList2TaskLink(
                parentTaskListId,
                ruleId,
                TaskListxTaskFlags.NONTASK,
                seqNum);
        }

        // Links a user group to a task list. This is the link that the UserGroups relationship
        // exports from usergxtasklist.
        private void AddUserGroupToTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // This method takes its list from TaskListID, not from ParentTaskListID.
            var taskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                    0,
                                                    commandData.GetProperty<long>(
                                                         nameof(TaskListID)));
            // The group id goes through USER_GROUP allocation.
            var userGroupId = context.AllocateIDIfRequired(RepositoryItemType.USER_GROUP,
                                                     0,
                                                     commandData.GetProperty<long>(
                                                          nameof(UserGroupID)));

            // No zero checks are made before the link is written.
            dataAccess.InsertTaskList2UserGroupLink(taskListId, userGroupId);
        }

        // Changes the queue's load-balancing reference and then deletes the task list through the
        // API within the current transaction.
        private void DeleteLoadBalancingWorkTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The queue id comes from QueueID.
            var queueId = context.AllocateIDIfRequired(RepositoryItemType.QUEUE,
                                                 0,
                                                 commandData.GetProperty<long>(nameof(QueueID)));
            // The list to delete comes from TaskListID, not from the sent object.
            var taskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                    0,
                                                    commandData.GetProperty<long>(
                                                         nameof(TaskListID)));

            // The queue's load-balancing reference is changed before the list is deleted.
            dataAccess.SetQueueLoadBalancingWorkTaskListID(queueId, taskListId);
            // The API delete runs in the save transaction, so a later failure in the save rolls it
            // back as well.
            ApiFactory.CreateApi(context.Session).Configuration.DeleteTaskList(context.TransactionScope.Transaction, taskListId);
        }

        // Records a Deleted change for the system task and then deletes it through the API in the
        // save transaction.
        private void DeleteSystemTask(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The id comes from the SystemTaskID property.
            var systemTaskId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                      0,
                                                      commandData.GetProperty<long>(
                                                           nameof(SystemTaskID)));
            // The row is read only to get its name for the change record.
            var systemTask = dataAccess.GetDataObjectByID<tasklist>(tasklist.Columns.TASKLISTNUM,
                                                                    systemTaskId);
            // The name defaults to empty, for the case where the row is not found.
            var systemTaskName = string.Empty;
            // A missing row is not an error here. The delete below still runs.
            if (systemTask != null)
            {
                systemTaskName = systemTask.tasklistname;
            }

            // The change is recorded before the delete so the system task's name can still be
            // read. If the row is already gone, the name is empty.
            RecordChange(
                RepositoryItemChanged.FromCommand<tasklist>(
                                                            RepositoryItemType.TASKLIST,
                                                            ChangeType.Deleted,
                                                            systemTaskId,
                                                            systemTaskName,
                                                            MigrationItemType.TASK));
            
            // The system task delete runs inside the current save transaction.
            ApiFactory.CreateApi(context.Session).Configuration.DeleteSystemTask(context.TransactionScope.Transaction, systemTaskId);
        }

        // Removes an action link from a parent task list, after recording the change.
        private void RemoveActionFromTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The action id goes through TASKLIST_ACTION allocation, the same as when it was
            // added.
            var actionId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST_ACTION,
                                                  0,
                                                  commandData.GetProperty<long>(
                                                       nameof(ActionID)));
            // The parent id comes from ParentTaskListID.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));

            // The change is recorded against the parent list before the link is removed.
            RecordChange(
                RepositoryItemChanged.FromCommand<tasklist>(
                                                            RepositoryItemType.TASKLIST,
                                                            RepositoryCommandType
                                                                .RemoveActionFromTaskList,
                                                            parentTaskListId,
                                                            context));

            // Only the link is removed. The action itself is not deleted here.
            dataAccess.RemoveTaskList2ActionLink(parentTaskListId, actionId);
        }

        // Removes an ad hoc task list's link to a queue. The task list row is kept.
        private void RemoveAdhocTaskFromQueue(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The list id comes from TaskListID.
            var taskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                    0,
                                                    commandData.GetProperty<long>(
                                                         nameof(TaskListID)));
            // The queue id comes from QueueID.
            var queueId = context.AllocateIDIfRequired(RepositoryItemType.QUEUE,
                                                 0,
                                                 commandData.GetProperty<long>(nameof(QueueID)));

            // The argument order is queue first, then task list.
            dataAccess.RemoveQueue2AdhocTaskListLink(queueId, taskListId);
        }

        // Removes a filter rule link. Unlike the add, no zero check is made.
        private void RemoveFilterRuleFromTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The rule id goes through FILTER_RULE allocation, matching AddFilterRuleToTaskList.
            var filterRuleId = context.AllocateIDIfRequired(RepositoryItemType.FILTER_RULE,
                                                      0,
                                                      commandData.GetProperty<long>(
                                                           nameof(FilterRuleID)));
            // The parent id comes from ParentTaskListID.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));

            // Both ids are passed to the removal.
            dataAccess.RemoveFilterRuleLink(parentTaskListId, filterRuleId);
        }

        // Removes the on-abort link of a parent task list.
        private void RemoveOnAbortTaskListFromTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The parent id comes from ParentTaskListID.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));
            // The id is read and allocated in the same way as in AddOnAbortTaskListToTaskList.
            var onAbortTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                           0,
                                                           commandData.GetProperty<long>(
                                                                nameof(OnAbortTaskListID)));

            // Only the parent id is passed to the delete, so every on-abort link of that parent is
            // removed, whatever the OnAbortTaskListID property holds. The onAbortTaskListId value
            // is allocated but not otherwise used here.
            dataAccess.DeleteTaskListOnAbortTaskListLink(parentTaskListId);
        }

        // Removes a rule from a parent's task sequence.
        private void RemoveRuleFromTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The rule id goes through FILTER_RULE allocation, matching AddRuleToTaskList.
            var ruleId = context.AllocateIDIfRequired(RepositoryItemType.FILTER_RULE,
                                                0,
                                                commandData.GetProperty<long>(nameof(RuleID)));
            // The parent id comes from ParentTaskListID.
            var parentTaskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                          0,
                                                          commandData.GetProperty<long>(
                                                               ParentTaskListIDKey));

            // Only the link is removed. The sequence numbers of the remaining items are not
            // changed here.
            dataAccess.RemoveTaskList2RuleLink(parentTaskListId, ruleId);
        }

        // Removes the link between a task list and a user group.
        private void RemoveUserGroupFromTaskList(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The list id comes from TaskListID, the same property that AddUserGroupToTaskList
            // reads.
            var taskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                    0,
                                                    commandData.GetProperty<long>(
                                                         nameof(TaskListID)));
            // The group id goes through USER_GROUP allocation.
            var userGroupId = context.AllocateIDIfRequired(RepositoryItemType.USER_GROUP,
                                                     0,
                                                     commandData.GetProperty<long>(
                                                          nameof(UserGroupID)));

            // The argument order is task list first, then user group.
            dataAccess.RemoveTaskList2UserGroupLink(taskListId, userGroupId);
        }

        // Rewrites the sequence numbers of a task list's items, or of its filter rules, from two
        // paired arrays sent with the command.
        private void UpdateTaskListTasksSequence(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The list whose items are reordered comes from TaskListID.
            var taskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                    0,
                                                    commandData.GetProperty<long>(
                                                         nameof(TaskListID)));
            // A missing flag defaults to false, which reorders the task sequence rather than the
            // filter rules.
            var isForFilterRuleOrder =
                commandData.GetProperty(nameof(IsForFilterRuleOrder), false);

            // Each entry is a RepositoryItemType value stored as a long.
            var types = commandData.GetInt64ArrayProperty(nameof(Sequence_Type));
            // Each entry is the id of the item in the same position of the types array.
            var ids = commandData.GetInt64ArrayProperty(nameof(Sequence_ID));

            // The types and ids arrays are paired by index, and each item's new sequence number is
            // that index, starting at 0. For types [A,B] and ids [7,9], item 7 gets sequence 0 and
            // item 9 gets sequence 1. The ids array must be at least as long as types.
            for (var i = 0; i < types.Length; i++)
            {
                // Each type value is cast to int and then to RepositoryItemType, so it has to be a
                // valid enum value.
                var type = (RepositoryItemType) (int) types[i];

                // Each id is allocated with the type at the same index, so the types must be
                // correct for the allocation to succeed.
                var itemId = context.AllocateIDIfRequired(type, 0, ids[i]);
                // The flag chooses the table for every item, so one command reorders only one
                // kind.
                if (isForFilterRuleOrder)
                {
                    // The filter rule update takes no item type.
                    dataAccess.UpdateTaskListFilterRuleSequence(taskListId, itemId, i);
                }
                else
                {
                    // The type is passed along with the id, so the update can tell a nested list,
                    // an action and a rule apart.
                    dataAccess.UpdateTaskListTaskSequence(taskListId, itemId, type, i);
                }
            }
        }

        // Replaces the content types assigned to a system task, after allocating each id with the
        // type that matches the content kind.
        private void SetDocumentTypeIDsForSystemTask(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The system task id comes from TaskListID.
            var taskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                    0,
                                                    commandData.GetProperty<long>(
                                                         nameof(TaskListID)));
            // A missing IsGeneric property defaults to false, which selects the document type call
            // below.
            var isGeneric = commandData.GetProperty(nameof(IsGeneric),
                                                      false);

            // The long property is cast straight to WorkItemType.
            var contentType = (WorkItemType) commandData.GetProperty<long>(
                 nameof(ContentType));
            // A NONE content type means document types. Any other content type is mapped to its
            // own repository item type for ID allocation.
            var type = contentType == WorkItemType.NONE
                ? RepositoryItemType.DOC_TYPE
                : contentType.GetRepositoryItemType();

            // Each entry is a content type id, which is allocated in the loop below.
            var idArray = commandData.GetInt64ArrayProperty(nameof(ContentTypeCreatorIDs));

            // Allocate all the IDs
            for (var i = 0; i < idArray.Length; i++)
            {
                // The array is rewritten in place, so the data-access calls below receive
                // allocated ids.
                idArray[i] = context.AllocateIDIfRequired(type, 0, idArray[i]);
            }

            // The generic call also receives the content type, and the other call does not.
            if (isGeneric)
            {
                // This call takes the task list, the content type and the allocated ids.
                dataAccess.SetDocumentTypesForSystemTask_Generic(
                    taskListId,
                    contentType,
                    idArray);
            }
            else
            {
                // This call takes only the task list and the allocated ids.
                dataAccess.SetDocumentTypesForSystemTask(
                    taskListId,
                    idArray);
            }
        }

        // Replaces or clears a task list's shortcut, the same property that Serialize exports.
        private void SetTaskListShortcut(
            WFRepositoryDataAccess dataAccess,
            tasklist dbObject,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            // The list id comes from TaskListID.
            var taskListId = context.AllocateIDIfRequired(RepositoryItemType.TASKLIST,
                                                    0,
                                                    commandData.GetProperty<long>(
                                                         nameof(TaskListID)));
            // A missing Shortcut property becomes an empty string, which clears the shortcut.
            var shortcut = commandData.GetProperty(
                                                   Shortcut,
                                                   string.Empty);

            // The existing shortcut is always removed first. An empty value therefore clears the
            // shortcut, and a new value replaces it.
            dataAccess.RemoveTaskListShortcut(taskListId);

            // IsNullOrEmpty is used here, so a whitespace-only value is still stored. Serialize
            // does not export such a value.
            if (!string.IsNullOrEmpty(shortcut))
            {
                // The new shortcut is written only after the removal above.
                dataAccess.SetTaskListShortcut(taskListId, shortcut);
            }
        }
        #endregion

        /// <summary>
        /// Returns true if there is not already a task list with the
        /// given task's name in its current scope and subscope.
        /// </summary>
        /// <param name="task">The task we are trying to make unique.</param>
        /// <returns>Whether its name is already unique.</returns>
        private bool NameIsUnique(SaveContext context, tasklist task)
        {
            // Validate that its new name is not already taken
            var nameIsUnique = true;
            // This uses the general repository data access object, not the workflow one.
            var dataAccess = context.GetDataAccess<RepositoryDataAccess>();
            // The conditions are added without a connector, so all four of them are combined.
            var wc = new WhereClause();
            // Only lists in the same scope are compared.
            wc.Add(tasklist.Columns.SCOPE, task.scope);
            // Only lists in the same subscope are compared.
            wc.Add(tasklist.Columns.SUBSCOPE, task.subscope);
            // The name must match exactly as the data layer compares it.
            wc.Add(tasklist.Columns.TASKLISTNAME, task.tasklistname);
            // The task's own row is excluded, so renaming it to its current name still counts as
            // unique.
            wc.Add(tasklist.Columns.TASKLISTNUM, task.tasklistnum, Operator.NotEqual);

            // Names used by load-balancing, ad hoc, event work, abort-handler and system event
            // task lists do not count as clashes.
            const long flagsToExclude = (long) TaskListFlags.LOADBALANCING |
                (long) TaskListFlags.ADHOC |
                (long) TaskListFlags.EVENTWORKTASKLIST_EXTERNAL |
                (long) TaskListFlags.EVENTWORKTASKLIST_INTERNAL |
                (long) TaskListFlags.EVENTLOGABORTHANDLER |
                (long) TaskListFlags.SYSTEMEVENTTASK;

            // This loads the other lists that already share the scope, subscope and name.
            var taskLists = dataAccess.LoadAll<tasklist>(wc);
            // Any single clashing row makes the result false, and later rows do not change it
            // back.
            foreach (var task2 in taskLists)
            {
                // Worked cases: a row with flags 0 is a clash, while a row with the ADHOC bit set
                // is ignored, because the mask result is non-zero.
                if ((Convert.ToInt64(task2[tasklist.Columns.FLAGS]) & flagsToExclude) == 0)
                {
                    nameIsUnique = false;
                }
            }

            // The result is true when no rows were found or when every row carried an excluded
            // flag.
            return nameIsUnique;
        }
        #region Private Constants
        // These are command property keys. Each nameof constant holds its own name, so QueueID
        // holds "QueueID".
        private const string QueueID = nameof(QueueID);
        // This key's value is "ParentTaskListID", which differs from the constant's name, so it is
        // written as a literal.
        private const string ParentTaskListIDKey = "ParentTaskListID";
        private const string OnAbortTaskListID = nameof(OnAbortTaskListID);
        private const string RuleID = nameof(RuleID);
        private const string FilterRuleID = nameof(FilterRuleID);
        private const string ActionID = nameof(ActionID);
        private const string TaskListID = nameof(TaskListID);
        private const string UserGroupID = nameof(UserGroupID);
        // Read as a bool that defaults to false in UpdateTaskListTasksSequence.
        private const string IsForFilterRuleOrder = nameof(IsForFilterRuleOrder);
        // Names the array of item types that is paired by index with Sequence_ID.
        private const string Sequence_Type = nameof(Sequence_Type);
        private const string Sequence_ID = nameof(Sequence_ID);
        private const string IsGeneric = nameof(IsGeneric);
        private const string ContentType = nameof(ContentType);
        private const string ContentTypeCreatorIDs = nameof(ContentTypeCreatorIDs);
        private const string SystemTaskID = nameof(SystemTaskID);
        // Used both as a command property key and as the tasklistprops property name that
        // Serialize loads.
        private const string Shortcut = nameof(Shortcut);
        // The tasklistprops property name under which the rule ids exported by the FilterRules
        // relationship are stored.
        private const string FilterRule = nameof(FilterRule);
        #endregion
    }
}
