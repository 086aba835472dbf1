/*
 * Exposes the Execute Script task type to the scheduler. It reads, saves, deletes and reports task
 * configurations through a scheduler data access, which the injected factory creates on each call
 * for the session's data source. When a run is requested, it wraps a stored configuration in a
 * SchedulableUnityScript. Lookups that need the script-specific configuration go through
 * getAndValidateTaskConfiguration, so a missing or differently typed record fails with a scheduler
 * configuration exception rather than a null. Whether the task type is offered depends only on
 * whether the session's data source is licensed for the Automation product.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Unity;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Core.Unity;
using Meldanix.Core.Unity.Data;
using Meldanix.Localization;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Applications.Unity.Scheduler
{
    /// <summary>
    /// Describes a schedulable task for the scheduling module to use.
    /// </summary>
    public class ExecuteScriptSchedulerTaskMeta : ISchedulerTaskMeta
    {
        /// <summary>
        /// Used by getDataAccess on every call; assigned once in the constructor and kept non-null
        /// by the guard there.
        /// </summary>
        readonly SchedulerDataAccessFactory _dataAccessFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteScriptSchedulerTaskMeta"/> class.
        /// </summary>
        public ExecuteScriptSchedulerTaskMeta()
            : this(SchedulerDataAccessFactory.Default)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteScriptSchedulerTaskMeta"/> class.
        /// </summary>
        /// <param name="factory">The factory that will be used to create instances of an <see cref="ISchedulerDataAccess"/> implementation.</param>
        public ExecuteScriptSchedulerTaskMeta(SchedulerDataAccessFactory factory)
        {
            // Rejecting a null factory here is why getDataAccess needs no null check of its own.
            Guard.VerifyArgumentNotNull(factory, "factory");
            _dataAccessFactory = factory;
        }

        /// <inheritdoc />
        public string ProcessedCountLabel
        {
            get
            {
                return Strings.GetString("STR_RC_ITEMS_PROCESSED");
            }
        }

        /// <inheritdoc />
        public void DeleteTaskConfiguration(Session session, long taskId)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // The data access reports failure as false instead of throwing, so a false result is
            // turned into an InvalidOperationException naming the task ID.
            if (!getDataAccess(session).DeleteConfiguration(taskId))
            {
                throw new System.InvalidOperationException(
                    string.Format("Could not delete task {0}.", taskId));
            }
        }

        /// <inheritdoc />
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // Validation throws before anything is built, so a SchedulableUnityScript is never
            // created around a null or foreign configuration.
            var scriptTaskConfiguration = getAndValidateTaskConfiguration(session, taskId);
            return new SchedulableUnityScript(scriptTaskConfiguration);
        }
        
        /// <inheritdoc />
        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_RC_UNITY_SCRIPT");
        }

        /// <inheritdoc />
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(element, "element");
            
            // Throw an exception if the data cannot be parsed as we don't want to create invalid data.
            return new ExecuteScriptTaskConfiguration(element);
        }

        /// <inheritdoc />
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // Returns whatever the data access yields for the ID, with no type check; callers that
            // need the script-specific settings use getAndValidateTaskConfiguration.
            return getDataAccess(session).GetConfiguration(taskId);
        }

        /// <inheritdoc />
        public bool IsAvailableToUser(Session session)
        {
            // A null session is answered with false rather than an exception, so the license check
            // only ever sees a real session.
            if (session == null)
            {
                return false;
            }

            return isUserLicensedForAutomation(session);
        }

        /// <inheritdoc />
        public void OnCacheReset(string dataSourceName)
        {
        }

        /// <inheritdoc />
        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Only the script task's own configuration type can be stored; any other
            // ISchedulerTaskConfiguration is rejected with an ArgumentException.
            var config = configuration as ExecuteScriptTaskConfiguration;
            if (config == null)
            {
                throw new System.ArgumentException("Configuration was not an instance of ExecuteScriptTaskConfiguration.", "configuration");
            }

            // The taskId argument overwrites any ID already on the passed object, so the caller's
            // configuration instance is changed before it is saved.
            config.TaskID = taskId;
            getDataAccess(session).SetTaskConfiguration(config);
        }

        /// <inheritdoc />
        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(report, "report");

            var cfg = getAndValidateTaskConfiguration(session, taskId);

            // The report value is the scripted operation's name, or null when no operation matches
            // the stored OperationID.
            report.Add(ReportItemNameValue.Create(
                Strings.GetString("STR_SCRIPT"),
                getScriptedOperationName(session, cfg.OperationID)));
        }

        ExecuteScriptTaskConfiguration getAndValidateTaskConfiguration(Session session, long taskID)
        {
            // The as-cast turns both a missing record and a record of another task type into null,
            // and both end in the same exception.
            var cfg = GetTaskConfiguration(session, taskID) as ExecuteScriptTaskConfiguration;
            if (cfg == null)
            {
                throw new Core.Scheduler.Exceptions.SchedulableTaskConfigurationException(
                    $"Could not find an Execute Script task configuration with ID {taskID}.");
            }

            return cfg;
        }

        ISchedulerDataAccess getDataAccess(Session session)
        {
            // A new data access is created on every call, chosen only by the session's data source
            // name.
            return _dataAccessFactory.Create(session.DataSourceName);
        }

        static bool isUserLicensedForAutomation(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // The license manager is looked up per data source, so availability can differ from
            // one data source to another.
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(
                Meldanix.ProductType.Automation);
        }

        static string getScriptedOperationName(Session session, long operationID)
        {
            var so = ScriptedOperation.GetOperationByID(session, operationID);
            if (so == null)
            {
                // Returning null lets the report still be written when no operation matches the
                // ID.
                return null;
            }

            return so.Name;
        }
    }
}
