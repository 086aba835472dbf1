namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides actions.
    /// </summary>
    public interface IActionProvider {
        /// <summary>
        /// Retrieve action with the given ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The ID of the action.</param>
        /// <returns>Requested action.</returns>
        IAction GetAction(string dataSourceName, long id);

        /// <summary>
        /// Retrieve action with the given ID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of the action.</param>
        /// <returns>Requested action.</returns>
        IAction GetAction(ISession session, long id);

        /// <summary>
        /// Retrieves all of the actions.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the actions.</returns>
        ICoreObjectList<IAction> GetActions(string dataSourceName);

        /// <summary>
        /// Retrieves all of the actions.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>All of the actions.</returns>
        ICoreObjectList<IAction> GetActions(ISession session);
    }
}
