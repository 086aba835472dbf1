/*
 * Declares filter bar lookups by ID and as lists, whole or per application ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFilterBarProvider : IProviderBase
    {
        IFilterBar FromID(string dataSourceName, long filterBarID);
        IFilterBar FromID(ISession session, long filterBarID);
        ICoreObjectList<IFilterBar> GetFilterBars(string dataSourceName);
        ICoreObjectList<IFilterBar> GetFilterBars(ISession session);
        /// <summary>
        /// Each list query has three scopes: data source name, ISession, or data source name with
        /// an explicit IUser.
        /// </summary>
        ICoreObjectList<IFilterBar> GetFilterBars(string dataSourceName, IUser user);
        ICoreObjectList<IFilterBar> GetFilterBarsForApplication(string dataSourceName, long applicationID);
        ICoreObjectList<IFilterBar> GetFilterBarsForApplication(ISession session, long applicationID);
        ICoreObjectList<IFilterBar> GetFilterBarsForApplication(string dataSourceName, IUser user, long applicationID);
    }
}
