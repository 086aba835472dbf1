namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Reads and writes Esri feature layer configuration.
    /// </summary>
    public interface IGisEsriFeatureLayerDataAccess
    {
        /// <summary>
        /// Gets the feature layer with the given id
        /// </summary>
        /// <param name="featureLayerId">The id of the feature layer</param>
        /// <returns>The feature layer</returns>
        GisEsriFeatureLayer GetGisEsriFeatureLayer(long featureLayerId);

        /// <summary>
        /// Gets all of the configured feature layers
        /// </summary>
        /// <returns>All feature layers</returns>
        GisEsriFeatureLayerList GetAllGisEsriFeatureLayer();

        /// <summary>
        /// Gets the fields of the given feature layer
        /// </summary>
        /// <param name="featureLayer">The feature layer</param>
        /// <returns>The fields of the feature layer</returns>
        GisEsriFeatureLayerFldList GetFeatureLayerFields(GisEsriFeatureLayer featureLayer);

        /// <summary>
        /// Inserts a feature layer
        /// </summary>
        /// <param name="featureLayer">The feature layer to insert</param>
        void InsertFeatureLayer(GisEsriFeatureLayer featureLayer);

        /// <summary>
        /// Updates a feature layer
        /// </summary>
        /// <param name="featureLayer">The feature layer to update</param>
        void UpdateFeatureLayer(GisEsriFeatureLayer featureLayer);

        /// <summary>
        /// Deletes a feature layer
        /// </summary>
        /// <param name="featureLayer">The feature layer to delete</param>
        /// <returns>Whether or not the delete was successful</returns>
        bool DeleteFeatureLayer(GisEsriFeatureLayer featureLayer);
    }
}
