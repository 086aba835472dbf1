/*
 * Declares reads of header and footer cells per data source, either all of them or per header ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IObjectHeaderFooterCellProvider
    {
        ICoreObjectList<IObjectHeaderFooterCell> GetObjectHeaderFooterCells(string dataSourceName);
        ICoreObjectList<IObjectHeaderFooterCell> GetObjectHeaderFooterCells(string dataSourceName, long headerId);
        /// <summary>
        /// Takes an IClass and an IScreen rather than IDs.
        /// </summary>
        ICoreObjectList<IObjectHeaderFooterCell> GetDefaultHeaderCells(string dataSourceName, IClass wvClass, IScreen screen);
    }
}
