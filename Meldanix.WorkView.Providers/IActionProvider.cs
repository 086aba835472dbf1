namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Looks up configured actions, either by data source or through a session.
    /// </summary>
    public interface IActionProvider : IProviderBase
    {
        IAction FromID(string dataSourceName, long actionID);
        IAction FromID(ISession session, long actionID);
        ICoreObjectList<IAction> GetActions(string dataSourceName);
        ICoreObjectList<IAction> GetActions(ISession session);
        /// <summary>
        /// Gets the list of actions that should be shown on the specified WVObject.
        /// </summary>
        ICoreObjectList<IAction> GetActions(ISession session, long screenId, IObject wvObject, bool includeWorkflow);

        /// <summary>
        /// Get the list of actions that should be shown on the specified screen for the specified object.
        /// </summary>
        /// <param name="session">The session associated with the actions</param>
        /// <param name="wvObject">The wvobject against which the action are to be tested.</param>
        /// <param name="screen">The screen on which the actions will be shown</param>
        /// <returns>List of actions that are applicable for the given object, on the provided screen.</returns>
        ICoreObjectList<IAction> GetActions(ISession session, IObject wvObject, IScreen screen); // may return null

        /// <summary>
        /// Gets the actions for the specified screen.
        /// </summary>
        /// <param name="session">The session to use to get the actions.</param>
        /// <param name="screenId">The screen to get the actions for.</param>
        /// <returns>The actions for the specified screen.</returns>
        ICoreObjectList<IAction> GetActionsByScreenID(ISession session, long screenId); // may return null

        /// <summary>
        /// Gets the actions for the specified Screen
        /// </summary>
        ICoreObjectList<IAction> GetAllActionsByScreenID(string DataSourceName, long screenId);

        /// <summary>
        /// Gets the workflow adhoc task actions that should be surfaced for the specified class.
        /// </summary>
        /// <param name="classId">The class Id from WV</param>
        /// <returns>The workflow adhoc task actions for the specified class.</returns>
        ICoreObjectList<IAdhocAction> GetWorkflowActions(ISession session, long classId, bool includeAdhocTasks); // may return null
    }
}
