/*
 * Declares per-user filter bar item settings: a read keyed by user id, delete by id, and insert
 * and update of rmfilterbaritemusersettings rows, each against a data source.
 */
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface IFilterBarItemUserSettingsDataAccess
    {
        ICoreObjectList<IFilterBarItemUserSettings> GetFilterBarItemUserSettings(string dataSourceName, long userId);
        void DeleteFilterBarItemUserSettings(string dataSourceName, long id);
        void InsertFilterBarItemUserSettings(string dataSourceName, rmfilterbaritemusersettings item);
        void UpdateFilterBarItemUserSettings(string dataSourceName, rmfilterbaritemusersettings item);
    }
}
