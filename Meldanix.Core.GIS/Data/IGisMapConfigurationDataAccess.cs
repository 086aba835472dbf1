namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Manages <see cref="GisMapConfiguration"/> records
    /// </summary>
    public interface IGisMapConfigurationDataAccess
    {
        /// <summary>
        /// Gets the map configuration of the given user group
        /// </summary>
        /// <param name="userGroupId">The id of the user group</param>
        /// <returns>The map configuration</returns>
        GisMapConfiguration GetGisMapConfiguration(long userGroupId);

        /// <summary>
        /// Gets all of the map configurations
        /// </summary>
        /// <returns>All map configurations</returns>
        GisMapConfigurationList GetAllGisMapConfiguration();

        /// <summary>
        /// Inserts a map configuration
        /// </summary>
        /// <param name="mapConfig">The map configuration to insert</param>
        void InsertMapConfiguration(GisMapConfiguration mapConfig);

        /// <summary>
        /// Deletes a map configuration
        /// </summary>
        /// <param name="mapConfig">The map configuration to delete</param>
        void DeleteMapConfiguration(GisMapConfiguration mapConfig);
    }
}
