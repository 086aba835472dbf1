/*
 * Most members take a session. Update and UpdateFilterBarItemUserSettings take only a data source
 * name.
 */
namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Creates, updates and deletes filter bar items and their per-user settings.
    /// </summary>
    public interface IFilterBarItemService
    {
        /// <summary>
        /// Creates and inserts the item in one call; the caller supplies the sequenceId.
        /// </summary>
        IFilterBarItem CreateAndInsert(ISession session, long filterBarId, IFilter filter, string filterBarItemName, long sequenceId, bool flushCache = true);
        void Delete(ISession session, long filterBarItemId);
        /// <summary>
        /// Only this overload, which deletes by object rather than by ID, has the flushCache flag,
        /// true by default.
        /// </summary>
        void Delete(ISession session, IFilterBarItem filterBarItem, bool flushCache = true);
        void Update(string dataSourceName, IFilterBarItem filterBarItem);
        IFilterBarItemUserSettings CreateFilterBarItemUserSettings(ISession session, long filterBarItemId, FilterBarItemUserSettingsFlags flags);
        void UpdateFilterBarItemUserSettings(string dataSourceName, IFilterBarItemUserSettings filterBarItemUserSettings);
    }
}
