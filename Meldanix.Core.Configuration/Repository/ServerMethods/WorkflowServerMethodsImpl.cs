/*
 * Implements the server-side workflow configuration calls for one session: life cycle check-out
 * locking and its optional password, usage and ownership queries on life cycles and queues,
 * document archiving and lookup, verification report retrieval, timer conversion between the
 * legacy and Unity schedulers, remote library and folder listing, and system issue find, repair
 * and scope migration. Most methods first resolve IPermissionService and verify the session's
 * workflow configuration rights, often followed by a check on the specific life cycle, before
 * touching data. All calls share the one Session captured at construction and pass either the
 * session or its DataSourceName to static helpers and data access classes. The Async variants hand
 * their work to RunAsync from the base class along with an operation name. Where a permission
 * check comes before RunAsync it runs on the calling thread, so a denial throws straight to the
 * caller instead of faulting the returned task.
 */
using System;
using WorkflowUtils = Meldanix.Workflow.Core.WorkflowUtils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ServerMethods;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogSecurityItem;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Workflow;
using Meldanix.Core.Configuration.Repository.Workflow.Exceptions;
using Meldanix.Core.License;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Scheduler.Meta;
using Meldanix.Core.Unity;
using Meldanix.Core.Workview;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.ShareBaseClient;
using Meldanix.ShareBaseSdk;
using Meldanix.ShareBaseSdk.Models;
using Meldanix.Workflow;
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.Cca.Api.Migrations;
using Meldanix.Workflow.Cca.Api.SystemIssues;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Configuration;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Scheduler.Conversion;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WAM;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared.WAM;
using QueueTypeFlags = Meldanix.Workflow.DatabaseFlags.QueueTypeFlags;
using SystemKeywordTypes = Meldanix.Keywords.SystemKeywordTypes;

namespace Meldanix.Core.Configuration.Repository.ServerMethods
{
    /// <summary>
    /// Serves IWorkflowServerMethods on top of ServerMethodsBase, which supplies the RunAsync used
    /// by the asynchronous members; each instance is bound to a single session.
    /// </summary>
    internal class WorkflowServerMethodsImpl : ServerMethodsBase, IWorkflowServerMethods
    {
        /// <summary>
        /// Shared zero-length result that GetUnitySchedulerTasksForTimer returns when the timer's
        /// life cycle cannot be found, so that path allocates nothing.
        /// </summary>
        private static readonly WFTaskInfo[] EmptyWFTaskInfo = new WFTaskInfo[0];

        /// <summary>
        /// Resolved once in the constructor and used for check-out, unlock and IsLockedByUser in
        /// the locking calls.
        /// </summary>
        private readonly ILifeCycleService _lifeCycleService;
        private readonly IApprovalsDataAccess _approvalsDataAccess;

        /// <summary>
        /// Session every call runs under: its DataSourceName selects the database for the static
        /// helpers, and its Security and Cache members supply the privilege overrides and the
        /// report ID list.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Resolves the life cycle and approvals services from ServiceProvider up front, so a
        /// missing registration fails at construction rather than on the first call.
        /// </summary>
        public WorkflowServerMethodsImpl(Session session, IServerMethods serverMethods)
        {
            _lifeCycleService = ServiceProvider.GetRequiredService<ILifeCycleService>();
            _approvalsDataAccess = ServiceProvider.GetRequiredService<IApprovalsDataAccess>();
            _session = session;
        }

        /// <summary>
        /// Answers whether an approval process is referenced, after two gates: workflow
        /// configuration rights, then an Approvals product license for the session's data source.
        /// Without the license a PermissionException is thrown even for a user who has full
        /// configuration rights.
        /// </summary>
        public bool IsApprovalProcessInUse(long processID)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);

            if(!LicenseManager.GetLicenseManager(_session.DataSourceName).IsProductLicensePresent(ServerProductCode.Approvals))
                throw new PermissionException("User does not have the required permissions to manage Approvals");

            return _approvalsDataAccess.IsApprovalProcessInUse(_session.DataSourceName, processID);
        }

        #region Life Cycle Locking

        /// <summary>
        /// Checks out a life cycle for configuration by the current user. Existence is checked
        /// before the life cycle permission, so an unknown ID reports
        /// RepositoryItemNotFoundException. Any password test happens before the lock is taken, so
        /// a failed password leaves no lock behind. Returns false with the current holder's name
        /// and lock time when someone else holds the lock.
        /// </summary>
        public bool TryLockLifeCycle(long lifeCycleID, bool checkPassword, string password, out string lockedByUser, out DateTime lockedTime)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);

            if(!WFConfigurationUtils.DoesLifeCycleExist(_session.DataSourceName, lifeCycleID))
                throw new RepositoryItemNotFoundException(RepositoryItemType.LifeCycle, lifeCycleID);
            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleID);

            // With checking on but no password given, the call fails only if the life cycle is
            // both configuration locked and password protected; an unprotected or unlocked one
            // goes on to TryLock. For example, checkPassword true and password "" on a protected
            // life cycle throws here.
            if(string.IsNullOrWhiteSpace(password) && checkPassword)
            {
                bool isPasswordRequired;
                if(LifeCycleConfigurationLocking.IsLifeCycleLocked(_session.DataSourceName, lifeCycleID, out isPasswordRequired))
                {
                    if(isPasswordRequired)
                        throw new InvalidLifeCycleConfigLockingPasswordException();
                }
            }
            else
            {
                // Reached when a password was supplied or when checking is off; with checkPassword
                // false nothing is verified and the block falls through.
                try
                {
                    if(checkPassword && !LifeCycleConfigurationLocking.IsPasswordValid(_session.DataSourceName, lifeCycleID, password)) // the user used an invalid password to attempt to check out a locked life cycles
                    {
                        // The denial is audited with the user and life cycle before throwing, so
                        // the failed attempt is recorded even though the caller only sees the
                        // exception.
                        var auditEntry = AuditEntry.NewEntry<ConfigProtectedLifeCycleDenied>(_session);
                        auditEntry.User = _session.User;
                        auditEntry.LifeCycleID = lifeCycleID;
                        auditEntry.Save();

                        throw new InvalidLifeCycleConfigLockingPasswordException();
                    }
                }
                catch(UnsupportedPasswordFormatException)
                {
                    // A stored password in a format the validator cannot read is reported with the
                    // life cycle specific exception type.
                    throw new UnsupportedLifeCycleConfigurationLockingPasswordException();
                }
            }

            LifeCycleLockStatus status;
            // TryLock reports failure through its return value rather than by throwing, and fills
            // status with details of the existing lock.
            var ret = _lifeCycleService.TryLock(_session, lifeCycleID, out status);
            if(!ret)
            {
                // status is read only on failure, where it describes the lock someone else holds;
                // the holder's display name, not an ID, goes back to the caller.
                lockedByUser = status.UserWithLock.DisplayName;
                lockedTime = status.LockTime;
                return ret;
            }

            lockedByUser = string.Empty;
            // On success the out values name no holder: an empty string and DateTime.MaxValue as
            // the lock time.
            lockedTime = DateTime.MaxValue;
            return ret;
        }

        /// <summary>
        /// Releases the check-out after the same two permission checks as the other locking calls;
        /// unlike the password calls below, this method does not call IsLockedByUser before
        /// unlocking.
        /// </summary>
        public void ReleaseLifeCycleLock(long lifeCycleID)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleID);

            _lifeCycleService.Unlock(_session, lifeCycleID);
        }

        /// <summary>
        /// Sets the configuration locking password. Unlike Change and Remove it neither requires
        /// this user to hold the check-out nor asks for an old password. The bool result and
        /// errorMessage come straight from LifeCycleConfigurationLocking.SetPassword.
        /// </summary>
        public bool SetLifeCycleConfigurationLockingPassword(long lifeCycleID, string password, out string errorMessage)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleID);

            return LifeCycleConfigurationLocking.SetPassword(_session, lifeCycleID, password, out errorMessage);
        }

        /// <summary>
        /// Replaces the password only when the caller holds the check-out and proves the old
        /// password; a wrong old password is audited and throws before anything is written.
        /// </summary>
        public bool ChangeLifeCycleConfigurationLockingPassword(long lifeCycleID, string oldPassword, string newPassword, out string errorMessage)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleID);

            // The check-out test comes before the password test, so a user without the lock gets a
            // PermissionException and no audit entry, whatever password they send.
            if(!_lifeCycleService.IsLockedByUser(_session, lifeCycleID))
                throw new PermissionException("life cycle is not checked out");

            if(!LifeCycleConfigurationLocking.IsPasswordValid(_session.DataSourceName, lifeCycleID, oldPassword))
            {
                // Same denial audit entry as a failed check-out, saved before the exception is
                // thrown.
                var auditEntry = AuditEntry.NewEntry<ConfigProtectedLifeCycleDenied>(_session);
                auditEntry.User = _session.User;
                auditEntry.LifeCycleID = lifeCycleID;
                auditEntry.Save();

                throw new InvalidLifeCycleConfigLockingPasswordException();
            }

            return LifeCycleConfigurationLocking.SetPassword(_session, lifeCycleID, newPassword, out errorMessage);
        }

        /// <summary>
        /// Clears the password under the same conditions as
        /// ChangeLifeCycleConfigurationLockingPassword: the check-out must be held by this user and
        /// the current password must be supplied.
        /// </summary>
        public void RemoveLifeCycleConfigurationLockingPassword(long lifeCycleID, string password)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleID);

            if(!_lifeCycleService.IsLockedByUser(_session, lifeCycleID))
                throw new PermissionException("life cycle is not checked out");

            if(!LifeCycleConfigurationLocking.IsPasswordValid(_session.DataSourceName, lifeCycleID, password))
            {
                var auditEntry = AuditEntry.NewEntry<ConfigProtectedLifeCycleDenied>(_session);
                auditEntry.User = _session.User;
                auditEntry.LifeCycleID = lifeCycleID;
                auditEntry.Save();

                throw new InvalidLifeCycleConfigLockingPasswordException();
            }

            // Reached only after a valid password; RemovePassword takes the data source name
            // rather than the session.
            LifeCycleConfigurationLocking.RemovePassword(_session.DataSourceName, lifeCycleID);
        }

        /// <summary>
        /// Returns true only when the life cycle is configuration locked and that lock needs a
        /// password; a lock without a password reports false. The caller must hold the check-out,
        /// otherwise a PermissionException is thrown.
        /// </summary>
        public bool IsLifeCycleConfigurationLocked(long lifeCycleID)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleID);

            if(!_lifeCycleService.IsLockedByUser(_session, lifeCycleID))
                throw new PermissionException("life cycle is not checked out");

            bool isPasswordRequired;
            bool isLocked = LifeCycleConfigurationLocking.IsLifeCycleLocked(_session.DataSourceName, lifeCycleID, out isPasswordRequired);
            return isLocked && isPasswordRequired;
        }

        #endregion Life Cycle Locking

        /// <summary>
        /// Permission checks run even for ID 0, but 0 then short-circuits to false without querying
        /// WFConfigurationUtils.
        /// </summary>
        public bool IsLifeCycleUsedInWorkflow(long lifeCycleID)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleID);

            var isInUse = false;
            if(lifeCycleID != 0)
            {
                isInUse = WFConfigurationUtils.IsLifeCycleInUse(_session.DataSourceName, lifeCycleID);
            }
            return isInUse;
        }

        /// <summary>
        /// Same shape as IsLifeCycleUsedInWorkflow: it checks rights, treats ID 0 as owning
        /// nothing, and otherwise asks WFConfigurationUtils whether any item in the life cycle is
        /// owned.
        /// </summary>
        public bool LifeCycleHasItemsOwned(long lifeCycleID)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleID);

            var userOwnsWorkItem = false;
            if(lifeCycleID != 0)
            {
                userOwnsWorkItem = WFConfigurationUtils.LifeCycleHasItemsOwned(_session.DataSourceName, lifeCycleID);
            }
            return userOwnsWorkItem;
        }

        /// <summary>
        /// Rights are checked against the life cycle that contains the queue, since the caller
        /// passes no life cycle ID; queue ID 0 returns false without a query.
        /// </summary>
        public bool IsQueueUsedInWorkflow(long queueID)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureQueueParentLifeCycle(_session, queueID);

            var isInUse = false;
            if(queueID != 0)
            {
                isInUse = WFConfigurationUtils.IsQueueInUse(_session.DataSourceName, queueID);
            }
            return isInUse;
        }

        /// <summary>
        /// Builds a map from member ID to load-balanced work count for the queue and keeps only
        /// members with a positive count; for example, counts {4:2, 9:0} become {4:2}.
        /// queueTypeFlags arrives as a long and is cast to QueueTypeFlags, and memberIdList is
        /// materialized with ToList before the query.
        /// </summary>
        public void GetLbWorkCountAssignedToMembers(long queueID, bool isUnity, long queueTypeFlags, IEnumerable<long> memberIdList, out Dictionary<long, long> memberId2Count)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureQueueParentLifeCycle(_session, queueID);

            memberId2Count = new Dictionary<long, long>();
            memberId2Count.AddRange(WFConfigurationUtils.GetLbWorkCountAssignedToMember(_session.DataSourceName, queueID, isUnity, (QueueTypeFlags)queueTypeFlags, memberIdList.ToList()).Where(i => i.Value > 0));
        }

        /// <summary>
        /// Counts, per user, the work items in the queue that the user owns, and returns only users
        /// with at least one. When isUnity is false the dictionary comes back empty without any
        /// query. For users [5, 7], where 5 owns three items and 7 owns none, the result is {5: 3};
        /// a repeated user ID is queried again and overwrites its own entry.
        /// </summary>
        public void DoUsersOwnItemsInQueue(long queueID, bool isUnity, IEnumerable<long> userIdList, out Dictionary<long, long> userId2Count)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureQueueParentLifeCycle(_session, queueID);

            userId2Count = new Dictionary<long, long>();

            if(isUnity)
            {
                var dataAccess = new GenericWFDataAccess(_session);
                foreach(var userID in userIdList)
                {
                    // Count() enumerates the whole owned-item sequence, and
                    // GetWorkItemsInQueueOwnedBy is called once for each user in the list.
                    var count = dataAccess.GetWorkItemsInQueueOwnedBy(queueID, userID).Count();
                    if(count > 0)
                    {
                        userId2Count[userID] = count;
                    }
                }
            }
        }

        /// <summary>
        /// Life cycle counterpart of DoUsersOwnItemsInQueue, with the same isUnity gate and
        /// positive-count filter, checked against the life cycle's own configuration rights.
        /// </summary>
        public void DoUsersOwnItemsInLifeCycle(long lifeCycleID, bool isUnity, IEnumerable<long> userIdList, out Dictionary<long, long> userId2Count)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);
            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleID);

            userId2Count = new Dictionary<long, long>();

            if(isUnity)
            {
                var dataAccess = new GenericWFDataAccess(_session);
                foreach(var userID in userIdList)
                {
                    var count = dataAccess.GetWorkItemsInLifeCycleOwnedBy(lifeCycleID, userID).Count();
                    if(count > 0)
                    {
                        userId2Count[userID] = count;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites references from old to new item IDs, first in actions and then in rules,
        /// passing ignoreItemsInLifeCycleID to each, and returns true if either pass changed
        /// anything. The rules pass always runs, even when the actions pass already reported an
        /// update, because its call is not part of a short-circuit expression. The content type
        /// associations for ignoreItemsInLifeCycleID are then removed whatever the two passes
        /// returned.
        /// </summary>
        public bool UpdateReferencesToLifeCycleAndQueues(long ignoreItemsInLifeCycleID, Dictionary<ItemID, ItemID> oldId2NewID)
        {
            ServiceProvider.GetRequiredService<IPermissionService>().VerifyCanConfigureWorkflow(_session);

            var wfDataAccess = new WFRepositoryDataAccess(new RepositoryDataAccess(_session));

            var lifecycleUpdated = wfDataAccess.UpdateReferencesInActions(ignoreItemsInLifeCycleID, oldId2NewID);
            if(wfDataAccess.UpdateReferencesInRules(ignoreItemsInLifeCycleID, oldId2NewID))
                lifecycleUpdated = true;

            wfDataAccess.RemoveAllContentTypeAssociations(ignoreItemsInLifeCycleID);

            return lifecycleUpdated;
        }

        #region FilesAsStreams

        /// <summary>
        /// Runs ArchiveDocument through RunAsync with CancellationToken.None, so once started the
        /// archive cannot be cancelled from here.
        /// </summary>
        public Task<long> ArchiveDocumentAsync(long docTypeID, FileTypes fileType, string fileExtension, Stream contents, string description)
        {
            return RunAsync(
                () => ArchiveDocument(docTypeID, fileType, fileExtension, contents, description)
                , CancellationToken.None
                , "ArchiveDocumentAsync");
        }

        /// <summary>
        /// Resolves the FileTypes value to a FileType for the session's data source, then stores
        /// the stream as a document of type docTypeID and returns the long that
        /// WorkflowUtils.ArchiveStream returns.
        /// </summary>
        public long ArchiveDocument(long docTypeID, FileTypes fileType, string fileExtension, Stream contents, string description)
        {
            var fType = FileType.FromID(_session.DataSourceName, fileType);
            return WorkflowUtils.ArchiveStream(_session, docTypeID, fileExtension, fType, contents, description);
        }

        /// <summary>
        /// Looks up a document's name and description. A document the session cannot see can still
        /// be read when the item generator wfGeneratorID records that same handle in itemnum; the
        /// lookup is then repeated with document query security overridden. UserHasPermissions
        /// stays false in that case even though the result is filled in, and DocumentExists is left
        /// unset when nothing is found.
        /// </summary>
        public GetDocumentInformationResults GetDocumentInformation(long documentHandle, long wfGeneratorID)
        {
            var callResults = new GetDocumentInformationResults();
            callResults.UserHasPermissions = true;
            var docToGet = Document.FromID(_session, documentHandle);
            if(docToGet == null)
            {
                // Set before any retry so the caller can tell that the document was not reachable
                // with the session's own rights.
                callResults.UserHasPermissions = false;
                var bypassSecurityChecks = false;
                // Handle 0 skips the generator lookup entirely, so it never qualifies for the
                // override.
                if(documentHandle != 0)
                {
                    // Find a doc generator which performs the security override
                    var itemGenComponent = new ItemGeneratorDataAccess(new RepositoryDataAccess(_session));
                    var docGen = itemGenComponent.GetDocGeneratorByID(wfGeneratorID);
                    if(docGen != null && docGen.itemnum == documentHandle)
                    {
                        bypassSecurityChecks = true;
                    }
                }
                if(bypassSecurityChecks)
                {
                    // The override lasts only for the using block, so it covers just the second
                    // Document.FromID.
                    using(_session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        docToGet = Document.FromID(_session, documentHandle);
                    }
                }
                if(docToGet == null)
                {
                    return callResults;
                }
            }

            callResults.DocumentExists = true;
            // The description comes from the first keyword of the system Document Descriptor type;
            // a document without one keeps the default Description.
            var docDescriptor = KeywordType.GetSystemKeywordType(this._session.DataSourceName, SystemKeywordTypes.DocumentDescriptor);
            callResults.Name = docToGet.NameLocalized;
            var keywordsOfType = docToGet.GetKeywordsOfType(docDescriptor);
            if(keywordsOfType.Count() > 0)
            {
                var keyword = keywordsOfType.First();
                callResults.Description = keyword.LocalizedString;
            }

            return callResults;
        }

        #endregion FilesAsStreams

        /// <summary>
        /// The Approvals licensing check runs synchronously before RunAsync, so an unlicensed
        /// database throws to the caller instead of producing a faulted task. The SQL runs through
        /// the session's ApprovalsModule with the supplied token values.
        /// </summary>
        public Task<TestApprovalRoleSQLResults> TestApprovalRoleSQLAsync(string sql, Dictionary<ApprovalRoleSQLParam, string> tokensToValues, CancellationToken cancellation)
        {
            ServiceProvider.GetRequiredService<IPermissionService>().VerifyIsDatabaseLicensedForWorkflowApprovals(_session);

            return RunAsync(
                () => ApprovalsModule.GetModule(_session).TestApprovalRoleSQL(sql, tokensToValues)
                , cancellation
                , "TestApprovalRoleSQLAsync");
        }

        /// <summary>
        /// Same as the overload above, except that the SQL is evaluated against the given
        /// connection string.
        /// </summary>
        public Task<TestApprovalRoleSQLResults> TestApprovalRoleSQLAsync(string connectionString, string sql, Dictionary<ApprovalRoleSQLParam, string> tokensToValues, CancellationToken cancellation)
        {
            ServiceProvider.GetRequiredService<IPermissionService>().VerifyIsDatabaseLicensedForWorkflowApprovals(_session);

            return RunAsync(
                () => ApprovalsModule.GetModule(_session).TestApprovalRoleSQL(connectionString, sql, tokensToValues)
                , cancellation
                , "TestApprovalRoleSQLAsync");
        }

        /// <summary>
        /// Workflow configuration rights are verified on the calling thread. A fresh
        /// WorkItemManagement per call then runs with the caller's progress and cancellation, and
        /// the cancellation is also given to RunAsync.
        /// </summary>
        public Task<WorkItemManagementResults> AddMoveWorkItemsAsync(AddMoveWorkItemsConfiguration config, CancellationToken cancellation, IProgress<WorkItemsProgressInfo> progress)
        {
            ServiceProvider.GetRequiredService<IPermissionService>().VerifyCanConfigureWorkflow(_session);

            return RunAsync(
                () => new WorkItemManagement(_session).AddMoveWorkItems(config, progress, cancellation)
                , cancellation
                , "AddMoveWorkItemsAsync");
        }

        /// <summary>
        /// Removal counterpart of AddMoveWorkItemsAsync, with the same permission gate and a new
        /// WorkItemManagement per call.
        /// </summary>
        public Task<WorkItemManagementResults> RemoveWorkItemsAsync(RemoveWorkItemsConfiguration config, CancellationToken cancellation, IProgress<WorkItemsProgressInfo> progress)
        {
            ServiceProvider.GetRequiredService<IPermissionService>().VerifyCanConfigureWorkflow(_session);

            return RunAsync(
                () => new WorkItemManagement(_session).RemoveWorkItems(config, progress, cancellation)
                , cancellation
                , "RemoveWorkItemsAsync");
        }

        /// <summary>
        /// Asynchronous wrapper with no cancellation. The permission check happens inside
        /// GetVerificationReport, so a denial here surfaces as a faulted task.
        /// </summary>
        public Task<string> GetVerificationReportAsync(long reportDocumentID)
        {
            return RunAsync(
                () => GetVerificationReport(reportDocumentID)
                , CancellationToken.None
                , "GetVerificationReportAsync");
        }

        /// <summary>
        /// Returns the XML text of a verification report, but only for document IDs already listed
        /// in this session's cache under ReportDocumentIDListKey; any other ID yields an empty
        /// string. Listed IDs are read with document query, retrieve and page privilege checks
        /// overridden, each only within its own using block.
        /// </summary>
        public string GetVerificationReport(long reportDocumentID)
        {
            ServiceProvider.GetRequiredService<IPermissionService>().VerifyCanConfigureWorkflow(_session);

            const CacheKey xmlReportDocIDListCacheKey = CacheKey.ReportDocumentIDListKey;
            var documentIDs = new List<long>();
            // TryAddItem puts an empty list in the cache if none exists and returns the cached
            // list through documentIDs, replacing the list allocated above.
            _session.Cache.TryAddItem(xmlReportDocIDListCacheKey, () => new List<long>(), out documentIDs);
            if(documentIDs.Contains(reportDocumentID))
            {
                using(_session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    var doc = Document.FromID(_session, reportDocumentID);
                    if(doc != null)
                    {
                        Rendition rendition;
                        using(_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Retrieve))
                        {
                            // Takes the first XML rendition of the latest revision; a document
                            // with no XML rendition falls through to the empty string.
                            rendition = doc.LatestRevision.Renditions.Cast<Rendition>().Where(o => o.FileTypeID == (long)FileTypes.XML).FirstOrDefault();
                        }

                        if(rendition != null)
                        {
                            var retrieval = Factory.GetRetrieval(_session);
                            using(_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.DocumentPages))
                            using(var sr = new StreamReader(retrieval.GetStream(rendition.Pages[0])))
                            {
                                return sr.ReadToEnd();
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

        #region Legacy Scheduler Timer Conversion

        /// <summary>
        /// Converts workflow timers to Unity scheduler tasks and scheduler timers back to workflow
        /// timers, and returns the generated report path. Workflow configuration rights are checked
        /// before the task starts; scheduler rights are checked inside it, and only when tasks are
        /// to be created. Each ID sequence is enumerated by Any here and again by its converter, so
        /// callers should pass sequences that can be enumerated repeatedly.
        /// </summary>
        public Task<string> ConvertTimersAsync(IEnumerable<long> toUnitySchedulerTimerIds, IEnumerable<long> toLegacySchedulerTimerIds,
            bool createUnitySchedulerTasks, CancellationToken cancellation, IProgress<TimerConversionProgressInfo> progress)
        {
            // Fail early if the user does not have workflow configuration rights
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            if(!permissionService.CanConfigureWorkflow(_session))
                throw new Exception("Unable to convert workflow timers, the user does not have rights to configure workflow");

            return RunAsync(
                () =>
                {
                    var conversionReportPath = String.Empty;

                    // With both lists empty, no report is created or archived and the returned
                    // path is empty.
                    if(toUnitySchedulerTimerIds.Any() || toLegacySchedulerTimerIds.Any())
                    {
                        var conversionReport = new ConversionReport(_session);

                        // Fail early if the user can not create the unity scheduler tasks when requested
                        if(createUnitySchedulerTasks)
                        {
                            if(!PermissionsManager.CanLoginToScheduler(_session))
                                throw new Exception("Unable to create Unity Scheduler Tasks for converted workflow timers, the user does not have rights to log into the scheduler");
                            if(!SchedulerTaskMetaController.IsTaskTypeAvailableToUser(SchedulerTaskType.Workflow, _session))
                                throw new Exception("Unable to create Unity Scheduler Tasks for converted workflow timers, the user does not have rights to create workflow tasks");
                        }

                        // Sum of both converters' return values, which goes into the report
                        // summary; if they return 3 and 2, the summary receives 5.
                        long convertedTimers = 0;

                        if(toUnitySchedulerTimerIds.Any())
                        {
                            // The Unity direction runs first. Both converters write to the same
                            // conversionReport, so its entries cover both directions.
                            var wfToSchedulerConverter = new WFTimerToSchedulerTaskConverter(_session, conversionReport, toUnitySchedulerTimerIds, createUnitySchedulerTasks);
                            convertedTimers += wfToSchedulerConverter.Convert(cancellation, progress);
                        }

                        if(toLegacySchedulerTimerIds.Any())
                        {
                            var schedulerToWFConverter = new SchedulerTimerToWFTimerConverter(_session, conversionReport, toLegacySchedulerTimerIds);
                            convertedTimers += schedulerToWFConverter.Convert(cancellation, progress);
                        }

                        // The summary is written before the report is generated, and the report is
                        // archived after its path has been taken.
                        conversionReport.WriteReportSummary(convertedTimers);
                        conversionReportPath = conversionReport.GenerateReport();
                        conversionReport.ArchiveReport();
                    }

                    return conversionReportPath;
                }
                , cancellation
                , "ConvertTimersAsync");
        }

        /// <summary>
        /// Runs the lookup through RunAsync with the caller's cancellation token.
        /// </summary>
        public Task<IEnumerable<WFTaskInfo>> GetUnitySchedulerTasksForTimerAsync(long timerId, CancellationToken cancellation)
        {
            return RunAsync(
                () => GetUnitySchedulerTasksForTimer(timerId, cancellation)
                , cancellation
                , "GetUnitySchedulerTasksForTimerAsync");
        }

        /// <summary>
        /// Finds the scheduler tasks that use a workflow timer. A timer in no life cycle (ID 0) is
        /// logged and returns the shared empty array instead of throwing. Otherwise the user needs
        /// rights on that life cycle, checked with CanConfigureLifeCycle and reported as a plain
        /// Exception.
        /// </summary>
        public IEnumerable<WFTaskInfo> GetUnitySchedulerTasksForTimer(long timerId, CancellationToken cancellation)
        {
            var lifeCycleId = WorkflowUtils.GetLifeCycleIdContainingTimer(_session.DataSourceName, timerId);
            if(lifeCycleId == 0)
            {
                ErrorViewerWriter.Write(0, "Unable to determine life cycle id containing timer: " + timerId, LogLevel.Error);
                return EmptyWFTaskInfo;
            }

            // Fail early if the user has no configure workflow rights on the containing life cycle id
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            if(!permissionService.CanConfigureLifeCycle(_session, lifeCycleId))
                throw new Exception("Unable to get Unity Scheduler Tasks for timer, the user does not have configuration rights to the containing life cycle");

            return new AdminAPI(_session).GetAllTasksUsingWorkflowTimer(timerId);
        }

        public Task<IEnumerable<WFScheduleInfo>> GetUnitySchedulesForTaskAsync(long taskId, CancellationToken cancellation)
        {
            return RunAsync(
                () => GetUnitySchedulesForTask(taskId, cancellation)
                , cancellation
                , "GetUnitySchedulesForTaskAsync");
        }

        /// <summary>
        /// Lists the schedules for a scheduler task and wraps each in WFScheduleInfo. A task that
        /// maps to no workflow life cycle returns an empty sequence after only the general workflow
        /// check; otherwise the task's life cycle must also be configurable.
        /// </summary>
        public IEnumerable<WFScheduleInfo> GetUnitySchedulesForTask(long taskId, CancellationToken cancellation)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);

            var repoAccess = new WFRepositoryDataAccess(new RepositoryDataAccess(_session));
            long lifeCycleId;
            if(!repoAccess.TryGetLifeCycleIDForTask(taskId, out lifeCycleId))
            {
                return Enumerable.Empty<WFScheduleInfo>();
            }

            permissionService.VerifyCanConfigureLifeCycle(_session, lifeCycleId);

            var wfScheduleInfos = new List<WFScheduleInfo>();
            foreach(var schedule in new AdminAPI(_session).GetSchedulesForTaskID(taskId))
            {
                var wfScheduleInfo = new WFScheduleInfo(schedule);
                wfScheduleInfos.Add(wfScheduleInfo);
            }
            return wfScheduleInfos;
        }

        #endregion Legacy Scheduler Timer Conversion

        #region ShareBase Support

        /// <summary>
        /// Maps remote library ID strings to library names for the given URL and token. An empty
        /// token returns an empty map before any client is created, and any failure while listing
        /// libraries also yields an empty map instead of an exception. When a library ID repeats,
        /// the name seen last is kept.
        /// </summary>
        public async Task<Dictionary<string, string>> GetShareBaseLibrariesAsync(string url, string token, CancellationToken cancellation)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);

            var libraries = new Dictionary<string, string>();
            if(token.IsNullOrEmpty()) return libraries;
            var sbClient = WorkflowUtilsForShareBase.GetShareBaseClient(url, token, "Meldanix.OnBase.Workflow");
            IEnumerable<IShareBaseLibrary> libs;
            try
            {
                libs = await sbClient.GetLibrariesAsync(cancellation).ConfigureAwait(false);
            }
            catch(Exception) // if its failing for ANY reason just ignore it
            {
                libs = new List<IShareBaseLibrary>();
            }

            if(libs != null)
            {
                foreach(var lib in libs)
                {
                    libraries[lib.LibraryId.ToString()] = lib.LibraryName;
                }
            }
            return libraries;
        }

        /// <summary>
        /// Maps folder ID strings to names in one library: the top level when parentFolderPath is
        /// empty, or the folders under that path otherwise. A libraryIdAsString that does not parse
        /// leaves libId at 0, and that ID is still requested. Every exception is swallowed, so the
        /// result may be empty or may hold the folders added before the failure.
        /// </summary>
        public async Task<Dictionary<string, string>> GetShareBaseFoldersAsync(string url,
                                                                               string token,
                                                                               string libraryIdAsString,
                                                                               string parentFolderPath,
                                                                               CancellationToken cancellation)
        {
            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            permissionService.VerifyCanConfigureWorkflow(_session);

            var folders = new Dictionary<string, string>();
            var sbClient = WorkflowUtilsForShareBase.GetShareBaseClient(url, token, "Meldanix.OnBase.Workflow");
            long libId;
            long.TryParse(libraryIdAsString, out libId);
            try
            {
                var lib = await sbClient.GetLibraryAsync(libId).ConfigureAwait(false);
                // A library without Links is treated like a missing one and produces no folders.
                if((lib != null) && (lib.Links != null))
                {
                    IEnumerable<IShareBaseFolder> libFolders;
                    if(parentFolderPath.IsNullOrEmpty())
                    {
                        libFolders = await sbClient.GetFoldersInLibraryAsync(lib.LibraryId).ConfigureAwait(false);
                    }
                    else
                    {
                        libFolders = await sbClient.GetFoldersInLibraryAsync(lib.LibraryId, parentFolderPath).ConfigureAwait(false);
                    }
                    if(libFolders != null)
                    {
                        foreach(var fldr in libFolders)
                        {
                            folders[fldr.FolderId.ToString()] = fldr.FolderName;
                        }
                    }
                }
            }
            catch(Exception)
            {
            }

            return folders;
        }

        #endregion ShareBase Support

        /// <summary>
        /// Reads the category list from a fresh API object on the calling thread and wraps it in an
        /// already completed task.
        /// </summary>
        public Task<CategoryModel[]> GetSystemIssueTypesAsync(CancellationToken cancellation)
        {
            return System.Threading.Tasks.Task.FromResult(ApiFactory.CreateApi(_session).SystemIssues.Categories);
        }

        /// <summary>
        /// findOnly selects Find over Repair for the chosen categories. Both receive the same
        /// settings, progress and cancellation, and a new API object is created inside the task.
        /// </summary>
        public Task<SystemIssuesResultsModel> RunSystemIssuesRepairAsync(bool findOnly
            , IEnumerable<string> categories
            , RepairSettings settings
            , CancellationToken cancellation
            , IProgress<Meldanix.Workflow.Cca.Api.SystemIssues.ProgressInfo> progress)
        {
            return RunAsync(() =>
                                {
                                    var api = ApiFactory.CreateApi(_session);
                                    return findOnly
                                               ? api.SystemIssues.Find(categories, settings, progress, cancellation)
                                               : api.SystemIssues.Repair(categories, settings, progress, cancellation);
                                }
                            , cancellation
                            , "RunSystemIssuesRepairAsync");
        }

        /// <summary>
        /// Runs the scope migration inside RunAsync with progress forwarded to Run, and returns the
        /// ID of the report document that the migration result carries.
        /// </summary>
        public Task<long> MigrateScopesAsync(CancellationToken cancellation, IProgress<Meldanix.Workflow.Cca.Api.Migrations.ProgressInfo> progress)
        {
            return RunAsync(() =>
                                {
                                    var api = ApiFactory.CreateApi(_session);
                                    return api.Migrations.Scope.Run(progress).ReportDocumentId;
                                }
                            , cancellation
                            , "MigrateScopesAsync");
        }
    }
}
