namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Gets filter bar items for the data source, a user or a session.
    /// </summary>
    public interface IFilterBarItemProvider : IProviderBase, ISessionProviderBase
    {
        IFilterBarItem FromID(string dataSourceName, long filterBarItemID);
        ICoreObjectList<IFilterBarItem> GetFilterBarItems(string dataSourceName);
        IFilterBarItem FromID(ISession session, long filterBarItemID);
        ICoreObjectList<IFilterBarItem> GetFilterBarItems(ISession session);
        /// <summary>
        /// This overload applies the given user in place of a session.
        /// </summary>
        ICoreObjectList<IFilterBarItem> GetFilterBarItems(string dataSourceName, IUser user);
        /// <summary>
        /// Reads from the database rather than the cache, so it finds items the cache does not
        /// hold.
        /// </summary>
        IFilterBarItem FromIDInDatabase(ISession session, long filterBarItemId);
        ICoreObjectList<IFilterBarItem> GetFilterBarItemsForFilterBar(string dataSourceName, long filterBarID);
        ICoreObjectList<IFilterBarItem> GetFilterBarItemsForFilterBar(ISession session, long filterBarID);
        /// <summary>
        /// Combines a user scope with a single filter bar.
        /// </summary>
        ICoreObjectList<IFilterBarItem> GetFilterBarItemsForFilterBar(string dataSourceName, IUser user, long filterBarID);

        /// <summary>
        /// return the user defined filter bar items. if forFilterBarID == 0, get the user defined filter bar items from all filter bars. Otherwise, get the user defined filter bar items from the particular filter bar
        /// </summary>
        ICoreObjectList<IFilterBarItem> GetUserDefinedFilterBarItems(ISession session, long forFilterBarID = 0);
    }
}
