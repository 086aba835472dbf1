/*
 * Declares one read returning the object header/footer cells of a data source.
 */
namespace Meldanix.WorkView.Data
{
    public interface IObjectHeaderFooterCellDataAccess
    {
        ICoreObjectList<IObjectHeaderFooterCell> GetAllCells(string dataSourceName);
    }
}
