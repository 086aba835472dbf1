/*
 * Moves WorkView actions in and out of the configuration repository. Serialize reads action rows
 * and, for action type 11, the project id of a linked script; SerializeRelationships reads the
 * user-group rights of actions. ExecuteCommand first remaps minus-prefixed numbers in the action's
 * command text through the save context. It then runs the chosen command, which writes action
 * rows, screen-action link rows or user-group rows through the WorkView data access. The static
 * DeleteAction overloads remove links, and when an action's last link goes they also remove the
 * action, its scripts and its security entries.
 */
using static Meldanix.Scanning.Extensions;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Common.Core.Repository;
using Meldanix.Data.DynamicQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView;
using System.Text.RegularExpressions;
using Meldanix.Common.Core.Configuration.Repository;
using System.Reflection;
using System.Threading;
using DataExportSecurityType = Meldanix.WorkView.ObjectType;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Registers this handler for the WorkView action item type, backed by rmaction rows keyed by
    /// actionid, and for each command it accepts in ExecuteCommand. A command type not listed here
    /// never reaches the switch below.
    /// </summary>
    [RepositoryItem((RepositoryItemTypeGroup)4, (RepositoryItemType)(RepositoryItemType.WorkViewAction), typeof(rmaction), "actionid", "rmactionname")]
    [RepositoryCommand(Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType.AddWVActionToAction)]
    [RepositoryCommand(Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType.AddActionToWVScreen)]
    [RepositoryCommand(Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType.RemoveActionFromWVScreen)]
    [RepositoryCommand(Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType.EditWVActionName)]
    [RepositoryCommand(Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType.EditWVActionType)]
    [RepositoryCommand(Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType.EditWVActionCommandText)]
    [RepositoryCommand(Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType.AddWorkViewUserGroupToWorkViewAction)]
    [RepositoryCommand(Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType.RemoveWorkViewUserGroupFromWorkViewAction)]
    class WVActionHandler : WVRepositoryItemBase
    {
        public WVActionHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <summary>
        /// Builds one item per rmaction row matched by the base where clause. It first builds a
        /// lookup from script rows, keyed by object key, so each action needs no separate script
        /// query.
        /// </summary>
        public override RepositoryItemDataList Serialize(Meldanix.Core.Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList itemList = new RepositoryItemDataList(this.ItemType);

            // Selects script rows with object type 0 and script type 9. The lookup maps each such
            // row's object key, matched below against actionid, to its project ids.
            DynamicQuery scriptWhereClause = new DynamicQuery();
            Select selectClause = Select.From<rmunityscript>().End;
            scriptWhereClause.Add(selectClause);
            scriptWhereClause.Add(Where.Column(rmunityscript.Columns.OBJECTTYPE).Equals.ConstantValue(0L).End);
            scriptWhereClause.Add(Where.Column(rmunityscript.Columns.SCRIPTTYPE).Equals.ConstantValue(9L).End);

            Dictionary<long, List<long>> scriptObjRelationshipList = dataAccess.LoadRelationshipIDs<rmunityscript>(rmunityscript.Columns.OBJECTKEY, rmunityscript.Columns.PROJECTID, scriptWhereClause);

            DynamicQuery whereClause = BuildInitialSerializeWhereClause<rmaction>(context);

            foreach (rmaction dataObject in dataAccess.LoadAll2<rmaction>(whereClause, dataAccess.DataSourceName))
            {
                try
                {
                    ServerRepositoryItemData data = new ServerRepositoryItemData(dataObject.actionid);
                    data.AddDataObject(dataObject);
                    // Only action type 11 gets the extra WVActionData object. Other types carry
                    // just the rmaction row.
                    if (dataObject.actiontype == 11)
                    {
                        // Stays 0 when no script row is keyed to this action. For example, if the
                        // lookup holds 42 → [7, 9], action 42 gets UnityProjectID 7, while action
                        // 43 gets 0.
                        long unityProjID = 0;

                        List<long> projIDList = null;
                        if (scriptObjRelationshipList.TryGetValue(dataObject.actionid, out projIDList))
                        {
                            unityProjID = projIDList.FirstOrDefault();
                        }

                        data.AddObject<WVActionData>(new WVActionData { UnityProjectID = unityProjID });
                    }

                    itemList.AddItem((RepositoryItemData)data);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write(string.Format("An error occured while serializing {0} with ID: {1}", this.ItemType, dataObject.actionid));
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return itemList;
        }

        /// <summary>
        /// Handles only the action-to-user-group key itself. Any other relationship key goes to the
        /// base class.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Meldanix.Core.Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey == RelationshipKeys.WorkView.Action.UserGroup)
            {
                DynamicQuery whereClause = new DynamicQuery();
                Select selectClause = Select.From<rmusergobject>().End;
                whereClause.Add(selectClause);
                // Object type 0 limits the rows to those whose object key is an action id. The
                // same 0 is passed as the object type when user groups are added or removed in
                // ExecuteCommand.
                whereClause.Add(Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue(0L).End);

                // Groups the user-group rows by their object key, so each dictionary key is one
                // action id with all of its user-group rows.
                Dictionary<long, List<rmusergobject>> dictionary = dataAccess.LoadRelatedDataObjects<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, whereClause);

                RepositoryRelationshipItemDataList listToReturn = new RepositoryRelationshipItemDataList(this.ItemType, relationshipKey);

                foreach (KeyValuePair<long, List<rmusergobject>> nextItem in dictionary)
                {
                    RepositoryRelationshipItemData relToSave = new RepositoryRelationshipItemData(nextItem.Key);
                    // Writes each user-group row of this action as an element with its group
                    // number under "ID" and its rights value under "Rights".
                    relToSave.AddRelationships<rmusergobject>(dictionary, (ele, ugObj) =>
                    {
                        ele["ID"] = ugObj.usergroupnum;
                        ele["Rights"] = ugObj.rights;
                    });
                    listToReturn.AddItem(relToSave);
                }

                return listToReturn;
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        /// <summary>
        /// Resolves the action row first. If the command data carries no rmaction, an empty one is
        /// built whose id comes from the "ActionID" property. The command text is remapped before
        /// the switch, so any row written below already holds the remapped text.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(Meldanix.Common.Core.Repository.RepositoryItemType commandItemType, Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults commandResults = ExecuteCommandResults.None;
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmaction dataObject = commandData.GetDataObject<rmaction>();

            if (dataObject != null)
            {
                // Replaces the incoming action id with the result of the context's id allocation.
                // Every later write and the refresh use this value.
                dataObject.actionid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAction, 0L, dataObject.actionid);
            }
            else
            {
                dataObject = new rmaction();
                dataObject.actionid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAction, 0L, commandData.GetProperty<long>("ActionID", 0));
            }

            // Action types 10 and 14 always have flags forced to 1, whatever value the client
            // sent.
            if (dataObject.actiontype == 10 || dataObject.actiontype == 14)
            {
                dataObject.flags = 1;
            }

            // Must run before the switch. Create and Update below save dataObject as it is, so the
            // cmdtext they write is the remapped one.
            bool referencesUpdated = UpdateCommandText(dataObject, context);
            switch (command)
            {
                case RepositoryCommandType.AddWVActionToAction:
                    {
                      // The screen id goes through the same allocation as the action id, so the
                      // new link points at the screen's resolved id.
                      long screenId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewScreen, 0L,commandData.GetProperty<long>("DefaultScreenID",0));
                     // Creates the action row before its screen link so the link's actionid refers
                     // to a stored action.
                     dataAccess.CreateWVConfigurationObject(dataObject);
                        
                     // Appends the action at the end of the screen's order: if the highest
                     // sequence on this screen is 4, the new link gets 5.
                     rmscreenaction screenActionData = new rmscreenaction()
                     {
                         screenactionid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmscreenaction>().TableName),
                         actionid = dataObject.actionid,
                         screenid = screenId,
                         sequenceid = dataAccess.GetMaximumSequenceId<rmscreenaction>(rmscreenaction.Columns.SCREENID, screenId) + 1
                     };

                     dataAccess.CreateWVConfigurationObject(screenActionData);
                 }
                 break;
                case RepositoryCommandType.AddActionToWVScreen:
                    {
                        dataAccess.UpdateWVConfigurationObject(dataObject);
                    }
                    break;
                case RepositoryCommandType.RemoveActionFromWVScreen:
                    {
                        // Removes only the link between this action and the given screen. The
                        // action row itself is deleted only when that link was its last one.
                        DeleteAction(context.AllocateIDIfRequired(RepositoryItemType.WorkViewScreen, 0L, commandData.GetProperty<long>("DefaultScreenID", 0)), dataObject.actionid, dataAccess);
                    }
                    break;
                case RepositoryCommandType.EditWVActionName:
                    {
                        // Attaches a view to the action's screen link and asks the client to
                        // refresh that view.
                        long viewID = AddWVViewToWVAction(context, commandData);
                        commandResults = new ExecuteCommandResults();
                        commandResults.RefreshClientItem(RepositoryItemType.WorkViewView, viewID);
                    }
                    break;
                case RepositoryCommandType.EditWVActionType:
                    {
                        // Updates the manual-placement flag on the action's link to the given view
                        // and asks the client to refresh that view.
                        long viewID = UpdateWVViewToWVAction(context, commandData);
                        commandResults = new ExecuteCommandResults();
                        commandResults.RefreshClientItem(RepositoryItemType.WorkViewView, viewID);
                    }
                    break;
                case RepositoryCommandType.EditWVActionCommandText:
                    {
                        // Detaches the given view from the action's links and asks the client to
                        // refresh that view.
                        long viewID = RemoveWVViewFromWVAction(context, commandData);
                        commandResults = new ExecuteCommandResults();
                        commandResults.RefreshClientItem(RepositoryItemType.WorkViewView, viewID);
                    }
                    break;

                case RepositoryCommandType.AddWorkViewUserGroupToWorkViewAction:
                    // The 0 is the same object type used in SerializeRelationships, and "ActionID"
                    // names the property that holds the action id.
                    AddUserGroupToItem(context, commandData, 0, RepositoryItemType.WorkViewAction, "ActionID");
                    break;
                case RepositoryCommandType.RemoveWorkViewUserGroupFromWorkViewAction:
                    RemoveUserGroupFromItem(context, commandData, 0, RepositoryItemType.WorkViewAction, "ActionID");
                    break;
            }

            // When the command text was remapped, a new result is built. It replaces any result
            // set in the switch, so only the action refresh is returned in that case.
            if (referencesUpdated)
            {
                commandResults = new ExecuteCommandResults();
                commandResults.RefreshClientItem(RepositoryItemType.WorkViewAction, dataObject.actionid);
            }

            return commandResults;
        }

        /// <summary>
        /// Checks only the application lock of the class given by "ClassID". When that property is
        /// missing or not above 0, it returns null, which means there is no validation error.
        /// </summary>
        public override CommandValidationError Validate(Meldanix.Common.Core.Repository.RepositoryItemType commandItemType, Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmaction action = commandData.GetDataObject<rmaction>();
            long classID = commandData.GetProperty<long>("ClassID", 0);
            if (classID > 0)
            {
                return WVDataBaseValidation.ApplicationLockValidation.ValidateClass(dataAccess, classID);
            }
            return null;
        }

        /// <summary>
        /// Finds every minus sign followed by digits in cmdtext and passes the number to the save
        /// context's id allocation, using an item type chosen by the action type. A match is
        /// replaced only when the allocated value is above 0. For example, "run -5" becomes "run
        /// 1200" if -5 resolves to 1200, and stays "run -5" if it resolves to 0. It returns true
        /// only when the text changed, and in that case it stores the new text on dataObject.
        /// </summary>
        private bool UpdateCommandText(rmaction dataObject, SaveContext context)
        {
           Regex idFinder = new Regex(@"-\d+");
           String oldCommandData = dataObject.cmdtext;
           // Any action type not listed below keeps oldCommandData equal to cmdtext, so the method
           // returns false without touching the text.
           ActionType scriptType = (ActionType)dataObject.actiontype;
            switch (scriptType)
            {
                case ActionType.RuleQueryAction: ; //2
                    oldCommandData = idFinder.Replace(dataObject.cmdtext, (Match match) =>
                    {
                        String olddId = match.ToString();
                        // The match includes its minus sign, so Convert.ToInt64 gets a negative
                        // number such as -17.
                        String ruleId = Convert.ToString(context.AllocateIDIfRequired(RepositoryItemType.LdjsRuleQuery, 0L, Convert.ToInt64(olddId)));

                        if (Convert.ToInt64(ruleId) > 0)
                        {
                            return ruleId;
                        }

                        return olddId;
                    });
                  break;
                 case ActionType.RuleViewAction: ;//3
                    oldCommandData = idFinder.Replace(dataObject.cmdtext, (Match match) =>
                    {
                        String olddId = match.ToString();
                        String actionId = Convert.ToString(context.AllocateIDIfRequired(RepositoryItemType.WorkViewAction, 0L, Convert.ToInt64(olddId)));

                        if (Convert.ToInt64(actionId) > 0)
                        {
                            return actionId;
                        }

                        return olddId;
                    });
                  break;
                 case ActionType.ReportAction: //4
                 // Report actions and auto-save e-form actions both resolve their numbers as
                 // WorkView report ids.
                 case ActionType.AutoSaveEForm:
                    oldCommandData = idFinder.Replace(dataObject.cmdtext, (Match match) =>
                    {
                        String olddId = match.ToString();
                        String reportID = Convert.ToString(context.AllocateIDIfRequired(RepositoryItemType.WorkViewReport, 0L, Convert.ToInt64(olddId)));

                        if (Convert.ToInt64(reportID) > 0)
                        {
                            return reportID;
                        }

                        return olddId;
                    });
                  break;
                 case ActionType.LaunchScriptAction: ;//6
                    oldCommandData = idFinder.Replace(dataObject.cmdtext, (Match match) =>
                    {
                        String olddId = match.ToString();
                        String newScriptId = Convert.ToString(context.AllocateIDIfRequired(RepositoryItemType.WorkViewScript, 0L, Convert.ToInt64(olddId)));

                        if (Convert.ToInt64(newScriptId) > 0)
                        {
                            return newScriptId;
                        }

                        return olddId;
                    });
                    break;
                case ActionType.SendNotification:
                      oldCommandData = idFinder.Replace(dataObject.cmdtext, (Match match) =>
                      {
                          string oldId = match.ToString();
                          String newId = Convert.ToString(context.AllocateIDIfRequired(RepositoryItemType.WVNotification, 0L, Convert.ToInt64(oldId)));
                          if (Convert.ToInt64(newId) > 0)
                          {
                              return newId;
                          }
                          return oldId;
                      });
                    break;
                case ActionType.AddToWFLifecycle:
                      oldCommandData = idFinder.Replace(dataObject.cmdtext, (Match match) =>
                      {
                          string oldScriptId = match.ToString();

                          String newScriptId = Convert.ToString(context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0L, Convert.ToInt64(oldScriptId)));

                          if (Convert.ToInt64(newScriptId) > 0)
                          {
                              return newScriptId;
                          }

                          return oldScriptId;
                      });
                   break;
                  case ActionType.ExecuteWFSystemTask:
                      oldCommandData = idFinder.Replace(dataObject.cmdtext, (Match match) =>
                      {
                          string oldScriptId = match.ToString();
                          String newScriptId = Convert.ToString(context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0L, Convert.ToInt64(oldScriptId)));
                          if (Convert.ToInt64(newScriptId) > 0)
                          {
                              return newScriptId;
                          }
                          return oldScriptId;
                      });
                    break;
            }
            // cmdtext must be non-null here, because this comparison is called on the text the
            // switch produced from it.
            if (!oldCommandData.Equals(dataObject.cmdtext))
            {
                dataObject.cmdtext = oldCommandData;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up the single link between the screen and the action, matching both ids. If there
        /// is no such link, nothing is deleted.
        /// </summary>
        internal static void DeleteAction(long screenID,long actionID, IWVRepositoryDataAccess dataAccess)
        {
            DynamicQuery query = new DynamicQuery();
            Select selectClause = Select.From<rmscreenaction>().End;
            query.Add(selectClause);
            query.Add(Where.Column(rmscreenaction.Columns.SCREENID).Equals.ConstantValue(screenID).End, Connector.And);
            query.Add(Where.Column(rmscreenaction.Columns.ACTIONID).Equals.ConstantValue(actionID).End);

            var dataObj = dataAccess.GetWVConfigurationObject<rmscreenaction>(query).FirstOrDefault();

            if (dataObj != null)
            {
                DeleteAction(dataObj.AsEnumerable(), dataAccess);
            }
        }

        /// <summary>
        /// For each link, it first checks whether this is the only link left for its action. If so,
        /// it deletes the action's scripts of object type 0, the action row and the action's
        /// security entries. It then always deletes the link and the link's security entries.
        /// </summary>
        internal static void DeleteAction(IEnumerable<rmscreenaction> screenActionList, IWVRepositoryDataAccess dataAccess)
        {
            foreach (rmscreenaction obj in screenActionList)
            {
                // The count is taken while the link still exists. A count of 1 therefore means
                // this link is the action's last one; once the link is deleted that action would
                // be left unlinked.
                if (dataAccess.GetWVConfigurationObjectsCount<rmscreenaction>(rmscreenaction.Columns.ACTIONID, obj.actionid) == 1)
                {
                    IModifierQuery scriptDeleteQuery = Delete<rmunityscript>.Where.Column(rmunityscript.Columns.OBJECTTYPE).Equals
                        .ConstantValue(0L).And
                        .Column(rmunityscript.Columns.OBJECTKEY).Equals
                        .ConstantValue(obj.actionid).EndQuery;
                    dataAccess.DeleteWVConfigurationObjects<rmunityscript>(scriptDeleteQuery);

                    IModifierQuery modifierInfo = Delete<rmaction>.Where.Column(rmaction.Columns.ACTIONID).Equals.ConstantValue(obj.actionid).EndQuery;
                    dataAccess.DeleteWVConfigurationObjects<rmaction>(modifierInfo);
                    
                    // Clears the action's security entries under object type 0, the same type used
                    // for its user-group rows.
                    WVRepositoryItemBase.DeleteSecurityEntries(dataAccess, 0, obj.actionid);
                }

                dataAccess.DeleteWVConfigurationObject(obj);

                // The link has security entries of its own, keyed by screenactionid, so they are
                // removed even when the action survives.
                WVRepositoryItemBase.DeleteSecurityEntries(dataAccess, (long)DataExportSecurityType.ScreenAction, obj.screenactionid);
            }
        }

        /// <summary>
        /// Sets the manual-placement flag on every link that has both this action and this view.
        /// The row built below only carries the flag value into the update query.
        /// </summary>
        private long UpdateWVViewToWVAction(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long actionID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAction, 0L, commandData.GetProperty<long>("ActionID", 0));
            long viewID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewView, 0L, commandData.GetProperty<long>("ViewID", 0));
            long newScreenID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewScreen, 0L, commandData.GetProperty<long>("ScreenID", 0));
            // A missing "IsViewManuallyPlaced" property counts as false, which stores flags 0.
            // When it is true, flags is 1.
            bool bManuallyPlaceView = commandData.GetProperty<bool>("IsViewManuallyPlaced", false);
            rmscreenaction screenActionDataObject = new rmscreenaction()
            {
                actionid = actionID,
                viewid = viewID,
                screenid = newScreenID,
                flags = (long)(bManuallyPlaceView ? 1 : 0)
            };
            // Only the FLAGS column changes, and the update is limited to rows that match both the
            // action id and the view id.
            IModifierQuery updateQuery = Update<rmscreenaction>.Set.Column(rmscreenaction.Columns.FLAGS).Equals.ConstantValue(screenActionDataObject.flags).Where.Column(rmscreenaction.Columns.ACTIONID).Equals.ConstantValue(actionID).And.Column(rmscreenaction.Columns.VIEWID).Equals.ConstantValue(viewID).EndQuery;
            dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery);

            return viewID;
        }

        /// <summary>
        /// Reuses the action's link when it is the only one and has no view yet (viewid 0).
        /// Otherwise it adds a new link carrying the view. It returns the view id so the caller can
        /// refresh it.
        /// </summary>
        private long AddWVViewToWVAction(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long actionID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAction, 0L, commandData.GetProperty<long>("ActionID", 0));
            long viewID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewView, 0L, commandData.GetProperty<long>("ViewID", 0));
            long newScreenID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewScreen, 0L, commandData.GetProperty<long>("ScreenID", 0));
            bool bManuallyPlaceView = commandData.GetProperty<bool>("IsViewManuallyPlaced", false);
            IEnumerable<rmscreenaction> rmscreenactions = dataAccess.GetWVConfigurationObjects<rmscreenaction>(rmscreenaction.Columns.ACTIONID, actionID);
            // Example: one link with viewid 0 is filled in place. One link that already has a
            // view, or two or more links, leads to a new link instead.
            if ((rmscreenactions != null) && (rmscreenactions.Count() == 1) && (rmscreenactions.ElementAt(0).viewid == 0))
            {
                rmscreenaction screenActionDataObject = rmscreenactions.ElementAt(0);
                screenActionDataObject.viewid = viewID;
                screenActionDataObject.flags = (long)(bManuallyPlaceView ? 1 : 0);
                // Updating by action id alone is enough here, because this branch runs only when
                // the action has exactly one link.
                IModifierQuery updateQuery = Update<rmscreenaction>.Set.Column(rmscreenaction.Columns.FLAGS).Equals.ConstantValue(screenActionDataObject.flags).Column(rmscreenaction.Columns.VIEWID).Equals.ConstantValue(screenActionDataObject.viewid).Where.Column(rmscreenaction.Columns.ACTIONID).Equals.ConstantValue(actionID).EndQuery;
                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery);
            }
            else
            {
                rmscreenaction screenActionDataObject = new rmscreenaction()
                {
                    screenactionid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmscreenaction>().TableName),
                    actionid = actionID,
                    viewid = viewID,
                    screenid = newScreenID,
                    flags = (long)(bManuallyPlaceView ? 1 : 0),
                    sequenceid = dataAccess.GetMaximumSequenceId<rmscreenaction>(rmscreenaction.Columns.ACTIONID, actionID) + 1
                };

                dataAccess.CreateWVConfigurationObject(screenActionDataObject);
            }

            return viewID;
        }

        /// <summary>
        /// When the action has exactly one link, the link is kept and only its view is cleared to
        /// 0, so the action stays on its screen. When there are more links, the links to this view
        /// are deleted. When there are none, nothing is written.
        /// </summary>
        private long RemoveWVViewFromWVAction(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long actionID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAction, 0L, commandData.GetProperty<long>("ActionID", 0));
            long viewID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewView, 0L, commandData.GetProperty<long>("ViewID", 0));
            IEnumerable<rmscreenaction> screenActions = dataAccess.GetWVConfigurationObjects<rmscreenaction>(rmscreenaction.Columns.ACTIONID, actionID);
            if ((screenActions != null) && (screenActions.Count() == 1))
            {
                rmscreenaction screenActionDataObject = screenActions.ElementAt(0);
                screenActionDataObject.viewid = 0;
                screenActionDataObject.flags = 0;
                // Only the VIEWID column is written. The action id is a sufficient filter because
                // this branch runs only when the action has exactly one link.
                IModifierQuery updateQuery = Update<rmscreenaction>.Set.Column(rmscreenaction.Columns.VIEWID).Equals.ConstantValue(screenActionDataObject.viewid).Where.Column(rmscreenaction.Columns.ACTIONID).Equals.ConstantValue(actionID).EndQuery;
                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery);
            }
            else if ((screenActions != null) && (screenActions.Count() >= 1))
            {
                // This deletes by view ID and action ID, so links from other actions to the same
                // view are kept.
                IModifierQuery deleteQuery = Delete<rmscreenaction>.Where.Column(rmscreenaction.Columns.VIEWID).Equals.ConstantValue(viewID).And.Column(rmscreenaction.Columns.ACTIONID).Equals.ConstantValue(actionID).EndQuery;
                dataAccess.DeleteWVConfigurationObjects<rmscreenaction>(deleteQuery, dataAccess.DataSourceName);
            }

            // The returned view id is the one the client is asked to refresh, whether or not any
            // row matched.
            return viewID;
        }
    }
}
