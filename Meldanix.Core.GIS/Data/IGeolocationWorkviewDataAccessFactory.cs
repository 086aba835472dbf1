namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Data access factory for the geolocation workview
    /// </summary>
    public interface IGeolocationWorkviewDataAccessFactory
    {
        /// <summary>
        /// Creates an <see cref="IGeolocationWorkviewDataAccess"/> using the provided data source
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        /// <returns>An access instance with the given datasource name</returns>
        IGeolocationWorkviewDataAccess Create(string dataSourceName);

        /// <summary>
        /// Creates an <see cref="IGeolocationWorkviewDataAccess"/> using the provided <see cref="System.Data.IDbConnection"/> from the session
        /// </summary>
        /// <param name="session">SessionUtil with the DbConnection acting as datasource</param>
        /// <returns>An access instance with the given DbConnection from the session</returns>
        IGeolocationWorkviewDataAccess Create(Session session);
    }
}
