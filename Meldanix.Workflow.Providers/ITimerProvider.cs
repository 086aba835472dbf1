namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides timers.
    /// </summary>
    public interface ITimerProvider {
        /// <summary>
        /// Retrieves the timer with the given ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The ID of the timer.</param>
        /// <returns>The requested timer.</returns>
        ITimer GetTimer(string dataSourceName, long id);
    }
}
