using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;
namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Registered as a singleton, so one instance serves every data source; per-source values come
    /// from the data access layer on each call, never cached here.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IDataSourceSettings))]
    internal class DataSourceSettings : IDataSourceSettings
    {
        #region Constants
        /// <summary>
        /// The default expiry time (in seconds) for transactions with the task framework
        /// </summary>
        public const long Default_TaskOperationExpiry = 300;//five minutes
        /// <summary>
        /// The minimum amount of time (in seconds) for transactions with the task framework
        /// </summary>
        public const long Minimum_TaskOperationExpiry = 60;//One minute
        #endregion

        #region Private Members
        private readonly IDataSourceSettingsDataAccess _dataAccess;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of a DataSource settings
        /// </summary>
        /// <param name="dataAccess">Dependency for the DataSource settings</param>
        public DataSourceSettings(IDataSourceSettingsDataAccess dataAccess)
        {
            Guard.VerifyArgumentNotNull(dataAccess, "dataAccess");

            _dataAccess = dataAccess;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the amount of time (in seconds) a transaction
        /// for the task framework can be in before being expired.
        /// </summary>
        /// <param name="dataSourceName">Name of the datasource</param>
        /// <returns>returns the amount of time (in seconds) a transaction
        /// for the task framework can be in before being expired.</returns>
        public long GetTaskOperationExpiryInSeconds(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            // The stored value is not trusted as-is: zero means unset and gets the default, and
            // anything below the minimum is raised to it.
            long expiry = _dataAccess.GetTaskOperationExpiryInSeconds(dataSourceName);

            // Zero is treated as "not configured", so it yields 300 seconds rather than being
            // clamped up to the 60-second minimum.
            if (expiry == 0)
            {
                return Default_TaskOperationExpiry;
            }

            // Negative values also land here, so a stored -5 or 10 both come back as 60.
            if (expiry < Minimum_TaskOperationExpiry)
            {
                return Minimum_TaskOperationExpiry;
            }

            return expiry;
        }
        #endregion
    }
}
