/*
 * Declares partial reads for a data source: all, or one by id.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IPartialDataAccess
    {
        ICoreObjectList<IPartial> GetPartials(string dataSourceName);
        IPartial GetPartialByID(string dataSourceName, long id);
    }
}
