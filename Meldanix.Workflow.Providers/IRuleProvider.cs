namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides rules.
    /// </summary>
    public interface IRuleProvider {
        /// <summary>
        /// Retrieves the rule properties for a specified ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The ID of the rule to retrieve.</param>
        /// <returns></returns>
        IRule GetRule(string dataSourceName, long id);

        /// <summary>
        /// Retrieves the rule properties for a specified ID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of the rule to retrieve.</param>
        /// <returns></returns>
        IRule GetRule(ISession session, long id);

        /// <summary>
        /// Retrieves all of the rules.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the rules.</returns>
        ICoreObjectList<IRule> GetRules(string dataSourceName);

        /// <summary>
        /// Retrieves all of the rules.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>All of the rules.</returns>
        ICoreObjectList<IRule> GetRules(ISession session);
    }
}
