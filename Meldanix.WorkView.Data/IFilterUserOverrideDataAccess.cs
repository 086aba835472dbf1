/*
 * Declares per-user filter overrides: a read by filter, user number and execution context, saving
 * a list, and deleting all of a filter's overrides with a bool result.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IFilterUserOverrideDataAccess
    {
        bool DeleteAllUserOverridesForFilter(string dataSourceName, long filterID);
        ICoreObjectList<IFilterUserOverride> GetUserOverrides(string dataSourceName, long filterID, long usernum, FilterExecutionContext context);
        void SaveUserOverrides(string dataSourceName, ICoreObjectList<IFilterUserOverride> overrides);
    }
}
