using System.Collections.Generic;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Structs;
using System;

namespace Meldanix.ReportingDashboards.QueryEngines
{
    /// <summary>
    /// An interface for interacting with query engines.
    /// </summary>
    public interface IQueryEngine
    {
        /// <summary>
        /// Gets the ID of the query engine as defined in this assembly.
        /// Should NOT be confused with the data provider GUID.
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// Execute the query.
        /// </summary>
        /// <param name="session">The session calling the method.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>IDataProviderResults.</returns>
        IDataProviderResults ExecuteQuery(ISession session, ExecuteQueryParams args);

        /// <summary>
        /// Returns null rather than throwing when no column can be resolved for the parameters.
        /// TryGetColumn is the variant that documents the permission checks on the config and the
        /// column.
        /// </summary>
        IQueryColumn GetColumnOrDefault(
            ISession session,
            GetColumnParams getColumnParams);

        /// <summary>
        /// The access argument names the level required, checked against the given data source.
        /// message carries text for the caller whatever the result, so read it when false is
        /// returned. Execution is 1 and AdminRights is 3, so a check for AdminRights needs both
        /// bits, including Execution.
        /// </summary>
        bool CheckUserAccess(ISession session, string dataSource, QueryEngineUserAccess access, out string message);

        /// <summary>
        /// Determines whether the current user has the correct permissions to be able to try to get an <see cref="IQueryColumn" /> from the current <see cref="IQueryEngine" />.
        /// </summary>
        /// <param name="session">The calling user's session.</param>
        /// <param name="args">The necessary information to retrieve a column from the specified configuration.</param>
        /// <param name="column">The requested column to be retrieved.</param>
        /// <returns>True if the column exists and the current user can use retrieved column, otherwise false.</returns>
        /// <remarks>A query engine can store a query as multiple .config files, create multiple <see cref="DataProviderConfiguration" /> objects from that store, and then return an <see cref="IQueryColumn" /> from any of those.
        /// It should ensure that the chosen <see cref="IQueryColumn" /> is from a <see cref="DataProviderConfiguration" /> that the current user has the correct permission to use.
        /// If no column exists, or the called user does not have the correct permissions to both execute the query and be able to use the requested column, then return false.</remarks>
        bool TryGetColumn(ISession session, GetColumnParams args, out IQueryColumn column);

        /// <summary>
        /// Gets the default input definitions for this query engine configuration.
        /// Note: The data provider manager is responsible for adding and maintaining display order of the "RDParameter" input
        /// definition.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="config">The configuration.</param>
        /// <returns>
        /// IEnumerable&lt;InputDefinition&gt;
        /// </returns>
        IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config);

        /// <summary>
        /// Specifies whether the host should try to consolidate parameters when a configuration is copied.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <returns>True if the host should try to consolidate the parameters. False, otherwise.</returns>
        bool ShouldTryToConsolidateParameters(DataProviderConfiguration config);

        /// <summary>
        /// Gets the name of the query engine.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Specifies whether a previewing data provider configuration will always lead to a preview data prompt.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <returns>True if the parameter dialog will always be displayed. False, otherwise.</returns>
        bool AlwaysPromptForParameters(DataProviderConfiguration config);

        /// <summary>
        /// Gets the column domain values.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>The field domain values.</returns>
        IEnumerable<LabeledValue> GetColumnDomainValues(ISession session, GetColumnParams args);

        /// <summary>
        /// Notifies the engine that the user has just created a new configuration.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="config">The configuration.</param>
        void OnInitNewConfiguration(ISession session, DataProviderConfiguration config);

        /// <summary>
        /// Copies the configuration from <paramref name="oldConfig" /> to <paramref name="newConfig" />.
        /// The engine-specific stuff will have to be copied manually, but the engine will also have
        /// the opportunity to override the host's implementing copy mechanism in the method
        /// <see cref="IQueryEngine.ShouldTryToConsolidateParameters" />.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="oldConfig">The old configuration.</param>
        /// <param name="newConfig">The new configuration.</param>
        void CopyConfiguration(ISession session, DataProviderConfiguration oldConfig, DataProviderConfiguration newConfig);

        /// <summary>
        /// Gets the input definitions for the configuration itself.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="config">The configuration.</param>
        /// <returns>A parameter dialog content object that the provider wants the client to use when creating the properties dialog.</returns>
        IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config);

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="args">The arguments. Only required property is data source name.</param>
        /// <returns>The number of rows that will be available on the results' enumerator.</returns>
        long ExecuteQueryCount(ISession session, ExecuteQueryParams args);

        /// <summary>
        /// Gets the preview data.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>Returns the partial set of results based on the requested row limit.</returns>
        IDataProviderResults GetPreviewData(ISession session, ExecuteQueryParams args);

        /// <summary>
        /// Handles any configuration-related commands that are specific to the query engine.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="commandData">The command data.</param>
        /// <param name="config">The configuration.</param>
        /// <param name="response">The response.</param>
        void HandleConfigurationCommand(ISession session, Types.Element commandData, DataProviderConfiguration config, out Types.Element response);

        /// <summary>
        /// Returns how queries from this data provider should be cached, by asking the query engine.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="config">The configuration.</param>
        /// <returns>The caching option appopriate for the data provider configuration.</returns>
        DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config);

        /// <summary>
        /// Called right before a configuration is about to be written to disk.  This gives the
        /// engine a chance to sanitize any query parameters.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="config">The configuration.</param>
        void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config);
    }

    /// <summary>
    /// Required access level to a query engine
    /// </summary>
    [Flags]
    public enum QueryEngineUserAccess
    {
        /// <summary>
        /// The value for no access at all.
        /// </summary>
        NoRights = -1,
        /// <summary>
        /// The bit needed to run a query through the engine.
        /// </summary>
        Execution = 1,
        /// <summary>
        /// Equals 1 | 2, so it always includes the Execution bit. A holder of AdminRights also
        /// passes a HasFlag test for Execution.
        /// </summary>
        AdminRights = 3,
        None = 0,
        All = AdminRights,
        Author = AdminRights,
        CanConfigure = AdminRights,
        CanLoadToDashboard = Execution,
        Execute = Execution,
        ExecuteQuery = Execution,
        MayConfigure = AdminRights,
        MayUse = Execution,
        Read = Execution,
        UseInQuery = Execution,
        View = Execution,
        ViewInputsAndOutputs = Execution,
        // The inbox engine's names for the access it refuses; together they make All.
        FullControl = AdminRights,
        ObjectModified = AdminRights,
        PreviewPage = AdminRights,
        ExportPage = AdminRights,
    }
}
