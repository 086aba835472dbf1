using Meldanix.Common;

namespace Meldanix.ReportingDashboards
{
    /// <summary>
    /// <para>Defines the contract specifying a strongly-typed class that represents a Report Engine Settings.</para>
    /// <para/>
    /// </summary>
    public interface IModuleSettings
    {
        /// <summary>
        /// Gets a value representing the timeout on database communications.
        /// If the value is 0, this communication should wait infinitely.
        /// </summary>
        int DbTimeoutMinutes { get; }

        /// <summary>
        /// Gets the reporting data source.
        /// </summary>
        /// <value>
        /// For the DataProvider type the value should be set to the empty string and
        /// another component should be relied on to determine the reporting data source.
        /// </value>
        string ReportingDataSource { get; }

        /// <summary>
        /// Gets an optional upper limit on the maximum amount of rows to be returned by a QueryEngine.
        /// </summary>
        /// <remarks>there is the potential for the maximum limit number chosen to conflict other overridden max limits</remarks>
        long OverrideMaxRowLimit { get; }

        /// <summary>
        /// Gets an optional max time the cached data will expire (in minutes)
        /// </summary>
        long OverrideCacheTTLMinutes { get; }

        /// <summary>
        /// Gets the configured sql select listcache ttl minutes.
        /// </summary>
        int SQLSelectListCacheTTLMinutes { get; }

        /// <summary>
        /// Gets the configured maximum number of concurrent data requests.
        /// There are two types of these: DataProvider instances and dashboards.
        /// If this value is zero, the IModule will always use the default value returned by the query engine
        /// </summary>
        int MaxConcurrentDataRequests { get; }
    }
}
