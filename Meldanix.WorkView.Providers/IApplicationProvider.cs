/*
 * Declares lookups of IApplication by ID, by name, or as lists, scoped by data source name, with
 * ISession overloads for FromID, GetApplications and FromName.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IApplicationProvider : IProviderBase
    {
        IApplication FromID(string dataSourceName, long applicationID);
        IApplication FromID(ISession session, long applicationId);
        IApplication FromIDNonCache(string dataSourceName, long applicationId);
        ICoreObjectList<IApplication> GetApplications(string dataSourceName);
        ICoreObjectList<IApplication> GetApplications(ISession session);
        /// <summary>
        /// A third way to scope the list: a data source name together with an explicit IUser.
        /// </summary>
        ICoreObjectList<IApplication> GetApplications(string dataSourceName, IUser user);
        IApplication FromName(string dataSourceName, string applicationName);
        IApplication FromName(ISession session, string name);
        /// <summary>
        /// Returns a list for one class ID, not a single application.
        /// </summary>
        ICoreObjectList<IApplication> GetApplicationsThatShareClass(string dataSourceName, long classID);
    }
}
