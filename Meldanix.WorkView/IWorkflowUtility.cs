/*
 * Workflow helpers for WorkView objects, each taking the session it acts in: adding objects to and
 * removing them from life cycles, checking for and running workflow events, actions and system
 * tasks, listing ad hoc and system tasks, reading and writing workflow properties, fetching
 * objects from work items and building work items from objects.
 */
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Data;
using System.Collections.Generic;

namespace Meldanix.WorkView
{
    public partial interface IWorkflowUtility
    {
        /// <summary>
        /// By default uses GetLifeCycleMode.AddOnCreate with checkExistsFirst off, while
        /// GetLifeCyclesForClass defaults to GetLifeCycleMode.All, so the two cover different sets
        /// unless a mode is passed.
        /// </summary>
        bool AddToConfiguredLifeCycles(ISession session, long classID, long objectID, GetLifeCycleMode getLifeCycleMode = GetLifeCycleMode.AddOnCreate, bool checkExistsFirst = false);
        bool AddToSpecifiedLifeCycles(ISession session, long lifecycleID, long classID, long objectID, bool checkExistsFirst = false);
        bool ClassAddsToLifeCycles(ISession session, long classID);
        bool IsThereWFEventForItem(ISession session, ObjectType itemType, EventType eventType, long ItemTypeID);
        /// <summary>
        /// Like ExecuteWorkflowEvent, eventParameter is optional and null by default; this variant
        /// also takes an item type ID.
        /// </summary>
        ExecutionResult ExecuteSystemEventForTypeCategoryAndID(ISession session, ObjectType objType, EventType eventType, long itemTypeID, IObject wvObject, bool isNewObject, object eventParameter = null);
        IWorkViewSuspendedTask ExecuteWFAction(ISession session, long classID, long objectID, long actionID);
        IWorkViewSuspendedTask ExecuteWFSystemTaskByID(ISession session, long classID, long objectID, long taskID);
        ExecutionResult ExecuteWorkflowEvent(ISession session, ObjectType objType, EventType eventType, IObject wvObject, bool isNewObject, object eventParameter = null);
        /// <summary>
        /// Unlike ExecuteWorkflowEvent, returns a string and takes no event parameter.
        /// </summary>
        string ExecuteWorkflowEventForResults(ISession session, ObjectType objType, EventType eventType, IObject wvObject, bool isNewObject);
        IReadOnlyList<ITaskList> GetAdhocTasks(ISession session, long classID, long objectID);
        /// <summary>
        /// Overload that also takes a dictionary from task list ID to queue ID.
        /// </summary>
        IReadOnlyList<ITaskList> GetAdhocTasks(ISession session, long classID, long objectID, Dictionary<long, long> mapTaskListIDtoQueueID);
        ICoreObjectList<IKeywordRecord> GetKeywordsFromWVObject(ISession session, IWorkItem content, long mappingType, long mapID);
        IEnumerable<ILifeCycle> GetLifeCyclesForClass(ISession session, long classID, GetLifeCycleMode getLifeCycleMode = GetLifeCycleMode.All);
        /// <summary>
        /// The two overloads find the object from a class number plus either an object ID or a
        /// composite key.
        /// </summary>
        IObject GetObjectFromWorkItem(ISession session, long contentclassnum, long objectId);
        IObject GetObjectFromWorkItem(ISession session, long contentclassnum, string compositeKey);
        string GetSQLForWorkflowQueueMacro(ISession session, long classID, string lifecyclename, string queuename, IFilterQuery filterQuery, bool useLoadBalancing);
        IReadOnlyList<ITaskList> GetSystemTasks(ISession session, long classID);
        ICoreObjectList<IAdhocAction> GetTranslatedAdhocTasks(ISession session, long classID, long objectID, IObjectDataAccess objectDataAccess);
        string GetWFProperty(ISession session, string propertyName);
        List<long> GetWFPropertyAsIDList(ISession session, string propertyName);
        IDictionary<string, object> GetWorkflowPropertiesAsDictionary(ISession session);
        string GetWorkflowSessionUserProperty(ISession session, string propertyName);
        List<IWorkItem> GetWorkItemCollectionForWorkflow(ISession session, IWorkItem source, object collectionInfo);
        /// <summary>
        /// This overload takes only the object; the next also takes explicit class and object IDs.
        /// </summary>
        IWorkViewWorkItem MakeWorkItem(ISession session, IObject wvObject);
        IWorkViewWorkItem MakeWorkItem(ISession session, long classID, long objectID, IObject wvObject);
        bool RemoveFromConfiguredLifeCycles(ISession session, long classID, long objectID);
        void SetDocumentAttribute(ISession session, IObject obj, string docAttrAddress, long documentID);
        void SetWFProperty(ISession session, string propertyName, string value);
        bool WorkflowEventTaskExists(ISession session, ObjectType objType, EventType eventType, long ID);

        long GetRootClassID(ISession session, long classID);
    }
}
