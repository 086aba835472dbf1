/*
 * Maps workflow timer rows (lctimer) into the configuration repository. It serializes each timer
 * together with its schedule rows and its created and last-modified timestamps, and reports which
 * task list each timer points to. It checks name uniqueness and workflow-configuration permission,
 * and runs the add, update, delete and queue link/unlink commands. ExecuteCommand first passes the
 * timer's IDs through the save context and then dispatches. Adds and updates go through
 * AddOrUpdateTimer, which inserts the accompanying task list on add, clears duration fields on
 * update according to the timer's flags, and then inserts the command's schedule rows under the
 * timer's ID.
 */
using System;
using Meldanix.Services.Common;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Services.Client;
using TimerFlags = Meldanix.Workflow.DatabaseFlags.TimerFlags;
using LCTimerFlags = Meldanix.Workflow.DatabaseFlags.TimerFlags;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow;

/// <summary>
/// The five RepositoryCommand attributes below match the five cases handled by the switch in
/// ExecuteCommand.
/// </summary>
[RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.Timer, typeof(lctimer), "timernum", "timername")]
[RepositoryCommand(RepositoryCommandType.AddTimer)]
[RepositoryCommand(RepositoryCommandType.UpdateTimer)]
[RepositoryCommand(RepositoryCommandType.DeleteTimer)]
[RepositoryCommand(RepositoryCommandType.LinkQueueToTimer)]
[RepositoryCommand(RepositoryCommandType.UnLinkQueueFromTimer)]
internal class WFTimerHandler : WFRepositoryItemBase
{
    public WFTimerHandler(RepositoryItemAttribute attrib)
        : base(attrib)
    {
    }

    public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
    {
        RepositoryItemDataList results = new RepositoryItemDataList(base.ItemType);
        // Schedule rows are loaded once, keyed by their TIMERNUM value, before the loop, so each
        // timer needs only a dictionary lookup rather than its own query.
        IDictionary<long, List<lctimerschedule>> timeSchedules = dataAccess.LoadRelatedDataObjects<lctimerschedule>(lctimerschedule.Columns.TIMERNUM);

        var timestampMap = GetTimestampMap(context, dataAccess);
        WhereClause whereClause = BuildInitialSerializeWhereClause(context);
        foreach (lctimer timer in dataAccess.LoadAll2<lctimer>(whereClause))
        {
            try
            {
                ServerRepositoryItemData itemData = new ServerRepositoryItemData(timer.timernum);

                itemData.AddDataObject(timer);

                //Associate the time schedule to the timer
                List<lctimerschedule> schedules;
                // A timer with no schedule rows is still serialized, carrying only the timer
                // object and its timestamps.
                if (timeSchedules.TryGetValue(timer.timernum, out schedules))
                {
                    itemData.AddDataObjects(schedules);
                }
                
                AddItemCreatedAndLastModifiedTimestamps(timestampMap, timer.timernum, itemData);

                results.AddItem(itemData);
            }
            catch (Exception ex)
            {
                // The failing timer's ID is logged and the exception is rethrown with its stack
                // trace intact, so one bad row stops the whole serialization.
                ConfigurationLog.Write(string.Format("An error occured while serializing {0} with ID: {1}", base.ItemType, timer.timernum));
                ConfigurationLog.Write(ex);
                throw;
            }
        }

        return results;
    }

    public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
    {
        // Only the timer-to-task-list key is handled here; any other key falls through to the base
        // implementation.
        if (relationshipKey == RelationshipKeys.Workflow.Timer.TaskList)
        {
            RepositoryRelationshipItemDataList results = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
            WhereClause whereClause = BuildInitialSerializeWhereClause(context);
            foreach (var timer in dataAccess.LoadAll2<lctimer>(whereClause))
            {
                // Timers whose actionnum is 0 produce no relationship entry, so they are absent
                // from the result rather than linked to ID 0.
                if (timer.actionnum != 0)
                {
                    var relationshipData = new RepositoryRelationshipItemData(timer.timernum);
                    relationshipData.AddRelationship(timer.actionnum);
                    results.AddItem(relationshipData);
                }
            }

            return results;
        }

        return base.SerializeRelationships(
            session,
            dataAccess,
            context,
            relationshipKey);
    }

    public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
    {
        // Delete and queue link/unlink commands skip validation entirely and return null, which
        // means no error.
        if ((command == RepositoryCommandType.AddTimer) || (command == RepositoryCommandType.UpdateTimer))
        {
            lctimer timer = commandData.GetDataObject<lctimer>();
            var timerFlags = timer.flags;

            // Only check for unique ObjectName's if "Auto-generate Object Name" is NOT checked
            if (!FlagUtility.IsFlagSet(timerFlags, LCTimerFlags.TimerNameAutoGenerate))
            {
                // Try and validate the object name
                CommandValidationError validateError;
                // Uniqueness is checked only among timers that share the same SCOPE value.
                if (this.IsUniqueNameViolation<lctimer>(context, commandData, RepositoryItemType.Scope,
                                                        lctimer.Columns.SCOPE, null, out validateError))
                {
                    // We have encountered an error while attempting to validate our object name
                    return validateError;
                }
            }
        }
        return null;
    }

    public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
    {
        var permissionService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IPermissionService>();
        bool isAllowed = permissionService.CanConfigureWorkflow(session);
        if (!isAllowed && throwException)
        {
            throw new NotEnoughPermissionException();
        }
        return isAllowed;
    }

    public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
    {
        // Add and update replace this with the result from AddOrUpdateTimer; the delete and link
        // branches return it unchanged.
        ExecuteCommandResults results = ExecuteCommandResults.None;
        WFRepositoryDataAccess dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
        lctimer dbObject = commandData.GetDataObject<lctimer>();
        if (dbObject == null)
        {
            throw new Exception(string.Format("dbObject cannot be null when executing {0}", command.ToString()));
        }

        // The ContentType property, defaulting to 0, chooses the item type under which itemtypenum
        // is remapped.
        RepositoryItemType itemType = (RepositoryItemType)commandData.GetProperty("ContentType", 0L);
        // All four IDs go through AllocateIDIfRequired for every command, including delete, before
        // anything is written, so the code below only sees the returned values.
        dbObject.timernum = context.AllocateIDIfRequired(RepositoryItemType.Timer, 0L, dbObject.timernum);
        dbObject.scope = context.AllocateIDIfRequired(RepositoryItemType.Scope, 0L, dbObject.scope);
        dbObject.actionnum = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0L, dbObject.actionnum);
        dbObject.itemtypenum = context.AllocateIDIfRequired(itemType, 0L, dbObject.itemtypenum);
        switch (command)
        {
            case RepositoryCommandType.AddTimer:
            case RepositoryCommandType.UpdateTimer:
                {
                    results = AddOrUpdateTimer(command, dbObject, context, commandData);
                    break;
                }
            case RepositoryCommandType.DeleteTimer:
                {
                    // Delete goes through the workflow API inside the save context's transaction,
                    // not through the repository data access.
                    var api = ApiFactory.CreateApi(context.Session);
                    api.Configuration.DeleteTimer(context.TransactionScope.Transaction, dbObject.timernum);
                    break;
                }
            case RepositoryCommandType.LinkQueueToTimer:
            case RepositoryCommandType.UnLinkQueueFromTimer:
                {

                    // The queue ID is taken from the QueueID property and remapped in the same way
                    // as the timer's own IDs.
                    long queueId = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0L, commandData.GetProperty("QueueID", 0L));
                    if (command == RepositoryCommandType.LinkQueueToTimer)
                    {
                        dataAccess.InsertQueue2TimerLink(queueId, dbObject.timernum);
                    }
                    else
                    {
                        dataAccess.RemoveQueue2TimerLink(queueId, dbObject.timernum);
                    }

                    // The change is recorded against the queue, not the timer, because only the
                    // queue-to-timer link changed.
                    this.LogRepositoryItemChange(context, RepositoryItemType.Queue, queueId, results, RepositoryItemChangeType.Modified);
                    break;
                }
        }
        return results;
    }

    /// <summary>
    /// Logs the action, stamps the config version, then writes the rows. An add inserts a new task
    /// list and the timer; an update clears unused duration fields, updates the timer and deletes
    /// its execution windows. Both paths then insert the schedule rows sent with the command.
    /// </summary>
    private ExecuteCommandResults AddOrUpdateTimer(RepositoryCommandType command, lctimer dbObject, SaveContext context, RepositoryCommandData commandData)
    {
        ExecuteCommandResults results = new ExecuteCommandResults();

        if (command == RepositoryCommandType.AddTimer)
        {
            base.Log(context.Session, $"Adding timer [{dbObject.timernum}] {dbObject.timername}...");
        }
        else
        {
            base.Log(context.Session, $"Updating timer [{dbObject.timernum}] {dbObject.timername}...");
        }

        // Both the timer's configversion and the scope's life-cycle config version are updated
        // before any row is written.
        dbObject.configversion = context.StudioVersionAsInt32;
        base.UpdateLifeCycleConfigVersion(results, dbObject.scope);

        WFRepositoryDataAccess dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
        if (command == RepositoryCommandType.AddTimer)
        {
            tasklist task = commandData.GetDataObject<tasklist>();
            WFTaskListHandler.AllocateIDsIfRequired(context, task);
            task.configversion = context.StudioVersionAsInt32;

            // The task list is inserted first so that its tasklistnum can be copied into actionnum
            // before the timer row is inserted.
            dataAccess.Insert(task);
            dbObject.actionnum = task.tasklistnum;
            dataAccess.Insert(dbObject);

            // If AddTimer was called from Queue configuration, examine Parent Queue ID.
            // If ParentQueue exists, link timer to Queue2Timer join table.
            long queueId = commandData.GetProperty("ParentQueueID", 0L);
            // A ParentQueueID of 0 (the default) means no queue link is created.
            if (queueId != 0)
            {
                queueId = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0L, queueId);
                dataAccess.InsertQueue2TimerLink(queueId, dbObject.timernum);
            }

            // An add records two creations, one for the timer and one for its new task list.
            LogRepositoryItemChange(context, dbObject.timernum, results, RepositoryItemChangeType.Created);
            LogRepositoryItemChange(context, RepositoryItemType.TaskList, task.tasklistnum, results, RepositoryItemChangeType.Created);
        }
        else
        {
            // The flags are tested in this order and only the first match applies. For example, a
            // timer with both TimerDurationFromEnterState and TimerWeekly only gets the
            // enter-state handling. A TimerDaily timer keeps its minutes and has its days and
            // hours set to 0.
            if (FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerDurationFromEnterState))
            {
                // When ReinforceTimerDurationFromEnterState is also set, days, hours and minutes
                // are kept as sent.
                if (!FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.ReinforceTimerDurationFromEnterState))
                {
                    dbObject.days = 0;
                    dbObject.hours = 0;
                    dbObject.minutes = 0;
                }
            }
            else if (FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerDurationFromElapsed))
            {
                dbObject.days = 0;
            }
            else if (FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerWeeklyByMonthDay) ||
                    FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerWeeklyByMonth) ||
                    FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerMonthlyByDayOfYear) ||
                    FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerMonthlyByDay))
            {
                dbObject.hours = 0;
                dbObject.minutes = 0;
            }
            else if (FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerWeekly) ||
                     FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerMonthlyEndDate))
            {
                dbObject.days = 0;
                dbObject.minutes = 0;
            }
            else if (FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerDaily) ||
                    FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerMonthlyEndDateAndMonths))
            {
                dbObject.days = 0;
                dbObject.hours = 0;
            }

            dataAccess.Update(dbObject);
            // Execution windows are deleted only on update; the add path does not call this.
            dataAccess.DeleteAllTimerExecutionWindows(dbObject.timernum);

            LogRepositoryItemChange(context, dbObject.timernum, results, RepositoryItemChangeType.Modified);
        }

        // On both add and update, each incoming schedule row gets the timer's final ID before it
        // is inserted.
        IEnumerable<lctimerschedule> schedules = commandData.GetDataObjects<lctimerschedule>();
        foreach (lctimerschedule schedule in schedules)
        {
            schedule.timernum = dbObject.timernum;
            dataAccess.Insert(schedule);
        }

        // Scheduler tasks that use this timer are removed on update, unless the timer counts its
        // duration from entering the state.
        if ((command == RepositoryCommandType.UpdateTimer) && !FlagUtility.IsFlagSet(dbObject.flags, TimerFlags.TimerDurationFromEnterState))
        {
            DeleteUnitySchedulerTasks(context, dbObject.timernum);
        }

        return results;
    }

    private void DeleteUnitySchedulerTasks(SaveContext context, Int64 timerId)
    {
        // The deletion runs in the save context's transaction scope, together with the other
        // writes in this command.
        AdminAPI adminApi = new AdminAPI(context.Session);
        adminApi.DeleteAllTasksUsingWorkflowTimer(context.TransactionScope, timerId);
    }
}
