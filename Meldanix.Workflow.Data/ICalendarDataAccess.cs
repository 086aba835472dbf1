namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for accessing calendar information
    /// </summary>
    internal interface ICalendarDataAccess
    {
        /// <summary>
        /// Gets the calendar id for a life cycle
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="lifeCycleID">The life cycle id</param>
        /// <returns>The calendar id</returns>
        long GetCalendarIDForLifeCycle(string dataSourceName, long lifeCycleID);

        /// <summary>
        /// Gets the calendar id for a life cycle and institution
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="lifeCycleID">The life cycle id</param>
        /// <param name="institutionID">The institution id</param>
        /// <returns>The calendar id</returns>
        long GetCalendarIDForLifeCycle(string dataSourceName, long lifeCycleID, long institutionID);
    }
}
