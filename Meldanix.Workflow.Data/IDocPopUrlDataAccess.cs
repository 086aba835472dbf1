using Meldanix.Types;

namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for accessing DocPop URL information
    /// </summary>
    public interface IDocPopUrlDataAccess
    {
        /// <summary>
        /// Gets all DocPop URLs in the datasource;
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <returns>A list of doc pop url core objects</returns>
        ICoreObjectList<IDocPopUrl> GetDocPopUrls(string dataSourceName);
    }
}
