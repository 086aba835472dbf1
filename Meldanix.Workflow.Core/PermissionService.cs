using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Logging;
using Meldanix.Providers;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM.Services;
using Microsoft.Extensions.DependencyInjection;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Permission service.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IPermissionService))]
    internal class PermissionService : IPermissionService
    {
        private readonly IPermissionServiceDataAccess _dataAccess;
        private readonly IQueueProvider _queueProvider;
        private readonly IQueueDataAccess _queueDataAccess;
        private readonly IQueueService _queueService;
        private readonly IWorkflowApprovalService _workflowApprovalService;
        private readonly ISessionCache _sessionCache;
        private readonly IApprovalsDataAccess _approvalsDataAccess;
        private readonly ISystemPropertiesProvider _systemPropertiesProvider;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="permissionsServiceDataAccess">IPermissionsServiceDataAccess</param>
        /// <param name="queueProvider">QueueProvider</param>
        /// <param name="queueDataAccess">IQueueDataAccess</param>
        /// <param name="queueService">IQueueService</param>
        /// <param name="workflowApprovalService">IWorkflowApprovalService</param>
        /// <param name="sessionCache">ISessionCache</param>
        /// <param name="approvalsDataAccess">IApprovalsDataAccess</param>
        /// <param name="systemPropertiesProvider">ISystemPropertiesProvider</param>
        public PermissionService(
            IPermissionServiceDataAccess permissionsServiceDataAccess,
            IQueueProvider queueProvider,
            IQueueDataAccess queueDataAccess,
            IQueueService queueService,
            IWorkflowApprovalService workflowApprovalService,
            ISessionCache sessionCache,
            IApprovalsDataAccess approvalsDataAccess,
            ISystemPropertiesProvider systemPropertiesProvider)
        {
            Guard.VerifyArgumentNotNull(permissionsServiceDataAccess, nameof(permissionsServiceDataAccess));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(queueDataAccess, nameof(queueDataAccess));
            Guard.VerifyArgumentNotNull(queueService, nameof(queueService));
            Guard.VerifyArgumentNotNull(workflowApprovalService, nameof(workflowApprovalService));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
            Guard.VerifyArgumentNotNull(approvalsDataAccess, nameof(approvalsDataAccess));
            Guard.VerifyArgumentNotNull(systemPropertiesProvider, nameof(systemPropertiesProvider));

            _dataAccess = permissionsServiceDataAccess;
            _queueProvider = queueProvider;
            _queueDataAccess = queueDataAccess;
            _queueService = queueService;
            _workflowApprovalService = workflowApprovalService;
            _sessionCache = sessionCache;
            _approvalsDataAccess = approvalsDataAccess;
            _systemPropertiesProvider = systemPropertiesProvider;
        }

        /// <summary>
        /// Returns the shared permission cache for the data source. A null or whitespace name
        /// throws before the cache is touched.
        /// </summary>
        private CachedPermissions GetCachedPermissions(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            return CachedPermissions.GetPermissions(dataSourceName, _dataAccess, _queueProvider, _approvalsDataAccess, _systemPropertiesProvider);
        }

        #region IPermissionService interface

        #region License Related Permissions

        /// <summary>
        /// Returns whether or not a database is licensed for WorkFlow
        /// </summary>
        /// <param name="dataSourceName">DataSourceName</param>
        /// <returns>Returns whether or not a datasource is licensed to use workflow.</returns>
        public bool IsDatabaseLicensedForWorkflow(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(ServerProductCode.WorkFlow);
        }

        /// <summary>
        /// Returns whether or not a session has wokflow licensed
        /// </summary>
        /// <param name="session"></param>
        /// <returns>Returns whether or not a session is licensed for workflow.</returns>
        public bool IsSessionLicensedForWorkflow(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // The cast requires the concrete Session type. Any other ISession implementation
            // throws InvalidCastException.
            var managedSession = (Session)session;
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(managedSession, ServerProductCode.WorkFlow);
        }

        /// <summary>
        /// Verifies whether the database is licensed for workflow.
        /// </summary>
        /// <param name="dataSourceName">DataSourceName</param>
        public void VerifyDatabaseIsLicensedForWorkflow(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            if (!IsDatabaseLicensedForWorkflow(dataSourceName))
            {
                throw new Exception("Database is not licensed for workflow");
            }
        }

        /// <summary>
        /// Verifies whether the session is licensed for workflow.
        /// </summary>
        /// <param name="session">ISession</param>
        public void VerifySessionIsLicensedForWorkflow(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            if (!IsSessionLicensedForWorkflow(session))
            {
                throw new Exception("Session is not licensed for workflow");
            }
        }

        /// <summary>
        /// Checks if the datasource is workflow and business rules engine licensed.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <returns></returns>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <paramref name="dataSourceName" /> is <see langword="null" />.</exception>
        /// <exception cref="T:System.ArgumentException">
        ///   <paramref name="dataSourceName" /> is <see cref="F:System.String.Empty" />. -or- <paramref name="dataSourceName" /> is white space (contains no visible characters).</exception>
        public bool IsDatabaseLicensedForBusinessRulesEngine(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // The business rules engine counts only when workflow itself is licensed. Its own
            // license alone returns false.
            if (!IsDatabaseLicensedForWorkflow(dataSourceName))
            {
                return false;
            }

            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(ProductType.WorkFlowBusinessRulesEngine);
        }

        /// <summary>
        /// Checks for workflow and business rules engine license and throws error if we are not licensed.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <exception cref="T:System.ArgumentNullException">
        ///   <paramref name="dataSourceName" /> is <see langword="null" />.</exception>
        /// <exception cref="T:System.ArgumentException">
        ///   <paramref name="dataSourceName" /> is <see cref="F:System.String.Empty" />. -or- <paramref name="dataSourceName" /> is white space (contains no visible characters).</exception>
        /// <exception cref="T:System.Exception">Database is not licensed for Business Rules Engine</exception>
        public void VerifyIsDatabaseLicensedForBusinessRulesEngine(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            if (!IsDatabaseLicensedForBusinessRulesEngine(dataSourceName))
            {
                throw new Exception("Database is not licensed for Business Rules Engine");
            }
        }

        #endregion license

        #region Client Wide Permissions
        /// <summary>
        /// Checks if the user can access workflow, more specifically to determine whether or not the explorer tree will be loaded as well as
        /// the workflow menu items in Unity Worclient should be displayed for the user.
        /// </summary>
        /// <param name="sessionIn">sessionIn - the session of the user</param>
        /// <returns>True if the user has access to any potion of work flow otherwise false.</returns>
        public bool CanAccessWorkflowInClient(ISession sessionIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            var managedSession = (Session)sessionIn;
            // A session license is required before either client privilege is looked at.
            if (!IsSessionLicensedForWorkflow(managedSession))
            {
                return false;
            }
            // Either the management or the user privilege is enough, with overrides applied.
            if (!User.AccessPermissionsWithOverrides(managedSession, ClientPrivilege.HxWorkflowManagement) &&
                !User.AccessPermissionsWithOverrides(managedSession, ClientPrivilege.HxWorkflowUser))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Verifies whether the specified user is permitted to use workflow in the operation being performed. This method is intended for use in object methods.
        /// An exception are raised if the user is not configured to access workflow.
        /// </summary>
        /// <param name="session">(required) ISession - the session of the user</param>
        public void VerifyCanAccessWorkflowInClient(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            if (!CanAccessWorkflowInClient(session))
            {
                // The failure is logged with the user ID and name before the exception is raised.
                // The exception message itself leaves the user out.
                ErrorViewerWriter.Write(
                     0,
                     $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to use workflow",
                     LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to use workflow");
            }
        }
        #endregion clientwide permissions

        #region LifeCycle Related Permissions

        /// <summary>
        /// Checks whether the user has permission to view/search/administer all life cycles.
        /// </summary>
        /// <param name="session">(required) ISession - the session of the user</param>
        /// <returns>True or false based on whether the user has the right to view/search/administer all life cycles.</returns>
        public bool CanUseAllLifeCyclesInClient(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }
            var cachedPermissions = GetCachedPermissions(session.DataSourceName);
            return cachedPermissions.CanUseAllLifeCyclesInClient(session);
        }

        /// <summary>
        /// Checks if the user has the permission to use a life cycle. Note that this method does not consider if the user has permission to access workflow.
        /// </summary>
        /// <param name="session">ISession - the session</param>
        /// <param name="lifeCycleId">ID of the life cycle</param>
        /// <returns>True if the user have permissions to use the life cycle otherwise false</returns>
        public bool CanUseLifeCycleInClient(ISession session, long lifeCycleId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleId, nameof(lifeCycleId));
            // Default options decide whether client access and per-life-cycle membership are
            // checked.
            return CanUseLifeCycleInClient(session, lifeCycleId, new PermissionOptions());
        }

        /// <summary>
        /// Checks if the user has the permission to use a life cycle. Can include whether or not the user has permission to
        /// access workflow and whether or not the running user will have permission to use a workflow clustered in a queue
        /// that is tied to a life cycle.
        /// </summary>
        /// <param name="session">ISession - the session</param>
        /// <param name="lifeCycleId">ID of the life cycle</param>
        /// <param name="options">PermissionOptions - an options class to specify whether the access right and to use life cycle check should be included in the check.</param>
        /// <returns>True if the user have permissions to use the life cycle otherwise false</returns>
        public bool CanUseLifeCycleInClient(ISession session, long lifeCycleId, PermissionOptions options)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleId, nameof(lifeCycleId));
            Guard.VerifyArgumentNotNull(options, nameof(options));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }
            var cachedPermissions = GetCachedPermissions(session.DataSourceName);
            return cachedPermissions.CanUseLifeCycle(session, lifeCycleId, options);
        }

        /// <summary>
        /// Verfies whether the user is permitted to access a life cycle in the operation being performed.
        /// This method is intended to be called by object methods.
        /// An exception is raised if the user is not permitted to use the life cycle.
        /// </summary>
        /// <param name="session">ISession - the session</param>
        /// <param name="lifeCycleId">ID of the life cycle</param>
        public void VerifyCanUseLifeCycleInClient(ISession session, long lifeCycleId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleId, nameof(lifeCycleId));
            VerifyCanUseLifeCycleInClient(session, lifeCycleId, new PermissionOptions());
        }

        /// <summary>
        /// Verfies whether the user is permitted to access a life cycle in the operation being performed.
        /// This method is intended to be called by object methods.
        /// An exception is raised if the user is not permitted to use the life cycle.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="lifeCycleId">ID of the life cycle</param>
        /// <param name="options">PermissionOptions - an options class to specify whether the access right and to use life cycle check should be checked</param>
        public void VerifyCanUseLifeCycleInClient(ISession session, long lifeCycleId, PermissionOptions options)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleId, nameof(lifeCycleId));
            Guard.VerifyArgumentNotNull(options, nameof(options));
            if (!CanUseLifeCycleInClient(session, lifeCycleId, options))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to execute life cycle ID {lifeCycleId}",
                        LogLevel.Error);

                throw new PermissionException("User does not have the required permissions to execute the life cycle");
            }
        }

        #endregion lifecycle

        #region queue permissions

        /// <summary>
        /// Returns whether or not a user can access a specified queue (via unity worklcient). A user can access a queue if the queue
        /// is clustered in a lifecycle the user can use. The method is used to determin if the users work basket will contain the work items clustered in the queue
        /// </summary>
        /// <param name="session">ISession - the session</param>
        /// <param name="queueID">A queue ID to be looked up.</param>
        /// <returns></returns>
        public bool CanAccessQueueInClient(ISession session, long queueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));
            // Users who may use every life cycle may access every queue without a lookup.
            if (CanUseAllLifeCyclesInClient(session))
            {
                return true;
            }

            // Otherwise, access means the session-based queue provider returns the queue. A null
            // result counts as no access.
            return _queueProvider.GetQueue(session, queueID) != null;
        }

        /// <summary>
        /// Verifies whether or not a user can access a specified queue (via unity worklcient). A user can access a queue if the queue
        /// is clustered in a lifecycle the user can use. The method is used to determin if the users work basket will contain the work items clustered in the queue.
        /// Throws a PermissionException if the user does not have access to the queue.
        /// </summary>
        /// <param name="session">ISession - the session</param>
        /// <param name="queueID">A queue ID to be looked up.</param>
        public void VerifyCanAccessQueueInClient(ISession session, long queueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));
            if (!CanAccessQueueInClient(session, queueID))
            {
                ErrorViewerWriter.Write(
                     0,
                     $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to access the queue {queueID}",
                     LogLevel.Error);
                throw new PermissionException("User does not have the permissions to access the queue");
            }
        }

        #endregion Queue Related Permissions

        #region Task Permissions
        /// <summary>
        /// Returns whether or not an ad hoc task can be executed. This is determined by the queue ad hoc task list
        /// and if that task has a rule has an execution rule configured, that execution rule is what determines
        /// whether or not the ad hoc task can be executed.
        /// </summary>
        /// <param name="session">ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        /// <param name="adhocTaskId">Ad hoc task ID</param>
        /// <returns></returns>
        public bool CanExecuteAdhocTask(ISession session, long queueId, long adhocTaskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(queueId, nameof(queueId));
            Guard.VerifyArgumentGreaterThanEqualZero(adhocTaskId, nameof(adhocTaskId));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }

            // A queue the provider does not return for this session makes every ad hoc task in it
            // unavailable.
            var queue = _queueProvider.GetQueue(session, queueId);
            if (queue == null)
            {
                return false;
            }

            var adhocTaskList = queue.GetAdHocUserTasks(session);
            // The task must appear in the queue's ad hoc task list for this session. An ID from
            // another queue returns false.
            var task = adhocTaskList.Find(adhocTaskId);
            if (task == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Verfies whether the user is permitted to execute an ad hoc task in the operation being performed. This method is intended
        /// to be called by object methods.
        /// An exception is raised if the user is not permitted to do it
        /// </summary>
        /// <param name="session">ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        /// <param name="adhocTaskId">Ad hoc task ID</param>
        public void VerifyCanExecuteAdhocTask(ISession session, long queueId, long adhocTaskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(queueId, nameof(queueId));
            Guard.VerifyArgumentGreaterThanEqualZero(adhocTaskId, nameof(adhocTaskId));
            if (!CanExecuteAdhocTask(session, queueId, adhocTaskId))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to execute ad hoc task {adhocTaskId}, in queue {queueId}",
                        LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to execute the ad hoc task in the queue");
            }
        }

        /// <summary>
        /// Returns whether or not a user can execute a specified system user task. To access a system user task, the user must
        /// have the Workflow access client privilege to access the workflow client.
        /// </summary>
        /// <param name="session">ISession - the session</param>
        /// <param name="systemTaskId">systemUserTaskID - the user task ID</param>
        /// <returns></returns>
        public bool CanExecuteSystemTask(ISession session, long systemTaskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(systemTaskId, nameof(systemTaskId));
            // System tasks require full client access, including the workflow client privileges,
            // not only a license.
            if (!CanAccessWorkflowInClient(session))
            {
                return false;
            }

            // The system task list comes from the session cache, so it reflects whatever that
            // cache holds for the session.
            var sysTaskList = _sessionCache.GetSystemTasks(session);
            ITaskList task = sysTaskList.Find(systemTaskId);
            if (task == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Verfies whether the user is permitted to execute a system user task in the operation being performed. This method is intended
        /// to be called by object methods.
        /// An exception is raised if the user is not permitted to do it
        /// </summary>
        /// <param name="session">ISession - the session</param>
        /// <param name="systemTaskId">systemUserTaskID - the user task ID</param>
        public void VerifyCanExecuteSystemTask(ISession session, long systemTaskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(systemTaskId, nameof(systemTaskId));
            if (!CanExecuteSystemTask(session, systemTaskId))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to execute system task {systemTaskId}",
                        LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to execute the system task");
            }
        }

        #endregion task permissions

        #region configure

        /// <summary>
        /// Checks if the user has permissions to configure workflow. Note that this method does not consider if the user has
        /// permission to access workflow.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <returns>True or false if the user can configure permissions</returns>
        public bool CanConfigureWorkflow(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }
            var cachedPermissions = GetCachedPermissions(session.DataSourceName);
            return cachedPermissions.CanConfigureWorkflow(session);
        }

        /// <summary>
        /// Verfies whether the user is permitted to configure Workflow, such as queues and life cycles.
        /// This method can be called by configuration methods. This method does not consider if the user has
        /// permission to access workflow.
        /// </summary>
        /// <param name="session">ISession - the session</param>
        public void VerifyCanConfigureWorkflow(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            if (!CanConfigureWorkflow(session))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to configure workflow",
                        LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to configure workflow");
            }
        }

        /// <summary>
        /// Checks if the user has permission to configure all life cycles. Note that this method does not consider
        /// if the user has permission to access workflow.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <returns>True or false</returns>
        public bool CanConfigureAllLifeCycles(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }
            var cachedPermissions = GetCachedPermissions(session.DataSourceName);
            return cachedPermissions.CanConfigureAllLifeCycles(session);
        }

        /// <summary>
        /// Checks if a user has permission to configure a particular life cycle. Note that this method does not consider
        /// if the user has permission to access workflow.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="lifeCycleId">The life cycle ID</param>
        /// <returns></returns>
        public bool CanConfigureLifeCycle(ISession session, long lifeCycleId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleId, nameof(lifeCycleId));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }
            var cachedPermissions = GetCachedPermissions(session.DataSourceName);
            return cachedPermissions.CanConfigureLifeCycle(session, lifeCycleId);
        }

        /// <summary>
        /// Verfies whether the user is permitted to configure a specific life cycle.
        /// This method is for configuring queues that belong to a lifecycle that might be a different one
        /// than the one containing the item. This method does not consider if the user has
        /// permission to access workflow.
        /// An exception will be raised if the user is not permitted to configure the lifecycle.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="lifeCycleId">The life cycle ID</param>
        public void VerifyCanConfigureLifeCycle(ISession session, long lifeCycleId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleId, nameof(lifeCycleId));
            if (!CanConfigureLifeCycle(session, lifeCycleId))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to configure life cycle ID {lifeCycleId}",
                        LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to configure the life cycle");
            }
        }

        /// <summary>
        /// Checks if a user has permission to configure all the items specified by their IDType. Note that this method does
        /// not consider if the user has permission to access workflow.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="type2IdList"></param>
        /// <returns></returns>
        public bool CanConfigureItems(ISession session, Dictionary<IDType, List<long>> type2IdList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(type2IdList, nameof(type2IdList));
            var lifeCycleIdList = new HashSet<long>();

            // Each item type is resolved to the life cycles its items belong to. Types not listed
            // in the switch are ignored.
            foreach (var item in type2IdList)
            {
                IDType itemType = item.Key;
                IEnumerable<long> idList = item.Value;
                switch (itemType)
                {
                    case IDType.LifeCycle:
                        lifeCycleIdList.AddRange(idList);
                        break;
                    case IDType.Queue:
                        lifeCycleIdList.AddRange(_dataAccess.GetLifeCycleIdsForQueues(session.DataSourceName, idList));
                        break;
                    case IDType.TaskList:
                        lifeCycleIdList.AddRange(_dataAccess.GetLifeCycleIdsForTaskLists(session.DataSourceName, idList));
                        break;
                    case IDType.Action:
                        lifeCycleIdList.AddRange(_dataAccess.GetLifeCycleIdsForActions(session.DataSourceName, idList));
                        break;
                    case IDType.Rule:
                        lifeCycleIdList.AddRange(_dataAccess.GetLifeCycleIdsForRules(session.DataSourceName, idList));
                        break;
                    case IDType.Transition:
                        lifeCycleIdList.AddRange(_dataAccess.GetLifeCycleIdsForTransitions(session.DataSourceName, idList));
                        break;
                    case IDType.Timer:
                        lifeCycleIdList.AddRange(_dataAccess.GetLifeCycleIdsForTimers(session.DataSourceName, idList));
                        break;
                    case IDType.Event:
                        lifeCycleIdList.AddRange(_dataAccess.GetLifeCycleIdsForEvents(session.DataSourceName, idList));
                        break;
                    default:
                        break;
                }
            }

            // An empty dictionary, or one with only ignored types, returns true. Each life cycle
            // is checked once, because the set removes duplicates, and the first one that fails
            // returns false.
            if (lifeCycleIdList.Count > 0)
            {
                foreach (var lifeCycleId in lifeCycleIdList)
                {
                    if (!CanConfigureLifeCycle(session, lifeCycleId))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Verfies whether the user is permitted to configure items in a different life cycle than the one
        /// the item resides in. This method does not consider if the user has
        /// permission to access workflow.
        /// An exception will be raised if the user is not permitted to configure the items in the lifecycle.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="type2IdList">type to a list of item for which we wish to determine what lifecycles they belong and then verify that they can configure them.</param>
        public void VerifyCanConfigureItems(ISession session, Dictionary<IDType, List<long>> type2IdList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(type2IdList, nameof(type2IdList));
            if (!CanConfigureItems(session, type2IdList))
            {
                throw new PermissionException("User cannot configure item");
            }
        }

        /// <summary>
        /// Verfies whether the user is permitted to configure the queue the lifecycle id it is configured to.
        /// This method does not consider if the user has
        /// permission to access workflow.
        /// This is a convenience method that verifies you can both modify the queue as well as the lifecycle it is connected
        /// to. This method will first check that the queue exists, then attempt to go to the lifecycle it is tied to then
        /// verify you can configure that lifecycle.
        /// A PermissionException will be raised if the queue can not be loaded or the user is not permitted to configure the queue in the lifecycle.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueID">The queue ID</param>
        public void VerifyCanConfigureQueueParentLifeCycle(ISession session, long queueID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));
            // The queue is read directly from data access. A missing queue is reported as a
            // PermissionException, not as a null return.
            IQueue queue = _queueDataAccess.GetQueue(session.DataSourceName, queueID);
            if (queue == null)
            {
                throw new PermissionException("Invalid queue");
            }
            // Configuring a queue is decided entirely by the right to configure its life cycle.
            VerifyCanConfigureLifeCycle(session, queue.LifeCycleID);
        }

        /// <summary>
        /// Returns whether or not the item type requires a permissions check. This method can either be used for a single typeor serveral types.
        /// </summary>
        /// <param name="itemType">IDType</param>
        /// <returns></returns>
        public bool RequiresWorkflowPermissionsCheck(IDType itemType)
        {
            // These are the same types that CanConfigureItems maps to life cycles.
            switch (itemType)
            {
                case IDType.Action:
                case IDType.LifeCycle:
                case IDType.Queue:
                case IDType.Rule:
                case IDType.Timer:
                case IDType.Transition:
                case IDType.Event:
                case IDType.TaskList:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns whether or not any of the types in the item type list require a permission check. This method can either be used for a single type or serveral types.
        /// </summary>
        /// <param name="itemTypeList">itemTypeList IEnumerable{IDType}</param>
        /// <returns></returns>
        public bool RequiresWorkflowPermissionsCheck(IEnumerable<IDType> itemTypeList)
        {
            Guard.VerifyArgumentNotNull(itemTypeList, nameof(itemTypeList));
            // Returns true on the first type that needs a check. An empty list returns false.
            foreach (var itemType in itemTypeList)
            {
                if (RequiresWorkflowPermissionsCheck(itemType))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion configure

        #region queue permissions

        /// <summary>
        /// Checks if the user has the at least one privilege from the specified list of queue privileges to the specified queue. If they do, the method
        /// returns true otherwise its returns false. The privilege user has could come from them being a queue manager, or having the privilege to use the queue, for example.
        /// This method checks only that the user has the queue privileges specified, not any life cycle permission.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">queueId ID who's taskname is part of the returned actions.</param>
        /// <param name="queuePrivileges">(required) queuePrivileges enum queue permissions - for example if the user has CanProcessTasksInQueue,CanSearchAssignedItemsInQueue,CanReleaseQueueItems, for example then users of EQM or Task List can call this method verify these privileges but checking that the user has the one or more of these privileges specified. Violation of any of these privileges will generate a PermissionException.</param>
        /// <returns>Returns true if the user has the specified queue privilege, otherwise false if they don't or the queue doesn't exist.</returns>

        public bool DoesUserHaveAnyQueuePrivilegesOf(ISession session, long queueId, QueuePrivileges queuePrivileges)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            // Queue privileges count only for users with full workflow client access.
            if (!CanAccessWorkflowInClient(session))
            {
                return false;
            }

            var q = _queueProvider.GetQueue(session, queueId);
            if (q == null)
            {
                return false;
            }
            var queuePermSet = q.GetPrivileges(session);
            // True when any requested bit is present. For example, a user holding {A, B} asked for
            // {B, C} gets true. An empty request always gives false.
            return (queuePermSet & queuePrivileges) != 0;
        }

        /// <summary>
        /// Verifies whether the user has at least one privilege from the specified list of queue privileges to the specified queue. If they do, the method
        /// returns void otherwise its throws a PermissionException. The privilege user has could come from them being a queue manager, or having the privilege to use the queue, for example.
        /// This method checks only that the user has the queue privileges specified, not any life cycle permission.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">queueId ID who's taskname is part of the returned actions.</param>
        /// <param name="queuePrivileges">(required) queuePrivileges enum queue permissions - for example if the user has CanProcessTasksInQueue,CanSearchAssignedItemsInQueue, then users of EQM or Task List can call this method verify these privileges but checking that the user has the one or more of these privileges specified. Violation of any of these privileges will generate a PermissionException.</param>

        public void VerifyUserHasAnyQueuePrivilegesOf(ISession session, long queueId, QueuePrivileges queuePrivileges)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanEqualZero(queueId, nameof(queueId));
            if (!DoesUserHaveAnyQueuePrivilegesOf(session, queueId, queuePrivileges))
            {
                throw new PermissionException(string.Format($"Unable to access queue '{queueId}'"));
            }
        }

        /// <summary>
        /// Checks if a user can execute a timer. In order to do this, the queue in which the item resides is checked to
        /// see if the user can use it, and have the execute timers privilege.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        /// <returns>True or false</returns>
        public bool CanUserExecuteTimer(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }

            // The privilege check is delegated to the queue service with the execute-timers
            // privilege.
            return _queueService.CanUser(session, queueId, QueuePrivileges.CanExecuteTimers);
        }

        /// <summary>
        /// Checks if a user can execute a timer. In order to do this, the queue in which the item resides is checked to
        /// see if the user can use it, and have the execute timers privilege. If the user can not,
        /// PermissionException is raised.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        public void VerifyCanUserExecuteTimer(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            if (!CanUserExecuteTimer(session, queueId))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to execute a timer in queue {queueId}",
                        LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to execute times in the queue");
            }
        }

        /// <summary>
        /// Checks if a user can execute system workitems in a queue. In order to do this, the queue in which the item resides is checked to
        /// see if the user can use it, and have the system execute privilege.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        /// <returns>True or false</returns>
        public bool CanUserExecuteSystemWork(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }

            return _queueService.CanUser(session, queueId, QueuePrivileges.CanExecuteSystemTasks);
        }

        /// <summary>
        /// Checks if a user can execute system workitems in a queue. In order to do this, the queue in which the item resides is checked to
        /// see if the user can use it, and have system priviledges.  If the user can not,
        /// PermissionException is raised.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        public void VerifyCanUserExecuteSystemWork(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            if (!CanUserExecuteSystemWork(session, queueId))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to execute a system work in queue {queueId}",
                        LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to execute system work in the queue");
            }
        }

        /// <summary>
        /// Checks if a user can perform load balancing administration in a queue. In order to do this, the queue in which the item resides is checked to
        /// see if the user can use it, and have queue manger priviledges. Note that this method does not consider if the user has permission to access workflow.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        /// <returns>True or false</returns>
        public bool CanPerformLoadBalancingAdministration(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            // Unlike the other queue checks, this one requires a session license rather than a
            // database license.
            if (!IsSessionLicensedForWorkflow(session))
            {
                return false;
            }

            return _queueService.CanUser(session, queueId, QueuePrivileges.CanPerformLoadBalancingAdministration);
        }

        /// <summary>
        /// Checks if a user can perform load balancing administration in a queue. In order to do this, the queue in which the item resides is checked to
        /// see if the user can use it, and have queue manger priviledges.  If the user can not,
        /// PermissionException is raised. Note that this method does not consider if the user has permission to access workflow.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        public void VerifyCanPerformLoadBalancingAdministration(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            if (!CanPerformLoadBalancingAdministration(session, queueId))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to do load-balance administration in queue {queueId}",
                        LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to do load-balance administration in the queue");
            }
        }

        /// <summary>
        /// Checks if a user can perform ownership administration in a queue. In order to do this, the queue in which the item resides is checked to
        /// see if the user can use it, and have canPerformOwnershipAdministration queue privilege.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        /// <returns>True or false</returns>
        public bool CanPerformOwnershipAdministration(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }

            return _queueService.CanUser(session, queueId, QueuePrivileges.CanPerformOwnershipAdministration);
        }

        /// <summary>
        /// Checks if a user can perform ownership administration in a queue. In order to do this, the queue in which the item resides is checked to
        /// see if the user can use it, and have CanPerformOwnershipAdministration queue privilege.  If the user can not,
        /// a PermissionException is raised.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        public void VerifyCanPerformOwnershipAdministration(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            if (!CanPerformOwnershipAdministration(session, queueId))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to do ownership administration in queue {queueId}",
                        LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to do ownership administration in the queue");
            }
        }

        /// <summary>
        /// Checks if a user can route work items. In order to do this, the queue in which the items reside is checked to
        /// see if the user has CanRouteQueueItems queue privilege.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        /// <returns>True or false</returns>
        public bool CanRouteWorkItem(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }

            return _queueService.CanUser(session, queueId, QueuePrivileges.CanRouteQueueItems);
        }

        /// <summary>
        /// Checks if a user can route workitems. In order to do this, the queue in which the item resides is checked to
        /// see if the user can has the permission to use it, and have CanRouteQueueItems queue privilege.  If the user can not,
        /// PermissionException is raised.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="queueId">Queue ID</param>
        public void VerifyCanRouteWorkItem(ISession session, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));
            if (!CanRouteWorkItem(session, queueId))
            {
                ErrorViewerWriter.Write(
                        0,
                        $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to route workitems in queue {queueId}",
                        LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to route workitems in the queue");
            }
        }
        #endregion Queue permissions

        #region ApprovalManagement

        /// <summary>
        /// Returns whether or not a database is licensed for Approval Management
        /// </summary>
        /// <param name="dataSourceName">DataSourceName</param>
        /// <returns>Returns whether or not a datasource is licensed to use Workflow Approvals.</returns>
        public bool IsDatabaseLicensedForApprovalManagement(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // The approval management license is checked on its own here.
            // IsDatabaseLicensedForWorkflowApprovals also requires the workflow license.
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(ProductType.AutoApproveWF);
        }

        /// <summary>
        /// Returns whether or not a session has Approval Management licensed
        /// </summary>
        /// <param name="session"></param>
        /// <returns>Returns whether or not a session is licensed for workflow approvals.</returns>
        public bool IsSessionLicensedForApprovalManagement(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            var managedSession = (Session)session;
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(managedSession, ProductType.AutoApproveWF);
        }

        /// <summary>
        /// Verifies whether the database is licensed for Approval Management.
        /// </summary>
        /// <param name="dataSourceName">DataSourceName</param>
        public void VerifyDatabaseIsLicensedForApprovalManagement(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            if (!IsDatabaseLicensedForApprovalManagement(dataSourceName))
            {
                throw new Exception("Database is not licensed for workflow approval management");
            }
        }

        /// <summary>
        /// Checks if database is licensed for workflow approval management.
        /// </summary>
        /// <param name="session">ISession</param>
        /// <returns>Returns whether or not a datasource is licensed to use workflow approvals.</returns>
        public bool IsDatabaseLicensedForWorkflowApprovals(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // Both licenses are required. Workflow is checked first, so a database without it
            // never reaches the approval check.
            if (!IsDatabaseLicensedForWorkflow(session.DataSourceName))
            {
                return false;
            }
            if (!IsDatabaseLicensedForApprovalManagement(session.DataSourceName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if database is licensed for workflow approval management. If not it throws a PermissionException.
        /// </summary>
        /// <param name="session">ISession</param>
        public void VerifyIsDatabaseLicensedForWorkflowApprovals(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            if (!IsDatabaseLicensedForWorkflowApprovals(session))
            {
                ErrorViewerWriter.Write(
                     0,
                     $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to use workflow approval management client configuration",
                     LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to use workflow approval management client configuration");
            }
        }

        /// <summary>
        /// Checks if a session has workfow and workflow approval management license.
        /// </summary>
        /// <param name="session">ISession</param>
        /// <returns>Returns whether or not a datasource is licensed to use workflow approvals.</returns>
        public bool IsSessionLicensedForWorkflowApprovals(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // The session must have the workflow license and the approval management license
            // accessible. Either missing returns false.
            if (!IsSessionLicensedForWorkflow(session))
            {
                return false;
            }
            if (!IsSessionLicensedForApprovalManagement(session))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if a session has workfow and workflow approval management license. If not it throws a PermissionException.
        /// </summary>
        /// <param name="session">ISession</param>
        public void VerifyIsSessionLicensedForWorkflowApprovals(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            if (!IsSessionLicensedForWorkflowApprovals(session))
            {
                ErrorViewerWriter.Write(
                     0,
                     $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to use workflow approval management client configuration",
                     LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to use workflow approval management client configuration");
            }
        }

        /// <summary>
        /// Checks if a user has permission to configure an approval process. Note that this method does not consider
        /// if the user has permission to access workflow.
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="processId">The approval process ID</param>
        /// <returns></returns>
        public bool CanConfigureApprovalProcessInClient(ISession session, long processId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(processId, nameof(processId));
            // Approval process configuration needs both session licenses before the group cache is
            // consulted.
            if (!IsSessionLicensedForWorkflowApprovals(session))
            {
                return false;
            }
            var cachedPermissions = GetCachedPermissions(session.DataSourceName);
            return cachedPermissions.CanConfigureApprovalProcess(session, processId);
        }

        /// <summary>
        /// Checks if the user has permission to configure the given approval process.
        /// If not it throws a PermissionException
        /// </summary>
        /// <param name="session">(required) ISession - the session</param>
        /// <param name="processId">The approval process ID</param>
        /// <returns></returns>
        public void VerifyCanConfigureApprovalProcessInClient(ISession session, long processId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(processId, nameof(processId));
            if (!CanConfigureApprovalProcessInClient(session, processId))
            {
                ErrorViewerWriter.Write(
                     0,
                     $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to configure approval process ID {processId}",
                     LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to configure the approval process");
            }
        }

        /// <summary>
        /// Check if the session can set hte delegationinfo for an approval process.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="processId"></param>
        /// <returns></returns>
        public bool CanSetDelegationInfoForApprovalProcess(ISession session, long processId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(processId, nameof(processId));
            if (!IsSessionLicensedForWorkflowApprovals(session))
            {
                return false;
            }
            // Delegation is allowed only for processes the approval service lists as delegable for
            // this session.
            return _workflowApprovalService.GetDelegationApprovalProcessesForSession(session).Find(processId) != null;
        }

        /// <summary>
        /// Verifies whether the user can set the delegation information for the approval process.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="processId"></param>
        /// <exception cref="PermissionException">
        /// User does not have the required permissions to set the delegation for the approval process
        /// </exception>
        public void VerifyCanSetDelegationInfoForApprovalProcess(ISession session, long processId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(processId, nameof(processId));
            if (!CanSetDelegationInfoForApprovalProcess(session, processId))
            {
                ErrorViewerWriter.Write(
                     0,
                     $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to set the delegation for approval process ID {processId}",
                     LogLevel.Error);
                throw new PermissionException("User does not have the required permissions to set the delegation for the approval process");
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Group-based life cycle and approval process permissions for one data source. The maps
        /// are loaded once and then read by every session that uses that data source.
        /// </summary>
        private class CachedPermissions
        {
            private readonly string _dataSourceName;
            private readonly IPermissionServiceDataAccess _permissionsServiceDataAccess;
            private readonly IQueueProvider _queueProvider;
            private readonly IApprovalsDataAccess _approvalsDataAccess;
            private readonly ISystemPropertiesProvider _systemPropertiesProvider;
            private bool _isInitialized = false;
            private readonly object _lock = new object();
            private readonly Dictionary<long, HashSet<long>> _userId2UserGroupIdList = new Dictionary<long, HashSet<long>>();
            private readonly HashSet<long> _lifeCycleIdList = new HashSet<long>();
            private readonly Dictionary<long, HashSet<long>> _userGroupId2ExecuteLifeCycleIdList = new Dictionary<long, HashSet<long>>();
            private readonly Dictionary<long, HashSet<long>> _userGroupId2ConfigLifeCycleIdList = new Dictionary<long, HashSet<long>>();
            private readonly Dictionary<long, HashSet<long>> _userGroupId2ConfigLifeCycleIdSecondaryList = new Dictionary<long, HashSet<long>>();
            private readonly HashSet<long> _approvaProcessIdList = new HashSet<long>();
            private readonly Dictionary<long, HashSet<long>> _userGroupId2ConfigApprovalProcessIdList = new Dictionary<long, HashSet<long>>();

            private CachedPermissions(
                string dataSourceName,
                IPermissionServiceDataAccess permissionsServiceDataAccess,
                IQueueProvider queueProvider,
                IApprovalsDataAccess approvalsDataAccess,
                Meldanix.Providers.ISystemPropertiesProvider systemPropertiesProvider)
            {
                Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
                Guard.VerifyArgumentNotNull(permissionsServiceDataAccess, nameof(permissionsServiceDataAccess));
                Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
                Guard.VerifyArgumentNotNull(approvalsDataAccess, nameof(approvalsDataAccess));
                Guard.VerifyArgumentNotNull(systemPropertiesProvider, nameof(systemPropertiesProvider));
                _dataSourceName = dataSourceName;
                _permissionsServiceDataAccess = permissionsServiceDataAccess;
                _queueProvider = queueProvider;
                _approvalsDataAccess = approvalsDataAccess;
                _systemPropertiesProvider = systemPropertiesProvider;
            }

            /// <summary>
            /// Entry point for the per-data-source permission cache. Every PermissionService call
            /// for the same data source shares the returned instance and the maps it holds.
            /// </summary>
            public static CachedPermissions GetPermissions(
                string dataSourceName,
                IPermissionServiceDataAccess permissionsServiceDataAccess,
                IQueueProvider queueProvider,
                IApprovalsDataAccess approvalsDataAccess,
                ISystemPropertiesProvider systemPropertiesProvider)
            {
                Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
                Guard.VerifyArgumentNotNull(permissionsServiceDataAccess, nameof(permissionsServiceDataAccess));
                Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
                Guard.VerifyArgumentNotNull(approvalsDataAccess, nameof(approvalsDataAccess));
                Guard.VerifyArgumentNotNull(systemPropertiesProvider, nameof(systemPropertiesProvider));
                ServerCache cache = Globals.GetCache(dataSourceName);

                // One CachedPermissions instance is kept per data source under
                // CacheKey.CachedPermissions. The delegate builds a new instance, and whatever
                // instance the cache holds is returned through permissions.
                cache.TryAddItem<CachedPermissions>(
                    CacheKey.CachedPermissions,
                    delegate ()
                    {
                        return new CachedPermissions(
                            dataSourceName,
                            permissionsServiceDataAccess,
                            queueProvider,
                            approvalsDataAccess,
                            systemPropertiesProvider
                            );
                    },
                    out CachedPermissions permissions);
                return permissions;
            }

            /// <summary>
            /// Builds the group-to-life-cycle and group-to-approval-process maps once per cached
            /// instance. It uses double-checked locking so only the first caller loads from the
            /// data source. _isInitialized is set only after both loops finish. If a load throws,
            /// the flag stays false and the next caller runs the load again. Re-adding ids then has
            /// no effect, because the sets are HashSets and new dictionary entries are only added
            /// after TryGetValue misses.
            /// </summary>
            private void EnsureInitialized()
            {
                if (!_isInitialized)
                {
                    lock (_lock)
                    {
                        if (!_isInitialized)
                        {
                            // The WorkflowConfigurationRights switch is read once here. The flag
                            // mapping below is fixed for the life of this cached instance, so a
                            // later change to the system property does not reach these maps.
                            var workflowConfigRights = _systemPropertiesProvider.GetSystemProperties(_dataSourceName).WorkflowConfigurationRights;

                            foreach (var tuple in _permissionsServiceDataAccess.GetAllLifeCycleUserGroupPermissions(_dataSourceName))
                            {
                                long lifeCycleId = tuple.Item1;
                                long userGroupID = tuple.Item2;
                                long lifeCycleUserGroupFlagValue = tuple.Item3;

                                _lifeCycleIdList.Add(lifeCycleId);
                                // A row with user group ID 0 only registers the life cycle in
                                // _lifeCycleIdList. It grants no group anything.
                                if (userGroupID != 0)
                                {
                                    UserGLCConfigRightsFlags userGroupFlags = UserGLCConfigRightsFlags.None;
                                    if (workflowConfigRights)
                                    {
                                        // With configuration rights on, a row that has neither
                                        // EnableAssign nor EnableModify set is treated as having
                                        // both. For example, a stored flag value of 0 becomes
                                        // EnableAssign | EnableModify. Any row with at least one
                                        // of the two bits keeps its stored flags as they are.
                                        if ((lifeCycleUserGroupFlagValue & (int)UserGLCConfigRightsFlags.EnableAssign) == 0 && (lifeCycleUserGroupFlagValue & (int)UserGLCConfigRightsFlags.EnableModify) == 0)
                                        {
                                            userGroupFlags = UserGLCConfigRightsFlags.EnableAssign | UserGLCConfigRightsFlags.EnableModify;
                                        }
                                        else
                                        {
                                            userGroupFlags = (UserGLCConfigRightsFlags)lifeCycleUserGroupFlagValue;
                                        }
                                    }
                                    else
                                    {
                                        // With configuration rights off, the stored flag value is
                                        // ignored and every group row grants both rights.
                                        userGroupFlags = (UserGLCConfigRightsFlags.EnableAssign | UserGLCConfigRightsFlags.EnableModify);
                                    }

                                    // EnableAssign places the life cycle in the group's configure
                                    // map, which ConfigLifeCycle lookups read.
                                    if (FlagUtility.IsFlagSet(userGroupFlags, UserGLCConfigRightsFlags.EnableAssign))
                                    {
                                        if (!_userGroupId2ConfigLifeCycleIdList.TryGetValue(userGroupID, out HashSet<long> lifeCycleIdList))
                                        {
                                            lifeCycleIdList = new HashSet<long>();
                                            _userGroupId2ConfigLifeCycleIdList.Add(userGroupID, lifeCycleIdList);
                                        }
                                        lifeCycleIdList.Add(lifeCycleId);
                                    }
                                    // EnableModify places the life cycle in the group's execute
                                    // map, which UseLifeCycle lookups read.
                                    if (FlagUtility.IsFlagSet(userGroupFlags, UserGLCConfigRightsFlags.EnableModify))
                                    {
                                        if (!_userGroupId2ExecuteLifeCycleIdList.TryGetValue(userGroupID, out HashSet<long> lifeCycleIdList))
                                        {
                                            lifeCycleIdList = new HashSet<long>();
                                            _userGroupId2ExecuteLifeCycleIdList.Add(userGroupID, lifeCycleIdList);
                                        }
                                        lifeCycleIdList.Add(lifeCycleId);
                                    }
                                }
                            }

                            // Approval processes have no flags. Every non-zero group row grants
                            // configure access to that process.
                            foreach (var tuple in _approvalsDataAccess.GetAllApprovalProcessUserGroupPermissions(_dataSourceName))
                            {
                                long approvalProcessId = tuple.Item1;
                                long userGroupID = tuple.Item2;
                                _approvaProcessIdList.Add(approvalProcessId);
                                if (userGroupID != 0)
                                {
                                    if (!_userGroupId2ConfigApprovalProcessIdList.TryGetValue(userGroupID, out HashSet<long> approvalProcessIdList))
                                    {
                                        approvalProcessIdList = new HashSet<long>();
                                        _userGroupId2ConfigApprovalProcessIdList.Add(userGroupID, approvalProcessIdList);
                                    }
                                    approvalProcessIdList.Add(approvalProcessId);
                                }
                            }

                            _isInitialized = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Managers, administrators and service accounts get every known life cycle. Everyone
            /// else gets only the life cycles mapped to their user groups.
            /// </summary>
            public IEnumerable<long> GetLifeCycleIdsForUser(ISession session, LifeCyclePermissionType permissionType)
            {
                Guard.VerifyArgumentNotNull(session, nameof(session));

                switch (permissionType)
                {
                    case LifeCyclePermissionType.UseLifeCycle:
                        if (CanUseAllLifeCyclesInClient(session))
                        {
                            return _lifeCycleIdList;
                        }
                        break;
                    case LifeCyclePermissionType.ConfigLifeCycle:
                        if (CanConfigureAllLifeCycles(session))
                        {
                            return _lifeCycleIdList;
                        }
                        break;
                    default:
                        // Only UseLifeCycle and ConfigLifeCycle are supported. Any other value
                        // throws here, before any data is loaded.
                        throw new Exception("Unknown life cycle permission type: " + permissionType);
                }

                EnsureInitialized();

                HashSet<long> userGroupIdList = GetUserGroupIdsForUser(session.User.ID);
                if (userGroupIdList == null)
                {
                    return Enumerable.Empty<long>();
                }

                Dictionary<long, HashSet<long>> groupId2lifeCycleList;
                switch (permissionType)
                {
                    case LifeCyclePermissionType.UseLifeCycle:
                        groupId2lifeCycleList = _userGroupId2ExecuteLifeCycleIdList;
                        break;
                    case LifeCyclePermissionType.ConfigLifeCycle:
                        groupId2lifeCycleList = _userGroupId2ConfigLifeCycleIdList;
                        break;
                    default:
                        throw new Exception("Unknown life cycle permission type: " + permissionType);
                }
                return GetItemIdsForUserGroupIds(userGroupIdList, groupId2lifeCycleList);
            }

            public bool IsWorkflowConfigurationAdministrator(ISession session)
            {
                Guard.VerifyArgumentNotNull(session, nameof(session));
                return session.User.IsWorkflowConfigurationAdministrator;
            }

            /// <summary>
            /// Managers, administrators and service accounts may use every life cycle. Everyone
            /// else is checked per life cycle.
            /// </summary>
            public bool CanUseAllLifeCyclesInClient(ISession session)
            {
                Guard.VerifyArgumentNotNull(session, nameof(session));
                if (session.User.IsManagerOrAdministrator || session.User.IsServiceAccount)
                {
                    return true;
                }
                return session.User.IsServiceAccount;
            }

            // this check is checking the standard configure security right.
            public bool CanConfigureWorkflow(ISession sessionIn)
            {
                Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
                var managedSession = (Session)sessionIn;
                // Holding either WorkflowConfiguration or WorkflowAdministration is enough.
                if (User.AccessPermissions(managedSession, ConfigurationRight.WorkflowConfiguration) ||
                    User.AccessPermissions(managedSession, ConfigurationRight.WorkflowAdministration))
                {
                    return true;
                }
                return false;
            }

            public bool CanConfigureAllLifeCycles(ISession sessionIn)
            {
                Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
                var managedSession = (Session)sessionIn;
                if (managedSession.User.IsManagerOrAdministrator || managedSession.User.IsServiceAccount)
                {
                    return true;
                }

                if (managedSession.User.IsServiceAccount)
                {
                    return true;
                }

                // Apart from managers, administrators and service accounts, configuring all life
                // cycles needs the general workflow configure right first.
                if (!CanConfigureWorkflow(managedSession))
                {
                    return false;
                }

                // In configuration-rights mode, only workflow configuration administrators
                // configure all life cycles. Otherwise, holding WorkflowConfiguration itself is
                // enough.
                if (_systemPropertiesProvider.GetSystemProperties(_dataSourceName).WorkflowConfigurationRights)
                {
                    // Workflow configuration rights support is on
                    if (IsWorkflowConfigurationAdministrator(managedSession))
                    {
                        return true;
                    }
                }
                else
                {
                    // check if we have standard configure security right
                    if (User.AccessPermissions(managedSession, ConfigurationRight.WorkflowConfiguration))
                    {
                        return true;
                    }
                }
                return false;
            }

            public bool CanUseLifeCycle(ISession sessionIn, long lifeCycleId, PermissionOptions options)
            {
                Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
                Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleId, nameof(lifeCycleId));
                Guard.VerifyArgumentNotNull(options, nameof(options));

                var session = (Session)sessionIn;
                if (CanUseAllLifeCyclesInClient(sessionIn))
                {
                    return true;
                }
                // The client-access check is optional. When it is on, the user needs at least one
                // of the two workflow client privileges, with overrides applied.
                if (options.IncludeCheckForUserAccessToWorkflowClient &&
                    !User.AccessPermissionsWithOverrides(session, ClientPrivilege.HxWorkflowManagement) &&
                    !User.AccessPermissionsWithOverrides(session, ClientPrivilege.HxWorkflowUser))
                {
                    return false;
                }

                // With the life cycle check off, a user who passes the earlier checks may use any
                // life cycle ID, including one that does not exist.
                return options.IncludeCheckForUserAccessToLifeCycle
                    ? GetLifeCycleIdsForUser(sessionIn, LifeCyclePermissionType.UseLifeCycle).Contains(lifeCycleId)
                    : true;
            }

            public bool CanConfigureLifeCycle(ISession session, long lifeCycleId)
            {
                Guard.VerifyArgumentNotNull(session, nameof(session));
                Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleId, nameof(lifeCycleId));
                if (CanConfigureAllLifeCycles(session))
                {
                    return true;
                }
                // Group-based life cycle configuration still requires the general workflow
                // configure right.
                if (!CanConfigureWorkflow(session))
                {
                    return false;
                }
                // The initial group map is tried first. The secondary per-life-cycle lookup below
                // runs only when that map does not grant the right.
                if (GetLifeCycleIdsForUser(session, LifeCyclePermissionType.ConfigLifeCycle).Contains(lifeCycleId))
                {
                    return true;
                }

                HashSet<long> userGroupIdList = GetUserGroupIdsForUser(session.UserID);
                if (userGroupIdList == null)
                {
                    return false;
                }

                // search queue life cycle for lifecycle the user can use because of a user group the user is in
                lock (_lock)
                {
                    // The secondary map is filled lazily, one life cycle at a time, under _lock. A
                    // life cycle already loaded for one of the user's groups is answered here
                    // without a data source call.
                    if (GetItemIdsForUserGroupIds(userGroupIdList, _userGroupId2ConfigLifeCycleIdSecondaryList).Contains(lifeCycleId))
                    {
                        return true;
                    }
                    var workflowConfigRights = _systemPropertiesProvider.GetSystemProperties(_dataSourceName).WorkflowConfigurationRights;

                    foreach (var tuple in _permissionsServiceDataAccess.GetUserGroupPermissionsForLifeCycleId(_dataSourceName, lifeCycleId))
                    {
                        long userGroupID = tuple.Item1;
                        long lifeCycleUserGroupFlagValue = tuple.Item2;

                        if (userGroupID != 0)
                        {
                            bool canConfigLifeCycle = false;
                            if (workflowConfigRights)
                            {
                                // In configuration-rights mode a group may configure the life
                                // cycle when its flag value is 0 or has EnableAssign set. For
                                // example, 0 allows it, EnableAssign alone allows it, and
                                // EnableModify alone does not.
                                canConfigLifeCycle = lifeCycleUserGroupFlagValue == 0 || FlagUtility.IsFlagSet(lifeCycleUserGroupFlagValue, UserGLCConfigRightsFlags.EnableAssign);
                            }
                            else
                            {
                                // With configuration rights off, any non-zero group row for the
                                // life cycle allows configuring it.
                                canConfigLifeCycle = true;
                            }
                            if (canConfigLifeCycle)
                            {
                                if (!_userGroupId2ConfigLifeCycleIdSecondaryList.TryGetValue(userGroupID, out HashSet<long> lifeCycleIdList))
                                {
                                    lifeCycleIdList = new HashSet<long>();
                                    _userGroupId2ConfigLifeCycleIdSecondaryList.Add(userGroupID, lifeCycleIdList);
                                }
                                lifeCycleIdList.Add(lifeCycleId);
                            }
                        }

                    }
                    // Answers from the map just updated, so groups added for this life cycle in
                    // the loop above are included.
                    return GetItemIdsForUserGroupIds(userGroupIdList, _userGroupId2ConfigLifeCycleIdSecondaryList).Contains(lifeCycleId);
                }
            }

            public IEnumerable<long> GetApprovalProcessIdsForUser(ISession session)
            {
                Guard.VerifyArgumentNotNull(session, nameof(session));
                EnsureInitialized();
                HashSet<long> userGroupIdList = GetUserGroupIdsForUser(session.User.ID);
                if (userGroupIdList == null)
                {
                    return Enumerable.Empty<long>();
                }
                return GetItemIdsForUserGroupIds(userGroupIdList, _userGroupId2ConfigApprovalProcessIdList);
            }

            /// <summary>
            /// Approval process configuration is decided only by group membership. There is no
            /// bypass for managers or administrators.
            /// </summary>
            public bool CanConfigureApprovalProcess(ISession session, long approvalProcessId)
            {
                Guard.VerifyArgumentNotNull(session, nameof(session));
                Guard.VerifyArgumentGreaterThanEqualZero(approvalProcessId, nameof(approvalProcessId));
                return GetApprovalProcessIdsForUser(session).Contains(approvalProcessId);
            }

            /// <summary>
            /// Given a list of userGroupIds, and a map of userGroupIds to item IDs this maps them to give you the
            /// corresponding item IDs for the specified user group IDs.
            /// </summary>
            /// <param name="userGroupIdList">List of userGroup IDs to get the items where they have permission and would apply based on the map.</param>
            /// <param name="map">One of _userGroupId2ExecuteLifeCycleIdList, _userGroupId2ConfigLifeCycleIdList, _userGroupId2ConfigLifeCycleIdSecondaryList or _userGroupId2ConfigApprovalProcessIdList</param>
            /// <returns>IEnumerable{long}</returns>
            private IEnumerable<long> GetItemIdsForUserGroupIds(IEnumerable<long> userGroupIdList, Dictionary<long, HashSet<long>> map)
            {
                Guard.VerifyArgumentNotNull(userGroupIdList, nameof(userGroupIdList));
                Guard.VerifyArgumentNotNull(map, nameof(map));

                var itemIdList = new HashSet<long>();

                foreach (long userGroupId in userGroupIdList)
                {
                    if (map.TryGetValue(userGroupId, out HashSet<long> idList))
                    {
                        itemIdList.AddRange(idList);
                    }
                }

                // The result is the union over all of the user's groups. For example, groups {1,
                // 2} with 1→{10, 11} and 2→{11, 12} give {10, 11, 12}. Groups missing from the map
                // contribute nothing.
                return itemIdList;
            }

            private HashSet<long> GetUserGroupIdsForUser(long userId)
            {
                Guard.VerifyArgumentGreaterThanEqualZero(userId, nameof(userId));
                // Group memberships are loaded per user on first use and kept for the life of this
                // cached instance. The TryGetValue under the lock stops two threads from
                // both adding the same user, which would make Dictionary.Add throw.
                HashSet<long> idList;
                lock (_lock)
                {
                    if (!_userId2UserGroupIdList.TryGetValue(userId, out idList))
                    {
                        // A user with no groups gets an empty set, not null. A user ID seen
                        // once is never queried again.
                        idList = new HashSet<long>(_permissionsServiceDataAccess.GetUserGroupIdsForUser(_dataSourceName, userId));
                        _userId2UserGroupIdList.Add(userId, idList);
                    }
                }
                return idList;
            }
        }
    }
}
