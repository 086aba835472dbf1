using System;
using System.Collections.Generic;

using Meldanix.Keywords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow
{
    /// <summary>
    /// This class supports the management operations of the Workflow APIs.
    /// </summary>
    /// <remarks>
    /// Each method throws a <see cref="WorkflowException"/>
    /// to indicate a problem with the operation. These exceptions always include the name
    /// of the method that caused the issue in addition to a description of the problem.
    /// In some cases, there is an inner exception that identifies the exact issue that
    /// caused the exception. For more details, please see the documentation
    /// on Error Handling for the Workflow server.
    /// </remarks>
    /// <threadsafety static="true" instance="false" />
    public interface IManager
    {
        /// <summary>
        /// Gets the collection of queues.
        /// </summary>
        /// <remarks>
        /// This method uses a global caching mechanism so subsequent calls to this method do not
        /// require server requests. Callers should use caution as this method returns the actual
        /// cache object so any changes to the cache will apply server-wide. New Queue objects need
        /// to be created if they are going to be modified.
        /// Specifically this method will return any queues that the person can both explicitly
        /// access, as well as queues that the person can access due to being part of an institution.
        /// Users can only ever access queues from the same workflow server as is specified in the
        /// WFSessionInfo credentials. To access multiple servers, create a new session for each
        /// server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <returns>The collection of queues.</returns>
        ICoreObjectList<IQueue> GetQueues(IWFSessionInfo session);

        /// <summary>
        /// Gets the collection of active queues using the first active process version.
        /// </summary>
        /// <remarks>
        /// This method uses a global caching mechanism.
        /// Users can only ever access queues from the same workflow server as is specified in the
        /// WFSessionInfo credentials. To access multiple servers, create a new session for each
        /// server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="lifeCycleId">The owning life cycle identifier.</param>
        /// <param name="suspendedTaskType">The type of suspended task.</param>
        /// <returns>The collection of queues.</returns>
        ICoreObjectList<IQueue> GetQueues(IWFSessionInfo session, long lifeCycleId, SuspendedTaskType suspendedTaskType);

        /// <summary>
        /// [Not Supported] Gets the queue using the specified unique identifier.
        /// </summary>
        /// <remarks>
        /// Users can only ever access queues from the same workflow server as is specified in the
        /// WFSessionInfo credentials. To access multiple servers, create a new session for each
        /// server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="queueId">The queue's unique identifier.</param>
        /// <returns>The Queue instance.</returns>
        IQueue? GetQueueById(IWFSessionInfo session, long queueId);

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="baseQuery">The base query.</param>
        /// <returns>The collection of task lists.</returns>
        ICoreObjectList<ITaskList> ExecuteQuery(IWFSessionInfo session, QueueQueryBaseInfo baseQuery);

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <remarks>
        /// When providing a QueueQueryBaseInfo with ID > 0, an InvalidOperationException
        /// will be thrown if no query is found for the id.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="baseQuery">The base query.</param>
        /// <param name="queueQuery">The queue query parameters.</param>
        /// <returns>The collection of task lists.</returns>
        ICoreObjectList<ITaskList> ExecuteQuery(IWFSessionInfo session, QueueQueryBaseInfo baseQuery, QueueQuerySettings queueQuery);

        /// <summary>
        /// Gets the process by name. If multiple process versions exists with the same name,
        /// the first active version (in process start order) will be returned.
        /// </summary>
        /// <remarks>
        /// Users may only access life cycles that reside on the workflow server specified
        /// in WFSessionInfo credentials. To access multiple servers, create a new session for
        /// each server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="processName">Name of the process.</param>
        /// <returns>The Process DTO with the specified name.</returns>
        IProcess? GetProcessByName(IWFSessionInfo session, string processName);

        /// <summary>
        /// Gets the specified process using the unique identifier.
        /// </summary>
        /// <remarks>
        /// Users may only access processes that reside on the workflow server specified
        /// in WFSessionInfo credentials. To access multiple servers, create a new session for
        /// each server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="processId">The process's unique identifier.</param>
        /// <returns>The Process instance.</returns>
        IProcess? GetProcessById(IWFSessionInfo session, long processId);

        /// <summary>
        /// Gets the specified process, optionally resolving the runtime information for a
        /// UID Processable Object.
        /// </summary>
        /// <remarks>
        /// Users may only access processes that reside on the workflow server specified
        /// in WFSessionInfo credentials. To access multiple servers, create a new session for
        /// each server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="processId">The process's unique identifier.</param>
        /// <param name="options">The options.</param>
        /// <returns>The Process instance.</returns>
        IProcess? GetProcessById(IWFSessionInfo session, long processId, GetProcessOptions options);

        /// <summary>
        /// Gets the process list for the specified life cycle using unique identifier.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="lifeCycleId">The life cycle unique identifier.</param>
        /// <returns>The ProcessList for the specifed life cycle.</returns>
        IProcessList? GetProcessListById(IWFSessionInfo session, long lifeCycleId);

        /// <summary>
        /// Gets the document's task by unique identifier.
        /// </summary>
        /// <remarks>
        /// Please see <seealso cref="AddWorkItem(IWFSessionInfo, long, long, bool, SuspendedTaskType[])"/> for more
        /// details on adding a work item to the workflow.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="documentId">The document unique identifier.</param>
        /// <returns>The DocumentTask instance of the document in the workflow process.</returns>
        IDocumentTask? GetDocumentTaskById(IWFSessionInfo session, long documentId);

        /// <summary>
        /// Adds the document's task to the workflow.
        /// </summary>
        /// <remarks>
        /// If the document is currently in the workflow process, a null value will be returned.
        /// Call <see cref="WorkflowTaskAdvanced.AddWorkItemToLifeCycle"/>
        /// before executing this method to ensure the document is active in the lifecycle the person wants it
        /// to start in.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="documentId">The document unique identifier.</param>
        /// <param name="userId">The assigned person's unique identifier. If this value is <= 0,
        /// the item will start in an unassigned queue.</param>
        /// <param name="executeSystemWork">
        /// A boolean value indicating whether to execute all system work at entry.</param>
        /// <param name="allowedSuspendedTaskTypes">
        /// Suspendable task configuration params.
        /// </param>
        /// <returns>The DocumentTask instance of the document in the workflow.</returns>
        IDocumentTask AddWorkItem(IWFSessionInfo session, long documentId, long userId, bool executeSystemWork, params SuspendedTaskType[] allowedSuspendedTaskTypes);

        /// <summary>
        /// Adds the document's task to the workflow.
        /// </summary>
        /// <remarks>
        /// Please consult the documentation for more details.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="documentId">The document unique identifier.</param>
        /// <param name="userId">The assigned person's unique identifier. If this value is <= 0,
        /// the item will start in an unassigned queue.</param>
        /// <param name="settings">Settings to control how items are added into the life cycle.</param>
        /// <returns>
        /// The result of adding an item to a life cycle.
        /// </returns>
        AddWorkItemResult AddWorkItemAttemptWithSettings(IWFSessionInfo session, long documentId, long userId, AddWorkItemSettings? settings);

        /// <summary>
        /// Filters the collection of tasks based on security keywords stored in a policy.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="tasks">A list of task lists in a queue.</param>
        /// <returns>The collection of task list instances that meet the user's clearance in security keywords.</returns>
        ICoreObjectList<ITaskList> CheckSecurityForTasks(IWFSessionInfo session, ICoreObjectList<ITaskList> tasks);


        /// <summary>
        /// Gets the document task for the specified element.
        /// </summary>
        /// <remarks>
        /// Please see the <see cref="AddWorkItem(IWFSessionInfo, long, long, bool, SuspendedTaskType[])"/>
        /// method for more information on adding a work item to the workflow.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="elementId">The element identifier.</param>
        /// <returns>The DocumentTask the specified element is in, or null if the element is not in the workflow.</returns>
        IDocumentTask? GetDocumentTaskByElementId(IWFSessionInfo session, long elementId);

        /// <summary>
        /// Gets the document task for the specified element.
        /// </summary>
        /// <remarks>
        /// Please see the <see cref="AddWorkItem(IWFSessionInfo, long, long, bool, SuspendedTaskType[])"/>
        /// method for more information on adding a work item to the workflow.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="element">The element.</param>
        /// <returns>The DocumentTask the specified element is in, or null if the element is not in the workflow.</returns>
        IDocumentTask? GetDocumentTaskByElement(IWFSessionInfo session, IElement element);

        /// <summary>
        /// Gets the life cycle for the queue using its unique identifier.
        /// </summary>
        /// <remarks>
        /// Users may only access life cycles that reside on the workflow server specified
        /// in WFSessionInfo credentials. To access multiple servers, create a new session for
        /// each server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="queueId">The queue unique identifier.</param>
        /// <returns>The ProcessList instance the queue belongs to, or null if the queue is not part of a life cycle.</returns>
        IProcessList? GetListByQueueId(IWFSessionInfo session, long queueId);

        /// <summary>
        /// Gets the queue using its unique identifier.
        /// </summary>
        /// <remarks>
        /// Users may only access life cycles and queues that reside on the workflow server specified
        /// in WFSessionInfo credentials. To access multiple servers, create a new session for
        /// each server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="lifeCycleId">The life cycle unique identifier.</param>
        /// <param name="queueId">The queue unique identifier.</param>
        /// <returns>The Queue instance within the life cycle.</returns>
        /// <exception cref="QueueNotFoundException">When a queue is not found.</exception>
        IQueue? GetQueueByListId(IWFSessionInfo session, long lifeCycleId, long queueId);

        /// <summary>
        /// Gets the queue using the name of the queue.
        /// </summary>
        /// <remarks>
        /// When multiple versions of a life cycle contain multiple queues with the same name,
        /// the first result (based on life cycle start order, which is the default operation
        /// when retrieving life cycles) is returned.
        /// Users may only access life cycles and queues that reside on the workflow server specified
        /// in WFSessionInfo credentials. To access multiple servers, create a new session for
        /// each server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="queueName">The queue name.</param>
        /// <returns>The Queue instance with the specified name. Otherwise null.</returns>
        /// <exception cref="QueueNotFoundException">When a queue is not found.</exception>
        IQueue? GetQueueByName(IWFSessionInfo session, string queueName);

        /// <summary>
        /// Gets the queue using the name of the queue.
        /// </summary>
        /// <remarks>
        /// When multiple versions of a life cycle contain multiple queues with the same name,
        /// the result first life cycle version (in life cycle start order) is returned.
        /// Users may only access life cycles and queues that reside on the workflow server specified
        /// in WFSessionInfo credentials. To access multiple servers, create a new session for
        /// each server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="processId">The owning life cycle identifier.</param>
        /// <param name="queueName">The queue name.</param>
        /// <returns>The Queue instance with the specified name. Otherwise null.</returns>
        /// <exception cref="QueueNotFoundException">When a queue is not found.</exception>
        IQueue? GetQueueByProcessNameAndQueueName(IWFSessionInfo session, long processId, string queueName);

        /// <summary>
        /// Gets the worklfow status of the document.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="documentId">The document unique identifier.</param>
        /// <returns>
        /// A WorkflowStatus instance, or null if the document is not in the workflow.
        /// </returns>
        IWorkflowStatus? GetWorkflowStatusByDocumentId(IWFSessionInfo session, long documentId);

        /// <summary>
        /// Gets the worklfow status of the document using the session and specified index values.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="lifeCycleId">The owning life cycle unique identifier.</param>
        /// <param name="processId">The life cycle unique identifier.</param>
        /// <param name="documentId">The document unique identifier.</param>
        /// <returns>
        /// A WorkflowStatus instance, or null if the document is not in the specified life cycle.
        /// </returns>
        IWorkflowStatus? GetWorkflowStatusByIds(IWFSessionInfo session, long lifeCycleId, long processId, long documentId);

        /// <summary>
        /// Adds a flow note.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="documentId">The document unique identifier.</param>
        /// <param name="note">The note's contents.</param>
        /// <param name="attachedFile">The file path of the attached note file.</param>
        /// <param name="attachmentType">The attachment type.</param>
        void AddFlowNote(IWFSessionInfo session, long documentId, string note, string attachedFile, WorkItemAttachmentType attachmentType);

        /// <summary>
        /// Performs system work. This method should be called on a constant basis via a
        /// separate thread or scheduled operation.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="taskType">The suspended task type.</param>
        /// <param name="input">The input.</param>
        ExecuteSystemWorkResult ExecuteSystemWork(IWFSessionInfo session, SuspendedTaskType taskType, IExecuteSystemWorkInput input);

        /// <summary>
        /// Globally pauses the workflow engine processing. Any quere query or suspended tasks will not be
        /// accessible by any clients using this workflow server.
        /// </summary>
        /// <remarks>
        /// When the work flow engine is paused any calls to QueueQuery will return empty.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="pauseStatus">bool indicating whether or not the WorkflowEngine should be paused or started.</param>
        void PauseWorkflowEngine(IWFSessionInfo session, bool pauseStatus);

        /// <summary>
        /// Determines whether statistics are enabled for life cycle and queue processing stats.
        /// </summary>
        /// <remarks>
        /// This method may be called to determine if statistics tracking should be used with
        /// the life cycle and queue processing methods.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <returns>
        ///   <c>true</c> if [is stats enabled]; otherwise, <c>false</c>.
        /// </returns>
        bool IsStatsEnabled(IWFSessionInfo session);

        /// <summary>
        /// Determines whether statistics are enabled for life cycle and queue processing stats.
        /// This method is set to throw ManagerException if statistics are not enabled.
        /// </summary>
        /// <remarks>
        /// This method may be called to determine if statistics tracking should be used with
        /// the life cycle and queue processing methods.
        /// This method is set to throw ManagerException if statistics are not enabled.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        void VerifyIsStatsEnabled(IWFSessionInfo session);

        /// <summary>
        /// Obtains the queue processing statistics for the specified controller.
        /// </summary>
        /// <remarks>
        /// This method returns a collection of statistics data for all known intervals. Callers
        /// can choose to filter the result by controller type or life cycle. Statistics are enabled by
        /// default. If statistics have been disabled by administrator settings or there is no data for
        /// the statistics based on the filtering set, an empty collection will be returned.
        /// If statistics were disabled, a warning flag inside the info collection will be set.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="info">The statistics information.</param>
        /// <returns>
        /// The queue statistics data based on the <see cref="P:Meldanix.Workflow.IQueueStatisticsInfo.Controller"/> property. If Controller
        /// is <see cref="F:Meldanix.Workflow.QueueStatisticsController.None"/> then both queue and process statistics will be returned.
        /// </returns>
        QueueStatisticsData GetQueueProcessingStats(IWFSessionInfo session, IQueueStatisticsInfo info);

        /// <summary>
        /// Obtains the job processing statistics for the specified controller.
        /// </summary>
        /// <remarks>
        /// This method returns a collection of statistics data for all known intervals. Callers
        /// can choose to filter the result by controller type or life cycle. Statistics are enabled by
        /// default. If statistics have been disabled by administrator settings or there is no data for
        /// the statistics based on the filtering set, an empty collection will be returned.
        /// If statistics were disabled, a warning flag inside the info collection will be set.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="info">The statistics information.</param>
        /// <returns>The job processing statistics data based on the
        /// <see cref="P:Meldanix.Workflow.IQueueStatisticsInfo.Controller"/> property.
        ///     </returns>
        JobProcessingStatisticsData GetJobProcessingStats(IWFSessionInfo session, IQueueStatisticsInfo info);

        /// <summary>
        /// Clears the queue and job processing statistics for the system.
        /// </summary>
        /// <remarks>
        /// This method clears both queue and job processing statistics from the system. It requires System Administrator rights.
        /// Statistics must be enabled. If statistics are disabled, a manager exception will be thrown.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        void ClearQueueAndJobProcessingStatistics(IWFSessionInfo session);

        /// <summary>
        /// Gets the work view object. If this is not a Work View Object content type, throws a WorkflowException.
        /// </summary>
        /// <remarks>
        /// The result of this method call is tied to the session provided. Therefore, if the session changes and a new
        /// connection is made, callers must retrieve the element object again.
        /// </remarks>
        /// <param name="session">The session.</param>
        /// <param name="id">The object's unique identifier.</param>
        /// <returns>The work view object.</returns>
        IWorkViewObjectElement GetWorkViewObject(IWFSessionInfo session, long id);

        /// <summary>
        /// Checks in the work view object.
        /// </summary>
        /// <remarks>
        /// This method checks in the current object.
        /// Should be the exact same instance of the object used for
        /// the GetWorkViewObject() call.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="workViewObject">The work view object.</param>
        void CheckInWorkViewObject(IWFSessionInfo session, IWorkViewObjectElement workViewObject);

        /// <summary>
        /// Determines whether the person can access life cycles and queues.
        /// </summary>
        /// <remarks>
        /// The session must be logged in to determine the access status.
        /// This method uses the cached queue object so whenever the person's
        /// permissions change, it is recommended to restart application
        /// clients that require queue/life cycle access. The access is based on the
        /// workflow server specified in WFSessionInfo credentials. To check access
        /// across multiple servers, create a new session for each server and a new
        /// IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <returns>Returns true if the person can access the client.</returns>
        bool UserHasWorkflowClientAccess(IWFSessionInfo session);

        /// <summary>
        /// Determines whether the person can access the life cycle.
        /// </summary>
        /// <remarks>
        /// The session must be logged in to determine the access status.
        /// This method uses the cached queue object so whenever the person's
        /// permissions change, it is recommended to restart application
        /// clients that require queue/life cycle access. The access is based on the
        /// workflow server specified in WFSessionInfo credentials. To check access
        /// across multiple servers, create a new session for each server and a new
        /// IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="lifeCycleId">The life cycle's unique identifier.</param>
        /// <returns>Returns true if the life cycle is accessible by the person.</returns>
        bool UserHasAccessToLifeCycle(IWFSessionInfo session, long lifeCycleId);

        /// <summary>
        /// Determines whether the person can perform an action on some work within the life cycle.
        /// </summary>
        /// <remarks>
        /// The session must be logged in to determine the access status and the
        /// access is based on the workflow server specified in WFSessionInfo credentials.
        /// To check access across multiple servers, create a new session for each server
        /// and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="lifeCycleId">The life cycle's unique identifier.</param>
        /// <param name="permissionFlag">One of the permission flags from LifeCycleAccessType.</param>
        /// <returns>Returns true if the person is given permission to perform the action within the life cycle.</returns>
        bool UserHasPermissionForLifeCycle(IWFSessionInfo session, long lifeCycleId, long permissionFlag);

        /// <summary>
        /// Sets the specified person's life cycle access.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="id">The configured life cycle access role unique identifier.</param>
        /// <param name="userInfo">The person's information. Either a user or a group.</param>
        void SetAccessForLifeCycle(IWFSessionInfo session, long id, IUserInfo userInfo);

        /// <summary>
        /// Converts the work view object to the format represented by the controller
        /// into a WorkItemVersionResult.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="id">The work item's unique identifier.</param>
        /// <param name="controller">The controller.</param>
        /// <returns>A WorkItemVersionResult containing information about the version of the work item.</returns>
        WorkItemVersionResult ConvertElementToXml(IWFSessionInfo session, long id, WorkItemXmlConversionController controller);

        /// <summary>
        /// Converts the XML content to a WorkViewObject using the specified controller.
        /// </summary>
        /// <remarks>
        /// Content passed to this method must start with the contentType attribute
        /// in the WorkViewObject element. Additionally, metadata children will use the
        /// metatype attribute to store the metadata container relationship.
        /// </remarks>
        /// <param name="session">The session.</param>
        /// <param name="xml">The XML.</param>
        /// <param name="controller">The controller.</param>
        /// <returns>The created element</returns>
        IWorkViewObjectElement ConvertXmlToElement(IWFSessionInfo session, string xml, WorkItemXmlConversionController controller);

        /// <summary>
        /// Gets a list of all the users with a specified access flag,
        /// including all users from groups associated with the flag.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lifeCycleId">The life cycle ID.</param>
        /// <param name="userPermissionFlag">The user permission flag.</param>
        ICoreObjectList<IUserInfo> GetLifeCycleUsersWithAccess(IWFSessionInfo session, long lifeCycleId, long userPermissionFlag);

        #region Private Life Cycle Security

        #region Lifecycle Locking (for designers)

        /// <summary>
        /// Determines whether the specified life cycle is conditionally locked (basically, if it has been altered
        /// since the designer was opened).
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lifeCycleDbId">The life cycle's DB ID, NOT the lifecycle ID.</param>
        /// <returns>
        ///   <c>true</c> if the specified life cycle is conditionally locked; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// This method only exists to support manual life cycle locking and will be removed at a future date.
        /// Using this method causes life cycle versions to be consumed on the server until the life cycle is manually unlocked.
        /// </remarks>
        bool IsLifeCycleConditionallyLocked(IWFSessionInfo session, long lifeCycleDbId);

        /// <summary>
        /// Releases the lock for the specified life cycle.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lifeCycleDbId">The life cycle's DB ID (<c>ProcessDA.ID</c>), NOT the lifecycle ID, of the lifecycle to unlock.</param>
        /// <returns><c>true</c> if the lifecycle was able to be unlocked by the current user;
        /// <c>false</c> if the lifecycle could not be unlocked.</returns>
        bool ReleaseLifeCycleLock(IWFSessionInfo session, long lifeCycleDbId);
        
        /// <summary>
        /// Releases the lock for the associated life cycle using the specified session.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="lifeCycle">The lifecycle to unlock.</param>
        /// <returns><c>true</c> if the lifecycle was able to be unlocked by the current user;
        /// <c>false</c> if the lifecycle could not be unlocked.</returns>
        /// <exception cref="System.ArgumentNullException">If the session is null</exception>
        /// <exception cref="System.ArgumentNullException">If the lifecycle is null.</exception>
        bool ReleaseLifeCycleLock(IWFSessionInfo session, IProcess lifeCycle);

        /// <summary>
        /// Gets the life cycle lock status.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lifeCycleDbId">The life cycle's DB ID, NOT the lifecycle ID.</param>
        /// <returns>A LifeCycleLockStatus instance containing information about whether the life cycle is conditionally locked.</returns>
        /// <remarks>
        /// This method only exists to support manual life cycle locking and will be removed at a future date.
        /// Using this method causes life cycle versions to be consumed on the server until the life cycle is manually unlocked.
        /// </remarks>
        LifeCycleLockStatus? GetLifeCycleLockStatus(IWFSessionInfo session, long lifeCycleDbId);

        #endregion

        #region Life Cycle Associated Item Types

        /// <summary>
        /// Gets the life cycle associated item types.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lifeCycleDbId">The life cycle's DB ID, NOT the lifecycle ID.</param>
        /// <returns>
        /// The life cycle associated item types. Never null.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">If the session is null.</exception>
        IReadOnlyCollection<LifeCycleAssociatedItemType> GetLifeCycleAssociatedItemTypes(IWFSessionInfo session, long lifeCycleDbId);

        /// <summary>
        /// Sets the life cycle associated item types.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lifeCycleDbId">The life cycle's DB ID, NOT the lifecycle ID.</param>
        /// <param name="associatedItemTypes">List of the new associated item types.</param>
        /// <exception cref="System.ArgumentNullException">If the session is null.</exception>
        void SetLifeCycleAssociatedItemTypes(IWFSessionInfo session, long lifeCycleDbId, IEnumerable<LifeCycleAssociatedItemType> associatedItemTypes);

        #endregion

        #region Item Type Support
        /// <summary>
        /// Gets the item types to which the person has access for this life cycle.
        /// </summary>
        /// <remarks>
        /// The access is based on the workflow server specified in WFSessionInfo
        /// credentials. To access item types across multiple servers,
        /// create a new session for each server and a new IManager instance.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="lifeCycleId">The life cycle's unique identifier.</param>
        /// <returns>
        /// A collection of item types to which the person has access.
        /// </returns>
        ICoreObjectList<IWorkItemType> GetAccessAllowedItemTypesForLifeCycle(IWFSessionInfo session, long lifeCycleId);
        #endregion

        #endregion

        #region WorkItem Keyword Sets 
        /// <summary>
        /// Gets the keyword sets and keywords for a specified work item ID.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="documentId">The id of the WorkItem.</param>
        /// <param name="workItemType">The type of WorkItem to retrieve the keyword information for.</param>
        /// <returns>
        /// Returns a list of keyword sets containing the included keywords.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">If the session is null.</exception>
        IReadOnlyList<KeywordSetInstance> GetWorkItemKeywordSets(IWFSessionInfo session, long documentId, WorkItemType workItemType);

        /// <summary>
        /// Deletes a link between a document and its results in Perform processing.
        /// </summary>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="documentId">The id of the document whose link will be removed.</param>
        /// <exception cref="System.ArgumentNullException">If the session is null.</exception>
        void DeleteBarcodeResult(IWFSessionInfo session, long documentId);
        #endregion

        #region Validated Life Cycles
        /// <summary>
        /// Validates the information in the specified workflow process.
        /// </summary>
        /// <remarks>
        /// Please see ValidatedWorkflowProcessResult for details concerning the information marshalled back.
        /// </remarks>
        /// <param name="session">The logged in WFSessionInfo instance.</param>
        /// <param name="processId">The id of the process to validate.</param>
        /// <param name="validationMode">The validation mode.</param>
        /// <returns>A ValidatedWorkflowProcessResult containing information about the state of the process.</returns>
        ValidatedWorkflowProcessResult ValidateProcess(IWFSessionInfo session, long processId, ProcessValidationMode validationMode);
        #endregion

        #region Workflow API Tasks
        /// <summary>
        /// Gets the task configuration. Throws a task config exception if the task is not configured correctly.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task id.</param>
        /// <returns>
        /// The task configuration.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">If the session is null.</exception>
        /// <exception cref="System.ArgumentException">If id is invalid.</exception>
        /// <exception cref="TaskConfigurationException">If task config information is invalid.</exception>
        /// <exception cref="WorkflowException">If reading from the repository fails.</exception>
        ITaskConfiguration GetTaskConfiguration(IWFSessionInfo session, long taskId);

        /// <summary>
        /// Gets the task configuration. Returns null if the task is not configured correctly and options.ThrowOnTaskLoadFailure = false.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task id.</param>
        /// <param name="options">Options that control how the task configuration result is handled. Defaults to throwing on task load failures.</param>
        /// <returns>
        /// The task configuration.
        /// </returns>
        /// <exception cref="ArgumentNullException">If any parameter is null.</exception>
        /// <exception cref="ArgumentException">If id is invalid.</exception>
        /// <exception cref="TaskConfigurationException">If task config information is invalid and options.ThrowOnTaskLoadFailure = true.</exception>
        /// <exception cref="WorkflowException">If reading from the repository fails.</exception>
        /// <remarks>This method is non-caching. Users should cache the result if wanted.</remarks>
        ITaskConfiguration? GetTaskConfiguration(IWFSessionInfo session, long taskId, GetTaskConfigurationOptions options);
        #endregion

        #region Versions
        /// <summary>
        /// Get the version ID for the life cycle.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lifeCycle">The life cycle.</param>
        /// <returns>
        /// The version ID for the life cycle.
        /// </returns>
        /// <exception cref="ArgumentNullException">If session is null.</exception>
        /// <exception cref="ArgumentNullException">If lifeCycle is null.</exception>
        LifeCycleVersionInfo GetLifeCycleVersionInfo(IWFSessionInfo session, IProcess lifeCycle);
        #endregion

        /// <summary>
        /// Allow ad hoc tasks and API tasks to be added to a work item and possibly
        /// executed.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="workItemId">The work item id.</param>
        /// <returns>
        /// The list of ad hoc queues and system tasks that can be added to the work item.
        /// </returns>
        WorkItemAdHocAndSystemTasks GetWorkItemAdHocAndSystemTasks(IWFSessionInfo session, long workItemId);
    }

    /// <summary>
    /// Controller that determines options when calling the GetQueueProcessingStats and GetJobProcessingStats.
    /// </summary>
    public enum QueueStatisticsController
    {
        /// <summary>
        /// Data should be retrieved for all controllers. Also, indicates that both queue and process stats should be retrieved for certain methods.
        /// </summary>
        None,

        /// <summary>
        /// Data to be retrieved only for the workflow.
        /// </summary>
        WorkflowDesigner,

        /// <summary>
        /// Data to be retrieved only for the workflow inspector.
        /// </summary>
        WorkflowInspector
    }
}
