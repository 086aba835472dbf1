/*
 * Declares the operations that link WorkView objects with workflow. They cover lifecycle
 * membership, ad hoc and system tasks, workflow events, session workflow properties and loading
 * objects back from work items. WorkflowUtility in this document implements it, and the notes on
 * members below describe that implementation.
 */
namespace Meldanix.WorkView.Core
{
    using System.Collections.Generic;

    using Meldanix.Keywords;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;

    public interface IWorkflowUtility
    {
        IEnumerable<ILifeCycle> GetLifeCyclesForClass(ISession session, long classID, GetLifeCycleMode getLifeCycleMode = GetLifeCycleMode.All);

        /// <summary>
        /// The default here is DeferredAdd, while WorkflowUtility declares AddOnCreate. C# takes
        /// the default from the type the call is made through, so a call through this interface
        /// that leaves out the mode uses DeferredAdd.
        /// </summary>
        bool AddToConfiguredLifeCycles(ISession session, long classID, long objectID, GetLifeCycleMode getLifeCycleMode = GetLifeCycleMode.DeferredAdd, bool checkExistsFirst = false);
        /// <summary>
        /// The implementation throws when lifecycleID is not among the class's associated
        /// lifecycles. It returns false only when checkExistsFirst finds the item already there.
        /// </summary>
        bool AddToSpecifiedLifeCycles(ISession session, long lifecycleID, long classID, long objectID, bool checkExistsFirst = false);

        bool RemoveFromConfiguredLifeCycles(ISession session, long classID, long objectID);

        /// <summary>
        /// Returns SQL that selects object IDs (contentnum). The lifecycle and queue are matched by
        /// name, and "*" or an empty queue name selects the whole lifecycle.
        /// </summary>
        string GetSQLForWorkflowQueueMacro(ISession session, long classID, string lifecyclename, string queuename, IFilterQuery filterQuery, bool useLoadBalancing);

        IReadOnlyList<ITaskList> GetAdhocTasks(ISession session, long classID, long objectID);

        /// <summary>
        /// When a map is given, each returned task ID is added to it with the ID of the queue it
        /// came from. A task ID seen twice makes Dictionary.Add throw.
        /// </summary>
        IReadOnlyList<ITaskList> GetAdhocTasks(ISession session, long classID, long objectID, Dictionary<long, long> mapTaskListIDtoQueueID);

        IReadOnlyList<ITaskList> GetSystemTasks(ISession session, long classID);

        ICoreObjectList<IAdhocAction> GetTranslatedAdhocTasks(ISession session, long classID, long objectID, Meldanix.WorkView.Data.IObjectDataAccess objectDataAccess);

        IWorkViewSuspendedTask ExecuteWFSystemTaskByID(ISession session, long classID, long objectID, long taskID);

        /// <summary>
        /// actionID is expected in the negated form that GetTranslatedAdhocTasks gives each action.
        /// The implementation negates it back and returns null when no ad hoc task matches.
        /// </summary>
        IWorkViewSuspendedTask ExecuteWFAction(ISession session, long classID, long objectID, long actionID);

        IWorkViewWorkItem MakeWorkItem(ISession session, IObject wvObject);

        IWorkViewWorkItem MakeWorkItem(ISession session, long classID, long objectID, IObject wvObject);

        /// <summary>
        /// Only Class and Filter are accepted; any other type throws. IsThereWFEventForItem does
        /// the same lookup but returns false instead.
        /// </summary>
        bool WorkflowEventTaskExists(ISession session, ObjectType objType, EventType eventType, long ID);

        ExecutionResult ExecuteSystemEventForTypeCategoryAndID(ISession session, ObjectType objType, EventType eventType, long itemTypeID, IObject wvObject, bool isNewObject, object eventParameter = null);

        /// <summary>
        /// The implementation supports only ObjectType.Class; Filter and every other type throw.
        /// </summary>
        ExecutionResult ExecuteWorkflowEvent(ISession session, ObjectType objType, EventType eventType, IObject wvObject, bool isNewObject, object eventParameter = null);

        /// <summary>
        /// Returns null when no task list handles the event, and an empty string when the message
        /// property is unset.
        /// </summary>
        string ExecuteWorkflowEventForResults(ISession session, ObjectType objType, EventType eventType, IObject wvObject, bool isNewObject);

        string GetWFProperty(ISession session, string propertyName);

        /// <summary>
        /// The property is read as comma-separated numbers, and empty entries are skipped.
        /// </summary>
        List<long> GetWFPropertyAsIDList(ISession session, string propertyName);

        void SetWFProperty(ISession session, string propertyName, string value);

        IDictionary<string, object> GetWorkflowPropertiesAsDictionary(ISession session);

        string GetWorkflowSessionUserProperty(ISession session, string propertyName);

        IObject GetObjectFromWorkItem(ISession session, long contentclassnum, long objectId);

        IObject GetObjectFromWorkItem(ISession session, long contentclassnum, string compositeKey);

        long GetRootClassID(ISession session, long classID);

        bool IsThereWFEventForItem(ISession session, ObjectType itemType, EventType eventType, long ItemTypeID);

        List<IWorkItem> GetWorkItemCollectionForWorkflow(ISession session, IWorkItem source, object collectionInfo);

        ICoreObjectList<IKeywordRecord> GetKeywordsFromWVObject(ISession session, IWorkItem content, long mappingTypeAsLong, long mapID);

        void SetDocumentAttribute(ISession session, IObject obj, string docAttrID, long documentID);
    }
}
