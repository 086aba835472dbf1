using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Scheduler.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Scheduler.Tasks.SystemSchedulerTasks.RemoveExpiredSessionInformation
{
	/// <summary>
	/// Represents the meta object for the remove expired session information task.
	/// </summary>
	[ExcludeFromCodeCoverage]
    public class RemoveExpiredSessionInformationTaskMeta : ISchedulerTaskMeta
	{
        /// <summary>
        /// Checks if the user can access this task type in the Client interface.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <returns>True if the user can see this task type in the client, false otherwise.</returns>
        public bool IsAvailableToUser(Session session)
        {
            // Like the other system cleanup tasks, this task type needs no privilege of its own.
            return true;
        }

		/// <summary>
        /// Finds the actual schedulable task itself.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        /// <returns>The schedulable task.</returns>
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            // The task ID is ignored because this task type has no stored configuration; every run
            // behaves the same.
            return new Schedulable(session);
        }

        /// <summary>
        /// Gets the task configuration, if any, for the given task.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        /// <returns>The task configuration for the existing task, or null if there is none.</returns>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            // Always null: this task type keeps no per-task configuration.
            return null;
        }

        /// <summary>
        /// Gets the task configuration for the given untyped Element.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="element">The untyped element.</param>
        /// <returns>The task configuration object for the given Element.</returns>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return null;
        }

        /// <summary>
        /// Updates the task configuration for the given task.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        /// <param name="configuration">The new configuration settings.</param>
        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
        }

        /// <summary>
        /// Deletes the task configuration for the given task.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        public void DeleteTaskConfiguration(Session session, long taskId)
        {
        }

        /// <summary>
        /// When a cache item is reset, this method is called in the SchedulerManager to handle any cache resets that have occurred on the
        /// specified data source.
        /// </summary>
        /// <remark>Implementors of this method should clear any cache items they maintain to keep them in-sync with other instances of OnBase.</remark>
        /// <param name="dataSourceName">The name of the data source.</param>
        public void OnCacheReset(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns the localized display name for this task type.
        /// </summary>
        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_SC_REMOVE_EXPIRED_SESSION_INFO");
        }

		/// <summary>
        /// Writes the task configuration to report.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        /// <param name="report">The report.</param>
        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
        }

		/// <summary>
		/// The label that will describe the "Processed" column in the Scheduler Queue and History tabs. If null, no additional information will be displayed in the "Processed" column.
		/// </summary>
		public string ProcessedCountLabel
		{
			get { return null; }
		}

        private class Schedulable : ISchedulable
        {
            private bool _wasCancelled;
            /// <summary>
            /// OnCancel sets this source; Execute only checks it between the cleanup steps below,
            /// so a step already running finishes before cancellation is seen.
            /// </summary>
            private readonly CancellationTokenSource _cts = new CancellationTokenSource();

            public Schedulable(Session session)
            {
            }

            public bool WasCancelled
            {
                get { return _wasCancelled; }
            }

            public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
            {
                // Only OperationCanceledException is caught; any other failure propagates to the
                // caller.
                try
                {
                    string dataSourceName = session.DataSourceName;
                    var dataAccess = new RemoveExpiredSessionInformationDataAccess(new DatabaseContext(dataSourceName));

                    //create a session from the session id
                    TrustedSessionFactory factory = new TrustedSessionFactory(dataSourceName);

                    //get expired authtoken & session info from the authtoken table
                    var expiredAuthtokens = dataAccess.GetExpiredAuthtokens();

                    //for each authtoken, disconnect session 
                    foreach (authtoken tokenToBeExpired in expiredAuthtokens)
                    {
                        //Create a session from the session GUID
                        var trustedSession = factory.CreateTrustedSession(session.DataSourceName, tokenToBeExpired.sessionid, tokenToBeExpired.authtokenid, tokenToBeExpired.usernum);
                        //Disconnect the session
                        trustedSession.Disconnect();
                    }

                    // Session disconnects happen before any cancellation check, so a cancel
                    // request cannot stop them part way.
                    dataAccess.RemoveExpiredWFSessionPropertyBagRows();
                    // Each check sits after a step, so a cancel takes effect at the next step
                    // boundary and the remaining deletions are skipped.
                    _cts.Token.ThrowIfCancellationRequested();

                    dataAccess.RemoveExpiredWFScopedPropertyBagRows();
                    _cts.Token.ThrowIfCancellationRequested();

                    dataAccess.RemoveExpiredWFTaskOperationRows();
                    _cts.Token.ThrowIfCancellationRequested();
                }
                catch (OperationCanceledException)
                {
                    // A cancelled run still returns 0 like a completed one; callers tell them
                    // apart through WasCancelled.
                    _wasCancelled = true;
                }

                // Always 0, which matches ProcessedCountLabel being null: no processed count is
                // reported.
                return 0;
            }

            public void OnCancel()
            {
                _cts.Cancel();
            }
        }
	}
}
