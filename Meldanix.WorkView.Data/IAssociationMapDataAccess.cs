using System.Collections.Generic;

namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// Builds lookup maps between configuration items for one database. Each map is keyed by the
    /// owning id, and its value lists the ids associated with that owner.
    /// </summary>
    public interface IAssociationMapDataAccess
    {
        /// <summary>
        /// Builds a map of class id to list of application id where the class is associated to the application.
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <returns></returns>
        IDictionary<long, List<long>> BuildClassesByApplicationIDMap(string dataSourceName);

        /// <summary>
        /// Builds a map of filter bar id to list of application id where the filter bar is associated to the application.
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <returns></returns>
        IDictionary<long, List<long>> BuildFilterBarsByApplicationIDMap(string dataSourceName);

        /// <summary>
        /// Builds a map of list ID to a map of the value to an associated list of attachment ids.
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <returns></returns>
        IDictionary<long, IDictionary<long, List<long>>> BuildResourceXResourceMap(string dataSourceName);

        /// <summary>
        /// Builds a map of View ID to display field id, filterbar id where the display field is associated to the View.
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <returns></returns>
        IDictionary<long, List<KeyValuePair<long, long>>> BuildCalendarFilterMap(string dataSourceName);

        /// <summary>
        /// Builds a map of class id to list of attribute id where the attribute is associated to the class.
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <returns></returns>
        IDictionary<long, List<long>> BuildAttributesByClassIDMap(string dataSourceName);

        /// <summary>
        /// Builds a map of class id to list of associated application ids.
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <returns></returns>
        IDictionary<long, List<long>> BuildApplicationsByClassIDMap(string dataSourceName);

        /// <summary>
        /// Builds a map of class id to list of associated object header/footer ids.
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <returns></returns>
        IDictionary<long, List<long>> BuildObjectHeaderFootersByClassIDMap(string dataSourceName);

        /// <summary>
        /// Builds a map of object header/footer id to list of associated cell ids
        /// </summary>
        /// <param name="dataSourceName">OnBase database instance name</param>
        /// <returns></returns>
        IDictionary<long, List<long>> BuildObjectHeaderFooterCellsByObjectHeaderFooterIDMapCacheKey(string dataSourceName);
    }
}
