/*
 * Moves WorkView timer handler configuration between the WorkView database and repository item
 * data. Serialize loads every timerinfo row whose processor name is "Workview" that matches the
 * serialization context, and attaches that timer's timerwindow rows. SerializeRelationships turns
 * notification actions into relationship entries. ExecuteCommand reads a timerinfo object, its
 * timerwindow objects and a "NotificationIDs" array from the command data, and builds one
 * rmtimeraction row per notification. It then creates, saves or deletes these rows, and on Save it
 * calls HandleTimerWindow and HandleTimerActions to match stored rows to the incoming ones.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Core.Configuration;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Binds the TimerHandler item type in the Workflow group to the timerinfo table, passing its
    /// TIMERINFONUM and TIMERINFONAME columns.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Workflow,
                    RepositoryItemType.TimerHandler,
                    typeof(timerinfo),
                    timerinfo.ColumnNames.TIMERINFONUM,
                    timerinfo.ColumnNames.TIMERINFONAME)]
    internal class WVTimerHandler : WVRepositoryItemBase
    {
        public WVTimerHandler(RepositoryItemAttribute attrib)
            : base(attrib) { }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList itemDataList = new RepositoryItemDataList(RepositoryItemType.TimerHandler);
            // All timer windows are loaded once, before the loop, as a dictionary keyed by their
            // TIMERINFONUM value, so each timer is matched by a lookup instead of a query of its
            // own.
            Dictionary<Int64, List<timerwindow>> timerWindowDictionary = dataAccess.LoadRelatedDataObjects<timerwindow>(timerwindow.Columns.TIMERINFONUM);
            DynamicQuery query = BuildInitialSerializeWhereClause<timerinfo>(context);
            // Keeps only timers whose processor name is "Workview", which is the value
            // ExecuteCommand writes on every timerinfo it creates or saves.
            query.Add(Where.Column(timerinfo.Columns.PROCESSORNAME)
                          .Equals
                          .ConstantValue("Workview")
                          .End);

            //NOTE: This grabs all items from the database that match the given WhereQuery
            //      and the context, it also grabs ALL data from those results also.
            IEnumerable<timerinfo> timerInfoItemQuery = dataAccess.LoadAll2<timerinfo>(query, dataAccess.DataSourceName);

            foreach (timerinfo timerInfoItem in timerInfoItemQuery)
                try
                {
                    // Each item is keyed by the timer's timerinfonum, and its first data object is
                    // the timerinfo row itself.
                    ServerRepositoryItemData itemData = new ServerRepositoryItemData(timerInfoItem.timerinfonum);
                    itemData.AddDataObject(timerInfoItem);
                    List<timerwindow> timerWindowItems;

                    // A timer with no windows has no dictionary entry, so its item carries only
                    // the timerinfo row.
                    if (timerWindowDictionary.TryGetValue(timerInfoItem.timerinfonum, out timerWindowItems))
                    {
                        itemData.AddDataObjects(timerWindowItems);
                    }

                    itemDataList.AddItem(itemData);
                }
                catch (Exception e)
                {
                    // Logs the failing timer's ID and the exception, then rethrows, so one bad row
                    // stops the whole serialization.
                    ConfigurationLog.Write($"An error occured while serializing {ItemType} with ID: {timerInfoItem.timerinfonum}");
                    ConfigurationLog.Write(e);
                    throw;
                }
            return itemDataList;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session,
                                                                                  RepositoryDataAccess dataAccess,
                                                                                  SerializationContext context,
                                                                                  RepositoryRelationshipKey relationshipKey)
        {
            // Only the timer-to-notification relationship is built here; every other key goes to
            // the base class.
            if (relationshipKey == RelationshipKeys.WorkView.Timer.Notification)
            {
                DynamicQuery query = new Meldanix.Data.DynamicQuery.DynamicQuery();
                query.Add(Meldanix.Data.DynamicQuery.Select.From<rmtimeraction>().End);
                // Action type 1 selects notification actions, the same value ExecuteCommand writes
                // for each notification ID.
                query.Add(Meldanix.Data.DynamicQuery.Where.Column(rmtimeraction.Columns.ACTIONTYPE).Equals.ConstantValue(1).End); //ActionType of NotificationMessage
                    // Each relationship entry pairs an action's TIMERNUM (the timer) with its
                    // ACTIONID (the notification).
                    return CreateRelationshipList<rmtimeraction>(relationshipKey, dataAccess, rmtimeraction.Columns.TIMERNUM, rmtimeraction.Columns.ACTIONID, query);
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
                                                             RepositoryCommandType command,
                                                             SaveContext context,
                                                             ServerRepositoryCommandData commandData,
                                                             CancellationToken cancellation,
                                                             IProgress<RepositoryProgressInfo> progress)
        {
            // Stays None unless the Create branch replaces it, so Save and Delete ask the client
            // for no refresh.
            var results = ExecuteCommandResults.None;
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            timerinfo dbObject = commandData.GetDataObject<timerinfo>();
            if (dbObject != null)
            {
                // The timer number is settled here, before any window or action copies it, so the
                // child rows point at the final ID. The processor name is forced so that Serialize
                // will find the row again.
                dbObject.timerinfonum = context.AllocateIDIfRequired(RepositoryItemType.TimerHandler, 0, dbObject.timerinfonum);
                dbObject.processorname = "Workview";
            }
            else if (dbObject == null && command != RepositoryCommandType.Delete)
            {
                // Only a Delete may arrive without a timerinfo object; it takes its ID from the
                // "ID" property instead.
                throw new Exception("DataObject dbObject can not be null!");
            }

            IEnumerable<timerwindow> timerWindows = commandData.GetDataObjects<timerwindow>();

            List<rmtimeraction> timerActions = new List<rmtimeraction>();

            // Each notification ID becomes one action row. The allocated ID fills both actionid
            // and actionparams, so an allocated ID of 42 gives actionid 42 and actionparams "42".
            // timeractionid is left unset until the row is written.
            foreach (long notificationId in commandData.GetInt64ArrayProperty("NotificationIDs"))
            {
                long notificationActionId = context.AllocateIDIfRequired(RepositoryItemType.Notification, 0, notificationId);

                rmtimeraction timerActionNotification = new rmtimeraction
                {
                    timernum = dbObject.timerinfonum,
                    actiontype = 1, // Represents TIMERNOTIFICATION
                    actionid = notificationActionId,
                    actionparams = Convert.ToString(notificationActionId),
                    actionflags = 0,
                };

                timerActions.Add(timerActionNotification); //TIMERACTION = list of rmtimeraction
            }

            switch (command)
            {
                // Create inserts the timer first, then its windows and actions, each carrying the
                // timer's number.
                case RepositoryCommandType.Create:
                        //  Create object in WorkView DB.
                        if (dbObject != null) dataAccess.CreateWVConfigurationObject(dbObject);

                        foreach (timerwindow window in timerWindows)
                        {
                            // Each window is bound to the timer's final number before it is
                            // inserted.
                            window.timerinfonum = dbObject.timerinfonum;
                            dataAccess.CreateWVConfigurationObject(window);
                        }

                        foreach (rmtimeraction action in timerActions)
                        {
                            // Every new action row gets a fresh ID from GenerateWorkViewID for the
                            // rmtimeraction table before it is inserted.
                            action.timeractionid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmtimeraction>().TableName);
                            dataAccess.CreateWVConfigurationObject(action);
                        }

                        results = new ExecuteCommandResults();
                        // Asks the client to reload this timer by its final number.
                        results.RefreshClientItem(RepositoryItemType.TimerHandler, dbObject.timerinfonum);

                    break;
                // Save updates the timer row, then reconciles its windows and then its actions
                // against what is stored.
                case RepositoryCommandType.Save:

                    if (dbObject != null)
                    {
                        //  Save object in WorkView DB.
                        dataAccess.UpdateWVConfigurationObject(dbObject);
                        HandleTimerWindow(timerWindows, dataAccess, dbObject);

                        HandleTimerActions(timerActions, dataAccess, dbObject);
                    }
                    break;
                case RepositoryCommandType.Delete:

                    // The ID comes from the "ID" property, or 0 if it is missing. The timer row,
                    // its windows and its actions are all deleted by that number.
                    long timerInfoNum = context.AllocateIDIfRequired(RepositoryItemType.TimerHandler, 0,
                                                                   commandData.GetProperty("ID", 0L));

                    //  Delete object in WorkView DB.
                    dataAccess.DeleteWVConfigurationObjectByIDList<timerinfo>(timerinfo.Columns.TIMERINFONUM, timerInfoNum.AsEnumerable());
                    dataAccess.DeleteWVConfigurationObjectByIDList<timerwindow>(timerwindow.Columns.TIMERINFONUM, timerInfoNum.AsEnumerable());
                    dataAccess.DeleteWVConfigurationObjectByIDList<rmtimeraction>(rmtimeraction.Columns.TIMERNUM, timerInfoNum.AsEnumerable());

                    break;
            }

            return results;
        }

        /// <summary>
        /// Matches incoming actions to the timer's stored actions by actionid. An unmatched action
        /// is inserted with a new timeractionid. A matched one is kept as stored and is not
        /// updated. Stored actions that were neither matched nor inserted are deleted.
        /// SingleOrDefault throws if two stored rows share one actionid.
        /// </summary>
        private void HandleTimerActions(List<rmtimeraction> timerActions, WVRepositoryDataAccess dataAccess, timerinfo dbObject)
        {
            if (dbObject != null)
            {
                //  Get Config Scheduler Actions from WorkView DB.
                IEnumerable<rmtimeraction> timerActionQuery = dataAccess.GetWVConfigurationObjects<rmtimeraction>(rmtimeraction.Columns.TIMERNUM, dbObject.timerinfonum);

                // Update current Timer Actions collection.
                List<Int64> updatedActionIds = new List<long>();

                foreach (rmtimeraction timerAction in timerActions)
                {
                    //  Comparing to timerActionQuery
                    rmtimeraction wvTimerAction = timerActionQuery.SingleOrDefault(x => x.actionid == timerAction.actionid);

                    if (wvTimerAction == null)
                    {
                        timerAction.timeractionid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmtimeraction>().TableName);//Generate new ActionId, and add it.
                        dataAccess.CreateWVConfigurationObject(timerAction);
                        updatedActionIds.Add(timerAction.timeractionid);
                    }
                    else
                    {
                        // The stored row's timeractionid is recorded, because the incoming object
                        // has none, so the later Except leaves this row in place.
                        updatedActionIds.Add(wvTimerAction.timeractionid);
                    }
                }

                // Remove any Config Scheduler Actions no longer in the new rule state.
                IEnumerable<long> timerActionIdsToDelete = timerActionQuery
                                                          .Select(x => x.timeractionid)
                                                          .Except(updatedActionIds);

                // For example, with stored rows 5 and 6 holding actionids 10 and 11, and incoming
                // notifications 11 and 12: row 6 is kept, 12 is inserted under a new ID, and only
                // row 5 is deleted. If nothing is left over, no delete call is made.
                if (timerActionIdsToDelete.Count() > 0)
                {
                    dataAccess.DeleteWVConfigurationObjectByIDList<rmtimeraction>(rmtimeraction.Columns.TIMERACTIONID, timerActionIdsToDelete);
                }
            }
        }

        /// <summary>
        /// A window whose timerwindownum is 0 is inserted under this timer; any other window is
        /// updated in place. The window numbers seen are then used to remove the timer's other
        /// stored windows.
        /// </summary>
        private void HandleTimerWindow(IEnumerable<timerwindow> timerWindows, WVRepositoryDataAccess dataAccess, timerinfo dbObject)
        {
            if (dbObject != null)
            {
                List<Int64> updatedActionIds = new List<long>();

                foreach (timerwindow window in timerWindows)
                {
                    if (window.timerwindownum == 0)
                    {
                        window.timerinfonum = dbObject.timerinfonum;
                        dataAccess.CreateWVConfigurationObject(window);
                    }
                    else
                    {
                        dataAccess.UpdateWVConfigurationObject(window);
                    }

                    // For an inserted window, this adds whatever timerwindownum the object holds
                    // after CreateWVConfigurationObject returns.
                    updatedActionIds.Add(window.timerwindownum);
                }
                
                if (updatedActionIds.Count > 0)
                {
                    // Passes the data access the timer's TIMERINFONUM filter and the window
                    // numbers just seen. The IDs it returns are then deleted by TIMERWINDOWNUM.
                    List<long> toBeDeletedIds = dataAccess.GetToBeDeletedIds<timerwindow>(new Tuple<DatabaseColumn, object>(timerwindow.Columns.TIMERINFONUM, dbObject.timerinfonum), new Tuple<DatabaseColumn, List<long>>(timerwindow.Columns.TIMERWINDOWNUM, updatedActionIds));

                    if(toBeDeletedIds != null && toBeDeletedIds.Count() > 0)
                       dataAccess.DeleteWVConfigurationObjectByIDList<timerwindow>(timerwindow.Columns.TIMERWINDOWNUM, toBeDeletedIds);
                }
                else if (updatedActionIds.Count == 0)
                {
                    // With no incoming windows, every stored window of this timer is deleted by
                    // its TIMERINFONUM.
                    dataAccess.DeleteWVConfigurationObjectByIDList<timerwindow>(timerwindow.Columns.TIMERINFONUM, dbObject.timerinfonum.AsEnumerable());
                }
            }
        }
    }
}
