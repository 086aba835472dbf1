namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Looks up the actions placed on screens, by id, by action or by screen.
    /// </summary>
    public interface IScreenActionProvider : IProviderBase
    {
        IScreenAction FromID(string dataSourceName, long screenActionID);
        ICoreObjectList<IScreenAction> GetScreenActions(string dataSourceName);
        ICoreObjectList<IScreenAction> GetScreenActionsByActionID(string datasourceName, long actionId);
        ICoreObjectList<IScreenAction> GetScreenActionsByScreenID(string datasourceName, long screenId);
    }
}
