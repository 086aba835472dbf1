using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    ///  Class to provide scheduler service elements
    /// </summary>
    public interface IUnitySchedulerContext
    {
        /// <summary>
        /// Retrieve the <see cref="AggregateDataObject"/> representing the service 
        /// adhoc schedules related to tasks assigned to the service 
        /// </summary>
        /// <param name="taskId">Unity task id</param>
        /// <returns>IEnumerable<AggregateDataObject>List of system tasks</returns>
        IEnumerable<AggregateDataObject> GetAdhocSchedulesAssignedToTask(long taskId);

        /// <summary>
        /// Retrieve the Execution Window Id of the task from UnityScriptedTask(Scheduler Service Tasks)
        /// </summary>
        /// <param name="taskId">Required Task Id param</param>
        /// <returns>SchedulerService</returns>
        AggregateDataObject TryGetAdhocExeuctionWindowIdForTask(long taskId);

        /// <summary>
        /// Retrieve Active Scheduler Services Count.
        /// </summary>  
        /// <param name="interval">Interval.</param>    
        /// <returns>Number of active scheduler services</returns>
        long GetActiveSchedulerServicesCount(TimeSpan interval); 
    }
}
