using System.Collections.Generic;
using Meldanix.ReportingDashboards.Providers;
using FenteLor;

namespace Meldanix.ReportingDashboards.Data
{
    /// <summary>
    /// An accessor for the global selectlist data access
    /// </summary>
    public interface IGlobalSelectListDataAccess
    {
        /// <summary>
        /// Gets a specific global selectlist object by id
        /// </summary>
        IGlobalSelectList GetGlobalSelectListByID(string dataSourceName, long id);

        /// <summary>
        /// Gets all of the global selectlist objects
        /// </summary>
        IEnumerable<IGlobalSelectList> GetAllGlobalSelectLists(IGlobalSelectListProvider provider, string dataSourceName, bool includeXml);

        /// <summary>
        /// Returns a count or ID as a long rather than a bool, unlike Delete on categories.
        /// </summary>
        long DeleteGlobalSelectListByID(string dataSourceName, long id);

        /// <summary>
        /// The id argument lets the record being edited be left out of the name check.
        /// </summary>
        bool IsGlobalSelectListNameInUse(string dataSourceName, string name, long id);
    }
}
