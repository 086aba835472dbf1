using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow.Cca.Api.SystemIssues;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Configuration.Repository.ServerMethods
{

    /// <summary>
    /// Contract for the server-side calls the workflow configuration tool makes. Several operations
    /// come in pairs, a Task-returning form and a blocking form that take the same arguments.
    /// Callers choose by context, and either form should give the same result for the same input.
    /// Implementations run on the server, so every argument and result crosses the client/server
    /// boundary.
    /// </summary>
    public interface IWorkflowServerMethods
    {
        #region Locking
        /// <summary>
        /// Determines if the approval is part of a Life Cycle, or if it is a directly matched to a queue.
        /// </summary>
        /// <param name="processID">id of the approval</param>
        /// <returns>true if the Life Cycle, false if not</returns>
        bool IsApprovalProcessInUse(long processID);
        /// <summary>
        /// Attempts to lock the given Life Cycle. If the Life Cycle has a password, specify it to unlock the Life Cycle if your ID matches the ID that locked it.
        /// </summary>
        /// <param name="lifeCycleID">Id of the Life Cycle to lock</param>
        /// <param name="checkPassword">Whether the password should be checked.</param>
        /// <param name="password">(optional) Password of the current user, if this Life Cycle has a password.</param>
        /// <param name="lockedByUser">The name of the user the Life Cycle is locked by.</param>
        /// <param name="lockedTime">Provides the time it was locked at, if provided info.</param>
        /// <returns>whether the lock was successful</returns>
        bool TryLockLifeCycle(long lifeCycleID, bool checkPassword, string password, out string lockedByUser, out DateTime lockedTime);
        /// <summary>
        /// Releases the lock for a given life cycle
        /// </summary>
        /// <param name="lifeCycleID">ID of the Life Cycle</param>
        void ReleaseLifeCycleLock(long lifeCycleID);
        /// <summary>
        /// Sets the configuration locking password for a Life Cycle
        /// </summary>
        /// <param name="lifeCycleID">ID of the Life Cycle</param>
        /// <param name="password">The password to put on the Life Cycle. Pass in null or empty to set a Life Cycle with no password.</param>
        /// <param name="errorMsg">If an error message is returned from setting the password</param>
        /// <returns>whether the operation succeeded</returns>
        bool SetLifeCycleConfigurationLockingPassword(long lifeCycleID, string password, out string errorMsg);
        /// <summary>
        /// Changes the configuration locking password for a Life Cycle
        /// </summary>
        /// <param name="lifeCycleID">ID of the Life Cycle</param>
        /// <param name="oldPassword">The old unencrypted password</param>
        /// <param name="newPassword">The new unencrypted password</param>
        /// <param name="errorMessage">If an error message is returned from setting the password</param>
        /// <returns>whether the operation succeeded</returns>
        bool ChangeLifeCycleConfigurationLockingPassword(long lifeCycleID, string oldPassword, string newPassword, out string errorMessage);
        /// <summary>
        /// Removes the configuration locking password on a Life Cycle
        /// </summary>
        /// <param name="lifeCycleID">ID of the Life Cycle</param>
        /// <param name="password">The unencrypted password</param>
        void RemoveLifeCycleConfigurationLockingPassword(long lifeCycleID, string password);
        /// <summary>
        /// Determines if a Life Cycle is locked (has a configuration locking password set)
        /// </summary>
        /// <param name="lifeCycleID">ID of the Life Cycle</param>
        /// <returns>Whether or not the configuration is locked</returns>
        bool IsLifeCycleConfigurationLocked(long lifeCycleID);
        #endregion

        #region Delete Checks
        /// <summary>
        /// Returns if the given queue is used in the system.
        /// </summary>
        /// <param name="queueID">ID of the queue</param>
        /// <returns>if the queue is used in the workflow</returns>
        bool IsQueueUsedInWorkflow(long queueID);
        /// <summary>
        /// Returns if the given Life Cycle is used in the workflow.
        /// </summary>
        /// <param name="lifeCycleID">ID of the Life Cycle</param>
        /// <returns>if the Life Cycle is used in the workflow</returns>
        bool IsLifeCycleUsedInWorkflow(long lifeCycleID);
        /// <summary>
        /// Determines if a Life Cycle has any items in it which args are owned. This is used to determine if the Life Cycle can be perminantly deleted.
        /// </summary>
        bool LifeCycleHasItemsOwned(long lifeCycleID);
        #endregion        
        #region User Delete Script, Reports and Utilities
        /// <summary>
        /// Generates the LWP Work Assigned to Members User Delete report server-side. Returns dictionary of member id to count.
        /// </summary>
        /// <param name="queueID">ID of the queue or life cycle</param>
        /// <param name="isUnity">Whether this is a unity system</param>
        /// <param name="memberIdList">List of the Ids of the members that need the counts</param>
        void GetLbWorkCountAssignedToMembers(long queueID, bool isUnity, long queueTypeFlags, IEnumerable<long> memberIdList, out Dictionary<long, long> memberId2Count);

        /// <summary>
        /// Determines how many items each user owns in the given queue.
        /// </summary>
        /// <param name="queueID">The queue to get the count of items owned in</param>
        /// <param name="isUnity">Whether this is a unity system</param>
        /// <param name="userIdList">All of the user IDs to check the count for.</param>
        /// <param name="userId2Count">All of the user IDs paired with the doc counts for those users.</param>
        void DoUsersOwnItemsInQueue(long queueID, bool isUnity, IEnumerable<long> userIdList, out Dictionary<long, long> userId2Count);
        /// <summary>
        /// Determines how many items each user owns in the given Life Cycle. Will ignore the Life Cycle it is checking for.
        /// </summary>
        /// <param name="lifeCycleID">The Life Cycle to get the count for owned items in</param>
        /// <param name="isUnity">Whether this is a unity system</param>
        /// <param name="userIdList">All of the user IDs to check the count for.</param>
        /// <param name="userId2Count">All of the user IDs paired with the doc count for the matching user.</param>
        void DoUsersOwnItemsInLifeCycle(long lifeCycleID, bool isUnity, IEnumerable<long> userIdList, out Dictionary<long, long> userId2Count);

        /// <summary>
        /// Changes the given Life Cycle backup and delete files to point to the other Life Cycle and Queue ids. This should be called when IRs are exported in the LB, as word docs, emails, and print hold jobs may reference the backup files.
        /// </summary>
        /// <param name="ignoreItemsInLifeCycleID">Items in this Life Cycle id will not have references updated. This is useful for when we need to update references in a Life Cycle before we delete it.</param>
        /// <param name="oldId2NewID">Pass a combined dictionary of Life Cycles, queues, re-enter queues, and life routes going from the old to new ids.</param>
        bool UpdateReferencesToLifeCycleAndQueues(long ignoreItemsInLifeCycleID, Dictionary<ItemID, ItemID> oldId2NewID);
        #endregion
        #region Documents
        /// <summary>
        /// Archives a document server side.
        /// </summary>
        /// <param name="docTypeID">the Integration Result document type</param>
        /// <param name="fileType">the Integration Result document file type</param>
        /// <param name="contents">the Integration Result contents</param>
        /// <param name="description">the description</param>
        Task<long> ArchiveDocumentAsync(long docTypeID, FileTypes fileType, string fileExtension, Stream contents, string description);
        /// <summary>
        /// Archives a document server side.
        /// </summary>
        /// <param name="docTypeID">the Integration Result document type</param>
        /// <param name="fileType">the Integration Result document file type</param>
        /// <param name="contents">the Integration Result contents</param>
        /// <param name="description">the description</param>
        long ArchiveDocument(long docTypeID, FileTypes fileType, string fileExtension, Stream contents, string description);
        /// <summary>
        /// Gets the properties from a document.
        /// </summary>
        /// <param name="documentHandle">the document to get from</param>
        /// <param name="wfGeneratorID">the id of the document generator that made the document</param>
        GetDocumentInformationResults GetDocumentInformation(long documentHandle, long wfGeneratorID);
        #endregion
        #region SQL

        /// <summary>
        /// Runs the given approver SQL statement on the server, and gets a list of approvers back to the client.
        /// </summary>
        /// <returns>a count of users in the result</returns>
        Task<TestApprovalRoleSQLResults> TestApprovalRoleSQLAsync(string sql, Dictionary<ApprovalRoleSQLParam, string> tokensToValues, CancellationToken cancellation);

        /// <summary>
        /// Runs the given approver SQL statement on the server, and gets a list of approvers back to the client.
        /// </summary>
        /// <returns>a count of users in the result</returns>
        Task<TestApprovalRoleSQLResults> TestApprovalRoleSQLAsync(string connectionString, string sql, Dictionary<ApprovalRoleSQLParam, string> tokensToValues, CancellationToken cancellation);

        #endregion
        #region WorkItems
        /// <summary>
        /// Performs the actual work item moves/adds and reports back the progress to the client.
        /// </summary>
        Task<WorkItemManagementResults> AddMoveWorkItemsAsync(AddMoveWorkItemsConfiguration config, CancellationToken cancellation, IProgress<WorkItemsProgressInfo> progress);
        /// <summary>
        /// Performs the actual work item removes and reports back the progress to the client.
        /// </summary>
        Task<WorkItemManagementResults> RemoveWorkItemsAsync(RemoveWorkItemsConfiguration config, CancellationToken cancellation, IProgress<WorkItemsProgressInfo> progress);
        #endregion
        #region Workflow Verifier
        /// <summary>
        /// Attempts to download the .zip containing the (current) report.
        /// </summary>
        Task<string> GetVerificationReportAsync(long reportDocumentID);
        /// <summary>
        /// Attempts to download the .zip containing the (current) report.
        /// </summary>
        string GetVerificationReport(long reportDocumentID);
        #endregion
        #region Timer Conversion
        /// <summary>
        /// Each ID should be either in the toUnity or toLegacy, not both.
        /// </summary>
        Task<string> ConvertTimersAsync(IEnumerable<long> toUnitySchedulerTimerIds, IEnumerable<long> toLegacySchedulerTimerIds, bool createUnitySchedulerTasks, CancellationToken cancellation, IProgress<TimerConversionProgressInfo> progress);
        #endregion
        #region ShareBase
        /// <summary>
        /// Gets a dictionary of library names mapped to library id
        /// </summary>
        Task<Dictionary<string, string>> GetShareBaseLibrariesAsync(string url, string token, CancellationToken cancellation);
        /// <summary>
        /// Gets a dictionary of folder names mapped to folder id in the given library
        /// </summary>
        Task<Dictionary<string, string>> GetShareBaseFoldersAsync(string url, string token, string libraryID, string parentFolderID, CancellationToken cancellation);
        #endregion
        #region Unity Scheduler
        /// <summary>
        /// Async form of the timer lookup below. It returns the existing Unity tasks for the timer
        /// ID and honours the cancellation token. An empty sequence is a valid result when the
        /// timer has no tasks, so callers should not treat it as an error.
        /// </summary>
        Task<IEnumerable<WFTaskInfo>> GetUnitySchedulerTasksForTimerAsync(long timerId, CancellationToken cancellation);
        /// <summary>
        /// Gets the existing Unity tasks for the corresponding timer ID.
        /// </summary>
        IEnumerable<WFTaskInfo> GetUnitySchedulerTasksForTimer(long timerId, CancellationToken cancellation);
        /// <summary>
        /// Gets the existing Unity schedules for the corresponding task ID.
        /// </summary>
        Task<IEnumerable<WFScheduleInfo>> GetUnitySchedulesForTaskAsync(long taskId, CancellationToken cancellation);
        /// <summary>
        /// Gets the existing Unity schedules for the corresponding task ID.
        /// </summary>
        IEnumerable<WFScheduleInfo> GetUnitySchedulesForTask(long taskId, CancellationToken cancellation);
        #endregion
        #region System Issues
        /// <summary>
        /// Lists the system issue categories the repair run can act on. The category values in the
        /// returned models are the strings to pass as the categories argument of the repair call,
        /// so callers should load this list first rather than building category names by hand.
        /// </summary>
        Task<CategoryModel[]> GetSystemIssueTypesAsync(CancellationToken cancellation);
        /// <summary>
        /// Finds, and unless findOnly is true repairs, system issues in the given categories. With
        /// findOnly true the call only reports what it finds, so it can preview a repair before
        /// anything changes. Progress goes to the caller through the IProgress argument. The
        /// cancellation token can stop a long run before all categories are processed.
        /// </summary>
        Task<SystemIssuesResultsModel> RunSystemIssuesRepairAsync(
            bool findOnly,
            IEnumerable<string> categories,
            RepairSettings settings,
            CancellationToken cancellation,
            IProgress<ProgressInfo> progress);
        #endregion
        #region Migrations
        /// <summary>
        /// Runs the scope migration on the server and returns a count as a long. Progress uses the
        /// migration ProgressInfo type, not the system issues ProgressInfo of the same name, so the
        /// fully qualified name here is required to pick the right one.
        /// </summary>
        Task<long> MigrateScopesAsync(CancellationToken cancellation, IProgress<Meldanix.Workflow.Cca.Api.Migrations.ProgressInfo> progress);
        #endregion
    }
}
