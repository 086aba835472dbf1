/*
 * Reads and writes workflow configuration rows: lifecycle members, approval process parts, events,
 * queue and folder flags, action and rule properties, roles, and load-balanced queue assignments.
 * Most methods bind their arguments to a static query built once with the fluent Select, Update or
 * Delete builders, or to a compiled SQL operation with positional ? markers. They run it through
 * the data operation returned by a call to NewDataOperation. Single-row reads fall back to
 * Unknown, None, 0, an empty string or false when no row comes back, and many ID lookups gather
 * results in a HashSet to drop repeats. Property writes delete every row of a named property
 * before a typed Add overload inserts one row, or one row per array element. Queue methods choose
 * among three table sets from the isUnityQueue and isRuleBasedQueue flags the caller passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;

using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

using Meldanix.Common.Core.Repository;

using Meldanix.Core.Workflow.Common.Flags;
using System.Configuration.Provider;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Common.Enumerations;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// The class declares no instance fields, so all state it uses sits in DataAccessBase or in the
    /// static query and compiled operation fields at the end of the class. Those static fields are
    /// built once and shared by every instance.
    /// </summary>
    public class WorkflowDataAccess :
        DataAccessBase
    {
        /// <summary>
        /// The data source name goes straight to the base constructor, and the base class decides
        /// what it selects.
        /// </summary>
        public WorkflowDataAccess(String dataSourceName) : base(dataSourceName) { }
        /// <summary>
        /// The transaction scope is handed to the base constructor unchanged. What it changes about
        /// later operations from NewDataOperation is decided in the base class.
        /// </summary>
        public WorkflowDataAccess(TransactionScope transaction) : base(transaction) { }

        #region Workflow methods

        /// <summary>
        /// Runs the compiled join of templates to category links, binding categoryID to its single
        /// INT64 marker. The rows come back as generic objects carrying only template number, name
        /// and type, not as typed template rows.
        /// </summary>
        public GenericDataObjectList GetDCTemplatesForCategory(Int64 categoryID)
        {
            return this.NewDataOperation().SelectGenericList(
                _getDCTemplatesForCategory, 0, categoryID);
        }

        /// <summary>
        /// Returns every task list whose scope column equals the argument, with number, name,
        /// flags, scope and content type loaded. A scope of 0 gives the same set that the system
        /// task list queries select with their constant scope of 0.
        /// </summary>
        public GenericDataObjectList GetScopedTaskLists(Int64 scope)
        {
            return this.NewDataOperation().SelectGenericList(
                _getScopedTaskLists, 0, scope);
        }
        /// <summary>
        /// Scope is bound first and content type second, matching the order of the two ? markers in
        /// the compiled statement. Only task lists that match both come back.
        /// </summary>
        public GenericDataObjectList GetScopedTaskListsForContentType(Int64 scope, Int64 wfcontenttype)
        {
            return this.NewDataOperation().SelectGenericList(
                _getTaskListsByScopeAndContentType, 0, scope, wfcontenttype);
        }


        /// <summary>
        /// Rule counterpart of GetScopedTaskLists: every ruletable row with this scope, loaded with
        /// number, name, scope, flags and content type.
        /// </summary>
        public GenericDataObjectList GetScopedRules(Int64 scope)
        {
            return this.NewDataOperation().SelectGenericList(
                _getScopedRules, 0, scope);
        }
        /// <summary>
        /// The compiled statement behind this filters on scope and content type but selects only
        /// rule number, name and scope. Rows from it carry no flags or content type value, unlike
        /// rows from GetScopedRules.
        /// </summary>
        public GenericDataObjectList GetScopedRulesForContentType(Int64 scope, Int64 wfcontenttype)
        {
            return this.NewDataOperation().SelectGenericList(
                _getRulesByScopeAndContentType, 0, scope, wfcontenttype);
        }

        /// <summary>
        /// Scope fills the first marker and the name the second, bound as a Unicode string. Name
        /// matching happens in the database, so case and accent handling follow its collation. A
        /// name used more than once in the scope yields several rows.
        /// </summary>
        public GenericDataObjectList GetTaskListByScopeAndName(Int64 scope, String taskListName)
        {
            return this.NewDataOperation().SelectGenericList(
                _getTaskListByScopeAndName, 0, scope, taskListName);
        }


        /// <summary>
        /// A missing action returns Unknown instead of throwing.
        /// </summary>
        public ActionType GetActionTypeForActionID(Int64 actionID)
        {
            // Only the action type column is selected, which is the one field read below. Execute
            // returns a single row object, and a null result means no action has this number.
            var actionType = _getActionTypeForActionIDQuery
                .Execute<FenteLor.action>(this.NewDataOperation(), actionID);

            if (actionType == null)
            {
                return ActionType.Unknown;
            }

            // The cast does not check the range. A stored number with no matching ActionType
            // member comes back as that raw number in the enum type rather than as Unknown.
            return (ActionType)actionType.actiontype;
        }

        /// <summary>
        /// A missing property returns an empty string, so it cannot be told apart from an empty
        /// stored value.
        /// </summary>
        public String GetActionPropertyValue(
            Int64 actionID,
            String propertyName)
        {
            // Action number and property name are bound in the order of the two Value markers.
            // Execute yields one row. A property stored over several rows, such as an array value
            // or a long string split into pieces, is therefore not read back whole here.
            var actionProps = _getActionPropertyValue
                .Execute<FenteLor.actionprops>(this.NewDataOperation(),
                actionID,
                propertyName);

            if (actionProps == null)
            {
                return String.Empty;
            }

            return actionProps.propertyvalue;
        }
        /// <summary>
        /// Actions belong to a lifecycle through their scope column, so this returns every action
        /// whose scope equals the lifecycle number. IDs come back in query order with no
        /// deduplication, and no match gives an empty array.
        /// </summary>
        public Int64[] GetActionIDsInLifeCycle(Int64 lifeCycleID)
        {
            return _getActionIDsInLifeCycleQuery
                .ExecuteList(NewDataOperation(),
                lifeCycleID)
                .Select(o => o.GetDataObject<FenteLor.action>().actionnum)
                .ToArray();
        }

        /// <summary>
        /// Same pattern for rules: every ruletable row with scope equal to the lifecycle number,
        /// projected to rule numbers.
        /// </summary>
        public Int64[] GetRuleIDsInLifeCycle(Int64 lifeCycleID)
        {
            return _getRuleIDsInLifeCycleQuery
                .ExecuteList(NewDataOperation(),
                lifeCycleID)
                .Select(o => o.GetDataObject<FenteLor.ruletable>().rulenum)
                .ToArray();
        }

        /// <summary>
        /// Task lists are tied to the lifecycle by scope. System task lists at scope 0 appear only
        /// if 0 is passed.
        /// </summary>
        public Int64[] GetTaskListIDsInLifeCycle(Int64 lifeCycleID)
        {
            return _getTaskListIDsInLifeCycleQuery
                .ExecuteList(NewDataOperation(),
                lifeCycleID)
                .Select(o => o.GetDataObject<FenteLor.tasklist>().tasklistnum)
                .ToArray();
        }

        /// <summary>
        /// Lifecycle timers, selected by their scope column and projected to timer numbers.
        /// </summary>
        public Int64[] GetTimerIDsInLifeCycle(Int64 lifeCycleID)
        {
            return _getTimerIDsInLifeCycleQuery
                .ExecuteList(NewDataOperation(),
                lifeCycleID)
                .Select(o => o.GetDataObject<FenteLor.lctimer>().timernum)
                .ToArray();
        }

        /// <summary>
        /// Queues are lcstate rows. Their statenum is the queue ID that the queue methods further
        /// down take as queueID or statenum.
        /// </summary>
        public Int64[] GetQueueIDsInLifeCycle(Int64 lifeCycleID)
        {
            return _getQueueIDsInLifeCycleQuery
                .ExecuteList(NewDataOperation(),
                lifeCycleID)
                .Select(o => o.GetDataObject<FenteLor.lcstate>().statenum)
                .ToArray();
        }

        /// <summary>
        /// Notification lists whose scope equals the lifecycle number, projected to their list
        /// numbers.
        /// </summary>
        public Int64[] GetNotificationIDsInLifeCycle(Int64 lifeCycleID)
        {
            return _getNotificationsInLifeCycleQuery
                .ExecuteList(NewDataOperation(),
                lifeCycleID)
                .Select(o => o.GetDataObject<FenteLor.notificationlist>().notilistnum)
                .ToArray();
        }

        /// <summary>
        /// Transitions are matched on their LCNUM column rather than on a scope column as the other
        /// lifecycle lookups are.
        /// </summary>
        public Int64[] GetTransitionIDsInLifeCycle(Int64 lifeCycleID)
        {
            return _getTransitionsInLifeCycleQuery
                .ExecuteList(NewDataOperation(),
                lifeCycleID)
                .Select(o => o.GetDataObject<FenteLor.lctransition>().transitnum)
                .ToArray();
        }

        /// <summary>
        /// The set removes variables linked from more than one queue of the lifecycle.
        /// </summary>
        public Int64[] GetBREVariablesInLifeCycle(Int64 lifeCycleID)
        {
            HashSet<Int64> variables = new HashSet<Int64>();
            // One query joins the queue-variable link table to lcstate and filters on the queue's
            // scope, so the links of all queues in the lifecycle are read in a single round trip.
            // Each link row supplies one variable number to the set.
            var o = _getBREVariablesInLifeCycleQuery
                .ExecuteList(NewDataOperation(),
                lifeCycleID);
            foreach (var rs in o)
            {
                var state = (FenteLor.lcstatexvariable)rs.GetDataObject<FenteLor.lcstatexvariable>();
                variables.Add(state.variablenum);
            }

            // An empty lifecycle or one with no variable links gives an empty array. The set does
            // not define an order, so callers should not rely on the order of the IDs.
            return variables.ToArray();
        }

        /// <summary>
        /// The set removes rule sets linked from more than one queue of the lifecycle.
        /// </summary>
        public Int64[] GetBRERuleSetsInLifeCycle(Int64 lifeCycleID)
        {
            HashSet<Int64> ruleSets = new HashSet<Int64>();
            // Same join shape as the variable lookup, through the queue-ruleset link table. A rule
            // set linked from three queues is added three times and kept once.
            var o = _getBRERuleSetsInLifeCycleQuery
                .ExecuteList(NewDataOperation(),
                lifeCycleID);
            foreach (var rs in o)
            {
                var state = (FenteLor.lcstatexruleset)rs.GetDataObject<FenteLor.lcstatexruleset>();
                ruleSets.Add(state.rulesetnum);
            }

            return ruleSets.ToArray();
        }

        /// <summary>
        /// Collects relation IDs from both action and rule properties named
        /// WF_Related_AdHocPortfolioRelationID within the lifecycle. Values that do not parse are
        /// skipped, and the set removes IDs shared by several actions or rules.
        /// </summary>
        public Int64[] GetAdhocPortfolioRelationIDsInLifeCycle(Int64 lifeCycleID)
        {
            HashSet<Int64> relIDs = new HashSet<Int64>();

            // Action properties are joined to their actions so that the lifecycle filter applies
            // to the owning action's scope. The property name is a constant inside the query, so
            // lifecycleID is the only bound value.
            var results = _getActionAdhocPortfolioRelationsInLifeCycleQuery.ExecuteList(
                NewDataOperation(), lifeCycleID);
            foreach(var result in results)
            {
                var row = result.GetDataObject<FenteLor.actionprops>();
                // Example: stored text "42" adds 42, while "abc" or an empty value fails TryParse
                // and is skipped without an error. Surrounding white space is accepted by the
                // default TryParse rules.
                if (Int64.TryParse(row.propertyvalue, out Int64 relNum))
                {
                    relIDs.Add(relNum);
                }
            }

            // The same results variable is reused for the rule query. Both passes add into one
            // set, so an ID named by an action and by a rule appears once.
            results = _getRuleAdhocPortfolioRelationsInLifeCycleQuery.ExecuteList(
                NewDataOperation(), lifeCycleID);
            foreach (var result in results)
            {
                var row = result.GetDataObject<FenteLor.ruleprops>();
                if (Int64.TryParse(row.propertyvalue, out Int64 relNum))
                {
                    relIDs.Add(relNum);
                }
            }

            return relIDs.ToArray();
        }
        
        /// <summary>
        /// Approval paths belong to a process through their process number column. The approval
        /// lookups below walk the tree: process to paths to levels to user rules, and process to
        /// rules to conditions.
        /// </summary>
        public Int64[] GetAllPathIDsInApprovalProcess(Int64 processID)
        {
            return _getApprovalPathIDsInApprovalProcessQuery.ExecuteList(
                NewDataOperation(), processID)
                .Select(o => o.GetDataObject<FenteLor.approvalpath>().approvalpathnum)
                .ToArray();
        }

        /// <summary>
        /// Levels of one approval path, matched on the path number.
        /// </summary>
        public Int64[] GetAllLevelIDsInApprovalPath(Int64 pathID)
        {
            return _getApprovalLevelIDsInApprovalPathQuery.ExecuteList(
                NewDataOperation(), pathID)
                .Select(o => o.GetDataObject<FenteLor.approvallevel1>().approvallevelnum)
                .ToArray();
        }
        /// <summary>
        /// User rules attached to one approval level.
        /// </summary>
        public Int64[] GetAllUserRuleIDsInApprovalLevel(Int64 levelID)
        {
            return _getApprovalUserRuleIDsInApprovalLevelQuery.ExecuteList(
                NewDataOperation(), levelID)
                .Select(o => o.GetDataObject<FenteLor.approvaluserrule>().approvuserrulenum)
                .ToArray();
        }
        /// <summary>
        /// Approval rules attached directly to the process, separate from its paths.
        /// </summary>
        public Int64[] GetAllRuleIDsInApprovalProcess(Int64 processID)
        {
            return _getApprovalRuleIDsInApporvalProcessQuery.ExecuteList(
                NewDataOperation(), processID)
                .Select(o => o.GetDataObject<FenteLor.approvalrule1>().approvalrulenum)
                .ToArray();
        }
        /// <summary>
        /// Conditions of one approval rule. Only the condition numbers are selected.
        /// </summary>
        public Int64[] GetAllConditionIDsInApprovalRule(Int64 ruleID)
        {
            return _getConditionIDsForApprovalRuleQuery.ExecuteList(
                NewDataOperation(), ruleID)
                .Select(o => o.GetDataObject<FenteLor.approvalcondition>().approvalcondnum)
                .ToArray();
        }

        // Event utilities
        internal Int64[] GeLifeCycleEventIDsInLifeCycle(Int64 lifeCycleID)
        {
            // The LifeCycle scope type is bound as an int before the lifecycle number, matching
            // the scope type and scope markers in order. Unlike GetWFEventIDsInLifeCycle, events
            // scoped to the lifecycle's queues are not included.
            return _getWFEventByScopeTypeAndScopeQuery.ExecuteList(
                NewDataOperation(), 
                (int)WorkflowEventScopeType.LifeCycle, lifeCycleID)
                .Select(o => o.GetDataObject<FenteLor.wfevent>().wfeventnum)
                .ToArray();

        }

        /// <summary>
        /// Returns the events scoped directly to the lifecycle, followed by the events scoped to
        /// any queue whose scope is that lifecycle. The two lists are concatenated without removing
        /// duplicates.
        /// </summary>
        public Int64[] GetWFEventIDsInLifeCycle(Int64 lifeCycleID)
        {
            // The typed ExecuteList result is extended in place below. Lifecycle-scoped events
            // therefore come first in the returned order, followed by queue-scoped ones.
            var lifeCycleScopedEvents = _getWFEventByScopeTypeAndScopeQuery.ExecuteList<FenteLor.wfevent>(
                NewDataOperation(),
                (int)WorkflowEventScopeType.LifeCycle, lifeCycleID);

            // Only lifecycleID is bound here, because the Queue scope type is a constant inside
            // the query. Each joined row is read as its wfevent part and appended.
            foreach(var ds in _getQueueScopedEventsForLifeCycleIDQuery.ExecuteList(
                NewDataOperation(), lifeCycleID))
            {
                
                var row = ds.GetDataObject<FenteLor.wfevent>();
                lifeCycleScopedEvents.Add(row);
            }

            // Example: two lifecycle events and three events on its queues give five IDs. No set
            // is used, so any repeat would be kept.
            return lifeCycleScopedEvents.Select(o => o.wfeventnum).ToArray();

        }

        /// <summary>
        /// Uses the same scope query as the lifecycle lookup but with the Queue scope type. It
        /// returns only events attached directly to this one queue.
        /// </summary>
        public Int64[] GetEventIDsInQueue(Int64 queueID)
        {
            return _getWFEventByScopeTypeAndScopeQuery.ExecuteList(
                NewDataOperation(),
                (int)WorkflowEventScopeType.Queue, queueID)
                .Select(o => o.GetDataObject<FenteLor.wfevent>().wfeventnum)
                .ToArray();
        }

        /// <summary>
        /// A missing queue returns None, so no flags are set.
        /// </summary>
        public QueueTypeFlags GetQueueTypeFlags(Int64 queueID)
        {
            // Only the queue type column is read. A missing queue and a queue whose stored value
            // is 0 cannot be told apart if None is 0.
            var queueInfo = _getQueueTypeFlagsQuery.Execute<FenteLor.lcstate>(
                NewDataOperation(), queueID);
            if(queueInfo == null)
            {
                return QueueTypeFlags.None;
            }

            // The cast keeps every stored bit, including bits with no named flag, so callers can
            // test individual flags on the result.
            return (QueueTypeFlags)queueInfo.queuetype;
        }

        /// <summary>
        /// A missing folder type returns None.
        /// </summary>
        public FolderType.TypeFlags GetFolerTypeFlags(Int64 folderTypeID)
        {
            // Reads the single flags column for the folder type number. The stored value is cast
            // bit for bit to the nested TypeFlags enum.
            var folderType = _getFolderTypeFlagsQuery.Execute<FenteLor.foldertype>(
                NewDataOperation(), folderTypeID);
            if (folderType == null)
            {
                return FolderType.TypeFlags.None;
            }

            return (FolderType.TypeFlags)folderType.foldertypeflags;
        }

        /// <summary>
        /// True when at least one user group row references the template, whatever the group.
        /// </summary>
        internal Boolean DoesTemplateExistsInUsergdcTemplate(Int64 dcTemplateID)
        {
            // SelectCount filtered only by template number is used, so no rows are loaded and a
            // count above zero is the whole test.
            WhereClause where = new WhereClause();
            where.Add(usergdctemplate.Columns.DCTEMPLATENUM, dcTemplateID);
            return NewDataOperation().SelectCount<FenteLor.usergdctemplate>(where) > 0;
        }

        /// <summary>
        /// Gives user group 1 privileges of 3 (Administer 1 + Create 2) on the template. It is
        /// skipped whenever any group row already exists for the template, not only a row for group
        /// 1.
        /// </summary>
        public void AddManagerUserGroupToDCTemplate(Int64 dcTemplateID)
        {
            const Int64 managersGroupID = 1;
            // The existence check and the insert are separate statements, each run through its own
            // NewDataOperation call. Calling this twice in a row inserts at most one row.
            if (!DoesTemplateExistsInUsergdcTemplate(dcTemplateID))
            {
                FenteLor.usergdctemplate assoc = new usergdctemplate();
                assoc.usergroupnum = managersGroupID;
                assoc.dctemplatenum = dcTemplateID;
                assoc.dctemplateprivs = 1 + 2; //Administer + Create
                NewDataOperation().Insert<usergdctemplate>(assoc);
            }
        }

        /// <summary>
        /// The row contents are not read. Any row matching both key type and parsing method makes
        /// the result true, and no row gives false.
        /// </summary>
        public Boolean HasProcParseFieldsRow(Int64 keywordTypeID, Int64 parsingMethod)
        {
            return _getProcParseFieldsRowQuery.Execute<FenteLor.procparsefields>(
                NewDataOperation(), keywordTypeID, parsingMethod) != null;
        }
        /// <summary>
        /// Returns every configuration row for the action as typed rows, directly from the typed
        /// ExecuteList.
        /// </summary>
        public IEnumerable<FenteLor.wfactioncfg> GetAllWfActionCfgsForAction(long actionNum)
        {
            return _getActionCfgsForActionQuery.ExecuteList<FenteLor.wfactioncfg>(
                NewDataOperation(), actionNum);
        }
        /// <summary>
        /// Rule counterpart of GetAllWfActionCfgsForAction, matching rows on the rule number.
        /// </summary>
        public IEnumerable<FenteLor.wfrulecfg> GetAllWfRuleCfgsForRule(long ruleNum)
        {
            return _getRuleCfgsForRuleQuery.ExecuteList<FenteLor.wfrulecfg>(
                NewDataOperation(), ruleNum);
        }
        /// <summary>
        /// Both the rule set number and its version must match, so the rows of one version are
        /// returned and other versions are left out.
        /// </summary>
        public IEnumerable<FenteLor.ruleset> GetAllRuleSetRowsForRuleSet(long rulesetID, long version)
        {
            return _getRuleSetQuery.ExecuteList<FenteLor.ruleset>(
                NewDataOperation(), rulesetID, version);
        }
        /// <summary>
        /// The enum is widened to Int64 for the object type marker, followed by the object number.
        /// Any matching comment row makes the result true.
        /// </summary>
        internal Boolean HasObjectComments(ObjectCommentsObjectType commentType, Int64 id)
        {
            return _getObjectCommentsQuery.Execute(NewDataOperation(), (Int64)commentType, id) != null;
        }

        /// <summary>
        /// The set removes repeated style numbers for the same scope.
        /// </summary>
        public Int64[] GetWFGfxStyleIDs(RepositoryItemType itemType, Int64 id)
        {
            // The RepositoryItemType value fills the scope type marker and id the scope marker.
            // The query selects only the style number.
            var styles = new HashSet<Int64>();

            foreach (var style in _getWFGfxStylesQuery.ExecuteList<FenteLor.wfgfxstyle>(
                NewDataOperation(), (long)itemType, id))
            {
                styles.Add(style.stylenum);
            }

            return styles.ToArray();
        }

        /// <summary>
        /// A set is used, so a template linked to the same category more than once yields that
        /// category once. No links give an empty array.
        /// </summary>
        internal Int64[] GetDCCategoryIDsForTemplate(Int64 templateID)
        {
            HashSet<Int64> categoryIDs = new HashSet<long>();
            foreach (var rs in _getDCCategoryIDForTemplateQuery.ExecuteList<dccategorytmpl>(
                NewDataOperation(), templateID))
            {
                categoryIDs.Add(rs.dccategorynum);
            }

            return categoryIDs.ToArray();
        }

        /// <summary>
        /// Distinct application IDs linked to the class in the application-class table.
        /// </summary>
        public Int64[] GetWVApplicationIDsForWVClass(Int64 classID)
        {
            HashSet<Int64> applications = new HashSet<Int64>();
            foreach (var rs in _getWVApplicationIDForWVClassQuery.ExecuteList<rmapplicationclasses>(
                NewDataOperation(), classID))
            {
                applications.Add(rs.rmapplicationid);
            }

            return applications.ToArray();
        }

        /// <summary>
        /// Distinct class IDs that include the attribute, read from the class-attribute link table.
        /// </summary>
        public Int64[] GetWVClassIDsForWVAttribute(Int64 attributeID)
        {
            HashSet<Int64> applications = new HashSet<Int64>();
            foreach (var rs in _getWVClassIDForWVAttributeQuery.ExecuteList<rmclassattributes>(
                NewDataOperation(), attributeID))
            {
                applications.Add(rs.classid);
            }

            return applications.ToArray();
        }

        /// <summary>
        /// Reverse direction of GetWVClassIDsForWVAttribute over the same link table: distinct
        /// attribute IDs of one class.
        /// </summary>
        public Int64[] GetWVAttributeIDsForWVClass(Int64 classID)
        {
            HashSet<Int64> applications = new HashSet<Int64>();
            foreach (var rs in _getWVAttributeIDsForWVClassQuery.ExecuteList<rmclassattributes>(
                NewDataOperation(), classID))
            {
                applications.Add(rs.attributeid);
            }

            return applications.ToArray();
        }


        /// <summary>
        /// A missing lifecycle returns Unknown.
        /// </summary>
        public WorkItemType GetContentTypeForLifeCycle(Int64 lifeCycleID)
        {
            // Only the content type column is read, and it is cast to WorkItemType without a range
            // check.
            var row = _getContentTypeForLifeCycleIDQuery.Execute<FenteLor.lifecycle>(
                NewDataOperation(), lifeCycleID);
            if (row != null)
            {
                return (WorkItemType)row.wfcontenttype;
            }

            return WorkItemType.Unknown;
        }

        /// <summary>
        /// Task lists with scope 0 are the system set, and only those with the SystemTask flag are
        /// returned.
        /// </summary>
        internal long[] GetSystemTaskIDs()
        {
            // The query loads only number and flags for scope 0 rows. The SystemTask test then
            // runs in memory on those two columns rather than in SQL.
            var taskIDs = new HashSet<long>();

            foreach (var tl in _getSystemTasksQuery.ExecuteList<tasklist>(NewDataOperation()))
            {
                if (tl.flags.IsFlagSet(TaskListFlags.SystemTask))
                {
                    taskIDs.Add(tl.tasklistnum);
                }
            }

            return taskIDs.ToArray();
        }

        /// <summary>
        /// Full task list rows at scope 0, with no flag filter, so task lists without SystemTask
        /// are included here.
        /// </summary>
        internal IEnumerable<tasklist> GetSystemTaskLists()
        {
            return _getSystemTaskListsQuery.ExecuteList<tasklist>(NewDataOperation());
        }

        /// <summary>
        /// Every rule at scope 0, loaded as full ruletable rows.
        /// </summary>
        internal IEnumerable<ruletable> GetSystemTaskRules()
        {
            return _getSystemTaskListRulesQuery.ExecuteList<ruletable>(NewDataOperation());
        }

        /// <summary>
        /// This is an iterator, so the query runs only when the caller starts enumerating, and
        /// again on each new enumeration. Each joined row yields its link part.
        /// </summary>
        internal IEnumerable<tasklistxtask> GetSystemTaskListxTasks()
        {
            foreach (var res in _getSystemTaskListxTasksQuery.ExecuteList(NewDataOperation()))
            {
                yield return res.GetDataObject<tasklistxtask>();
            }
        }

        /// <summary>
        /// The same ID is bound twice because the query matches it against either the success or
        /// the failure list column. The set stops a rule from appearing twice.
        /// </summary>
        internal Int64[] GetRulesUsingTaskListID(Int64 taskListID)
        {
            HashSet<long> ruleIDs = new HashSet<long>();

            foreach (var rs in _getRulesUsingTaskListQuery.ExecuteList<FenteLor.ruletable>(
                NewDataOperation(), taskListID, taskListID))
            {
                ruleIDs.Add(rs.rulenum);
            }

            return ruleIDs.ToArray();
        }
        /// <summary>
        /// Returns every link row of one task list, flags included. Those flags are what
        /// GetTaskListsContaingTask masks with 3.
        /// </summary>
        internal FenteLor.tasklistxtask[] GetTaskListxTaskLinks(Int64 taskListID)
        {
            return _getTaskListxTaskLinksQuery.ExecuteList<FenteLor.tasklistxtask>(
                NewDataOperation(), taskListID).ToArray();
        }
        /// <summary>
        /// The query filters on the task number only, so the type test against taskType is done in
        /// memory for each returned link row.
        /// </summary>
        internal Int64[] GetTaskListsContaingTask(
            TaskListxTaskFlags taskType,
            Int64 taskID)
        {
            HashSet<long> taskListIDs = new HashSet<long>();

            foreach (var rs in _getTaskListsContainingTaskQuery.ExecuteList<FenteLor.tasklistxtask>(
                NewDataOperation(), taskID))
            {
                // Only the low two bits of the link flags are compared with taskType, so higher
                // flag bits never affect the match. For example, flags 6 masks to 2 and matches a
                // taskType of 2. Several links for the same task list collapse into one ID through
                // the set.
                if ((rs.flags & 3) ==
                    (Int64)taskType)
                {
                    taskListIDs.Add(rs.tasklistnum);
                }
            }

            return taskListIDs.ToArray();
        }

        internal action GetActionByID(Int64 id)
        {
            // Whatever Execute returns is passed on unchanged. The other single-row lookups here
            // treat a null result as no matching row, so callers should check for null.
            return
                _getActionByIDQuery.Execute<FenteLor.action>(
                NewDataOperation(), id);
        }
        public ruletable GetRuleByID(Int64 id)
        {
            // Full ruletable row by rule number, or the same null result when none matches.
            return
                _getRuleByIDQuery.Execute<FenteLor.ruletable>(
                NewDataOperation(), id);
        }

        internal tasklist GetTaskListByID(Int64 id)
        {
            // Full task list row by number. The system flag is not checked.
            return _getTaskListByIDQuery.Execute<FenteLor.tasklist>(
                NewDataOperation(), id);
        }

        public wfevent GetWFEventByID(Int64 id)
        {
            // Full event row by event number, with no scope check.
            return _getWFEventByIDQuery.Execute<FenteLor.wfevent>(
                NewDataOperation(), id);
        }

        /// <summary>
        /// The value is compared as a string through the WhereClause. Returns what the data
        /// operation reports for the delete.
        /// </summary>
        public Boolean DeleteWhere<T>(
            T dataObject,
            string columnName,
            string columnValue)
            where T : class, IDataState, IDataLoadable
        {
            // The column value is added as a string. Only rows matching that single column take
            // part in the Delete, along with the dataObject passed in.
            var where = new WhereClause();
            where.Add(columnName, columnValue);
            return NewDataOperation().Delete<T>(dataObject, where);
        }

        public Boolean DeleteWhere<T>(
            T dataObject,
            string columnName1,
            string columnValue1,
            string columnName2,
            string columnValue2)
            where T : class, IDataState, IDataLoadable
        {
            // Both column and value pairs are added to the same WhereClause before one Delete
            // call.
            var where = new WhereClause();
            where.Add(columnName1, columnValue1);
            where.Add(columnName2, columnValue2);
            return NewDataOperation().Delete<T>(dataObject, where);
        }

        /// <summary>
        /// Returns false when there is no relation row, when the stored text does not parse as
        /// Int64, or when it parses to 0. In every one of those cases relationID is 0.
        /// </summary>
        public Boolean TryGetAdhocPortfolioRelationIDForAction(Int64 actionID, out long relationID)
        {
            // The out value is reset first so every return path leaves it set. Example: stored
            // text "17" gives relationID 17 and true, while "abc" makes TryParse write 0 and the
            // result false.
            relationID = 0;
            var actionRelation = _getAdhocPortfolioRelationIdForActionQuery.Execute
                <FenteLor.actionprops>(NewDataOperation(), actionID);
            if (actionRelation != null)
            {
                Int64.TryParse(actionRelation.propertyvalue, out relationID);
            }

            return relationID != 0;
        }

        /// <summary>
        /// Returns false when there is no relation row, when the stored text does not parse as
        /// Int64, or when it parses to 0. In every one of those cases relationID is 0.
        /// </summary>
        public Boolean TryGetAdhocPortfolioRelationIDForRule(Int64 ruleID, out long relationID)
        {
            relationID = 0;
            FenteLor.ruleprops ruleRelation = null;

            // Only the value column of the one rule property with the fixed relation name is
            // selected. ruleID is the only bound marker.
            ruleRelation = _getAdhocPortfolioRelationIdForRuleQuery.Execute
                    <FenteLor.ruleprops>(NewDataOperation(), ruleID);
            if(ruleRelation != null)
            {
                Int64.TryParse(ruleRelation.propertyvalue, out relationID);
            }

            return relationID != 0;
        }

        /// <summary>
        /// Both outputs are 0 and the result is false when the queue row is missing. Otherwise the
        /// stored defaults are returned as they are, and they may themselves be 0.
        /// </summary>
        public Boolean TryGetSystemAndUserWorkTaskListIDsForQueueID(
            Int64 queueID, 
            out Int64 systemWorkTaskListID, 
            out Int64 userWorkTaskListID)
        {
            // Only the two default task list columns are selected for the queue.
            var queue = _getSystemAndUserWorkTaskListIDsForQueueQuery.Execute
                    <FenteLor.lcstate>(NewDataOperation(), queueID);
            if(queue != null)
            {
                systemWorkTaskListID = queue.defsystemwork;
                userWorkTaskListID = queue.defuserwork;
                return true;
            }

            systemWorkTaskListID = 0;
            userWorkTaskListID = 0;
            return false;
        }

        /// <summary>
        /// Records the create or modify time and user for a repository item as an upsert. The time
        /// comes from the database, not the local clock, so every caller is stamped from one
        /// source.
        /// </summary>
        public DateTime LogRepositoryItemCreatedOrModified(ISession session, RepositoryItemType itemType, Int64 id)
        {
            // A single database time is read and used for the created and modified fields and the
            // return value. On an insert all three are equal.
            var dbTime = GetDatabaseTime();
            // One data operation serves both the update and the possible insert that follows.
            var dataOp = NewDataOperation();
            // The object is filled for the insert case with created and modified fields both set.
            // The update only writes the columns it names, and flags is 1 on both paths.
            var oldTimeStamp = new FenteLor.repitemtimestamp
            {
                repitemnum = id,
                repitemtype = (Int64)itemType,
                createddate = dbTime,
                createdusernum = session.User.ID,
                lastmodifieddate = dbTime,
                lastmodifiedusernum = session.User.ID,
                flags = 1
            };

            // Item type and item number together pick the one timestamp row to update.
            var filter = new WhereClause();
            filter.Add(FenteLor.repitemtimestamp.Columns.REPITEMTYPE, (Int64)itemType);
            filter.Add(FenteLor.repitemtimestamp.Columns.REPITEMNUM, id);

            // Only the modified date, modified user and flags are listed for the update, so an
            // existing row keeps its original created date and creator. The created fields are
            // written only when the insert below runs.
            var numUpdated = dataOp.Update(oldTimeStamp, filter, new String[]
            { 
                FenteLor.repitemtimestamp.Columns.LASTMODIFIEDDATE,
                FenteLor.repitemtimestamp.Columns.LASTMODIFIEDUSERNUM,
                FenteLor.repitemtimestamp.Columns.FLAGS
            });
            // Zero rows updated means no timestamp row exists yet for this type and ID, so the
            // same object is inserted with created and modified set to the same database time. The
            // update must come first, or an existing row would be duplicated.
            if(numUpdated == 0)
            {
                dataOp.Insert(oldTimeStamp);
            }

            return dbTime;
        }

        public FenteLor.dccategorytmpl[] GetDocCompLinkRowsForTemplate(Int64 templateID)
        {
            // The category links of the template are selected through a WhereClause on the
            // template number rather than through a static query, and returned as typed rows.
            WhereClause where = new WhereClause();
            where.Add(dccategorytmpl.Columns.DCTEMPLATENUM, templateID);
            return 
                NewDataOperation().SelectList<DataObjectList<dccategorytmpl>>(where).ToArray();
        }

        /// <summary>
        /// Deletes only the template's category links whose category number is strictly below the
        /// given value. A link equal to it is kept.
        /// </summary>
        public void DeleteDocCompLinkRowsForTemplateID(Int64 lessThanCatgoryID, Int64 templateID)
        {
            // Example: with lessThanCatgoryID 10 and links to categories 3, 10 and 12, only the
            // link to 3 is deleted. Both conditions are set in the same clause.
            var where = new WhereClause();
            where.Add(dccategorytmpl.Columns.DCCATEGORYNUM, lessThanCatgoryID, Operator.LessThan);
            where.Add(dccategorytmpl.Columns.DCTEMPLATENUM, templateID);
            NewDataOperation().Delete<dccategorytmpl>(where);
        }
        #endregion

        #region Action configuration methods
        internal Boolean DatabaseContainsCallWebServiceSOAPToolkitActions()
        {
            // Loads only the flags of every CallWebService action. It returns true at the first
            // one without CallWebServiceNewStyle and false when all have it or none exist.
            foreach (var webServiceAction in
                _getActionFlagsForActionTypeQuery.ExecuteList<action>(NewDataOperation(), (long)ActionType.CallWebService))
            {
                if (!webServiceAction.flags.IsFlagSet(ActionFlags.CallWebServiceNewStyle))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// generic only matters for an ItemID value. The type tests run in the order shown, and a
        /// value is handled by the first one it matches. An Int32 boxed as Object does not match
        /// Int64, so it falls through and leaves the property deleted.
        /// </summary>
        public void SetActionConfigurationProperty(
            Int64 actionID,
            String propertyName,
            Object propertyValue,
            bool generic = true)
        {
            // The old rows are deleted first so that the typed add that follows replaces every row
            // of the property, including all elements of an earlier array value. If propertyValue
            // is null or matches none of the types below, the method returns with the property
            // deleted and nothing added.
            DeleteActionProperty(actionID, propertyName);
            if (propertyValue is String)
            {
                AddActionConfigurationProperty(actionID, propertyName, (String)propertyValue);
                return;
            }
            if (propertyValue is Int64)
            {
                AddActionConfigurationProperty(actionID, propertyName, (Int64)propertyValue);
                return;
            }
            if (propertyValue is Boolean)
            {
                AddActionConfigurationProperty(actionID, propertyName, (Boolean)propertyValue);
                return;
            }
            if (propertyValue is DateTime)
            {
                AddActionConfigurationProperty(actionID, propertyName, (DateTime)propertyValue);
                return;
            }
            // With generic set, the ItemID is stored with its own type code and flag 1. Otherwise
            // only its DatabaseID is stored, as a plain Int64 property.
            if (propertyValue is ItemID)
            {
                if (generic)
                {
                    AddActionConfigurationProperty(actionID, propertyName, (ItemID)propertyValue);
                }
                else
                {
                    AddActionConfigurationProperty(actionID, propertyName, ((ItemID)propertyValue).DatabaseID);
                }
                return;
            }

            if (propertyValue is Boolean[])
            {
                AddActionConfigurationProperty(actionID, propertyName, (Boolean[])propertyValue);
                return;
            }
            if (propertyValue is String[])
            {
                AddActionConfigurationProperty(actionID, propertyName, (String[])propertyValue);
                return;
            }
            if (propertyValue is Int64[])
            {
                AddActionConfigurationProperty(actionID, propertyName, (Int64[])propertyValue);
                return;
            }
            if (propertyValue is DateTime[])
            {
                AddActionConfigurationProperty(actionID, propertyName, (DateTime[])propertyValue);
                return;
            }
            if (propertyValue is ItemID[])
            {
                AddActionConfigurationProperty(actionID, propertyName, (ItemID[])propertyValue);
                return;
            }
        }

        /// <summary>
        /// Deletes every row with this action number and property name. Array elements and split
        /// string pieces all go in one statement.
        /// </summary>
        public void DeleteActionProperty(
            Int64 actionID,
            String propertyName)
        {
            _deleteActionPropertyQuery.Execute(
                NewDataOperation(),
                actionID,
                propertyName);
        }

        public void AddActionConfigurationProperty(
            Int64 actionID, String propertyName, DateTime value)
        {
            // A scalar DateTime row sets neither elementloc nor flags, which keeps it apart from
            // array rows marked with flag 2.
            var actionProp = new actionprops();
            actionProp.actionnum = actionID;
            actionProp.propertyname = propertyName;
            // The fixed format keeps the stored text independent of culture. It uses a 24-hour
            // clock and drops fractional seconds and the DateTime kind, so a value read back loses
            // sub-second precision.
            actionProp.propertyvalue = value.ToString("yyyy-MM-dd HH:mm:ss");
            actionProp.propertytype = (Int64)WorkflowPropertyDataType.DateTime;
            SaveConfigurationProperty(actionProp);
        }

        public void AddActionConfigurationProperty(
            Int64 actionID, String propertyName, DateTime[] value)
        {
            // A null array throws on value.Length before any row is written. Each element is
            // inserted by its own SaveConfigurationProperty call, so earlier rows stay if a later
            // insert fails.
            for (int i = 0; i < value.Length; ++i)
            {
                var actionProp = new actionprops();
                actionProp.actionnum = actionID;
                actionProp.propertyname = propertyName;
                actionProp.propertyvalue = value[i].ToString("yyyy-MM-dd HH:mm:ss");
                actionProp.propertytype = (Int64)WorkflowPropertyDataType.DateTime;
                // Array elements get one row each, ordered by elementloc from zero, and flag 2
                // marks a row as an array element. An empty array writes no rows.
                actionProp.elementloc = i;
                actionProp.flags = (Int64)2;
                SaveConfigurationProperty(actionProp);
            }
        }

        public void AddActionConfigurationProperty(Int64 actionID, string propertyName, string value)
        {
            // The null check lets a null string be stored as one empty-string property rather than
            // being passed to the split helper as null.
            if (value == null)
            {
                value = String.Empty;
            }

            // A null string is stored as an empty string. The value is handed to the split helper
            // with a limit of 255, and every row it yields gets the same action, name and type.
            // The sequence number and length set by the row factory keep the pieces in order.
            foreach(var actionProp in PropertyValueSplitHelper.CreateRowObjects(
                value, 255, this.CreateActionPropsRowForStringValue))
            {
                actionProp.actionnum = actionID;
                actionProp.propertyname = propertyName;
                actionProp.propertytype = (Int64)WorkflowPropertyDataType.String;
                SaveConfigurationProperty(actionProp);
            }
        }

        /// <summary>
        /// This is the row factory for the split helper. Only the sequence number, piece text and
        /// length are set here, and the caller fills in the owner, name and type. The invariant
        /// culture keeps the text the same whatever the thread culture.
        /// </summary>
        private actionprops CreateActionPropsRowForStringValue(
            long arrayIndex, long sequenceNumber, long maxSequenceNumber, 
            TypeCode typeCode, object value, long valueLength)
        {
            // The helper hands each piece over as an object. It is converted with the invariant
            // culture, and its length is kept in the row.
            return new actionprops
            {
                seqnum = sequenceNumber,
                propertyvalue = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture),
                propertyvaluelen = valueLength
            };
        }

        public void AddActionConfigurationProperty(
            Int64 actionID, String propertyName, String[] value)
        {
            for (int i = 0; i < value.Length; ++i)
            {
                // Example: {"a", null} writes two rows, "a" at elementloc 0 and an empty string at
                // elementloc 1, both typed String with flag 2. Elements are not split, so each is
                // stored whole in one row.
                var actionProp = new actionprops();
                actionProp.actionnum = actionID;
                actionProp.propertyname = propertyName;
                actionProp.propertyvalue = value[i] ?? string.Empty;
                actionProp.propertytype = (Int64)WorkflowPropertyDataType.String;
                // Array elements get one row each, ordered by elementloc from zero, and flag 2
                // marks them. A null element is stored as an empty string.
                actionProp.elementloc = i;
                actionProp.flags = (Int64)2;
                SaveConfigurationProperty(actionProp);
            }
        }

        public void AddActionConfigurationProperty(
            Int64 actionID, String propertyName, Int64 value)
        {
            // Single row with neither elementloc nor flags set. Example: 42 is stored as the text
            // "42" with the Int64 type code.
            var actionProp = new actionprops();
            actionProp.actionnum = actionID;
            actionProp.propertyname = propertyName;
            // Convert.ToString on an Int64 uses the current culture.
            actionProp.propertyvalue = Convert.ToString(value);
            actionProp.propertytype = (Int64)WorkflowPropertyDataType.Int64;
            SaveConfigurationProperty(actionProp);
        }

        public void AddActionConfigurationProperty(
            Int64 actionID, String propertyName, Boolean value)
        {
            // Single row with neither elementloc nor flags set, typed Boolean.
            var actionProp = new actionprops();
            actionProp.actionnum = actionID;
            actionProp.propertyname = propertyName;
            // Convert.ToString on a Boolean gives "True" or "False".
            actionProp.propertyvalue = Convert.ToString(value);
            actionProp.propertytype = (Int64)WorkflowPropertyDataType.Boolean;
            SaveConfigurationProperty(actionProp);
        }

        public void AddActionConfigurationProperty(
            Int64 actionID, String propertyName, Boolean[] value)
        {
            // Example: {true, false} writes "True" at elementloc 0 and "False" at elementloc 1,
            // typed Boolean with flag 2.
            for (int i = 0; i < value.Length; ++i)
            {
                var actionProp = new actionprops();
                actionProp.actionnum = actionID;
                actionProp.propertyname = propertyName;
                actionProp.propertyvalue = Convert.ToString(value[i]) ?? string.Empty;
                actionProp.propertytype = (Int64)WorkflowPropertyDataType.Boolean;
                actionProp.elementloc = i;
                actionProp.flags = (Int64)2;
                SaveConfigurationProperty(actionProp);
            }
        }

        public void AddActionConfigurationProperty(
            Int64 actionID, String propertyName, Int64[] value)
        {
            // Example: {7, 9} writes "7" at elementloc 0 and "9" at elementloc 1, typed Int64 with
            // flag 2. An empty array writes nothing, so after a Set the property is absent.
            for (int i = 0; i < value.Length; ++i)
            {
                var actionProp = new actionprops();
                actionProp.actionnum = actionID;
                actionProp.propertyname = propertyName;
                actionProp.propertyvalue = Convert.ToString(value[i]);
                actionProp.propertytype = (Int64)WorkflowPropertyDataType.Int64;
                actionProp.elementloc = i;
                actionProp.flags = (Int64)2;
                SaveConfigurationProperty(actionProp);
            }
        }

        public void AddActionConfigurationProperty(
            Int64 actionID, String propertyName, ItemID value)
        {
            // The ItemID is stored as two columns: DatabaseID as text in the value column and Type
            // as the type code.
            var actionProp = new actionprops();
            actionProp.actionnum = actionID;
            actionProp.propertyname = propertyName;
            actionProp.propertyvalue = Convert.ToString(value.DatabaseID);
            // The property type column holds the ItemID type code rather than a
            // WorkflowPropertyDataType value, and flag 1 marks the row as an item reference.
            actionProp.propertytype = (Int64)value.Type;
            actionProp.flags = (Int64)1;
            SaveConfigurationProperty(actionProp);
        }

        public void AddActionConfigurationProperty(
            Int64 actionID, String propertyName, ItemID[] value)
        {
            // Example: two ItemIDs of different types give two rows at elementloc 0 and 1, each
            // holding its own DatabaseID text and type code and marked with flag 3.
            for (int i = 0; i < value.Length; ++i)
            {
                var actionProp = new actionprops();
                actionProp.actionnum = actionID;
                actionProp.propertyname = propertyName;
                actionProp.propertyvalue = Convert.ToString(value[i].DatabaseID);
                actionProp.propertytype = (Int64)value[i].Type;
                actionProp.elementloc = i;

                // Flag 3 is 1 + 2: an item reference that is also an array element. Each element
                // keeps its own type code.
                actionProp.flags = (Int64)3;
                SaveConfigurationProperty(actionProp);
            }
        }

        private void SaveConfigurationProperty(actionprops prop)
        {
            // Every action property row, whether scalar, array element or split piece, goes
            // through this one insert, each through its own NewDataOperation call.
            this.NewDataOperation().Insert(prop);
        }
        #endregion

        #region Rule Configuration methods
        public void SetRuleConfigurationProperty(
            Int64 ruleID,
            String propertyName,
            Object propertyValue,
            bool generic = true)
        {
            // The old rows are deleted first so that the typed add that follows replaces every row
            // of the property, including all elements of an earlier array value. If propertyValue
            // is null or matches none of the types below, the method returns with the property
            // deleted and nothing added.
            DeleteRuleProperty(ruleID, propertyName);
            // Mirrors SetActionConfigurationProperty for rule rows, with the same type order and
            // the same generic switch for ItemID. An unmatched or null value again leaves the
            // property deleted.
            if (propertyValue is String)
            {
                AddRuleConfigurationProperty(ruleID, propertyName, (String)propertyValue);
                return;
            }
            if (propertyValue is Int64)
            {
                AddRuleConfigurationProperty(ruleID, propertyName, (Int64)propertyValue);
                return;
            }
            if (propertyValue is Boolean)
            {
                AddRuleConfigurationProperty(ruleID, propertyName, (Boolean)propertyValue);
                return;
            }
            if (propertyValue is DateTime)
            {
                AddRuleConfigurationProperty(ruleID, propertyName, (DateTime)propertyValue);
                return;
            }
            // With generic set, the ItemID is stored with its own type code and flag 1. Otherwise
            // only its DatabaseID is stored, as a plain Int64 property.
            if (propertyValue is ItemID)
            {
                if (generic)
                {
                    AddRuleConfigurationProperty(ruleID, propertyName, (ItemID)propertyValue);
                }
                else
                {
                    AddRuleConfigurationProperty(ruleID, propertyName, ((ItemID)propertyValue).DatabaseID);
                }
                return;
            }

            if (propertyValue is Boolean[])
            {
                AddRuleConfigurationProperty(ruleID, propertyName, (Boolean[])propertyValue);
                return;
            }
            if (propertyValue is String[])
            {
                AddRuleConfigurationProperty(ruleID, propertyName, (String[])propertyValue);
                return;
            }
            if (propertyValue is Int64[])
            {
                AddRuleConfigurationProperty(ruleID, propertyName, (Int64[])propertyValue);
                return;
            }
            if (propertyValue is DateTime[])
            {
                AddRuleConfigurationProperty(ruleID, propertyName, (DateTime[])propertyValue);
                return;
            }
            if (propertyValue is ItemID[])
            {
                AddRuleConfigurationProperty(ruleID, propertyName, (ItemID[])propertyValue);
                return;
            }
        }

        public void DeleteRuleProperty(
            Int64 ruleID, 
            string propertyName)
        {
            // Deletes every ruleprops row with this rule number and name, so all array elements
            // and pieces are removed together.
            _deleteRulePropertyQuery.Execute(
                this.NewDataOperation(),
                ruleID, 
                propertyName);
        }

        public void AddRuleConfigurationProperty(Int64 ruleID, string propertyName, string value)
        {
            // As on the action side, the null check turns a null string into one empty-string
            // property before it reaches the split helper.
            if (value == null)
            {
                value = String.Empty;
            }
            
            // A null string is stored as an empty string. The value is handed to the split helper
            // with a limit of 255, and every row it yields gets the same action, name and type.
            // The sequence number and length set by the row factory keep the pieces in order.
            foreach(var ruleProp in PropertyValueSplitHelper.CreateRowObjects(
                value, 255, this.CreateRulePropsRowForStringValue))
            {
                ruleProp.rulenum = ruleID;
                ruleProp.propertyname = propertyName;
                ruleProp.propertytype = (Int64)WorkflowPropertyDataType.String;
                SaveConfigurationProperty(ruleProp);
            }
        }

        /// <summary>
        /// This is the row factory for the split helper. Only the sequence number, piece text and
        /// length are set here, and the caller fills in the owner, name and type. The invariant
        /// culture keeps the text the same whatever the thread culture.
        /// </summary>
        private ruleprops CreateRulePropsRowForStringValue(
            long arrayIndex, long sequenceNumber, long maxSequenceNumber,
            TypeCode typeCode, object value, long valueLength)
        {
            // Same row factory as the action version, building ruleprops rows. Owner, name and
            // type are set by the caller after the helper returns each row.
            return new ruleprops
            {
                seqnum = sequenceNumber,
                propertyvalue = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture),
                propertyvaluelen = valueLength
            };
        }

        public void AddRuleConfigurationProperty(
            Int64 ruleID, string propertyName, string[] value)
        {
            // Example: {"x", "y"} writes "x" at elementloc 0 and "y" at elementloc 1, typed String
            // with flag 2. A null array throws before any insert.
            for (int i = 0; i < value.Length; ++i)
            {
                var ruleProp = new ruleprops();
                ruleProp.rulenum = ruleID;
                ruleProp.propertyname = propertyName;
                ruleProp.propertyvalue = value[i];
                ruleProp.propertytype = (Int64)WorkflowPropertyDataType.String;
                // Array elements get one row each, ordered by elementloc from zero, and flag 2
                // marks them. A null element is passed through as it stands, with no empty-string
                // substitution.
                ruleProp.elementloc = i;
                ruleProp.flags = (Int64)2;
                SaveConfigurationProperty(ruleProp);
            }
        }

        public void AddRuleConfigurationProperty(
            Int64 ruleID, string propertyName, Int64 value)
        {
            // Single Int64 row. Example: 5 is stored as "5" with the Int64 type code and no
            // elementloc or flags.
            var ruleProp = new ruleprops();
            ruleProp.rulenum = ruleID;
            ruleProp.propertyname = propertyName;
            ruleProp.propertyvalue = Convert.ToString(value);
            ruleProp.propertytype = (Int64)WorkflowPropertyDataType.Int64;
            SaveConfigurationProperty(ruleProp);
        }

        public void AddRuleConfigurationProperty(
            Int64 ruleID, string propertyName, Boolean value)
        {
            // Single Boolean row with no element position or flags.
            var ruleProp = new ruleprops();
            ruleProp.rulenum = ruleID;
            ruleProp.propertyname = propertyName;
            // Convert.ToString on a Boolean gives "True" or "False".
            ruleProp.propertyvalue = Convert.ToString(value);
            ruleProp.propertytype = (Int64)WorkflowPropertyDataType.Boolean;
            SaveConfigurationProperty(ruleProp);
        }
        public void AddRuleConfigurationProperty(
            Int64 ruleID, string propertyName, Boolean[] value)
        {
            // One Boolean row per element, flagged 2, in element order from zero.
            for (int i = 0; i < value.Length; ++i)
            {
                var ruleProp = new ruleprops();
                ruleProp.rulenum = ruleID;
                ruleProp.propertyname = propertyName;
                ruleProp.propertyvalue = Convert.ToString(value[i]) ?? string.Empty;
                ruleProp.propertytype = (Int64)WorkflowPropertyDataType.Boolean;
                ruleProp.elementloc = i;
                ruleProp.flags = (Int64)2;
                SaveConfigurationProperty(ruleProp);
            }
        }

        public void AddRuleConfigurationProperty(
            Int64 ruleID, string propertyName, DateTime value)
        {
            // Single DateTime row in the same fixed text form as the action version, with no
            // element position or flags.
            var ruleProp = new ruleprops();
            ruleProp.rulenum = ruleID;
            ruleProp.propertyname = propertyName;
            // The fixed format keeps the stored text independent of culture. It uses a 24-hour
            // clock and drops fractional seconds and the DateTime kind, so a value read back loses
            // sub-second precision.
            ruleProp.propertyvalue = value.ToString("yyyy-MM-dd HH:mm:ss");
            ruleProp.propertytype = (Int64)WorkflowPropertyDataType.DateTime;
            SaveConfigurationProperty(ruleProp);
        }

        public void AddRuleConfigurationProperty(
            Int64 ruleID, string propertyName, DateTime[] value)
        {
            // One DateTime row per element, flagged 2. An empty array writes no rows.
            for (int i = 0; i < value.Length; ++i)
            {
                var ruleProp = new ruleprops();
                ruleProp.rulenum = ruleID;
                ruleProp.propertyname = propertyName;
                ruleProp.propertyvalue = value[i].ToString("yyyy-MM-dd HH:mm:ss");
                ruleProp.propertytype = (Int64)WorkflowPropertyDataType.DateTime;
                ruleProp.elementloc = i;
                ruleProp.flags = (Int64)2;
                SaveConfigurationProperty(ruleProp);
            }
        }

        public void AddRuleConfigurationProperty(
            Int64 ruleID, string propertyName, Int64[] value)
        {
            // Example: {3} writes one row, "3" at elementloc 0 with flag 2.
            for (int i = 0; i < value.Length; ++i)
            {
                var ruleProp = new ruleprops();
                ruleProp.rulenum = ruleID;
                ruleProp.propertyname = propertyName;
                ruleProp.propertyvalue = Convert.ToString(value[i]);
                ruleProp.propertytype = (Int64)WorkflowPropertyDataType.Int64;
                ruleProp.elementloc = i;
                ruleProp.flags = (Int64)2;

                SaveConfigurationProperty(ruleProp);
            }
        }

        public void AddRuleConfigurationProperty(
            Int64 ruleID, string propertyName, ItemID value)
        {
            // Stores the ItemID as DatabaseID text plus its type code, like the action version,
            // with flag 1.
            var ruleProp = new ruleprops();
            ruleProp.rulenum = ruleID;
            ruleProp.propertyname = propertyName;
            ruleProp.propertyvalue = Convert.ToString(value.DatabaseID);
            // The property type column holds the ItemID type code rather than a
            // WorkflowPropertyDataType value, and flag 1 marks the row as an item reference.
            ruleProp.propertytype = (Int64)value.Type;
            ruleProp.flags = (Int64)1;

            SaveConfigurationProperty(ruleProp);
        }

        public void AddRuleConfigurationProperty(
            Int64 ruleID, string propertyName, ItemID[] value)
        {
            // Each element keeps its own type code and its elementloc position, and every row is
            // marked with flag 3.
            for (int i = 0; i < value.Length; ++i)
            {
                var ruleProp = new ruleprops();
                ruleProp.rulenum = ruleID;
                ruleProp.propertyname = propertyName;
                ruleProp.propertyvalue = Convert.ToString(value[i].DatabaseID);
                ruleProp.propertytype = (Int64)value[i].Type;
                ruleProp.elementloc = i;
                // Flag 3 is 1 + 2: an item reference that is also an array element. Each element
                // keeps its own type code.
                ruleProp.flags = (Int64)3;
                SaveConfigurationProperty(ruleProp);
            }
        }

        private void SaveConfigurationProperty(ruleprops prop)
        {
            // Rule-side single insert used by every Add overload for rules.
            this.NewDataOperation().Insert(prop);
        }
        #endregion

        public sharebaseprofile GetShareBaseProfileByID(long id)
        {
            // The query is built inline on each call rather than kept in a static field. Its one
            // Value marker takes the profile number, and a missing profile gives whatever Execute
            // returns for no row.
            return Select.From<sharebaseprofile>()
                .Where
                .Column(sharebaseprofile.Columns.SBPROFILENUM)
                .Equals
                .Value
                .EndQuery.Execute<sharebaseprofile>(NewDataOperation(), id);
        }

        /// <summary>
        /// Returns queues the user reaches through any group other than groupID. The query uses
        /// Distinct, so each queue appears once even when several groups grant it.
        /// </summary>
        internal List<long> GetQueueIDsForUserViaOtherGroups(long userID, long groupID)
        {
            // The result stays empty when the user has no other group granting a queue.
            var queueIDs = new List<long>();
            // userID fills the user filter and groupID the NotEquals filter, in that order. Groups
            // other than groupID that grant the same queue still return it once.
            var states = _getQueueIDsForUserRemovedFromUGQuery.ExecuteList(
                NewDataOperation(), userID, groupID);
            foreach(var rs in states)
            {
                var state = (FenteLor.lcstate)rs.GetDataObject<FenteLor.lcstate>();
                var queueID = state.statenum;
                queueIDs.Add(queueID);
            }
            return queueIDs;
        }
        internal List<FenteLor.lcstate> GetLegacyUserLBQueuesForUserID(long userID)
        {
            // Reads every queue the user is linked to through the state-user table, then keeps
            // only the matching queue types in memory.
            var result = new List<lcstate>();
            var states = _getLegacyLBStatesForMemberIDQuery.ExecuteList(
                NewDataOperation(), userID);
            foreach (var rs in states)
            {
                var state = (FenteLor.lcstate)rs.GetDataObject<FenteLor.lcstate>();
                // Only rows whose two bits under the 0x3000 mask are exactly 0x2000 are kept. For
                // example, queuetype 0x2005 passes, while 0x3000 and 0x1000 are dropped. The other
                // bits of queuetype are ignored.
                if ((state.queuetype & 0x3000) == 0x2000)
                {
                    result.Add(state);
                }
            }

            return result;
        }

        /// <summary>
        /// Pairs each Unity load-balanced queue with its lifecycle, joined by the queue's scope.
        /// Only user assignments are matched, not other assignment types.
        /// </summary>
        internal List<KeyValuePair<FenteLor.lcstate, FenteLor.lifecycle>>
            GetUnityUserLBQueuesForUserID(long userID)
        {
            // Each entry keeps the queue and its lifecycle together, so callers do not need a
            // second lookup for the lifecycle.
            var result = new List<KeyValuePair<FenteLor.lcstate, FenteLor.lifecycle>>();
            // The member number fills the assignment number marker and the User member type the
            // assignment type marker.
            var states = _getUnityLBStatesForMemberIDQuery.ExecuteList(
                NewDataOperation(), userID, (int)Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User);
            foreach (var rs in states)
            {
                var state = (FenteLor.lcstate)rs.GetDataObject<FenteLor.lcstate>();
                // Both parts come from one joined row, because the query selects all columns of
                // lcstate and lifecycle.
                var lifecycle = (FenteLor.lifecycle)rs.GetDataObject<FenteLor.lifecycle>();
                result.Add(new KeyValuePair<lcstate, lifecycle>(state, lifecycle));
            }

            return result;
        }

        internal List<FenteLor.lcstate> GetQueuesUserOwnsItemsIn(long userID)
        {
            // Queues where at least one workitem row is owned by the user. Distinct in the query
            // returns each queue once.
            var result = new List<FenteLor.lcstate>();
            var states = _getQueuesUserOwnsItemsQuery.ExecuteList(NewDataOperation(), userID);
            foreach(var rs in states)
            {
                var state = (FenteLor.lcstate)rs.GetDataObject<FenteLor.lcstate>();
                result.Add(state);
            }

            return result;
        }

        /// <summary>
        /// Reads the default entry, with key operator and percent both -1, for the queue and
        /// institution. Returns 0 when no such row exists.
        /// </summary>
        internal long GetDefaultLBUser(long queueID, long institutionID)
        {
            // Binds queue, -1, -1 and institution in the order of the four markers.
            var result = _getAdvancedStateInstQuery.Execute<FenteLor.advancedstate>(
                NewDataOperation(), queueID, -1, 
                -1, institutionID);
            if(result != null)
            {
                return result.usernum;
            }

            return 0;
        }

        /// <summary>
        /// Same as the institution overload, but with no institution filter. Returns 0 when no row
        /// exists.
        /// </summary>
        internal long GetDefaultLBUser(long queueID)
        {
            // The three-marker query has no institution condition, so a default row of any
            // institution can match.
            var result = _getAdvancedStateQuery.Execute<FenteLor.advancedstate>(
                NewDataOperation(), queueID, -1,
                -1);
            if (result != null)
            {
                return result.usernum;
            }

            return 0;
        }

        /// <summary>
        /// The Unity flag is tested before the rule-based flag, so a queue with both set is read as
        /// Unity. Unity results are content numbers, and the other two paths return item numbers.
        /// </summary>
        internal List<long> GetItemsInQueueAssignedToUser(
            long statenum, bool isUnityQueue, bool isRuleBasedQueue, long userID)
        {
            // Each branch binds userID before statenum, matching the assigned-user then queue
            // markers in all three queries. The returned list keeps query order.
            var items = new List<long>();

            if(isUnityQueue)
            {
                var states = _getItemsForUserInUnityQueue.ExecuteList(NewDataOperation(), userID, statenum);
                foreach(var rs in states)
                {
                    var item = (FenteLor.workitemlc)rs.GetDataObject<FenteLor.workitemlc>();
                    items.Add(item.contentnum);
                }
            }
            else if(isRuleBasedQueue)
            {
                var states = _getItemsForUserInRuleBasedQueue.ExecuteList(NewDataOperation(), userID, statenum);
                foreach (var rs in states)
                {
                    var item = (FenteLor.itemlc)rs.GetDataObject<FenteLor.itemlc>();
                    items.Add(item.itemnum);
                }
            }
            else
            {
                // The legacy path reads itemlc directly through its assigned-user column, with no
                // link table.
                var states = _getItemsForUserInLegacyQueue.ExecuteList<FenteLor.itemlc>(NewDataOperation(), userID, statenum);
                foreach (var item in states)
                {
                    items.Add(item.itemnum);
                }
            }

            return items;
        }

        internal List<long> GetQueueIDsUserHasPrivileges(long userID)
        {
            var queueIDs = new List<long>();
            // Returns one entry per privilege row, so a queue appears more than once if the user
            // has several rows for it.
            var states =  _getLCStatePrivilegesForUser.ExecuteList
                <FenteLor.lcstateuserprivs>(NewDataOperation(), userID);
            foreach(var row in states)
            {
                queueIDs.Add(row.statenum);
            }

            return queueIDs;
        }

        /// <summary>
        /// An institutionID of 0 updates the row matched only by queue, key operator -1 and percent
        /// -1. Any other value also requires that institution. The -1 pair selects the queue's
        /// default entry.
        /// </summary>
        internal void SetDefaultUserInLBQueue(long queueID, long userID, long institutionID)
        {
            // Example: SetDefaultUserInLBQueue(5, 12, 0) sets user 12 on every row with queue 5,
            // key operator -1 and percent -1, whatever its institution. With institution 7, only
            // that institution's row changes.
            if(institutionID == 0)
            {
                _updateDefaultLBUserQuery.Execute(NewDataOperation(), userID, queueID, 
                    -1, 
                    -1);
                return;
            }

            _updateDefaultLBUserInstQuery.Execute(NewDataOperation(), userID, queueID,
                -1,
                -1,
                institutionID);
        }

        /// <summary>
        /// The Unity path deletes workitem assignment rows. Every other queue deletes item-user
        /// link rows, which rule-based queues also use.
        /// </summary>
        internal void RemoveLBItemsFromUser(long queueID, long userID, bool isUnityQueue)
        {
            // Both branches bind the queue first and the user second to their two Where markers.
            if (isUnityQueue)
            {
                _deleteLBAssignmentUnityQuery.Execute(NewDataOperation(),
                    queueID, userID);
                return;
            }

            _deleteLBUserAssignmentLegacyQuery.Execute(NewDataOperation(),
                queueID, userID);
        }
        /// <summary>
        /// The arguments go in the order new user, queue, old user to match the query: the Set
        /// value first, then the Where values. Only rows in the queue held by the old user are
        /// moved. The Unity test takes precedence over the rule-based test.
        /// </summary>
        internal void ReassignLBItems(
            long queueID, long oldUserID, long newUserID, bool isUnityQueue, bool isRuleBasedQueue)
        {
            // Example: ReassignLBItems(5, 12, 20, false, false) sets assigned user 20 on itemlc
            // rows in queue 5 whose assigned user is 12. Other users' items are untouched.
            if(isUnityQueue)
            {
                _updateLBAssignmentUnityQuery.Execute(NewDataOperation(), 
                    newUserID, queueID, oldUserID);
                return;
            }
            if(isRuleBasedQueue)
            {
                _updateLBUserAssignmentRBQuery.Execute(NewDataOperation(),
                    newUserID, queueID, oldUserID);
                return;
            }

            _updateLBUserAssignmentLegacyQuery.Execute(NewDataOperation(),
                newUserID, queueID, oldUserID);
        }

        

        internal void RemoveUserFromAdvancedState(long queueID, long userID)
        {
            // Deletes every advancedstate row for the queue and user across all key operator,
            // percent and institution values, including a default entry held by that user.
            _deleteAdvancedStateForUserQuery.Execute(NewDataOperation(),
                queueID, userID);
        }
        /// <summary>
        /// Unity queues keep members in the assignment table, and other queues keep them in the
        /// state-user table.
        /// </summary>
        internal void RemoveUserFromLBQueue(long queueID, long userID, bool isUnityQueue)
        {
            if(isUnityQueue)
            {
                _deleteLCSTatexAssgnQuery.Execute(NewDataOperation(),
                    queueID, userID);
                return;
            }

            // Binds queue then user to the state-user link delete. Other users' links stay.
            _deleteLCSTatexUserQuery.Execute(NewDataOperation(), queueID, userID);
        }

        /// <summary>
        /// Clears owner and owned status to 0 and stamps the given date, only for items in this
        /// queue owned by this user.
        /// </summary>
        internal void RemoveOwnership(long queueID, long userID, DateTime date)
        {
            // The two zeros are the new owner and owned status, and date fills owned-since.
            // queueID and userID go to the Where markers.
            _updateOwnershipQuery.Execute(NewDataOperation(), 0, 0, date, queueID, userID);
        }

        internal void DeleteQueuePrivilegesForUser(long queueID, long userID)
        {
            // Deletes only the user's privilege rows for this one queue.
            _deleteLCSTateUserPrivQuery.Execute(NewDataOperation(), queueID, userID);
        }

        internal ICoreObjectList<IRole> GetAllRoles()
        {
            // Loads every Role row and wraps them in a CoreObjectList with no filter.
            return new CoreObjectList<IRole>(NewDataOperation().SelectList<DataObjectList<Role>>());
        }
        /// <summary>
        /// Only role links whose flags equal RoleFlags.None are counted. The list is always
        /// assigned, and the result is true only when at least one role was found.
        /// </summary>
        internal Boolean GetRolesForUser(
            Int64 userid,
            out List<Int64> roleids)
        {
            roleids = new List<Int64>();

            var dataObjs = _getRolesForUserQuery.ExecuteList<FenteLor.userxrole>(
                NewDataOperation(), userid, RoleFlags.None);
            if (dataObjs != null)
            {
                // Example: link rows for roles 4 and 9 fill roleids with 4 and 9, and the method
                // returns true. No rows leave an empty list and false.
                roleids.AddRange(dataObjs.Select(c => c.rolenum));
            }

            return (roleids != null && roleids.Count > 0);
        }
        internal Boolean IsUserInRole(
            Int64 userid,
            Int64 roleid)
        {
            // Any flags value counts here, unlike GetRolesForUser, because the query filters only
            // on user and role.
            return _getUserxRoleQuery.ExecuteList<FenteLor.userxrole>(
                NewDataOperation(), userid, roleid).HasItems();
        }

        /// <summary>
        /// Only role links whose flags equal RoleFlags.None are counted. The list is always
        /// assigned, and the result is true only when at least one user was found.
        /// </summary>
        internal Boolean GetUsersInRole(
            Int64 roleid,
            out List<Int64> userids)
        {
            userids = new List<Int64>();

            var dataObjs = _getUsersInRoleQuery.ExecuteList<FenteLor.userxrole>(
                NewDataOperation(), roleid, RoleFlags.None);
            if (dataObjs != null)
            {
                // Example: users 2 and 8 linked to the role with flags None give userids {2, 8}
                // and true.
                userids.AddRange(dataObjs.Select(c => c.usernum));
            }

            return (userids != null && userids.Count > 0);
        }
        internal void RemoveUserFromRole(
            long userID, 
            long roleID)
        {
            // Deletes every link row between the user and the role, whatever its flags.
            _deleteUserFRomRoleQuery.Execute(NewDataOperation(), userID, roleID);
        }

        #region Static queries
        /// <summary>
        /// Static queries are built once and shared. Each Value placeholder is bound positionally
        /// from the Execute arguments, in the order it appears in the query.
        /// </summary>
        static IQuery _getActionTypeForActionIDQuery =
            Select
            .Columns(FenteLor.action.Columns.ACTIONTYPE)
            .From<FenteLor.action>()
            .Where
            .Column(FenteLor.action.Columns.ACTIONNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Selects only the value column, which is all GetActionPropertyValue reads.
        /// </summary>
        static IQuery _getActionPropertyValue =
            Select
            .Columns(FenteLor.actionprops.Columns.PROPERTYVALUE)
            .From<FenteLor.actionprops>()
            .Where
            .Column(FenteLor.actionprops.Columns.ACTIONNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.actionprops.Columns.PROPERTYNAME)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// The scope column ties actions to the lifecycle, and only the action number is selected.
        /// </summary>
        static IQuery _getActionIDsInLifeCycleQuery =
            Select
            .Columns(FenteLor.action.Columns.ACTIONNUM)
            .From<FenteLor.action>()
            .Where
            .Column(FenteLor.action.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Rule numbers by scope.
        /// </summary>
        static IQuery _getRuleIDsInLifeCycleQuery =
            Select
            .Columns(FenteLor.ruletable.Columns.RULENUM)
            .From<FenteLor.ruletable>()
            .Where
            .Column(FenteLor.ruletable.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Task list numbers by scope.
        /// </summary>
        static IQuery _getTaskListIDsInLifeCycleQuery =
            Select
            .Columns(FenteLor.tasklist.Columns.TASKLISTNUM)
            .From<FenteLor.tasklist>()
            .Where
            .Column(FenteLor.tasklist.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Timer numbers by scope.
        /// </summary>
        static IQuery _getTimerIDsInLifeCycleQuery =
            Select
            .Columns(FenteLor.lctimer.Columns.TIMERNUM)
            .From<FenteLor.lctimer>()
            .Where
            .Column(FenteLor.lctimer.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Queue numbers by scope.
        /// </summary>
        static IQuery _getQueueIDsInLifeCycleQuery =
            Select
            .Columns(FenteLor.lcstate.Columns.STATENUM)
            .From<FenteLor.lcstate>()
            .Where
            .Column(FenteLor.lcstate.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Notification list numbers by scope.
        /// </summary>
        static IQuery _getNotificationsInLifeCycleQuery =
            Select
            .Columns(FenteLor.notificationlist.Columns.NOTILISTNUM)
            .From<FenteLor.notificationlist>()
            .Where
            .Column(FenteLor.notificationlist.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Transition numbers by the lifecycle number column.
        /// </summary>
        static IQuery _getTransitionsInLifeCycleQuery =
            Select
            .Columns(FenteLor.lctransition.Columns.TRANSITNUM)
            .From<FenteLor.lctransition>()
            .Where
            .Column(FenteLor.lctransition.Columns.LCNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// The filter applies to the joined queue's scope, not to the link table, so the lifecycle
        /// is reached through the queue.
        /// </summary>
        static IQuery _getBREVariablesInLifeCycleQuery =
            Select
            .From<FenteLor.lcstatexvariable>()
            .InnerJoin<FenteLor.lcstate>()
            .On
            .Column(FenteLor.lcstatexvariable.Columns.STATENUM)
            .Equals
            .Column(FenteLor.lcstate.Columns.STATENUM)
            .Where
            .Column(FenteLor.lcstate.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Same join shape as the variable query, over the queue-ruleset link table.
        /// </summary>
        static IQuery _getBRERuleSetsInLifeCycleQuery =
            Select
            .From<FenteLor.lcstatexruleset>()
            .InnerJoin<FenteLor.lcstate>()
            .On
            .Column(FenteLor.lcstatexruleset.Columns.STATENUM)
            .Equals
            .Column(FenteLor.lcstate.Columns.STATENUM)
            .Where
            .Column(FenteLor.lcstate.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// The property name is fixed by ConstantValue, so only the lifecycle scope is a bound
        /// marker.
        /// </summary>
        static IQuery _getActionAdhocPortfolioRelationsInLifeCycleQuery =
            Select
            .From<FenteLor.actionprops>()
            .InnerJoin<FenteLor.action>()
            .On
            .Column(FenteLor.actionprops.Columns.ACTIONNUM)
            .Equals
            .Column(FenteLor.action.Columns.ACTIONNUM)
            .Where
            .Column(FenteLor.action.Columns.SCOPE)
            .Equals
            .Value
            .And
            .Column(FenteLor.actionprops.Columns.PROPERTYNAME)
            .Equals
            .ConstantValue("WF_Related_AdHocPortfolioRelationID")
            .EndQuery;

        /// <summary>
        /// Rule counterpart of the action relation query, joined on rule number.
        /// </summary>
        static IQuery _getRuleAdhocPortfolioRelationsInLifeCycleQuery =
            Select
            .From<FenteLor.ruleprops>()
            .InnerJoin<FenteLor.ruletable>()
            .On
            .Column(FenteLor.ruleprops.Columns.RULENUM)
            .Equals
            .Column(FenteLor.ruletable.Columns.RULENUM)
            .Where
            .Column(FenteLor.ruletable.Columns.SCOPE)
            .Equals
            .Value
            .And
            .Column(FenteLor.ruleprops.Columns.PROPERTYNAME)
            .Equals
            .ConstantValue("WF_Related_AdHocPortfolioRelationID")
            .EndQuery;

        /// <summary>
        /// Scope 0 is the system scope, shared by the system task list queries below.
        /// </summary>
        static IQuery _getSystemTaskListxTasksQuery =
            Select
            .From<FenteLor.tasklistxtask>()
            .InnerJoin<FenteLor.tasklist>()
            .On
            .Column(FenteLor.tasklistxtask.Columns.TASKLISTNUM)
            .Equals
            .Column(FenteLor.tasklist.Columns.TASKLISTNUM)
            .Where
            .Column(FenteLor.tasklist.Columns.SCOPE)
            .Equals
            .ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Queue-scoped events store the queue number in their scope, so they are joined to queues
        /// and filtered by the queue's lifecycle.
        /// </summary>
        static IQuery _getQueueScopedEventsForLifeCycleIDQuery =
            Select
            .From<FenteLor.wfevent>()
            .InnerJoin<FenteLor.lcstate>()
            .On
            .Column(FenteLor.wfevent.Columns.SCOPE)
            .Equals
            .Column(FenteLor.lcstate.Columns.STATENUM)
            .Where
            .Column(FenteLor.wfevent.Columns.SCOPETYPE)
            .Equals
            .ConstantValue((int)WorkflowEventScopeType.Queue)
            .And
            .Column(FenteLor.lcstate.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Path numbers for one approval process.
        /// </summary>
        static IQuery _getApprovalPathIDsInApprovalProcessQuery =
            Select
            .Columns(FenteLor.approvalpath.Columns.APPROVALPATHNUM)
            .From<FenteLor.approvalpath>()
            .Where
            .Column(FenteLor.approvalpath.Columns.APPROVALPROCNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Level numbers for one path.
        /// </summary>
        static IQuery _getApprovalLevelIDsInApprovalPathQuery =
            Select
            .Columns(FenteLor.approvallevel1.Columns.APPROVALLEVELNUM)
            .From<FenteLor.approvallevel1>()
            .Where
            .Column(FenteLor.approvallevel1.Columns.APPROVALPATHNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// User rule numbers for one level.
        /// </summary>
        static IQuery _getApprovalUserRuleIDsInApprovalLevelQuery =
            Select
            .Columns(FenteLor.approvaluserrule.Columns.APPROVUSERRULENUM)
            .From<FenteLor.approvaluserrule>()
            .Where
            .Column(FenteLor.approvaluserrule.Columns.APPROVALLEVELNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Approval rule numbers for one process.
        /// </summary>
        static IQuery _getApprovalRuleIDsInApporvalProcessQuery =
            Select
            .Columns(FenteLor.approvalrule1.Columns.APPROVALRULENUM)
            .From<FenteLor.approvalrule1>()
            .Where
            .Column(FenteLor.approvalrule1.Columns.APPROVALPROCNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Condition numbers for one approval rule.
        /// </summary>
        static IQuery _getConditionIDsForApprovalRuleQuery =
            Select
            .Columns(FenteLor.approvalcondition.Columns.APPROVALCONDNUM)
            .From<FenteLor.approvalcondition>()
            .Where
            .Column(FenteLor.approvalcondition.Columns.APPROVALRULENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Only the queue type column, read by GetQueueTypeFlags.
        /// </summary>
        static IQuery _getQueueTypeFlagsQuery =
            Select
            .Columns(FenteLor.lcstate.Columns.QUEUETYPE)
            .From<FenteLor.lcstate>()
            .Where
            .Column(FenteLor.lcstate.Columns.STATENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Only the folder type flags column.
        /// </summary>
        static IQuery _getFolderTypeFlagsQuery =
            Select
            .Columns(FenteLor.foldertype.Columns.FOLDERTYPEFLAGS)
            .From<FenteLor.foldertype>()
            .Where
            .Column(FenteLor.foldertype.Columns.FOLDERTYPENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Full row match on key type and parsing method. HasProcParseFieldsRow only checks for a
        /// row.
        /// </summary>
        static IQuery _getProcParseFieldsRowQuery =
            Select
            .From<FenteLor.procparsefields>()
            .Where
            .Column(FenteLor.procparsefields.Columns.KEYTYPENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.procparsefields.Columns.PARSINGMETHOD)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Every configuration row for one action.
        /// </summary>
        static IQuery _getActionCfgsForActionQuery =
            Select
            .From<wfactioncfg>()
            .Where
            .Column(wfactioncfg.Columns.ACTIONNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Every configuration row for one rule.
        /// </summary>
        static IQuery _getRuleCfgsForRuleQuery =
            Select
            .From<wfrulecfg>()
            .Where
            .Column(wfrulecfg.Columns.RULENUM)
            .Equals
            .Value
            .EndQuery;
        /// <summary>
        /// Rule set rows are keyed by both number and version.
        /// </summary>
        static IQuery _getRuleSetQuery =
            Select
            .From<ruleset>()
            .Where
            .Column(ruleset.Columns.RULESETNUM)
            .Equals
            .Value
            .And
            .Column(ruleset.Columns.RSVERSIONNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Object type is bound before object number.
        /// </summary>
        static IQuery _getObjectCommentsQuery =
            Select
            .From<objectcomments>()
            .Where
            .Column(objectcomments.Columns.OBJECTTYPE)
            .Equals
            .Value
            .And
            .Column(objectcomments.Columns.OBJECTNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Scope type marker before scope marker, and only the style number is selected.
        /// </summary>
        static IQuery _getWFGfxStylesQuery =
            Select
            .Columns(FenteLor.wfgfxstyle.Columns.STYLENUM)
            .From<FenteLor.wfgfxstyle>()
            .Where
            .Column(FenteLor.wfgfxstyle.Columns.SCOPETYPE)
            .Equals
            .Value
            .And
            .Column(FenteLor.wfgfxstyle.Columns.SCOPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Category numbers linked to one template.
        /// </summary>
        static IQuery _getDCCategoryIDForTemplateQuery =
            Select
            .Columns(FenteLor.dccategorytmpl.Columns.DCCATEGORYNUM)
            .From<FenteLor.dccategorytmpl>()
            .Where
            .Column(FenteLor.dccategorytmpl.Columns.DCTEMPLATENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Application IDs linked to one class.
        /// </summary>
        static IQuery _getWVApplicationIDForWVClassQuery =
            Select
            .Columns(FenteLor.rmapplicationclasses.Columns.RMAPPLICATIONID)
            .From<FenteLor.rmapplicationclasses>()
            .Where
            .Column(FenteLor.rmapplicationclasses.Columns.CLASSID)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Class IDs for one attribute.
        /// </summary>
        static IQuery _getWVClassIDForWVAttributeQuery =
            Select
            .Columns(FenteLor.rmclassattributes.Columns.CLASSID)
            .From<FenteLor.rmclassattributes>()
            .Where
            .Column(FenteLor.rmclassattributes.Columns.ATTRIBUTEID)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Attribute IDs for one class.
        /// </summary>
        static IQuery _getWVAttributeIDsForWVClassQuery =
            Select
            .Columns(FenteLor.rmclassattributes.Columns.ATTRIBUTEID)
            .From<FenteLor.rmclassattributes>()
            .Where
            .Column(FenteLor.rmclassattributes.Columns.CLASSID)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Only the content type column, keyed by lifecycle number.
        /// </summary>
        static IQuery _getContentTypeForLifeCycleIDQuery =
            Select
            .Columns(FenteLor.lifecycle.Columns.WFCONTENTTYPE)
            .From<FenteLor.lifecycle>()
            .Where
            .Column(FenteLor.lifecycle.Columns.LCNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Loads number and flags only, enough for the in-memory SystemTask test in
        /// GetSystemTaskIDs.
        /// </summary>
        static IQuery _getSystemTasksQuery = Select
            .Columns(FenteLor.tasklist.Columns.TASKLISTNUM, 
            FenteLor.tasklist.Columns.FLAGS)
            .From<FenteLor.tasklist>()
            .Where
            .Column(FenteLor.tasklist.Columns.SCOPE)
            .Equals
            .ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Full task list rows at the constant scope 0, with no bound markers.
        /// </summary>
        static IQuery _getSystemTaskListsQuery = Select
            .From<FenteLor.tasklist>()
            .Where
            .Column(FenteLor.tasklist.Columns.SCOPE)
            .Equals
            .ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Full rule rows at the constant scope 0, with no bound markers.
        /// </summary>
        static IQuery _getSystemTaskListRulesQuery = Select
            .From<FenteLor.ruletable>()
            .Where
            .Column(FenteLor.ruletable.Columns.SCOPE)
            .Equals
            .ConstantValue(0)
            .EndQuery;

        /// <summary>
        /// Or joins the two tests, so a rule matches when the task list is its success list, its
        /// failure list or both.
        /// </summary>
        static IQuery _getRulesUsingTaskListQuery =
            Select
            .Columns(FenteLor.ruletable.Columns.RULENUM)
            .From<FenteLor.ruletable>()
            .Where
            .Column(FenteLor.ruletable.Columns.SUCCACTIONLISTNUM)
            .Equals
            .Value
            .Or
            .Column(FenteLor.ruletable.Columns.FAILACTIONLISTNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Every link row of one task list.
        /// </summary>
        static IQuery _getTaskListxTaskLinksQuery = Select
            .From<FenteLor.tasklistxtask>()
            .Where
            .Column(FenteLor.tasklistxtask.Columns.TASKLISTNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Every link row pointing at one task, of any link type.
        /// </summary>
        static IQuery _getTaskListsContainingTaskQuery = Select
            .From<FenteLor.tasklistxtask>()
            .Where
            .Column(FenteLor.tasklistxtask.Columns.TASKNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Full action row by number.
        /// </summary>
        static IQuery _getActionByIDQuery = Select
            .From<FenteLor.action>()
            .Where
            .Column(FenteLor.action.Columns.ACTIONNUM)
            .Equals
            .Value
            .EndQuery;
        /// <summary>
        /// Full rule row by number.
        /// </summary>
        static IQuery _getRuleByIDQuery = Select
            .From<FenteLor.ruletable>()
            .Where
            .Column(FenteLor.ruletable.Columns.RULENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Full task list row by number.
        /// </summary>
        static IQuery _getTaskListByIDQuery = Select
            .From<FenteLor.tasklist>()
            .Where
            .Column(FenteLor.tasklist.Columns.TASKLISTNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Full event row by number.
        /// </summary>
        static IQuery _getWFEventByIDQuery = Select
            .From<FenteLor.wfevent>()
            .Where
            .Column(FenteLor.wfevent.Columns.WFEVENTNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// The relation property name is fixed, so only the action number is bound.
        /// </summary>
        static IQuery _getAdhocPortfolioRelationIdForActionQuery =
            Select
            .Columns(FenteLor.actionprops.Columns.PROPERTYVALUE)
            .From<FenteLor.actionprops>()
            .Where
            .Column(FenteLor.actionprops.Columns.ACTIONNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.actionprops.Columns.PROPERTYNAME)
            .Equals
            .ConstantValue("WF_Related_AdHocPortfolioRelationID")
            .EndQuery;

        /// <summary>
        /// Same as the action relation query, for rule properties.
        /// </summary>
        static IQuery _getAdhocPortfolioRelationIdForRuleQuery =
            Select
            .Columns(FenteLor.ruleprops.Columns.PROPERTYVALUE)
            .From<FenteLor.ruleprops>()
            .Where
            .Column(FenteLor.ruleprops.Columns.RULENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.ruleprops.Columns.PROPERTYNAME)
            .Equals
            .ConstantValue("WF_Related_AdHocPortfolioRelationID")
            .EndQuery;

        /// <summary>
        /// Removes all rows of one named property of an action. The Set methods run this before
        /// re-adding rows.
        /// </summary>
        static IModifierQuery<FenteLor.actionprops> _deleteActionPropertyQuery =
            Meldanix.Data.Delete<FenteLor.actionprops>
            .Where
            .Column(FenteLor.actionprops.Columns.ACTIONNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.actionprops.Columns.PROPERTYNAME)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Rule-side delete of all rows of one named property.
        /// </summary>
        static IModifierQuery<FenteLor.ruleprops> _deleteRulePropertyQuery =
            Meldanix.Data.Delete<FenteLor.ruleprops>
            .Where
            .Column(FenteLor.ruleprops.Columns.RULENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.ruleprops.Columns.PROPERTYNAME)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Selects the two default task list columns read by
        /// TryGetSystemAndUserWorkTaskListIDsForQueueID.
        /// </summary>
        static IQuery _getSystemAndUserWorkTaskListIDsForQueueQuery =
            Select
            .Columns(FenteLor.lcstate.Columns.DEFSYSTEMWORK,
                FenteLor.lcstate.Columns.DEFUSERWORK)
            .From<FenteLor.lcstate>()
            .Where
            .Column(FenteLor.lcstate.Columns.STATENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Declared public, so code outside this class can run it too. It loads only the action
        /// flags for one action type.
        /// </summary>
        public static IQuery _getActionFlagsForActionTypeQuery =
            Select
            .Columns(FenteLor.action.Columns.FLAGS)
            .From<FenteLor.action>()
            .Where
            .Column(FenteLor.action.Columns.ACTIONTYPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Declared public as well. GeLifeCycleEventIDsInLifeCycle, GetWFEventIDsInLifeCycle and
        /// GetEventIDsInQueue all bind the scope type and then the scope.
        /// </summary>
        public static IQuery _getWFEventByScopeTypeAndScopeQuery =
            Select
            .From<FenteLor.wfevent>()
            .Where
                .Column(FenteLor.wfevent.Columns.SCOPETYPE)
                .Equals
                .Value
            .And
                .Column(FenteLor.wfevent.Columns.SCOPE)
                .Equals
                .Value
            .EndQuery;

        /// <summary>
        /// User first, then role, matching RemoveUserFromRole.
        /// </summary>
        static IModifierQuery<FenteLor.userxrole> _deleteUserFRomRoleQuery =
            Meldanix.Data.Delete<FenteLor.userxrole>
            .Where
            .Column(FenteLor.userxrole.Columns.USERNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.userxrole.Columns.ROLENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Role first, then the flags value.
        /// </summary>
        static IQuery _getUsersInRoleQuery =
            Select
            .From<FenteLor.userxrole>()
            .Where
            .Column(FenteLor.userxrole.Columns.ROLENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.userxrole.Columns.FLAGS)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// User first, then the flags value.
        /// </summary>
        static IQuery _getRolesForUserQuery =
            Select
            .From<FenteLor.userxrole>()
            .Where
            .Column(FenteLor.userxrole.Columns.USERNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.userxrole.Columns.FLAGS)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// User and role, with no flags condition.
        /// </summary>
        static IQuery _getUserxRoleQuery =
            Select
            .From<FenteLor.userxrole>()
            .Where
            .Column(FenteLor.userxrole.Columns.USERNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.userxrole.Columns.ROLENUM)
            .Equals
            .Value
            .EndQuery;

        #region QueueFix Queries

        /// <summary>
        /// Walks from user to group membership to group grants on queues. The NotEquals marker
        /// drops membership rows for the excluded group.
        /// </summary>
        static IQuery _getQueueIDsForUserRemovedFromUGQuery =
            Select
            .Distinct
            .From<FenteLor.lcstate>()
            .InnerJoin<FenteLor.userglcstate>()
            .On
            .Column(FenteLor.userglcstate.Columns.STATENUM)
            .Equals
            .Column(FenteLor.lcstate.Columns.STATENUM)
            .InnerJoin<FenteLor.userxusergroup>()
            .On
            .Column(FenteLor.userxusergroup.Columns.USERGROUPNUM)
            .Equals
            .Column(FenteLor.userglcstate.Columns.USERGROUPNUM)
            .Where
            .Column(FenteLor.userxusergroup.Columns.USERNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.userxusergroup.Columns.USERGROUPNUM)
            .NotEquals
            .Value
            .EndQuery;

        /// <summary>
        /// Distinct queues linked to the user through the state-user table. The queue type bits are
        /// tested later in memory.
        /// </summary>
        static IQuery _getLegacyLBStatesForMemberIDQuery =
            Select
            .Distinct
            .From<FenteLor.lcstate>()
            .InnerJoin<FenteLor.lcstatexuser>()
            .On
            .Column(FenteLor.lcstatexuser.Columns.STATENUM)
            .Equals
            .Column(FenteLor.lcstate.Columns.STATENUM)
            .Where
            .Column(FenteLor.lcstatexuser.Columns.USERNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Selects all columns of lifecycle and lcstate so both can be read from each row, and
        /// joins the queue scope to the lifecycle number.
        /// </summary>
        static IQuery _getUnityLBStatesForMemberIDQuery =
            Select
            .Distinct
            .Columns(FenteLor.lifecycle.Columns.All, FenteLor.lcstate.Columns.All)
            .From<FenteLor.lcstate>()
            .InnerJoin<FenteLor.lcstatexassignment>()
            .On
            .Column(FenteLor.lcstatexassignment.Columns.STATENUM)
            .Equals
            .Column(FenteLor.lcstate.Columns.STATENUM)
            .InnerJoin<FenteLor.lifecycle>()
            .On
            .Column(FenteLor.lcstate.Columns.SCOPE)
            .Equals
            .Column(FenteLor.lifecycle.Columns.LCNUM)
            .Where
            .Column(FenteLor.lcstatexassignment.Columns.ASSIGNMENTNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.lcstatexassignment.Columns.ASSIGNMENTTYPE)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Four markers: queue, key operator, percent of documents and institution.
        /// </summary>
        static IQuery _getAdvancedStateInstQuery =
            Select
            .From<FenteLor.advancedstate>()
            .Where
            .Column(FenteLor.advancedstate.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.KEYOPERATOR)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.PERCENTOFDOCS)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.INSTITUTION)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Same as the institution query without its last marker, so rows of any institution can
        /// match.
        /// </summary>
        static IQuery _getAdvancedStateQuery =
            Select
            .From<FenteLor.advancedstate>()
            .Where
            .Column(FenteLor.advancedstate.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.KEYOPERATOR)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.PERCENTOFDOCS)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Distinct queues in which the user owns at least one workitem.
        /// </summary>
        static IQuery _getQueuesUserOwnsItemsQuery =
            Select
            .Distinct
            .From<FenteLor.lcstate>()
            .InnerJoin<FenteLor.workitemlc>()
            .On
            .Column(FenteLor.workitemlc.Columns.STATENUM)
            .Equals
            .Column(FenteLor.lcstate.Columns.STATENUM)
            .Where
            .Column(FenteLor.workitemlc.Columns.OWNERNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// itemlc rows matched by assigned user and queue, with no join.
        /// </summary>
        static IQuery _getItemsForUserInLegacyQueue =
            Select
            .From<FenteLor.itemlc>()
            .Where
            .Column(FenteLor.itemlc.Columns.ASSIGNEDTOUSER)
            .Equals
            .Value
            .And
            .Column(FenteLor.itemlc.Columns.STATENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// The join on both state and item restricts results to link rows for the same item in the
        /// same queue. Distinct removes repeats.
        /// </summary>
        static IQuery _getItemsForUserInRuleBasedQueue =
            Select
            .Distinct
            .From<FenteLor.itemlc>()
            .InnerJoin<FenteLor.itemlcxuser>()
            .On
            .Column(FenteLor.itemlcxuser.Columns.STATENUM)
            .Equals
            .Column(FenteLor.itemlc.Columns.STATENUM)
            .And
            .Column(FenteLor.itemlcxuser.Columns.ITEMNUM)
            .Equals
            .Column(FenteLor.itemlc.Columns.ITEMNUM)
            .Where
            .Column(FenteLor.itemlcxuser.Columns.USERNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.itemlc.Columns.STATENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Joins on both queue and content number so each assignment row matches its own workitem
        /// row.
        /// </summary>
        static IQuery _getItemsForUserInUnityQueue =
            Select
            .Distinct
            .From<FenteLor.workitemlc>()
            .InnerJoin<FenteLor.workitemlcxassignment>()
            .On
            .Column(FenteLor.workitemlcxassignment.Columns.STATENUM)
            .Equals
            .Column(FenteLor.workitemlc.Columns.STATENUM)
            .And
            .Column(FenteLor.workitemlcxassignment.Columns.CONTENTNUM)
            .Equals
            .Column(FenteLor.workitemlc.Columns.CONTENTNUM)
            .Where
            .Column(FenteLor.workitemlcxassignment.Columns.ASSIGNMENTNUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.workitemlc.Columns.STATENUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Every privilege row of one user, across queues.
        /// </summary>
        static IQuery _getLCStatePrivilegesForUser =
            Select
            .From<FenteLor.lcstateuserprivs>()
            .Where
            .Column(FenteLor.lcstateuserprivs.Columns.USERNUM)
            .Equals
            .Value
            .EndQuery;
        #endregion

        /// <summary>
        /// The new user is the Set value, followed by the four Where values that
        /// SetDefaultUserInLBQueue binds.
        /// </summary>
        static IModifierQuery<FenteLor.advancedstate> _updateDefaultLBUserInstQuery =
            Meldanix.Data.Update<FenteLor.advancedstate>
            .Set
            .Column(FenteLor.advancedstate.Columns.USERNUM)
            .Equals
            .Value
            .Where
            .Column(FenteLor.advancedstate.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.KEYOPERATOR)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.PERCENTOFDOCS)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.INSTITUTION)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Same update without the institution condition.
        /// </summary>
        static IModifierQuery<FenteLor.advancedstate> _updateDefaultLBUserQuery =
            Meldanix.Data.Update<FenteLor.advancedstate>
            .Set
            .Column(FenteLor.advancedstate.Columns.USERNUM)
            .Equals
            .Value
            .Where
            .Column(FenteLor.advancedstate.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.KEYOPERATOR)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.PERCENTOFDOCS)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// The assigned user column appears in both Set and Where, so the first marker is the new
        /// user and the last is the old one.
        /// </summary>
        static IModifierQuery<FenteLor.itemlc> _updateLBUserAssignmentLegacyQuery =
            Meldanix.Data.Update<FenteLor.itemlc>
            .Set
            .Column(FenteLor.itemlc.Columns.ASSIGNEDTOUSER)
            .Equals
            .Value
            .Where
            .Column(FenteLor.itemlc.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.itemlc.Columns.ASSIGNEDTOUSER)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Rule-based link rows: the new user is the Set value, and queue and old user are the
        /// Where values.
        /// </summary>
        static IModifierQuery<FenteLor.itemlcxuser> _updateLBUserAssignmentRBQuery =
            Meldanix.Data.Update<FenteLor.itemlcxuser>
            .Set
            .Column(FenteLor.itemlcxuser.Columns.USERNUM)
            .Equals
            .Value
            .Where
            .Column(FenteLor.itemlcxuser.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.itemlcxuser.Columns.USERNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// The assignment number is both the Set target and the Where filter, moving one assignee's
        /// rows in the queue to another.
        /// </summary>
        static IModifierQuery<FenteLor.workitemlcxassignment> _updateLBAssignmentUnityQuery =
            Meldanix.Data.Update<FenteLor.workitemlcxassignment>
            .Set
            .Column(FenteLor.workitemlcxassignment.Columns.ASSIGNMENTNUM)
            .Equals
            .Value
            .Where
            .Column(FenteLor.workitemlcxassignment.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.workitemlcxassignment.Columns.ASSIGNMENTNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Three Set values come first, then queue and owner, matching the argument order in
        /// RemoveOwnership.
        /// </summary>
        static IModifierQuery<FenteLor.workitemlc> _updateOwnershipQuery =
            Meldanix.Data.Update<FenteLor.workitemlc>
            .Set
            .Column(FenteLor.workitemlc.Columns.OWNERNUM)
            .Equals
            .Value
            .Column(FenteLor.workitemlc.Columns.OWNEDSTATUS)
            .Equals
            .Value
            .Column(FenteLor.workitemlc.Columns.OWNEDSINCE)
            .Equals
            .Value
            .Where
            .Column(FenteLor.workitemlc.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.workitemlc.Columns.OWNERNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Deletes item-user link rows for one queue and user.
        /// </summary>
        static IModifierQuery<FenteLor.itemlcxuser> _deleteLBUserAssignmentLegacyQuery =
            Meldanix.Data.Delete<FenteLor.itemlcxuser>
            .Where
            .Column(FenteLor.itemlcxuser.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.itemlcxuser.Columns.USERNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Deletes workitem assignment rows for one queue and assignee.
        /// </summary>
        static IModifierQuery<FenteLor.workitemlcxassignment> _deleteLBAssignmentUnityQuery =
            Meldanix.Data.Delete<FenteLor.workitemlcxassignment>
            .Where
            .Column(FenteLor.workitemlcxassignment.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.workitemlcxassignment.Columns.ASSIGNMENTNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Deletes advancedstate rows for the queue and user.
        /// </summary>
        static IModifierQuery<FenteLor.advancedstate> _deleteAdvancedStateForUserQuery =
            Meldanix.Data.Delete<FenteLor.advancedstate>
            .Where
            .Column(FenteLor.advancedstate.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.advancedstate.Columns.USERNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Deletes the state-user membership row.
        /// </summary>
        static IModifierQuery<FenteLor.lcstatexuser> _deleteLCSTatexUserQuery =
            Meldanix.Data.Delete<FenteLor.lcstatexuser>
            .Where
            .Column(FenteLor.lcstatexuser.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.lcstatexuser.Columns.USERNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Deletes the state-assignment membership row.
        /// </summary>
        static IModifierQuery<FenteLor.lcstatexassignment> _deleteLCSTatexAssgnQuery =
            Meldanix.Data.Delete<FenteLor.lcstatexassignment>
            .Where
            .Column(FenteLor.lcstatexassignment.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.lcstatexassignment.Columns.ASSIGNMENTNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Deletes the user's privilege rows for one queue.
        /// </summary>
        static IModifierQuery<FenteLor.lcstateuserprivs> _deleteLCSTateUserPrivQuery =
            Meldanix.Data.Delete<FenteLor.lcstateuserprivs>
            .Where
            .Column(FenteLor.lcstateuserprivs.Columns.STATENUM)
            .Equals
            .Value
            .And
            .Column(FenteLor.lcstateuserprivs.Columns.USERNUM)
            .Equals
            .Value
            .EndQuery;
        #endregion

        #region Static compiled ops

        /// <summary>
        /// The ? markers are positional and typed by the ParameterInfo list, which must keep the
        /// same order and count.
        /// </summary>
        private static CompiledOperation _getDCTemplatesForCategory = new CompiledOperation(
            @"SELECT a.dctemplatenum, a.dctemplatename, a.templatetype 
            FROM dranerel.dctemplate a, dranerel.dccategorytmpl b 
            WHERE a.dctemplatenum = b.dctemplatenum 
            AND b.dccategorynum = ?",
            new ParameterInfo(DataType.INT64)
        );

        /// <summary>
        /// A single INT64 marker for the task list scope.
        /// </summary>
        private static CompiledOperation _getScopedTaskLists = new CompiledOperation(
@"SELECT tasklistnum, tasklistname, flags, scope, wfcontenttype FROM dranerel.tasklist 
WHERE dranerel.tasklist.scope = ?",
new ParameterInfo(DataType.INT64)
);

        /// <summary>
        /// A single INT64 marker for the rule scope. Flags and content type are selected as well.
        /// </summary>
        private static CompiledOperation _getScopedRules = new CompiledOperation(
@"SELECT rulenum, rulename, scope, flags, wfcontenttype FROM dranerel.ruletable 
WHERE dranerel.ruletable.scope = ?",
new ParameterInfo(DataType.INT64)
);

        /// <summary>
        /// The task list name is bound as a Unicode string after the scope.
        /// </summary>
        private static CompiledOperation _getTaskListByScopeAndName = new CompiledOperation(
            @"SELECT tasklistnum, tasklistname, flags, scope FROM dranerel.tasklist 
WHERE dranerel.tasklist.scope = ? AND dranerel.tasklist.tasklistname = ?",
            new ParameterInfo(DataType.INT64),
            new ParameterInfo(DataType.UNICODE_STRING)
);

        private static CompiledOperation _getNotificationsInProcessScope = new CompiledOperation(
@"SELECT notilistnum, notilistname FROM dranerel.notificationlist 
WHERE processscope = ?",
new ParameterInfo(DataType.INT64)
);

        private static CompiledOperation _getNotificationsInScope = new CompiledOperation(
@"SELECT notilistnum, notilistname FROM dranerel.notificationlist 
WHERE processscope = ? AND scope = ?",
new ParameterInfo(DataType.INT64),
new ParameterInfo(DataType.INT64)
);

        private static CompiledOperation _getPortfolioRelations = new CompiledOperation(
@"SELECT portfoliorelnum, relationname, flags FROM dranerel.portfoliorelation 
WHERE sourcecontenttype = ?",
new ParameterInfo(DataType.INT64)
);

        private static CompiledOperation _getPortfolioTypes = new CompiledOperation(
@"SELECT portfoliotypenum, portfoliotypename FROM dranerel.portfoliotype 
WHERE sourcecontenttype = ?",
new ParameterInfo(DataType.INT64)
);

        /// <summary>
        /// Scope marker first and content type second, both INT64.
        /// </summary>
        private static CompiledOperation _getTaskListsByScopeAndContentType = new CompiledOperation(
@"SELECT tasklistnum, tasklistname, flags, scope, wfcontenttype FROM dranerel.tasklist 
WHERE dranerel.tasklist.scope = ? AND dranerel.tasklist.wfcontenttype = ?",
new ParameterInfo(DataType.INT64),
new ParameterInfo(DataType.INT64)
);

        /// <summary>
        /// Scope marker first and content type second. Only rule number, name and scope are
        /// selected.
        /// </summary>
        private static CompiledOperation _getRulesByScopeAndContentType = new CompiledOperation(
@"SELECT rulenum, rulename, scope FROM dranerel.ruletable 
WHERE dranerel.ruletable.scope = ? AND dranerel.ruletable.wfcontenttype = ?",
new ParameterInfo(DataType.INT64),
new ParameterInfo(DataType.INT64)
);
        #endregion
    }
}
