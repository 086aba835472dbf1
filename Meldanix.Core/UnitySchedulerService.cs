using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents Unity Scheduler Service utilities.
    /// </summary>
    public static class UnitySchedulerService
    {
        /// <summary>
        /// Checks if there are any Unity Scheduler Services that have been active within a specified time interval and
        /// logs an error message as a profile if none are found.
        /// </summary>
        /// <param name="intervalMinutes">The time interval in minutes to consider if Unity Scheduler Services are active or not.</param>
        /// <param name="datasourceName">The datasource to check if any Unity Scheduler Services are running.</param>
        /// <remarks>
        /// The Unity Scheduler Service is expected to update the lastactive field of all its services every 3
        /// minutes on a dedicated thread. Specifying an <paramref name="intervalMinutes"/> of 5 minutes or more is
        /// recommended to ensure there are enough retries before declaring the Unity Scheduler Service is not running.
        /// This method will typically be used in compiled routines to confirm this service is running, and will log
        /// an error message to the event viewer if not. Compiled routines should not depend on this service for any
        /// mission critical operations as there are other ways this service may be unexpectedly down.
        /// </remarks>
        public static void CheckUnitySchedulerServicesAreActive(int intervalMinutes, string datasourceName)
        {
            Guard.VerifyArgumentGreaterThanZero(intervalMinutes, nameof(intervalMinutes));
            Guard.StringIsNotNullOrEmpty(datasourceName, nameof(datasourceName));

            // A new DatabaseContext is created for each check; the count covers services whose
            // last activity falls within the interval.
            var servicesFound = getActiveUnitySchedulerServices(TimeSpan.FromMinutes(intervalMinutes), new DatabaseContext(datasourceName));

            // Nothing is thrown when no service is active; the only effect is a logged error
            // profile.
            if (servicesFound <= 0)
            {
                var message = string.Format("No active Unity Scheduler Services were found in datasource '{0}'. Unity Scheduler Service is required for correct operation of OnBase.", datasourceName);
                Logger.ILogger.LogErrorProfile(LogLevel.Error, message);
            }
        }

        internal static long getActiveUnitySchedulerServices(TimeSpan interval, DatabaseContext databaseContext)
        {
            // TotalMinutes is truncated before the guard runs, so an interval under one minute,
            // such as 30 seconds, is rejected even though it is positive.
            Guard.VerifyArgumentGreaterThanZero((long)interval.TotalMinutes, nameof(interval));
            Guard.VerifyArgumentNotNull(databaseContext, nameof(databaseContext));

            var dataAccess = UnitySchedulerDataAccessRegistry.Instance.GetService().Create(databaseContext);
            return dataAccess.GetActiveSchedulerServicesCount(interval);
        }
    }
}
