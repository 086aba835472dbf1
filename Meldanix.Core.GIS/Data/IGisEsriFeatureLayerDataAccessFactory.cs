namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Provides methods for creating <see cref="IGisEsriFeatureLayerDataAccess"/> classes.
    /// </summary>
    public interface IGisEsriFeatureLayerDataAccessFactory
    {
        /// <summary>
        /// Creates an <see cref="IGisEsriFeatureLayerDataAccess"/> based on the data source information in the provided
        /// <see cref="Session"/>.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> in which to initialize the data access layer.</param>
        /// <returns>An <see cref="IGisEsriFeatureLayerDataAccess"/> object utilizing the provided <see cref="Session"/>.</returns>
        IGisEsriFeatureLayerDataAccess Create(Session session);
    }
}
