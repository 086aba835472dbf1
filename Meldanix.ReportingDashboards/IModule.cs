using Meldanix.Common.Core.ReportServices.QueryEngines;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using System;
using System.Collections.Generic;
using RQE = Meldanix.Common.Core.ReportServices.QueryEngines;

namespace Meldanix.ReportingDashboards
{
    /// <summary>
    /// <para>Defines the contract specifying a strongly-typed class that represents a Report Engine interface.</para>
    /// <para/>
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Sets the session date offset in minutes of the client
        /// </summary>
        /// <param name="session">valid iv2 session</param>
        /// <param name="timeSpan">the offset</param>
        void SetSessionUtcOffset(ISession session, TimeSpan timeSpan);

        /// <summary>
        /// Determines whether a given reporting data source has been designated the reporting data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <returns>True where reporting datasource; otherwise false.</returns>
        bool IsReportingDataSourceSet(string dataSourceName);
        /// <summary>
        /// Gets the current reporting data source for processing client requests.
        /// </summary>
        /// <param name="session">valid session</param>
        /// <returns>The name of the datasource.</returns>
        string GetReportingDataSource(ISession session);

        /// <summary>
        /// Gets the dashboard parameters definition.
        /// </summary>
        /// <param name="session">Valid V2 session.</param>
        /// <param name="dashboardID">ID of dashboard</param>
        /// <returns>DataProviderInput collection</returns>
        IEnumerable<DataProviderInputDefinitions> GetDashboardParametersDefinition(ISession session, long dashboardID);

        /// <summary>
        /// Gets the and verify query engine.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queryEngineID">ID of the query engine.</param>
        /// <param name="ensureAccess">optional override for the level of access to ensure for the session user</param>
        /// <exception cref="UnauthorizedAccessException">the session user does not have the required access</exception>
        /// <returns>An IQueryEngine instance that is compatible with the session</returns>
        IQueryEngine GuardGetQueryEngine(ISession session, Guid queryEngineID, QueryEngineUserAccess? ensureAccess = null);


    }
}
