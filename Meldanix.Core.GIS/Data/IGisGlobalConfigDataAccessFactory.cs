namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Factory for creating a <see cref="IGisGlobalConfigDataAccess"/> for reading and writing GIS Global Configs
    /// in an OnBase database
    /// </summary>
    public interface IGisGlobalConfigDataAccessFactory
    {
        /// <summary>
        /// Creates a <see cref="IGisGlobalConfigDataAccess"/> for reading and writing GIS global configs
        /// with the provided <see cref="Session"/>
        /// </summary>
        /// <param name="session">The current <see cref="Session"/></param>
        /// <returns>An instance of <see cref="IGisGlobalConfigDataAccess"/></returns>
        IGisGlobalConfigDataAccess Create(Session session);

        /// <summary>
        /// Creates a <see cref="IGisGlobalConfigDataAccess"/> for reading and writing GIS global configs
        /// with the provided datasource name
        /// </summary>
        /// <param name="dataSourceName">The datasource name</param>
        /// <returns>An instance of <see cref="IGisGlobalConfigDataAccess"/></returns>
        IGisGlobalConfigDataAccess Create(string dataSourceName);
    }
}
