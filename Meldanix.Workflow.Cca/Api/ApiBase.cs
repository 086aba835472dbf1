/*
 * Factory methods that each build one service or data-access object for the workflow API classes
 * that derive from this type. Most take a data source name; a few take a session instead and read
 * what they need from it. Only the localized string provider is shared: one static instance is
 * returned on every call. Every other getter creates a new object per call, so two calls give two
 * independent objects, and a derived class that wants one object for several operations has to
 * keep the reference itself.
 */
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Workflow.Cca.Infrastructure.DataAccess;
using Meldanix.Workflow.Cca.Infrastructure.OnBase;
using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.Cca.Api
{
    internal class ApiBase
    {
        /// <summary>
        /// Created once when the type is initialized and shared by every ApiBase-derived instance
        /// in the process, whatever session or data source it serves; GetLocalizedStringProvider
        /// hands out this same object rather than building a new one like the other getters.
        /// </summary>
        private static ILocalizedStringProvider _localizedStringProvider = new LocalizedStringProvider();

        public ILocalizedStringProvider GetLocalizedStringProvider()
        {
            return _localizedStringProvider;
        }

        /// <summary>
        /// Each getter that takes dataSourceName passes only that name to the new object, so the
        /// object works against the data source named by the caller, normally the session's
        /// DataSourceName.
        /// </summary>
        public IClock GetClock(string dataSourceName)
        {
            return new Clock(dataSourceName);
        }

        public IUserInfoProvider GetUserInfoProvider(string dataSourceName)
        {
            return new UserInfoProvider(dataSourceName);
        }

        public ISystemReferentialIntegrityDataAccess GetSystemReferentialIntegrityDataAccess(string dataSourceName)
        {
            return new SystemReferentialIntegrityDataAccess(dataSourceName);
        }

        public ILifeCycleAnalyzerDataAccess GetLifeCycleAnalyzerDataAccess(string dataSourceName)
        {
            return new LifeCycleAnalyzerDataAccess(dataSourceName);
        }

        public IApiTaskAnalyzerDataAccess GetApiTaskAnalyzerDataAccess(string dataSourceName)
        {
            return new ApiTaskAnalyzerDataAccess(dataSourceName);
        }

        public ISystemTaskAnalyzerDataAccess GetSystemTaskAnalyzerDataAccess(string dataSourceName)
        {
            return new SystemTaskAnalyzerDataAccess(dataSourceName);
        }

        public ISystemEventAnalyzerDataAccess GetSystemEventAnalyzerDataAccess(string dataSourceName)
        {
            return new SystemEventAnalyzerDataAccess(dataSourceName);
        }

        public IOrphanItemsDataAccess GetOrphanItemsDataAccess(string dataSourceName)
        {
            return new OrphanItemsDataAccess(dataSourceName);
        }

        public IStaledRuleBasedLBAssignmentsDataAccess GetStaledRuleBasedLBAssignmentsDataAccess(string dataSourceName)
        {
            return new StaledRuleBasedLBAssignmentsDataAccess(dataSourceName);
        }

        public IWorkItemReferentialIntegrityDataAccess GetWorkItemReferentialIntegrityDataAccess(string dataSourceName)
        {
            return new WorkItemReferentialIntegrityDataAccess(dataSourceName);
        }

        public IItemRightsRefIntegrityDataAccess GetItemRightsRefIntegrityDataAccess(string dataSourceName)
        {
            return new ItemRightsRefIntegrityDataAccess(dataSourceName);
        }

        /// <summary>
        /// Session-based getters pass the whole session, not just its data source name, to the
        /// object they create.
        /// </summary>
        public IDocumentArchivalService GetDocumentArchivalService(Meldanix.Core.Session session)
        {
            return new DocumentArchivalService(session);
        }

        public IPermissionsService GetPermissionsService(Meldanix.Core.Session session)
        {
            // The second argument is an IPermissionService resolved from the shared service
            // provider at the moment of this call, not once when the type is set up.
            return new PermissionsService(session, Common.Core.ServiceProvider.GetRequiredService<IPermissionService>());
        }

        public IActionDataAccess GetActionDataAccess(string dataSourceName)
        {
            return new ActionDataAccess(dataSourceName);
        }

        public IRuleDataAccess GetRuleDataAccess(string dataSourceName)
        {
            return new RuleDataAccess(dataSourceName);
        }

        public ITaskListDataAccess GetTaskListDataAccess(string dataSourceName)
        {
            return new TaskListDataAccess(dataSourceName);
        }

        public ITimerDataAccess GetTimerDataAccess(string dataSourceName)
        {
            return new TimerDataAccess(dataSourceName);
        }

        /// <summary>
        /// A new scheduler administration object is built per call; ConfigurationApi and
        /// SystemIssuesApi ask for it inside the operations that need it.
        /// </summary>
        public IUnitySchedulerAdministration GetUnitySchedulerAdministration(Meldanix.Core.Session session)
        {
            return new UnitySchedulerAdministration(session);
        }

        public ISystemTaskScopeMigrationDataAccess GetSystemTaskScopeMigrationDataAccess(string dataSourceName)
        {
            return new SystemTaskScopeMigrationDataAccess(dataSourceName);
        }

        public ISystemEventScopeMigrationDataAccess GetSystemEventScopeMigrationDataAccess(string dataSourceName)
        {
            return new SystemEventScopeMigrationDataAccess(dataSourceName);
        }

        public ISystemTaskDataAccess GetSystemTaskDataAccess(string dataSourceName)
        {
            return new SystemTaskDataAccess(dataSourceName);
        }

        /// <summary>
        /// Takes no arguments, so the object it creates depends on neither session nor data source.
        /// </summary>
        public IOnBaseInformation GetOnBaseInformation()
        {
            return new Infrastructure.OnBase.OnBaseInformation();
        }

        public ISystemLockDataAccess GetSystemLockDataAccess(string dataSourceName)
        {
            return new SystemLockDataAccess(dataSourceName);
        }

        public ILifeCycleDataAccess GetLifeCycleDataAccess(string dataSourceName)
        {
            return new LifeCycleDataAccess(dataSourceName);
        }

        public ILifeCycleQueueDataAccess GetLifeCycleQueueDataAccess(Meldanix.Core.Session session)
        {
            // Needs both the data source name and the current user's ID, so session.User must be
            // set; a session without a user fails here with a NullReferenceException.
            return new LifeCycleQueueDataAccess(session.DataSourceName, session.User.ID);
        }

        public ISystemEventDataAccess GetSystemEventDataAccess(string dataSourceName)
        {
            return new SystemEventDataAccess(dataSourceName);
        }

        public IApiTaskDataAccess GetApiTaskDataAccess(string dataSourceName)
        {
            return new ApiTaskDataAccess(dataSourceName);
        }
    }
}
