namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Sets up an <see cref="IGisMapConfigurationDataAccess"/> for management of <see cref="GisMapConfiguration"/>
    /// </summary>
    public interface IGisMapConfigurationDataAccessFactory
    {
        /// <summary>
        /// Creates the <see cref="IGisMapConfigurationDataAccess"/> using the information in the <see cref="Session"/>
        /// for the creation of the <see cref="System.Data.IDbConnection"/>
        /// </summary>
        /// <param name="session">The <see cref="Session"/></param>
        /// <returns>A configured <see cref="IGisMapConfigurationDataAccess"/></returns>
        IGisMapConfigurationDataAccess Create(Session session);
    }
}
