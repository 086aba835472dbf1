/*
 * Maps workflow queues between lcstate database rows and repository item data, in both directions.
 * Serialize bulk-loads each related table once into maps keyed by queue ID. It then builds one
 * ServerRepositoryItemData per queue from the row, its lcstateprops name/value properties,
 * position, monitoring, load-balancing and approval data. SerializeRelationships builds per-queue
 * link lists for each relationship key. On save, ExecuteCommand first maps the incoming row's ID
 * columns through the SaveContext, then dispatches each command to a helper that writes through
 * WFRepositoryDataAccess. Property names written by AddOrUpdateQueue are the ones Serialize reads,
 * so both sides must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Services;
using DataObject = Meldanix.Data.DataObject;
using LoadBalanceType = Meldanix.Workflow.LoadBalancer.LoadBalanceType;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    /// Registers this handler for the Queue item type, with lcstate as its row type and the
    /// statenum and statename columns given to the attribute. Every command listed in the
    /// attributes below has its own case in the ExecuteCommand switch, so a new command needs both
    /// an attribute and a case. A listed command with no case would pass through the switch
    /// untouched and only be logged as a modification.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.Queue, typeof(lcstate), "statenum", "statename")]
    [RepositoryCommand(RepositoryCommandType.Add)]
    [RepositoryCommand(RepositoryCommandType.AddAPIQueue)]
    [RepositoryCommand(RepositoryCommandType.Update)]
    [RepositoryCommand(RepositoryCommandType.DeleteQueue)]
    [RepositoryCommand(RepositoryCommandType.SetQueueLoadBalancingConfiguration)]
    [RepositoryCommand(RepositoryCommandType.AddAdHocTaskToQueue)]
    [RepositoryCommand(RepositoryCommandType.AddDocTypeToQueue)]
    [RepositoryCommand(RepositoryCommandType.AddFilterToQueue)]
    [RepositoryCommand(RepositoryCommandType.AddUserGroupToQueue)]
    [RepositoryCommand(RepositoryCommandType.RemoveDocTypeFromQueue)]
    [RepositoryCommand(RepositoryCommandType.RemoveFilterFromQueue)]
    [RepositoryCommand(RepositoryCommandType.RemoveUserGroupFromQueue)]
    [RepositoryCommand(RepositoryCommandType.SetAssignee2UsergroupQueuePrivs)]
    [RepositoryCommand(RepositoryCommandType.SetAssignee2UserQueuePrivs)]
    [RepositoryCommand(RepositoryCommandType.SetAssigneeDefaultRecipient)]
    [RepositoryCommand(RepositoryCommandType.SetAssignee2UserGroupQueuePrivs)]
    [RepositoryCommand(RepositoryCommandType.SetQueueAdHocTaskSechuence)]
    internal class WFQueueHandler : WFRepositoryItemBase
    {
        public WFQueueHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {

        }

        /// <summary>
        /// Builds one item per queue selected by the context filter. All related tables are read
        /// once, before the loop, into dictionaries keyed by statenum, so the query count stays
        /// fixed however many queues there are. Each queue then looks itself up in those maps, and
        /// a queue missing from a map gets no data of that kind or default values of 0.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // Loaded lazily on the first load-balanced queue and reused for the rest of the loop,
            // so a serialization with no load-balanced queues never reads system properties.
            SystemProperties systemProperties = null;

            RepositoryItemDataList datalist = new RepositoryItemDataList(this.ItemType);
            WFRepositoryDataAccess wfDataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            // Each map holds a list of rows per statenum. A queue with no rows has no key at all,
            // which the TryGetValue checks in the loop treat as no data.
            Dictionary<long, List<lcstateprops>> stateId2PropertiesMap = dataAccess.LoadRelatedDataObjects<lcstateprops>(lcstateprops.Columns.STATENUM, null, null);
            Dictionary<long, List<lcxstate>> stateId2GraphicalPositionMap = dataAccess.LoadRelatedDataObjects<lcxstate>(lcxstate.Columns.STATENUM, null, null);
            Dictionary<long, List<advancedstate>> stateId2AdvancedLBConfigMap = dataAccess.LoadRelatedDataObjects<advancedstate>(advancedstate.Columns.STATENUM, null, null);
            // Both the group assignment IDs from lcstatexassignment and the user IDs from
            // lcstatexuser are loaded, because which map applies is chosen per queue from its CQ
            // flag inside the loop.
            Dictionary<long, List<long>> stateId2AdvancedLBAssignToGroupMap = dataAccess.LoadRelationshipIDs<lcstatexassignment>(lcstatexassignment.Columns.STATENUM, lcstatexassignment.Columns.ASSIGNMENTNUM, null, null);
            Dictionary<long, List<long>> stateId2AdvancedLBAssignToUserMap = dataAccess.LoadRelationshipIDs<lcstatexuser>(lcstatexuser.Columns.STATENUM, lcstatexuser.Columns.USERNUM, null, null);
            // Role links are loaded for all queues and passed to every load-balanced queue,
            // whatever its CQ flag.
            Dictionary<long, List<long>> stateId2LBAssignToRoleMap = dataAccess.LoadRelationshipIDs<rolexlbstate>(rolexlbstate.Columns.STATENUM, rolexlbstate.Columns.ROLENUM, null, null);

            var cqFilterClause = new WhereClause();
            // Object type 55 is the value AddOrUpdateQueue passes to SetQueueDefaultFilter for
            // WorkFlowDefault content. This loads those default-filter saved search links, which
            // the loop copies back into cqnum.
            cqFilterClause.Add(lcstatexobject.Columns.OBJECTTYPE, 55L);
            Dictionary<long, List<lcstatexobject>> stateId2QualificationObjs = dataAccess.LoadRelatedDataObjects<lcstatexobject>(lcstatexobject.Columns.STATENUM, cqFilterClause, null);

            var wfgfxstyleFilterClause = new WhereClause();
            // Only styles with scope type 2 are loaded, grouped by their SCOPE column, which this
            // method then matches against statenum. The wfevent relationship below uses the same
            // scope type and column.
            wfgfxstyleFilterClause.Add(wfgfxstyle.Columns.SCOPETYPE, 2L);
            Dictionary<long, List<wfgfxstyle>> stateId2WFGFXStyles = dataAccess.LoadRelatedDataObjects<wfgfxstyle>(wfgfxstyle.Columns.SCOPE, wfgfxstyleFilterClause, null);

            // Read once and consulted per queue when the created and last-modified timestamps are
            // attached.
            RepositoryItemTimestampMap timestampMap = GetTimestampMap(context, dataAccess);
            // The SystemWork, UserWork and LoadBalancingWork relationship branches repeat this
            // same filter call, so their lists cover the same queues as this one.
            WhereClause filter = BuildInitialSerializeWhereClause(context);

            foreach (lcstate lcState in dataAccess.LoadAll2<lcstate>(filter))
            {
                try
                {
                    bool isCQ = lcState.flags.IsFlagSet(QueueFlags.QQ_FLAGS_CQ);
                    // For CQ queues, cqnum is replaced in memory with the objectnum of the first
                    // type-55 link. The save path clears cqnum on the row for non-Document content
                    // and keeps the saved search in lcstatexobject instead. A CQ queue with no
                    // such link keeps the cqnum the row holds.
                    if (isCQ && stateId2QualificationObjs.ContainsKey(lcState.statenum))
                    {
                        var lcstatexobj = stateId2QualificationObjs[lcState.statenum].FirstOrDefault();
                        if (lcstatexobj != null)
                        {
                            lcState.cqnum = lcstatexobj.objectnum;
                        }
                    }

                    // server item data
                    ServerRepositoryItemData serverData = new ServerRepositoryItemData(lcState.statenum);
                    // The row is added after cqnum has been patched, so the serialized row carries
                    // the link's saved search ID.
                    serverData.AddDataObject(lcState);

                    // properties, graphical positions, load balancing, and keyword types for filter are serialized as objects, which allow us to add qualification keyword types and security keywords as
                    // data objects without breaking commit queue since commit queue only processes the data object and the element
                    ConfigurationProperties lookupProperties;
                    // Without property rows an empty ConfigurationProperties is used, so every
                    // GetPropertyAsLong call below returns its default of 0 instead of failing.
                    if (stateId2PropertiesMap.TryGetValue(lcState.statenum, out List<lcstateprops> queueProperties))
                    {
                        lookupProperties = new ConfigurationProperties(queueProperties);
                    }
                    else
                    {
                        lookupProperties = new ConfigurationProperties();
                    }

                    if (stateId2GraphicalPositionMap.TryGetValue(lcState.statenum, out List<lcxstate> graphicalPositions))
                    {
                        // Only the first position row is sent; any further rows for the same queue
                        // are ignored.
                        serverData.AddDataObject(graphicalPositions.First()); // currently there should only be one entry in this list
                    }

                    // Width and Height are plain properties, so a queue that never saved them
                    // serializes as 0 by 0.
                    serverData.AddObject(new WFQueueWidthAndHeight { Width = lookupProperties.GetPropertyAsLong("Width", 0), Height = lookupProperties.GetPropertyAsLong("Height", 0) });

                    // The monitoring object is attached to every queue, even one with no
                    // properties, in which case all numeric values are 0. The two log switches
                    // come from flag bits on the row, not from properties. This matches
                    // AddOrUpdateQueue, which writes them into dbObject.flags.
                    serverData.AddObject(new WFQueueMonitoring
                    {
#pragma warning disable CS0612
                        WatermarkHighWarning = lookupProperties.GetPropertyAsLong("QueueHighWaterMark", 0),
                        WatermarkLowWarning = lookupProperties.GetPropertyAsLong("QueueLowWaterMark", 0),
                        WatermarkHighAlert = lookupProperties.GetPropertyAsLong("HighWaterMarkAlert", 0),
                        WatermarkLowAlert = lookupProperties.GetPropertyAsLong("LowWaterMarkAlert", 0),
#pragma warning restore CS0612
                        UseWatermarkHighLog = lcState.flags.IsFlagSet(QueueFlags.QQ_FLAGS_ALERT_OVER_HIGH),
                        UseWatermarkLowLog = lcState.flags.IsFlagSet(QueueFlags.QQ_FLAGS_ALERT_UNDER_LOW),
                        MonitorDocumentAgeWarning = lookupProperties.GetPropertyAsLong("DocAgeWarning", 0),
                        MonitorDocumentAgeWarningDuration = lookupProperties.GetPropertyAsLong("DocAgeUnitsWarning", 0),
                        MonitorDocumentAgeToleranceWarning = lookupProperties.GetPropertyAsLong("DocAgeToleranceWarning", 0),
                        MonitorDocumentAgeAlert = lookupProperties.GetPropertyAsLong("DocAgeAlert", 0),
                        MonitorDocumentAgeAlertDuration = lookupProperties.GetPropertyAsLong("DocAgeUnitsAlert", 0),
                        MonitorDocumentAgeToleranceAlert = lookupProperties.GetPropertyAsLong("DocAgeToleranceAlert", 0),
                        MonitorKeywordSumKeywordTypeID = lookupProperties.GetPropertyAsLong("KWSumKeywordType", 0),
                        MonitorKeywordSumWarning = lookupProperties.GetPropertyAsLong("MaxKWSumWarn", 0),
                        MonitorKeywordSumAlert = lookupProperties.GetPropertyAsLong("MaxKWSumAlert", 0),
                    });

                    // The LoadBalance element exists only when QT_FLAGS_LOAD_BALANCE is set in
                    // queuetype; other queues carry no element of that name.
                    if (lcState.queuetype.IsFlagSet(QueueTypeFlags.QT_FLAGS_LOAD_BALANCE))
                    {
                        if (systemProperties == null)
                        {
                            systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
                        }

                        // CQ queues draw their member IDs from the group assignment map and other
                        // queues from the user map. The save path uses the same CQ test when it
                        // reads and writes members.
                        Dictionary<long, List<long>> stateId2LoadBalanceAssignToList = (isCQ ? stateId2AdvancedLBAssignToGroupMap : stateId2AdvancedLBAssignToUserMap);
                        Element loadBalanceProperty = CreateLoadBalanceInfoElement(session, dataAccess, context, lcState, systemProperties, stateId2AdvancedLBConfigMap, stateId2LoadBalanceAssignToList, stateId2LBAssignToRoleMap);
                        serverData.AddElement("LoadBalance", loadBalanceProperty);
                    }

                    // Styles are passed as data objects, one per wfgfxstyle row for this queue.
                    if (stateId2WFGFXStyles.TryGetValue(lcState.statenum, out List<wfgfxstyle> wfgfxstyles))
                    {
                        serverData.AddDataObjects(wfgfxstyles);
                    }

                    // Approval data is attached only to queues flagged QQ_FLAGS_APPROVAL_QUEUE,
                    // and any ID missing from the properties becomes 0.
                    if (lcState.flags.IsFlagSet(QueueFlags.QQ_FLAGS_APPROVAL_QUEUE))
                    {
                        serverData.AddObject(new WFApprovalQueueData
                        {
                            ApprovalProcessID = lookupProperties.GetPropertyAsLong("ApprovalProcessID", 0),
                            ApprovedQueueID = lookupProperties.GetPropertyAsLong("ApprovedQueueID", 0),
                            RejectedQueueID = lookupProperties.GetPropertyAsLong("RejectedQueueID", 0),
                            // ErrorQueueID is a new-to-v21 property, so it might not exist
                            ErrorQueueID = lookupProperties.GetPropertyAsLong("ErrorQueueID", 0),
                            // WorkItemDefaultDestinationQueue is a new-to-v21 property, so it might not exist
                            DefaultDestinationQueueID = lookupProperties.GetPropertyAsLong("DefaultDestinationQueueID", 0),
                            AutoApprovedQueueID = lookupProperties.GetPropertyAsLong("AutoApprovedQueueID", 0),
                        });
                    }

                    // Uses the timestamp map loaded before the loop, keyed by statenum.
                    AddItemCreatedAndLastModifiedTimestamps(timestampMap, lcState.statenum, serverData);

                    datalist.AddItem(serverData);
                }
                catch (Exception e)
                {
                    // The failing queue ID is logged before the exception itself, and the bare
                    // throw keeps the original stack trace. The whole serialization stops at the
                    // first failing queue, and the partial list is never returned.
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + lcState.statenum);
                    ConfigurationLog.Write(e);
                    throw;
                }
            }

            return datalist;
        }

        /// <summary>
        /// Answers one relationship key per call by comparing it against the queue keys in turn.
        /// Each branch builds a list with one item per queue ID that has links, and any other key
        /// goes to the base class.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey == RelationshipKeys.Workflow.Queue.UserGroup_UserGroupAccess)
            {
                // Group access is read straight from userglcstate, grouped by STATENUM, with
                // USERGROUPNUM as the linked ID.
                return CreateRelationshipList<userglcstate>(relationshipKey, dataAccess, userglcstate.Columns.STATENUM, userglcstate.Columns.USERGROUPNUM, null, null);
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.UserGroup_UserGroupPriv)
            {
                // Privilege links need two values per link, so instead of plain IDs each
                // relationship element is filled by the callback with the group ID and its
                // userprivilege0 value.
                RepositoryRelationshipItemDataList datalist = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                Dictionary<long, List<lcstateusergprivs>> userGroupQueuePrivs = dataAccess.LoadRelatedDataObjects<lcstateusergprivs>(lcstateusergprivs.Columns.STATENUM, null, null);
                foreach (var queueIDToUserGroupList in userGroupQueuePrivs)
                {
                    RepositoryRelationshipItemData item = new RepositoryRelationshipItemData(queueIDToUserGroupList.Key);
                    item.AddRelationships(userGroupQueuePrivs, (ele, dobj) =>
                    {
                        ele["ID"] = dobj.usergroupnum;
                        ele["Privs"] = dobj.userprivilege0;
                    });
                    datalist.AddItem(item);
                }

                return datalist;
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.User_UserPriv)
            {
                // Same shape as the group branch above, but over lcstateuserprivs, so each element
                // carries a user ID and its privilege value.
                RepositoryRelationshipItemDataList datalist = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                Dictionary<long, List<lcstateuserprivs>> userQueuePrivs = dataAccess.LoadRelatedDataObjects<lcstateuserprivs>(lcstateuserprivs.Columns.STATENUM, null, null);
                foreach (var queueIDToUserList in userQueuePrivs)
                {
                    RepositoryRelationshipItemData item = new RepositoryRelationshipItemData(queueIDToUserList.Key);
                    item.AddRelationships(userQueuePrivs, (ele, dobj) =>
                    {
                        ele["ID"] = dobj.usernum;
                        ele["Privs"] = dobj.userprivilege0;
                    });
                    datalist.AddItem(item);
                }

                return datalist;

            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.Timer)
            {
                // Timers come from a prebuilt queue-to-timers map. The predicate passed with it is
                // false for timers with FLAG_APIMSG set.
                var queueToTimers = context.GetDataAccess<WFRepositoryDataAccess>().LoadQueue2TimersMap();
                return CreateRelationshipList(relationshipKey, queueToTimers, t => t.timernum, t => !t.flags.IsFlagSet(TimerFlags.FLAG_APIMSG));
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.Transition)
            {
                // Transitions are grouped by the queue they leave from (STATENUMFROM), so each
                // queue lists its outgoing transitions.
                return CreateRelationshipList<lctransition>(relationshipKey, dataAccess, lctransition.Columns.STATENUMFROM, lctransition.Columns.TRANSITNUM, null, null);
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.InboxFilters)
            {
                // load all inbox filters for each queue
                RepositoryRelationshipItemDataList datalist = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                // Loads links of object type 37 or 54 in one query. The second condition is joined
                // with Or, so a row of either type qualifies.
                WhereClause objTypeFilter = new WhereClause();
                objTypeFilter.Add(lcstatexobject.Columns.OBJECTTYPE, 37L);
                objTypeFilter.Add(lcstatexobject.Columns.OBJECTTYPE, 54L, Connector.Or);
                Dictionary<long, List<lcstatexobject>> stateId2InboxObjsMap = dataAccess.LoadRelatedDataObjects<lcstatexobject>(lcstatexobject.Columns.STATENUM, objTypeFilter, null);
                foreach (var item in stateId2InboxObjsMap)
                {
                    var repoItem = new RepositoryRelationshipItemData(item.Key);
                    var tuples = new List<Tuple<RepositoryItemType, long>>();
                    foreach (var obj in item.Value)
                    {
                        RepositoryItemType type;
                        // The object type picks the item type of each link: 37 gives a saved
                        // search and 54 a work queue. Any other type is skipped.
                        if (obj.objecttype == 37)
                            type = RepositoryItemType.SavedSearch;
                        else if (obj.objecttype == 54)
                            type = RepositoryItemType.WorkQueue;
                        else
                            continue;
                        tuples.Add(new Tuple<RepositoryItemType, long>(type, obj.objectnum));
                    }
                    // Links are added as typed pairs because one queue can hold filters of both
                    // item types.
                    repoItem.AddRelationships(tuples);
                    datalist.AddItem(repoItem);
                }

                return datalist;
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.DocumentType_SecurityKWs)
            {
                // Document type links come from lcstatexdoctype, grouped by STATENUM, with
                // ITEMTYPENUM as the linked ID.
                return CreateRelationshipList<lcstatexdoctype>(relationshipKey, dataAccess, lcstatexdoctype.Columns.STATENUM, lcstatexdoctype.Columns.ITEMTYPENUM, null, null);
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.WFEvent)
            {
                var wfEventFilter = new WhereClause();
                // Events use the same scope type 2 filter as the styles in Serialize, with SCOPE
                // holding the queue ID.
                wfEventFilter.Add(wfevent.Columns.SCOPETYPE, 2);

                return CreateRelationshipList<wfevent>(relationshipKey, dataAccess, wfevent.Columns.SCOPE, wfevent.Columns.WFEVENTNUM, wfEventFilter, null);
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.TaskList_AdhocTasks)
            {
                // As with timers, tasklists come from a prebuilt map, and the predicate is false
                // for tasklists flagged TL_FLAGS_QUEUE_API_TASK.
                var queueToTasklists = context.GetDataAccess<WFRepositoryDataAccess>().LoadQueue2TaskListsMap();
                return CreateRelationshipList(relationshipKey, queueToTasklists, o => o.tasklistnum, o => !o.flags.IsFlagSet(TaskListFlags.TL_FLAGS_QUEUE_API_TASK));
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.SystemWork)
            {
                var datalist = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                // Reloads the queue rows with the serialization filter and emits one item per
                // queue with its defsystemwork ID, adding the link even when that ID is 0.
                WhereClause filter = BuildInitialSerializeWhereClause(context);

                var lcStateObjs = dataAccess.LoadAll2<lcstate>(filter);
                foreach (var obj in lcStateObjs)
                {
                    RepositoryRelationshipItemData item = new RepositoryRelationshipItemData(obj.statenum);
                    item.AddRelationship(obj.defsystemwork);
                    datalist.AddItem(item);
                }

                return datalist;
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.UserWork)
            {
                var datalist = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                // Same pattern as SystemWork, but linking defuserwork.
                WhereClause filter = BuildInitialSerializeWhereClause(context);

                var lcStateObjs = dataAccess.LoadAll2<lcstate>(filter);
                foreach (var obj in lcStateObjs)
                {
                    RepositoryRelationshipItemData item = new RepositoryRelationshipItemData(obj.statenum);
                    item.AddRelationship(obj.defuserwork);
                    datalist.AddItem(item);
                }

                return datalist;
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.LoadBalancingWork)
            {
                var datalist = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                // Same pattern again, linking loadbalancingwork.
                WhereClause filter = BuildInitialSerializeWhereClause(context);

                var lcStateObjs = dataAccess.LoadAll2<lcstate>(filter);
                foreach (var obj in lcStateObjs)
                {
                    RepositoryRelationshipItemData item = new RepositoryRelationshipItemData(obj.statenum);
                    item.AddRelationship(obj.loadbalancingwork);
                    datalist.AddItem(item);
                }

                return datalist;
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.PreAssignmentWork)
            {
                var datalist = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                // The pre-assignment tasklist ID lives in lcstateprops, not on the row, so only
                // queues with at least one property row get an item. A queue with properties but
                // no PreAssignmentWorkTaskListID gets a link to 0. AddOrUpdateQueue writes this
                // property only for AddAPIQueue commands that carry approval data.
                Dictionary<long, List<lcstateprops>> stateId2PropertiesMap = dataAccess.LoadRelatedDataObjects<lcstateprops>(lcstateprops.Columns.STATENUM, null, null);
                foreach (var stateIdPropMap in stateId2PropertiesMap)
                {
                    var queueIdAssignWorkTaskList = new RepositoryRelationshipItemData(stateIdPropMap.Key);

                    ConfigurationProperties lookupProperties;
                    if (stateId2PropertiesMap.TryGetValue(stateIdPropMap.Key, out _))
                    {
                        lookupProperties = new ConfigurationProperties(stateIdPropMap.Value);
                    }
                    else
                    {
                        lookupProperties = new ConfigurationProperties();
                    }

                    var assignWorkTaskListId = lookupProperties.GetPropertyAsLong("PreAssignmentWorkTaskListID", 0);
                    queueIdAssignWorkTaskList.AddRelationship(assignWorkTaskListId);

                    datalist.AddItem(queueIdAssignWorkTaskList);
                }

                return datalist;
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.PostAssignmentWork)
            {
                var datalist = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                // Mirror of the PreAssignmentWork branch, reading PostAssignmentWorkTaskListID,
                // with the same results for queues with no properties or without that property.
                Dictionary<long, List<lcstateprops>> stateId2PropertiesMap = dataAccess.LoadRelatedDataObjects<lcstateprops>(lcstateprops.Columns.STATENUM, null, null);
                foreach (var stateIdPropMap in stateId2PropertiesMap)
                {
                    var queueIdAssignWorkTaskList = new RepositoryRelationshipItemData(stateIdPropMap.Key);

                    ConfigurationProperties lookupProperties;
                    if (stateId2PropertiesMap.TryGetValue(stateIdPropMap.Key, out _))
                    {
                        lookupProperties = new ConfigurationProperties(stateIdPropMap.Value);
                    }
                    else
                    {
                        lookupProperties = new ConfigurationProperties();
                    }

                    var assignWorkTaskListId = lookupProperties.GetPropertyAsLong("PostAssignmentWorkTaskListID", 0);
                    queueIdAssignWorkTaskList.AddRelationship(assignWorkTaskListId);

                    datalist.AddItem(queueIdAssignWorkTaskList);
                }

                return datalist;
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Queue.WindowTitle_LifeCycle
                || relationshipKey == RelationshipKeys.Workflow.Queue.WindowTitle_Inbox
                || relationshipKey == RelationshipKeys.Workflow.Queue.WindowTitle_Related
                || relationshipKey == RelationshipKeys.Workflow.Queue.WindowTitle_UIWnd)
            {
                var datalist = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                // One query serves all four window-title keys; each call keeps only the rows whose
                // window type matches the requested key.
                var stateIdtoPropsMap = dataAccess.LoadRelatedDataObjects<queuextitle>(queuextitle.Columns.STATENUM, null, null);
                foreach (var item in stateIdtoPropsMap)
                {
                    // Every queue with any title row gets an item. A queue with only inbox titles
                    // therefore still appears, without links, in the LifeCycle list.
                    var repoItem = new RepositoryRelationshipItemData(item.Key);

                    foreach (var obj in item.Value)
                    {
                        // windownum is cast straight to the enum, and a value matching none of the
                        // four cases is passed over by the switch.
                        var windowType = (WFWindowTitleEnum)obj.windownum;
                        switch (windowType)
                        {
                            case WFWindowTitleEnum.QueueLCHistory:
                                {
                                    if (relationshipKey == RelationshipKeys.Workflow.Queue.WindowTitle_LifeCycle)
                                    {
                                        repoItem.AddRelationship(obj.titlenum);
                                    }
                                    break;
                                }
                            case WFWindowTitleEnum.QueueInboxFilteredList:
                                {
                                    if (relationshipKey == RelationshipKeys.Workflow.Queue.WindowTitle_Inbox)
                                    {
                                        repoItem.AddRelationship(obj.titlenum);
                                    }
                                    break;
                                }
                            case WFWindowTitleEnum.QueuePortalMultiFilteredList:
                                {
                                    if (relationshipKey == RelationshipKeys.Workflow.Queue.WindowTitle_Related)
                                    {
                                        repoItem.AddRelationship(obj.titlenum);
                                    }
                                    break;
                                }
                            case WFWindowTitleEnum.QueueUIWND:
                                {
                                    if (relationshipKey == RelationshipKeys.Workflow.Queue.WindowTitle_UIWnd)
                                    {
                                        repoItem.AddRelationship(obj.titlenum);
                                    }
                                    break;
                                }
                        }
                    }

                    datalist.AddItem(repoItem);
                }

                return datalist;
            }
            else
            {
                // Keys not handled above go to the base implementation.
                return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
            }
        }

        /// <summary>
        /// Create the load balance info element for the specified queue id, (lcstate.statenum) - this element
        /// is stored on the server object. The element constructed by this method is defined below.
        /// -InstConfiguration (list of "Institution" elements)
        ///     -InstitutionID
        ///     -DefaultRecipientID
        ///     -Info(optional, used for load balance types that have additional configuration)
        ///         -(MemberID,Percent - for QT_FLAGS_LB_PERCENTOFDOCS)
        ///         -(MemberID,Operator,Priority - for QT_FLAGS_LB_PRIORITIES)
        ///         -(MemberID,KeywordTypeID,Operator,Value - for QT_FLAGS_LB_KEYWORDRANGES)
        /// -KeywordTypeID (for QT_FLAGS_LB_MATCHKEYWORD2UNAME)
        /// -LBMemberIDs, RoleIDs and AssigneeKeywordTypeID
        /// It is possible to have multiple "Institution" elements as a list, since one object can be defined across multiple institutions.
        /// </summary>
        private Element CreateLoadBalanceInfoElement(Session session, RepositoryDataAccess dataAccess, SerializationContext context, lcstate dbObject, SystemProperties sysProperties, Dictionary<long, List<advancedstate>> stateId2AdvancedLBConfigMap, Dictionary<long, List<long>> stateId2AdvancedLBAssignToList, Dictionary<long, List<long>> stateId2LBAssignToRoleMap)
        {
            // Masking with 0x00FF0000 keeps bits 16 to 23 of queuetype, which the switches below
            // compare against single load-balance type flags. Other bits, such as the ones
            // GetLoadBalanceTypeAndMemberType reads with 0x3000, are dropped first so they cannot
            // break the equality tests.
            QueueTypeFlags operatorsKeepTypeValue = (QueueTypeFlags)(dbObject.queuetype & 0x00FF0000);
            // Holds one Element per institution ID, created on first use by
            // GetInstitutionalLBElement. Several advancedstate rows for the same institution
            // therefore add to the same element.
            Dictionary<long, Element> institutionID2Element = new Dictionary<long, Element>();

            // Multi-tenant handling needs both the QT_FLAGS_ROLE bit on the queue and an
            // Enterprise or Extended institution level. If either is missing, the single-tenant
            // branch below is taken.
            bool licensedForMultiTenant = (dbObject.queuetype.IsFlagSet(QueueTypeFlags.QT_FLAGS_ROLE) && (sysProperties.InstitutionLevel == InstitutionLevel.Enterprise || sysProperties.InstitutionLevel == InstitutionLevel.Extended));

            Element loadBalanceProperty = new Element("LoadBalance");
            // A queue with no advancedstate rows skips the loop and serializes an empty
            // InstConfiguration list.
            if (stateId2AdvancedLBConfigMap.TryGetValue(dbObject.statenum, out List<advancedstate> advancedStates))
            {
                foreach (advancedstate advState in advancedStates)
                {
                    //institution
                    Element instProperty = GetInstitutionalLBElement(institutionID2Element, advState.institution);

                    // For match-keyword-to-username queues in multi-tenant mode, rows for a
                    // non-zero institution give only the default recipient and skip the rest. The
                    // institution 0 row sets no default recipient and falls through to the switch
                    // that records KeywordTypeID. In single-tenant mode every row sets the default
                    // recipient and also falls through, so the last row's keytypenum wins.
                    if (operatorsKeepTypeValue == QueueTypeFlags.QT_FLAGS_LB_MATCHKEYWORD2UNAME)
                    {
                        if (licensedForMultiTenant)
                        {
                            // we should always fetch the final entry where institution = 0, otherwise we may miss this entry.
                            if (advState.institution != 0)
                            {
                                instProperty["DefaultRecipientID"] = advState.usernum;
                                continue;
                            }
                        }
                        else
                        {
                            instProperty["DefaultRecipientID"] = advState.usernum;
                        }
                    }
                    else if (advState.percentofdocs == -1 && advState.keyoperator == -1 && advState.keytypenum == -1)
                    {
                        instProperty["DefaultRecipientID"] = advState.usernum;
                        continue;
                    }

                    // The first switch finds or creates the shared Info list for the three types
                    // that carry member details; for every other type info stays null. The next
                    // switch dereferences info only in the cases that created it. Types with no
                    // case there, such as user-to-user or keyword range at end, add nothing beyond
                    // the institution element itself.
                    ElementList info = null;
                    switch (operatorsKeepTypeValue)
                    {
                        // no extra data
                        case QueueTypeFlags.QT_FLAGS_LB_NENTRIES:
                            break;

                        case QueueTypeFlags.QT_FLAGS_LB_PERCENTOFDOCS:
                        case QueueTypeFlags.QT_FLAGS_LB_PRIORITIES:
                        case QueueTypeFlags.QT_FLAGS_LB_KEYWORDRANGES:
                            {
                                if (instProperty.ContainsProperty("Info"))
                                {
                                    info = (ElementList)instProperty["Info"];
                                }
                                else
                                {
                                    info = new ElementList("Info");
                                    instProperty["Info"] = info;
                                }
                            }
                            break;
                    }

                    // further operators might include info data if it exists
                    switch (operatorsKeepTypeValue)
                    {
                        case QueueTypeFlags.QT_FLAGS_LB_NENTRIES:
                            {
                                // no extra data, do nothing
                            }
                            break;

                        case QueueTypeFlags.QT_FLAGS_LB_PERCENTOFDOCS:
                            {
                                Element perData = new Element();
                                perData["MemberID"] = advState.usernum;
                                // Each percent row becomes one Info entry, and entries from all
                                // rows of one institution collect in that institution's list.
                                perData["Percent"] = advState.percentofdocs;
                                info.AddFast(perData);
                            }
                            break;

                        case QueueTypeFlags.QT_FLAGS_LB_PRIORITIES:
                            {
                                Element prioData = new Element();
                                prioData["MemberID"] = advState.usernum;
                                // Operator and priority come from keyoperator and keywordvalue,
                                // the same row fields the keyword-range case reads for its
                                // operator and value.
                                prioData["Operator"] = advState.keyoperator;
                                prioData["Priority"] = advState.keywordvalue;
                                info.AddFast(prioData);
                            }
                            break;

                        case QueueTypeFlags.QT_FLAGS_LB_KEYWORDRANGES:
                            {
                                Element krangeData = new Element();
                                krangeData["MemberID"] = advState.usernum;
                                // Keyword-range entries also carry the keyword type, so each entry
                                // holds four values.
                                krangeData["KeywordTypeID"] = advState.keytypenum;
                                krangeData["Operator"] = advState.keyoperator;
                                krangeData["Value"] = advState.keywordvalue;
                                info.AddFast(krangeData);
                            }
                            break;

                        // The keyword type goes on the top-level LoadBalance element, not on the
                        // institution. Each row reaching this case overwrites it, so the last row
                        // processed wins.
                        case QueueTypeFlags.QT_FLAGS_LB_MATCHKEYWORD2UNAME:
                            {
                                // don't know where this data would fit into the element structure,
                                // so adding it as a separate property
                                loadBalanceProperty["KeywordTypeID"] = advState.keytypenum;
                            }
                            break;
                    }


                }
            }

            // InstConfiguration is set even when empty, so readers can rely on the property
            // existing.
            ElementList institutionList = new ElementList("Institution");
            foreach (Element instElement in institutionID2Element.Values)
            {
                institutionList.AddFast(instElement);
            }
            loadBalanceProperty["InstConfiguration"] = institutionList;

            // create load balance member id list
            if (stateId2AdvancedLBAssignToList.TryGetValue(dbObject.statenum, out List<long> advStateAssignToList))
            {
                ElementList memberIDList = new ElementList("MemberID");
                foreach (long id in advStateAssignToList)
                {
                    Element idEle = new Element();
                    idEle["ID"] = id;
                    memberIDList.AddFast(idEle);
                }

                loadBalanceProperty["LBMemberIDs"] = memberIDList;
            }
            else
            {
                loadBalanceProperty["LBMemberIDs"] = new ElementList("MemberID");
            }

            // RoleIDs follows the same rule, built from the rolexlbstate links.
            if (stateId2LBAssignToRoleMap.TryGetValue(dbObject.statenum, out List<long> roleIdList))
            {
                ElementList roleIDList = new ElementList("RoleID");
                foreach (long id in roleIdList)
                {
                    Element idEle = new Element();
                    idEle["ID"] = id;
                    roleIDList.AddFast(idEle);
                }

                loadBalanceProperty["RoleIDs"] = roleIDList;
            }
            else
            {
                loadBalanceProperty["RoleIDs"] = new ElementList("RoleID");
            }

            // keynum is 0 for queues saved with no load balancing or with
            // match-keyword-to-username, because SetLoadBalancingConfiguration clears it for those
            // types.
            loadBalanceProperty["AssigneeKeywordTypeID"] = dbObject.keynum;

            return loadBalanceProperty;
        }

        /// <summary>
        /// Create and return the specific institution element for the given institution ID if it doesn't already exist.</summary>
        private Element GetInstitutionalLBElement(Dictionary<long, Element> institutionID2Element, long institutionID)
        {
            // Creates the institution element on first request and stores it, so later calls for
            // the same ID return that same instance. CreateLoadBalanceInfoElement later turns this
            // map into the InstConfiguration list.
            if (!institutionID2Element.TryGetValue(institutionID, out Element element))
            {
                element = new Element("Institution");
                element["InstitutionID"] = institutionID;
                institutionID2Element.Add(institutionID, element);
            }
            return element;
        }

        /// <summary>
        /// Collects the values of every property that GetAllPropertiesNamedLike returns for the
        /// QueueEventTypeID_ pattern. The property names themselves are ignored, and an empty list
        /// is returned when nothing matches. Convert.ToInt64 throws for a value that is not a
        /// number.
        /// </summary>
        private List<long> GetEventTypeIDList(ConfigurationProperties configProperties)
        {
            // e.g. "QueueEventTypeID_" + eventTypeID.statenum
            var stateProperties = configProperties.GetAllPropertiesNamedLike("QueueEventTypeID_");

            var eventTypeIdList = new List<long>();
            foreach (var stateProperty in stateProperties.Values)
            {
                var eventTypeId = Convert.ToInt64(stateProperty);
                eventTypeIdList.Add(eventTypeId);
            }

            return eventTypeIdList;
        }

        /// <summary>
        /// Only Add, AddAPIQueue and Update are checked, for a duplicate queue name, with
        /// lcstate.SCOPE and the LifeCycle item type as the grouping given to
        /// IsUniqueNameViolation. A null return means the command passed validation.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            if (command == RepositoryCommandType.Add || command == RepositoryCommandType.AddAPIQueue || command == RepositoryCommandType.Update)
            {
                if (IsUniqueNameViolation<lcstate>(context, commandData, RepositoryItemType.LifeCycle, lcstate.Columns.SCOPE, null, out CommandValidationError error))
                {
                    return error;
                }
            }

            return null;
        }

        /// <summary>
        /// Every command type gets the same workflow-configuration check. With throwException false
        /// the caller only sees false; with it true, a missing permission throws
        /// NotEnoughPermissionException instead.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            bool canConfigureWorkflow = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow(session);
            if (!canConfigureWorkflow && throwException)
            {
                throw new NotEnoughPermissionException();
            }

            return canConfigureWorkflow;
        }

        /// <summary>
        /// Runs one save command in three steps: map the incoming lcstate's ID columns, dispatch on
        /// the command to the matching helper, then record the change in the returned results. The
        /// ID mapping happens before the switch, so every helper and the logging see the mapped
        /// IDs.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults results = ExecuteCommandResults.None;
            WFRepositoryDataAccess wfDataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            // Adding an item for the data object is optional in two cases.  Adding the item for a data object is always
            // optional when sending update commands.  Adding the item for a data object is also optional when sending
            // delete commands.  IDs for related data objects and graphical data are filled in by the server, so always
            // add the required item in most cases.
            var dbObject = commandData.GetDataObject<lcstate>();
            // Each reference column is run through AllocateIDIfRequired with the item type it
            // points to, and the returned value replaces it on the row. foldertypenum is mapped as
            // a WFGroup for CQ queues and as a FolderType otherwise.
            if (dbObject != null)
            {
                // process all the other types
                bool isCQ = dbObject.flags.IsFlagSet(QueueFlags.QQ_FLAGS_CQ);

                dbObject.statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, dbObject.statenum);
                dbObject.scope = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0, dbObject.scope);
                dbObject.defsystemwork = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0, dbObject.defsystemwork);
                dbObject.defuserwork = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0, dbObject.defuserwork);
                dbObject.loadbalancingwork = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0, dbObject.loadbalancingwork);
                dbObject.cqnum = context.AllocateIDIfRequired(RepositoryItemType.SavedSearch, 0, dbObject.cqnum);
                dbObject.templatenum = context.AllocateIDIfRequired(RepositoryItemType.WFTemplate, 0, dbObject.templatenum);
                dbObject.docseltasklistnum = context.AllocateIDIfRequired(RepositoryItemType.DocumentSelectionTaskList, 0, dbObject.docseltasklistnum);
                dbObject.foldertypenum = context.AllocateIDIfRequired(isCQ ? RepositoryItemType.WFGroup : RepositoryItemType.FolderType, 0, dbObject.foldertypenum);
                dbObject.requiredrole = context.AllocateIDIfRequired(RepositoryItemType.Role, 0, dbObject.requiredrole);
            }

            switch (command)
            {
                case RepositoryCommandType.Add:
                case RepositoryCommandType.AddAPIQueue:
                case RepositoryCommandType.Update:
                    {
                        // Add, AddAPIQueue and Update need the row, so a command without one
                        // throws here before AddOrUpdateQueue runs.
                        if (dbObject == null)
                        {
                            throw new Exception(string.Format("dbObject cannot be null when Adding or Updating a queue"));
                        }

                        results = AddOrUpdateQueue(command, dbObject, context, commandData);
                    }
                    break;

                case RepositoryCommandType.DeleteQueue:
                    {
                        if (dbObject == null)
                        {
                            throw new Exception(string.Format("dbObject cannot be null when executing DeleteQueue"));
                        }

                        try
                        {
                            // The deletion goes through the workflow API using the save's own
                            // transaction.
                            var api = ApiFactory.CreateApi(context.Session);
                            api.Configuration.DeleteQueue(context.TransactionScope.Transaction, dbObject.statenum);
                        }
                        catch (QueueInUseException e)
                        {
                            // A queue still in use becomes a localized error carrying the queue
                            // ID. The final-queue case gets its own message, but both errors use
                            // the CANNOT_DELETE_QUEUE_IN_USE code.
                            if (e.IsFinalQueueOfInProgressChildWorkItems)
                            {
                                throw new MeldanixException(Strings.GetString("STR_RC_WF_CANNOT_DELETE_FINAL_QUEUE", e.QueueId), "CANNOT_DELETE_QUEUE_IN_USE");
                            }

                            throw new MeldanixException(Strings.GetString("STR_RC_WF_CANNOT_DELETED_QUEUE_IN_USE", e.QueueId), "CANNOT_DELETE_QUEUE_IN_USE");
                        }

                        break;
                    }

                case RepositoryCommandType.SetQueueLoadBalancingConfiguration:
                    {
                        if (dbObject == null)
                        {
                            throw new Exception(string.Format("dbObject cannot be null when executing SetQueueLoadBalancingConfiguration"));
                        }

                        // Settings come from the command's LoadBalance element and properties and
                        // are applied to the row's queue.
                        SetLoadBalancingConfiguration(context.Session, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.AddAdHocTaskToQueue:
                    {
                        // From here on the helpers read their IDs from command properties such as
                        // QueueID rather than from the row, so these commands work when no lcstate
                        // is sent.
                        AddAdhocTaskToQueue(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.AddDocTypeToQueue:
                    {
                        AddDocumentTypeToQueue(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.AddFilterToQueue:
                    {
                        AddInboxFilterToQueue(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.AddUserGroupToQueue:
                    {
                        AddUserGroupToQueue(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.RemoveDocTypeFromQueue:
                    {
                        RemoveDocumentTypeFromQueue(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.RemoveFilterFromQueue:
                    {
                        RemoveInboxFilterFromQueue(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.RemoveUserGroupFromQueue:
                    {
                        RemoveUserGroupFromQueue(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.SetAssignee2UsergroupQueuePrivs:
                    {
                        // SetAssignee2UsergroupQueuePrivs is handled by removing the user group's
                        // privilege entry for the queue.
                        RemoveUserGroupQueuePrivleges(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.SetAssignee2UserQueuePrivs:
                    {
                        // SetAssignee2UserQueuePrivs is handled by removing the user's privilege
                        // entry for the queue.
                        RemoveUserQueuePrivileges(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.SetAssigneeDefaultRecipient:
                    {
                        // The default-recipient command adds or updates the user's privilege value
                        // from the Privs property.
                        SetUserQueuePrivileges(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.SetAssignee2UserGroupQueuePrivs:
                    {
                        // Adds or updates the group's privilege value from the Privs property.
                        SetUserGroupQueuePrivileges(wfDataAccess, dbObject, context, commandData);
                        break;
                    }

                case RepositoryCommandType.SetQueueAdHocTaskSechuence:
                    {
                        // The Sequence array sets the order of the queue's ad hoc tasks.
                        UpdateQueueAdHocTaskSequence(wfDataAccess, dbObject, context, commandData);
                        break;
                    }
            }

            // DeleteQueue skips logging entirely and returns ExecuteCommandResults.None. Every
            // other command gets a results object even if its helper returned none.
            var skipLogging = command == RepositoryCommandType.DeleteQueue;

            if (!skipLogging)
            {
                if (results == ExecuteCommandResults.None)
                {
                    results = new ExecuteCommandResults();
                }
            }

            // An add logs the queue and its system-work and user-work tasklists as created.
            // dbObject is non-null here because both Add cases throw earlier without one. Pre- and
            // post-assignment tasklists of API queues are logged inside AddOrUpdateQueue.
            if (command == RepositoryCommandType.Add || command == RepositoryCommandType.AddAPIQueue)
            {
                LogRepositoryItemChange(context, dbObject.statenum, results, RepositoryItemChangeType.Created);
                LogRepositoryItemChange(context, RepositoryItemType.TaskList, dbObject.defsystemwork, results, RepositoryItemChangeType.Created);
                LogRepositoryItemChange(context, RepositoryItemType.TaskList, dbObject.defuserwork, results, RepositoryItemChangeType.Created);
            }
            else if (!skipLogging)
            {
                // might be an add API, so reallocate ID for that case
                long objectID = dbObject?.statenum ?? context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
                // Modified entries use the row's statenum when a row was sent, and otherwise map
                // the QueueID property, so commands that carry only properties still log against
                // their queue.
                LogRepositoryItemChange(context, objectID, results, RepositoryItemChangeType.Modified);
            }

            return results;
        }

        /// <summary>
        /// Stamps the row's config version and marks the parent lifecycle as changed. It then
        /// gathers every name/value property from the command objects into propsList, creates or
        /// updates the row, and rewrites the properties. Every change to dbObject, such as cqnum
        /// and the monitoring flags, happens before CreateQueue or UpdateQueue so it is saved with
        /// the row.
        /// </summary>
        private ExecuteCommandResults AddOrUpdateQueue(RepositoryCommandType command, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            ExecuteCommandResults results = new ExecuteCommandResults();
            if (command == RepositoryCommandType.Add)
            {
                Log(context.Session, "Adding queue [" + dbObject.statenum + "] " + dbObject.statename + "...");
            }
            else
            {
                Log(context.Session, "Updating queue [" + dbObject.statenum + "] " + dbObject.statename + "...");
            }

            // no versioning path here since the version doesn't come from the server, it's just added to the scope when configuration in that scope changes
            dbObject.configversion = context.StudioVersionAsInt32;

            // the scoped lifecycle element version also changes when queues are changed, tell the server it needs to update that too
            UpdateLifeCycleConfigVersion(results, dbObject.scope);

            // Recorded as a Modify change against the lifecycle in dbObject.scope, which
            // ExecuteCommand has already mapped.
            RecordChange(RepositoryItemChanged.FromCommand<lifecycle>(RepositoryItemType.LifeCycle, RepositoryCommandType.Modify, dbObject.scope, context));

            // all the other properties, each one will have the statenum of the queue it refers to
            List<lcstateprops> propsList = new List<lcstateprops>();

            WFRepositoryDataAccess wfDataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            // set defaultqueue filter (if applicable)
            WorkItemType contentType = (WorkItemType)commandData.GetProperty("ContentType", (long)WorkItemType.Document);

            // Content type defaults to Document when the property is missing. For any other
            // content type cqnum is cleared on the row, and only WorkFlowDefault stores the saved
            // search as a type-55 lcstatexobject link. Example: WorkFlowDefault with cqnum 42
            // writes a link to 42 and saves the row with cqnum 0; another non-Document type saves
            // 0 and writes no link here.
            if (contentType != WorkItemType.Document)
            {
                long savedSearchID = dbObject.cqnum;
                dbObject.cqnum = 0; // IF a save search is used as a queues security criterion, do not update lcstate table - instead use lcstatexobject table.

                if (contentType == WorkItemType.WorkFlowDefault)
                {
                    long defaultQueueObjectType = 55; // saved search of type qualification from lcstatexobject table
                    wfDataAccess.SetQueueDefaultFilter(dbObject.statenum, defaultQueueObjectType, savedSearchID);
                }
            }

            // monitoring
            var wfQueueMonitoring = commandData.GetObject<WFQueueMonitoring>();
            // The two log switches are saved as flag bits on the row before it is written, and the
            // keyword sum type is mapped like other IDs. The remaining values become properties
            // under the names Serialize reads back.
            if (wfQueueMonitoring != null)
            {
                dbObject.flags = dbObject.flags.SetFlag(QueueFlags.QQ_FLAGS_ALERT_OVER_HIGH, wfQueueMonitoring.UseWatermarkHighLog);
                dbObject.flags = dbObject.flags.SetFlag(QueueFlags.QQ_FLAGS_ALERT_UNDER_LOW, wfQueueMonitoring.UseWatermarkLowLog);
                wfQueueMonitoring.MonitorKeywordSumKeywordTypeID = context.AllocateIDIfRequired(RepositoryItemType.KeywordType, 0, wfQueueMonitoring.MonitorKeywordSumKeywordTypeID);

                AddProperty(propsList, dbObject.statenum, "QueueHighWaterMark", wfQueueMonitoring.WatermarkHighWarning);
                AddProperty(propsList, dbObject.statenum, "QueueLowWaterMark", wfQueueMonitoring.WatermarkLowWarning);
                AddProperty(propsList, dbObject.statenum, "HighWaterMarkAlert", wfQueueMonitoring.WatermarkHighAlert);
                AddProperty(propsList, dbObject.statenum, "LowWaterMarkAlert", wfQueueMonitoring.WatermarkLowAlert);

                AddProperty(propsList, dbObject.statenum, "DocAgeWarning", wfQueueMonitoring.MonitorDocumentAgeWarning);
                AddProperty(propsList, dbObject.statenum, "DocAgeUnitsWarning", wfQueueMonitoring.MonitorDocumentAgeWarningDuration);
                AddProperty(propsList, dbObject.statenum, "DocAgeToleranceWarning", wfQueueMonitoring.MonitorDocumentAgeToleranceWarning);
                AddProperty(propsList, dbObject.statenum, "DocAgeAlert", wfQueueMonitoring.MonitorDocumentAgeAlert);
                AddProperty(propsList, dbObject.statenum, "DocAgeUnitsAlert", wfQueueMonitoring.MonitorDocumentAgeAlertDuration);
                AddProperty(propsList, dbObject.statenum, "DocAgeToleranceAlert", wfQueueMonitoring.MonitorDocumentAgeToleranceAlert);
                AddProperty(propsList, dbObject.statenum, "KWSumKeywordType", wfQueueMonitoring.MonitorKeywordSumKeywordTypeID);
                AddProperty(propsList, dbObject.statenum, "MaxKWSumWarn", wfQueueMonitoring.MonitorKeywordSumWarning);
                AddProperty(propsList, dbObject.statenum, "MaxKWSumAlert", wfQueueMonitoring.MonitorKeywordSumAlert);
            }


            var apProperties = commandData.GetObject<WFApprovalQueueData>();
            if (apProperties != null)
            {

                // The approval process ID is mapped as an ApprovalItem and the five destination
                // IDs as queues, before all six are stored as property strings.
                apProperties.ApprovalProcessID = context.AllocateIDIfRequired(RepositoryItemType.ApprovalItem, 0, apProperties.ApprovalProcessID);
                apProperties.ApprovedQueueID = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, apProperties.ApprovedQueueID);
                apProperties.RejectedQueueID = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, apProperties.RejectedQueueID);
                apProperties.ErrorQueueID = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, apProperties.ErrorQueueID);
                apProperties.DefaultDestinationQueueID = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, apProperties.DefaultDestinationQueueID);
                apProperties.AutoApprovedQueueID = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, apProperties.AutoApprovedQueueID);

                AddProperty(propsList, dbObject.statenum, "ApprovalProcessID", apProperties.ApprovalProcessID);
                AddProperty(propsList, dbObject.statenum, "ApprovedQueueID", apProperties.ApprovedQueueID);
                AddProperty(propsList, dbObject.statenum, "RejectedQueueID", apProperties.RejectedQueueID);
                AddProperty(propsList, dbObject.statenum, "ErrorQueueID", apProperties.ErrorQueueID);
                AddProperty(propsList, dbObject.statenum, "DefaultDestinationQueueID", apProperties.DefaultDestinationQueueID);
                AddProperty(propsList, dbObject.statenum, "AutoApprovedQueueID", apProperties.AutoApprovedQueueID);
            }

            // Width and Height are rewritten only when the command carries this object; otherwise
            // an update leaves their stored properties alone.
            var wfHistoryWithAndHeight = commandData.GetObject<WFQueueWidthAndHeight>();
            if (wfHistoryWithAndHeight != null)
            {
                AddProperty(propsList, dbObject.statenum, "Width", wfHistoryWithAndHeight.Width);
                AddProperty(propsList, dbObject.statenum, "Height", wfHistoryWithAndHeight.Height);
            }

            // A new queue row is created under its lifecycle scope. Its system-work and user-work
            // tasklists follow, taken from the data objects tagged systemwork and userwork.
            if (command == RepositoryCommandType.Add || command == RepositoryCommandType.AddAPIQueue)
            {
                wfDataAccess.CreateQueue(dbObject.scope, dbObject);
                InsertTaskList(wfDataAccess, dbObject, context, commandData, "systemwork", TaskListFlags.TL_FLAGS_SYSTEMWORK);
                InsertTaskList(wfDataAccess, dbObject, context, commandData, "userwork", TaskListFlags.TL_FLAGS_USERWORK);

                // API queues with approval data also get pre- and post-assignment tasklists. Their
                // IDs are added to propsList before the insert loop below, so they are stored with
                // the other properties. A missing tagged tasklist gives ID 0, which is stored as
                // well.
                if (command == RepositoryCommandType.AddAPIQueue && apProperties != null)
                {
                    long preAssignTasklistId = InsertTaskList(wfDataAccess, dbObject, context, commandData, "preassign", TaskListFlags.TL_FLAGS_PREASSIGNWORK);
                    long postAssignTasklistId = InsertTaskList(wfDataAccess, dbObject, context, commandData, "postassign", TaskListFlags.TL_FLAGS_POSTASSIGNWORK);

                    AddProperty(propsList, dbObject.statenum, "PreAssignmentWorkTaskListID", preAssignTasklistId);
                    AddProperty(propsList, dbObject.statenum, "PostAssignmentWorkTaskListID", postAssignTasklistId);

                    LogRepositoryItemChange(context, RepositoryItemType.TaskList, preAssignTasklistId, results, RepositoryItemChangeType.Created);
                    LogRepositoryItemChange(context, RepositoryItemType.TaskList, postAssignTasklistId, results, RepositoryItemChangeType.Created);
                }

            }
            else
            {
                // An update replaces only the properties named in propsList: each is deleted here
                // and reinserted below, and properties not carried by this command survive.
                // Example: an update holding only WFQueueWidthAndHeight deletes and rewrites Width
                // and Height, leaving monitoring and approval values as they were.
                wfDataAccess.UpdateQueue(dbObject);

                // since we don't have IDs for the elements in the commandData's lcstateprops, we have to update
                // by setting all the current properties for this queue to null, and inserting the ones being
                // passed in from the commandData
                wfDataAccess.DeleteQueuePropertiesWithNames(dbObject.statenum, propsList.Select(o => o.propertyname));
            }

            // create all the properties listed
            foreach (lcstateprops stateprops in propsList)
            {
                // On add no delete runs first, so these inserts expect the new queue to have no
                // property rows yet.
                wfDataAccess.Insert(stateprops);
            }

            var wfGraphicalPosition = commandData.GetDataObject<lcxstate>();
            if (wfGraphicalPosition != null)
            {
                // The graphical position is updated only when the command carries an lcxstate, and
                // x, y and z-index are copied as sent.
                wfDataAccess.UpdateQueueGraphicalPosition(dbObject.statenum, wfGraphicalPosition.xpos, wfGraphicalPosition.ypos, wfGraphicalPosition.zindex);
            }

            return results;
        }

        /// <summary>
        /// Replaces a queue's load-balancing setup. It compares the stored type and member type
        /// with the requested ones and deletes and rebuilds the advancedstate rows. It updates
        /// member links, replacing all of them when the member type changes and applying the
        /// difference otherwise. Finally it rewrites role links and per-institution default
        /// recipients and saves the assignee keyword type on the row.
        /// </summary>
        private void SetLoadBalancingConfiguration(Session session, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            WFRepositoryDataAccess wfdataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            bool isCQ = dbObject.flags.IsFlagSet(QueueFlags.QQ_FLAGS_CQ);

            // elem has the shape CreateLoadBalanceInfoElement builds: InstConfiguration,
            // LBMemberIDs, RoleIDs and the keyword type IDs.
            Element elem = commandData.GetElement("LoadBalance");

            // Both the type and the member type default to 0 when missing. Members are treated as
            // users unless the member type is UserGroup or Role, and that item type is used to map
            // every member and default recipient ID.
            LoadBalanceType loadBalanceType = (LoadBalanceType)commandData.GetProperty("LoadBalanceType", 0);
            RepositoryItemType assignToItemType = RepositoryItemType.User;

            LoadBalanceMemberType loadBalanceMemberType = (LoadBalanceMemberType)commandData.GetProperty("LoadBalanceMemberType", 0);
            if (loadBalanceMemberType == LoadBalanceMemberType.UserGroup)
            {
                assignToItemType = RepositoryItemType.UserGroup;
            }
            else if (loadBalanceMemberType == LoadBalanceMemberType.Role)
            {
                assignToItemType = RepositoryItemType.Role;
            }

            // The current configuration is read before any change so the old type and member type
            // can be compared with the new ones.
            GetLoadBalanceTypeAndMemberType(wfdataAccess, dbObject.statenum, out LoadBalanceType oldLoadBalanceType, out LoadBalanceMemberType oldLbMemberType);
            if (oldLoadBalanceType != loadBalanceType)
            {
                Log(session, "Load balanced type changed for queue [{0}] {1}, from {2} to {3}", dbObject.statenum, dbObject.statename, oldLoadBalanceType, loadBalanceType);
            }

            // Existing advancedstate rows are deleted even when the type is unchanged and then
            // rebuilt from the element. The element must therefore carry the complete
            // configuration, not just the changes.
            if (oldLoadBalanceType != LoadBalanceType.NoLoadBalancing)
            {
                Log(session, "Removing load balancing configuration for queue [{0}] {1}", dbObject.statenum, dbObject.statename);
                wfdataAccess.DeleteAdvancedStateForQueueID(dbObject.statenum);
            }

            if (loadBalanceType != LoadBalanceType.NoLoadBalancing)
            {
                InsertNewLoadBalancingTypeConfiguration(session, dbObject, loadBalanceType, assignToItemType, elem, context);

                // create list of assign to member database IDs
                List<long> assignToDatabaseIdList = new List<long>();
                // Member IDs are mapped with the member item type, and a missing LBMemberIDs list
                // leaves the list empty.
                var memberList = (ElementList)elem["LBMemberIDs"];
                if (memberList != null)
                {
                    foreach (Element ele in memberList)
                    {
                        long repositoryItemPreallocatedID = context.AllocateIDIfRequired(assignToItemType, 0, Convert.ToInt64(ele["ID"]));
                        assignToDatabaseIdList.Add(repositoryItemPreallocatedID);
                    }
                }

                // link members
                if (oldLbMemberType != loadBalanceMemberType)
                {
                    Log(session, "Removing all existing load balance members from queue [{0}] {1}", dbObject.statenum, dbObject.statename);
                    wfdataAccess.RemoveAllLoadBalanceMembersFromQueue(dbObject.statenum, isCQ);
                    wfdataAccess.InsertLoadBalanceMemberForQueue(dbObject.statenum, dbObject.scope, assignToDatabaseIdList, isCQ, loadBalanceMemberType);

                    foreach (long assignToItem in assignToDatabaseIdList)
                    {
                        Log(session, "Added load balance member {0} to queue [{1}] {2}", assignToItem, dbObject.statenum, dbObject.statename);
                    }
                }
                else
                {
                    // these members are currently linked to this queue in the database
                    List<long> currentLBMemberListfromQueueDB = wfdataAccess.GetLoadBalanceMemberIdsForQueue(isCQ, dbObject.statenum).ToList();

                    // get a list of all load balance member IDs to remove
                    List<long> loadBalancedIDToDeleteList = new List<long>();
                    // With the same member type, only the difference is applied. Example: stored
                    // members 5 and 7, requested 7 and 9, so 9 is inserted, 5 is removed and 7 is
                    // left as is. List.Contains makes this quadratic in the member count.
                    foreach (long dbID in currentLBMemberListfromQueueDB)
                    {
                        if (!assignToDatabaseIdList.Contains(dbID))
                        {
                            loadBalancedIDToDeleteList.Add(dbID);
                        }
                    }

                    // a list of all load balance member IDs to create / add to this queue
                    List<long> loadbalancedIDToCreateList = new List<long>();
                    foreach (long studioID in assignToDatabaseIdList)
                    {
                        if (!currentLBMemberListfromQueueDB.Contains(studioID))
                        {
                            loadbalancedIDToCreateList.Add(studioID);
                        }
                    }

                    wfdataAccess.InsertLoadBalanceMemberForQueue(dbObject.statenum, dbObject.scope, loadbalancedIDToCreateList, isCQ, loadBalanceMemberType);
                    foreach (long assignToItem in loadbalancedIDToCreateList)
                    {
                        Log(session, "Added load balance member {0} for queue [{1}] {2}", assignToItem, dbObject.statenum, dbObject.statename);
                    }

                    wfdataAccess.RemoveLoadBalanceMemberFromQueue(dbObject.statenum, loadBalanceMemberType, loadBalancedIDToDeleteList, isCQ);
                    foreach (long assignToItem in loadBalancedIDToDeleteList)
                    {
                        Log(session, "Load balance member {0} removed from queue [{1}] {2} (including any work item assignments)", assignToItem, dbObject.statenum, dbObject.statename);
                    }

                    Log(session, "{0} members were added to the queue, {1} members were removed from the queue", loadbalancedIDToCreateList.Count, loadBalancedIDToDeleteList.Count);
                }

            }
            else if (oldLoadBalanceType != LoadBalanceType.NoLoadBalancing)
            {
                // Switching to no load balancing removes every member link.
                Log(session, "Removing all existing load balance members from queue [{0}] {1}", dbObject.statenum, dbObject.statename);
                wfdataAccess.RemoveAllLoadBalanceMembersFromQueue(dbObject.statenum, isCQ);
            }

            // remove all lqstatexrole links for selected queue
            List<long> assignToRoleList = new List<long>();
            // Role links are read only for user members. For group or role members the list stays
            // empty, and UpdateQueue2RoleLinks is called with no roles.
            if (loadBalanceMemberType == LoadBalanceMemberType.User)
            {
                var assignToRoleIds = (ElementList)elem["RoleIDs"];
                if (assignToRoleIds != null)
                {
                    foreach (Element ele in assignToRoleIds)
                    {
                        long repositoryItemPreallocatedID = context.AllocateIDIfRequired(RepositoryItemType.Role, 0, Convert.ToInt64(ele["ID"]));
                        assignToRoleList.Add(repositoryItemPreallocatedID);
                    }
                }
            }

            wfdataAccess.UpdateQueue2RoleLinks(dbObject.statenum, assignToRoleList);

            // main institution relationship
            ElementList institutionElements = elem["InstConfiguration"] as ElementList;
            // Each institution entry sets its default recipient. With no load balancing the log
            // line still runs, but nothing is written.
            if (institutionElements != null)
            {
                foreach (Element ele in institutionElements)
                {
                    // set properties here per institution (but keep SQL for each in the WFRepositoryDataAccess
                    long instID = Convert.ToInt64(ele["InstitutionID"]);
                    long defUserID = loadBalanceType == LoadBalanceType.MatchKeywordToUsername
                        ? 0 : context.AllocateIDIfRequired(assignToItemType, 0, Convert.ToInt64(ele["DefaultRecipientID"])); // no matter what the defUserID should be excluded if this is the case and since its processed last we will end up with 0 regardless

                    Log(session, "Setting default recipient for queue [{0}] {1} to {2} ({3})", dbObject.statenum, dbObject.statename, defUserID, assignToItemType);

                    // Match-keyword-to-username queues use their own setter, always with a
                    // recipient of 0.
                    if (loadBalanceType == LoadBalanceType.MatchKeywordToUsername)
                    {
                        wfdataAccess.SetDefaultRecipientFor_MatchKW2UserNameQueue(dbObject.statenum, defUserID, instID);
                    }
                    else if (loadBalanceType != LoadBalanceType.NoLoadBalancing)
                    {
                        wfdataAccess.SetDefaultRecipientFor_NonMatchKW2UserNameQueue(dbObject.statenum, defUserID, instID);
                    }
                }
            }

            // The assignee keyword type is cleared for no load balancing and for
            // match-keyword-to-username, and otherwise mapped from AssigneeKeywordTypeID. It is
            // then saved on the row, where CreateLoadBalanceInfoElement reads it back from keynum.
            if (loadBalanceType == LoadBalanceType.NoLoadBalancing || loadBalanceType == LoadBalanceType.MatchKeywordToUsername)
            {
                dbObject.keynum = 0;
            }
            else
            {
                dbObject.keynum = context.AllocateIDIfRequired(RepositoryItemType.KeywordType, 0, Convert.ToInt64(elem["AssigneeKeywordTypeID"]));
            }

            wfdataAccess.UpdateQueueAssigneeKeywordTypeID(dbObject);
        }

        /// <summary>
        /// Writes the advancedstate rows for the new type. Match-keyword-to-username gets a single
        /// institution 0 row holding only the keyword type, the row CreateLoadBalanceInfoElement
        /// reads KeywordTypeID from in multi-tenant mode. Other types write one row per Info entry
        /// per institution, and types without a case here write no rows.
        /// </summary>
        private void InsertNewLoadBalancingTypeConfiguration(Session session, lcstate dbObject, LoadBalanceType newLoadBalanceType, RepositoryItemType memberRepositoryItemType, Element loadBalanceElement, SaveContext context)
        {
            WFRepositoryDataAccess wfdataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
            if (newLoadBalanceType == LoadBalanceType.MatchKeywordToUsername)
            {
                long keywordTypeID = context.AllocateIDIfRequired(RepositoryItemType.KeywordType, 0, Convert.ToInt64(loadBalanceElement["KeywordTypeID"]));
                Log(session, "Creating load balance configuration for MKW2UN type: keyword type ID = {0}", keywordTypeID);
                wfdataAccess.InsertAdvancedStateForQueueID(dbObject.statenum, 0, string.Empty, 0, 0, keywordTypeID, 0);
            }
            else
            {
                ElementList instElementList = loadBalanceElement["InstConfiguration"] as ElementList;
                if (instElementList != null)
                {
                    foreach (Element instElement in instElementList)
                    {
                        long instID = Convert.ToInt64(instElement["InstitutionID"]);

                        switch (newLoadBalanceType)
                        {
                            case LoadBalanceType.PercentOfDocs:
                                {
                                    Log(session, "Creating load balance configuration for allocated percentage type");
                                    // An institution with no Info list writes nothing for this
                                    // type.
                                    ElementList info = (ElementList)instElement["Info"];
                                    if (info != null)
                                    {
                                        foreach (Element infoElement in info)
                                        {
                                            long usernum = context.AllocateIDIfRequired(memberRepositoryItemType, 0, Convert.ToInt64(infoElement["MemberID"]));
                                            long percent = Convert.ToInt64(infoElement["Percent"]);
                                            Log(session, "[Inst:{0}] Member {1}, Percent {2}", instID, usernum, percent);
                                            wfdataAccess.InsertAdvancedStateForQueueID(dbObject.statenum, usernum, string.Empty, percent, 0, 0, instID);
                                        }
                                    }
                                    break;
                                }

                            case LoadBalanceType.Priorities:
                                {
                                    Log(session, "Creating load balance configuration for priority type");
                                    ElementList info = (ElementList)instElement["Info"];
                                    if (info != null)
                                    {
                                        foreach (Element infoElement in info)
                                        {
                                            long usernum = context.AllocateIDIfRequired(memberRepositoryItemType, 0, Convert.ToInt64(infoElement["MemberID"]));
                                            long keyOperator = Convert.ToInt64(infoElement["Operator"]);
                                            long keyValue = Convert.ToInt64(infoElement["Priority"]);
                                            Log(session, "[Inst:{0}] Member {1}, Operator {2}, Priority {3}", instID, usernum, keyOperator, keyValue);
                                            // The priority is passed as a string, in the same
                                            // argument that carries the keyword-range value below.
                                            wfdataAccess.InsertAdvancedStateForQueueID(dbObject.statenum, usernum, keyValue.ToString(), 0, keyOperator, 0, instID);
                                        }
                                    }
                                    break;
                                }

                            case LoadBalanceType.KeywordRange:
                                {
                                    Log(session, "Creating load balance configuration for keyword based type");
                                    ElementList info = (ElementList)instElement["Info"];
                                    if (info != null)
                                    {
                                        foreach (Element infoElement in info)
                                        {
                                            long usernum = context.AllocateIDIfRequired(memberRepositoryItemType, 0, Convert.ToInt64(infoElement["MemberID"]));
                                            // Keyword-range rows also map the keyword type, while
                                            // the value stays the string that was sent.
                                            long keywordTypeID = context.AllocateIDIfRequired(RepositoryItemType.KeywordType, 0, Convert.ToInt64(infoElement["KeywordTypeID"]));
                                            long keyOperator = Convert.ToInt64(infoElement["Operator"]);
                                            string keyValue = Convert.ToString(infoElement["Value"]);
                                            Log(session, "[Inst:{0}] Member {1}, Keyword Type {2}, Operator {3}, Value {4}", instID, usernum, keywordTypeID, keyOperator, keyValue);
                                            wfdataAccess.InsertAdvancedStateForQueueID(dbObject.statenum, usernum, keyValue, 0, keyOperator, keywordTypeID, instID);
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the stored queue type flags and decodes them. Without the QT_FLAGS_LOAD_BALANCE
        /// bit, or when the bits match no case, the defaults NoLoadBalancing and Unset are
        /// returned.
        /// </summary>
        private void GetLoadBalanceTypeAndMemberType(WFRepositoryDataAccess wfdataAccess, long queueID, out LoadBalanceType loadBalanceType, out LoadBalanceMemberType loadBalanceMemberType)
        {
            loadBalanceType = LoadBalanceType.NoLoadBalancing;
            loadBalanceMemberType = LoadBalanceMemberType.Unset;

            long lqstatetypeflags = wfdataAccess.GetQueueTypeFlags(queueID);
            if (lqstatetypeflags.IsFlagSet(QueueTypeFlags.QT_FLAGS_LOAD_BALANCE))
            {
                // Uses the same 0x00FF0000 mask as CreateLoadBalanceInfoElement, and
                // QT_FLAGS_LB_NENTRIES is reported as PreferredRecipient.
                QueueTypeFlags lbType = (QueueTypeFlags)(lqstatetypeflags & 0x00FF0000);
                switch (lbType)
                {
                    case QueueTypeFlags.QT_FLAGS_LB_NENTRIES:
                        {
                            loadBalanceType = LoadBalanceType.PreferredRecipient;
                        }
                        break;
                    case QueueTypeFlags.QT_FLAGS_LB_PRIORITIES:
                        {
                            loadBalanceType = LoadBalanceType.Priorities;
                        }
                        break;
                    case QueueTypeFlags.QT_FLAGS_LB_KEYWORDRANGES:
                        {
                            loadBalanceType = LoadBalanceType.KeywordRange;
                        }
                        break;
                    case QueueTypeFlags.QT_FLAGS_LB_USERTOUSER:
                        {
                            loadBalanceType = LoadBalanceType.UserToUser;
                        }
                        break;

                    case QueueTypeFlags.QT_FLAGS_LB_PERCENTOFDOCS:
                        {
                            loadBalanceType = LoadBalanceType.PercentOfDocs;
                        }
                        break;

                    case QueueTypeFlags.QT_FLAGS_LB_MATCHKEYWORD2UNAME:
                        {
                            loadBalanceType = LoadBalanceType.MatchKeywordToUsername;
                        }
                        break;
                    case QueueTypeFlags.QT_FLAGS_LB_ATENDKWRANGE:
                        {
                            loadBalanceType = LoadBalanceType.KeywordRangeAtEnd;
                        }
                        break;
                }

                // 0x3000 keeps bits 12 and 13, which are compared against the three member-type
                // flags; a value matching none of them leaves Unset.
                QueueTypeFlags lbMemberType = (QueueTypeFlags)(lqstatetypeflags & 0x3000);
                switch (lbMemberType)
                {
                    case QueueTypeFlags.QT_FLAGS_LB_BALANCE_TO_USER:
                        {
                            loadBalanceMemberType = LoadBalanceMemberType.User;
                        }
                        break;
                    case QueueTypeFlags.QT_FLAGS_LB_BALANCE_TO_USERGROUP:
                        {
                            loadBalanceMemberType = LoadBalanceMemberType.UserGroup;
                        }
                        break;
                    case QueueTypeFlags.QT_FLAGS_LB_BALANCE_TO_ROLE:
                        {
                            loadBalanceMemberType = LoadBalanceMemberType.Role;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Inserts a tasklist into the database from the data object with the given tag, adding the given system flags.
        /// </summary>
        private long InsertTaskList(WFRepositoryDataAccess wfdataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData, string dataObjectTag, TaskListFlags flags)
        {
            // Reads the tasklist data object with the given tag. When there is none, nothing is
            // written and 0 is returned, which callers store as is. Otherwise the tasklist ID is
            // mapped, its scope is set to the queue's lifecycle, the extra flags are set on top of
            // those sent, and the insert is recorded as a Create change.
            tasklist taskList = commandData.GetDataObject<tasklist>(dataObjectTag);
            if (taskList != null)
            {
                taskList.tasklistnum = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0, taskList.tasklistnum);
                taskList.scope = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0, dbObject.scope);
                taskList.flags = taskList.flags.SetFlag(flags, true);
                wfdataAccess.Insert(taskList);

                RecordChange(RepositoryItemChanged.FromCommand<tasklist>(RepositoryItemType.TaskList, RepositoryCommandType.Create, taskList, context.Session.DataSourceName));

                return taskList.tasklistnum;
            }

            return 0;
        }

        /// <summary>
        /// Every property is stored as a string with propertytype 1, so 250 becomes "250". Rows are
        /// only collected here; AddOrUpdateQueue inserts them later.
        /// </summary>
        private void AddProperty(List<lcstateprops> list, long queueID, string name, long value)
        {
            lcstateprops stateprops = new lcstateprops { statenum = queueID, propertyname = name, propertyvalue = value.ToString(), propertytype = 1 };
            list.Add(stateprops);
        }

        private void AddAdhocTaskToQueue(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            // The task is appended at the next sequence number the database reports for the queue.
            long tasklistnum = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0, commandData.GetProperty("TaskListID", 0));
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long seqNum = dataAccess.GetNextAdHocTaskSeqNumInQueue(statenum);

            dataAccess.InsertQueue2AdhocAPITaskListLink(statenum, tasklistnum, seqNum);
        }

        private void AddDocumentTypeToQueue(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            // The link carries the lifecycle ID as well as the queue and document type IDs, all
            // taken from command properties.
            long lifecyclenum = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0, commandData.GetProperty("LifeCycleID", 0));
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long itemtypenum = context.AllocateIDIfRequired(RepositoryItemType.DocumentType, 0, commandData.GetProperty("DocumentTypeID", 0));
            dataAccess.InsertQueue2DocumentTypeLink(lifecyclenum, statenum, itemtypenum);
        }

        private void AddInboxFilterToQueue(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            // The content type defaults to Document and is stored with the link, with the same
            // default AddOrUpdateQueue uses.
            WorkItemType contentType = (WorkItemType)commandData.GetProperty("ContentType", (long)WorkItemType.Document);
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long inboxFilterID = context.AllocateIDIfRequired(RepositoryItemType.SavedSearch, 0, commandData.GetProperty("FilterID", 0));
            dataAccess.InsertQueue2InboxFilterLink(contentType, statenum, inboxFilterID);
        }

        private void AddUserGroupToQueue(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            // Like document types, group links carry the lifecycle ID as well as the queue and
            // group IDs.
            long lifecyclenum = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0, commandData.GetProperty("LifeCycleID", 0));
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long usergroupnum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0, commandData.GetProperty("UserGroupID", 0));
            dataAccess.InsertQueue2UserGroupLink(lifecyclenum, statenum, usergroupnum);
        }

        private void RemoveDocumentTypeFromQueue(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            // Removal takes the same three IDs as AddDocumentTypeToQueue.
            long lifecyclenum = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0, commandData.GetProperty("LifeCycleID", 0));
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long itemtypenum = context.AllocateIDIfRequired(RepositoryItemType.DocumentType, 0, commandData.GetProperty("DocumentTypeID", 0));
            dataAccess.DeleteQueue2DocumentTypeLink(lifecyclenum, statenum, itemtypenum);
        }

        private void RemoveInboxFilterFromQueue(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            // Removal mirrors AddInboxFilterToQueue, content type included.
            WorkItemType contentType = (WorkItemType)commandData.GetProperty("ContentType", (long)WorkItemType.Document);
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long inboxFilterID = context.AllocateIDIfRequired(RepositoryItemType.SavedSearch, 0, commandData.GetProperty("FilterID", 0));
            dataAccess.DeleteQueue2InboxFilterLink(contentType, statenum, inboxFilterID);
        }

        private void RemoveUserGroupFromQueue(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long usergroupnum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0, commandData.GetProperty("UserGroupID", 0));
            // After the group link is removed, RemoveOwnershipIfGeneric is called for the same
            // queue and group.
            dataAccess.RemoveQueue2UserGroupLink(statenum, usergroupnum);
            dataAccess.RemoveOwnershipIfGeneric(statenum, usergroupnum);
        }

        private void RemoveUserGroupQueuePrivleges(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            // Removes the group's privilege entry for the queue; ExecuteCommand uses this for
            // SetAssignee2UsergroupQueuePrivs.
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long usergroupnum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0, commandData.GetProperty("UserGroupID", 0));
            dataAccess.RemoveUserGroupQueuePrivileges(statenum, usergroupnum);
        }

        private void RemoveUserQueuePrivileges(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long usernum = context.AllocateIDIfRequired(RepositoryItemType.User, 0, commandData.GetProperty("UserID", 0));
            dataAccess.RemoveUserQueuePrivileges(statenum, usernum);
        }

        private void SetUserQueuePrivileges(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long usernum = context.AllocateIDIfRequired(RepositoryItemType.User, 0, commandData.GetProperty("UserID", 0));
            // Privs defaults to 0 when absent, and the user's row is added or updated with that
            // value.
            long privs = commandData.GetProperty("Privs", 0);
            dataAccess.UpdateOrAddUserQueuePrivileges(statenum, usernum, privs);
        }

        private void SetUserGroupQueuePrivileges(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            long grpnum = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0, commandData.GetProperty("UserGroupID", 0));
            // Same as for users: Privs defaults to 0, and the group's row is added or updated with
            // that value.
            long privs = commandData.GetProperty("Privs", 0);
            dataAccess.UpdateOrAddUserGroupQueuePrivileges(statenum, grpnum, privs);
        }

        private void UpdateQueueAdHocTaskSequence(WFRepositoryDataAccess dataAccess, lcstate dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            long statenum = context.AllocateIDIfRequired(RepositoryItemType.Queue, 0, commandData.GetProperty("QueueID", 0));
            // The array position becomes the sequence number, starting at 0, so [12, 7] stores 12
            // at 0 and 7 at 1. This method touches only tasklists in the array, and an empty array
            // changes nothing.
            var tasklistIds = commandData.GetInt64ArrayProperty("Sequence");
            for (int i = 0; i < tasklistIds.Length; i++)
            {
                long tasklistId = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0, tasklistIds[i]);
                dataAccess.UpdateQueueAdHocTaskSequence(statenum, tasklistId, i);
            }
        }
    }
}
