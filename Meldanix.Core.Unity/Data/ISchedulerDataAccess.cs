namespace Meldanix.Core.Unity.Data
{
    /// <summary>
    /// Unity scheduler data layer interface.
    /// </summary>
    public interface ISchedulerDataAccess
    {
        /// <summary>
        /// Deletes a task configuration.
        /// </summary>
        /// <param name="taskID"> The ID of the task. </param>
        /// <returns>
        /// True if the configuration was deleted;
        /// otherwise false if it was not found.
        /// </returns>
        bool DeleteConfiguration(
            long taskID);

        /// <summary>
        /// Gets a task configuration.
        /// </summary>
        /// <param name="taskID"> The ID of the task. </param>
        /// <returns>
        /// The matching task configuration or null.
        /// </returns>
        Meldanix.Common.Core.Scheduler.Unity.ExecuteScriptTaskConfiguration GetConfiguration(
            long taskID);

        /// <summary>
        /// Sets a task configuration.
        /// </summary>
        /// <param name="configuration"> The configuration to save. </param>
        void SetTaskConfiguration(
            Meldanix.Common.Core.Scheduler.Unity.ExecuteScriptTaskConfiguration configuration);
    }
}
