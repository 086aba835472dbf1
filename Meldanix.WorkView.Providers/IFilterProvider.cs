/*
 * Declares filter lookups and lists, scoped by data source name, ISession, or data source name
 * plus IUser. The interface extends both IProviderBase and ISessionProviderBase.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFilterProvider : IProviderBase, ISessionProviderBase
    {
        /// <summary>
        /// checkDatabaseIfNotFound is optional and is false when omitted.
        /// </summary>
        IFilter FromID(string dataSourceName, long filterID, bool checkDatabaseIfNotFound = false);
        /// <summary>
        /// The session and user overloads take checkOnlyUserDefined instead, also false by default.
        /// </summary>
        IFilter FromID(ISession session, long filterID, bool checkOnlyUserDefined = false);
        IFilter FromID(string dataSourceName, IUser user, long filterID, bool checkOnlyUserDefined = false);
        ICoreObjectList<IFilter> GetFilters(string dataSourceName);
        ICoreObjectList<IFilter> GetFiltersForClass(string dataSourceName, long classID);
        ICoreObjectList<IFilter> GetFiltersForApplication(string dataSourceName, long applicationID);
        ICoreObjectList<IFilter> GetFiltersForApplication(ISession session, long applicationID);
        /// <summary>
        /// Takes a numeric user identifier rather than an IUser.
        /// </summary>
        ICoreObjectList<IFilter> GetUserDefinedFilters(string dataSourceName, long usernum);
        ICoreObjectList<IFilter> GetFiltersForCalendarView(string dataSourceName, IUser user, long calendarViewID);
        ICoreObjectList<IFilter> GetWorkflowFilters(string dataSourceName);
        /// <summary>
        /// Needs an IDataObjectHelper besides the data source name and class ID, and returns a
        /// single filter.
        /// </summary>
        IFilter GetClassFilter(string dataSourceName, IDataObjectHelper dataObjectHelper, long classID);
    }
}
