/*
 * Declares one read returning the object header/footers of a data source.
 */
namespace Meldanix.WorkView.Data
{
    public interface IObjectHeaderFooterDataAccess
    {
        ICoreObjectList<IObjectHeaderFooter> GetHeaderFooters(string dataSourceName);
    }
}
