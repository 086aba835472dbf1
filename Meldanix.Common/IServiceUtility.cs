namespace Meldanix.Common
{
    /// <summary>
    /// Provides functions for querying and controlling Windows services
    /// </summary>
    public interface IServiceUtility
    {
        /// <summary>
        /// Determines whether the service is installed on the local machine.
        /// </summary>
        bool IsServiceInstalled(string serviceName);

        /// <summary>
        /// Determines whether the service is installed on the given machine.
        /// </summary>
        bool IsServiceInstalled(string machineName, string serviceName);

        /// <summary>
        /// Determines whether the service on the local machine is accessible.
        /// </summary>
        bool IsServiceAccessible(string serviceName);

        /// <summary>
        /// Determines whether the service on the given machine is accessible.
        /// </summary>
        bool IsServiceAccessible(string machineName, string serviceName);

        /// <summary>
        /// Determines whether the service on the local machine is running.
        /// </summary>
        bool IsServiceRunning(string serviceName);

        /// <summary>
        /// Determines whether the service on the given machine is running.
        /// </summary>
        bool IsServiceRunning(string machineName, string serviceName);

        /// <summary>
        /// Starts the service on the local machine.
        /// </summary>
        bool StartService(string serviceName);

        /// <summary>
        /// Starts the service on the given machine.
        /// </summary>
        bool StartService(string machineName, string serviceName);

        /// <summary>
        /// Stops the service on the local machine.
        /// </summary>
        bool StopService(string serviceName);

        /// <summary>
        /// Stops the service on the given machine.
        /// </summary>
        bool StopService(string machineName, string serviceName);

        /// <summary>
        /// Remaps a local host name to the actual machine name.
        /// </summary>
        string RemapLocalhost(string machineName);

        /// <summary>
        /// Determines whether the current user is an administrator.
        /// </summary>
        bool IsAdministrator();
    }
}
