namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Data access interface for the GeolocationWorkview
    /// </summary>
    public interface IGeolocationWorkviewDataAccess
    {
        /// <summary>
        /// Saves the geolocation workview
        /// </summary>
        /// <param name="geolocationWV">GeolocationWorkview to save</param>
        void Save(GeolocationWorkview geolocationWV);

        /// <summary>
        /// Gets the <see cref="GeolocationWorkview" /> related to the given classId &amp; objectId
        /// </summary>
        /// <param name="classId">Class id containing the object</param>
        /// <param name="objectId">The object id</param>
        /// <returns>The geolocation workview</returns>
        GeolocationWorkviewList GetGeolocationsForWorkviewObject(long classId, long objectId);

        /// <summary>
        /// Gets the workview objects by geographical bounds
        /// </summary>
        /// <param name="longitudeMinX">Longitude min x</param>
        /// <param name="latitudeMinY">Latitude min y</param>
        /// <param name="longitudeMaxX">Longitude max x</param>
        /// <param name="latitudeMaxY">Latitude max y</param>
        /// <param name="classId">The class of the workview object</param>
        /// <returns>The <see cref="GeolocationWorkview"/> entries that intersect the provided coordinates</returns>
        GeolocationWorkviewList GetWorkviewObjectsFromCoordinateRange(
            double longitudeMinX,
            double latitudeMinY,
            double longitudeMaxX,
            double latitudeMaxY,
            long classId
        );

        /// <summary>
        /// Gets the workview objects by geographical coordinates
        /// </summary>
        /// <param name="longitudeX">Longitude x</param>
        /// <param name="latitudeY">Latitude y</param>
        /// <returns>The <see cref="GeolocationWorkview"/> entries that intersect the provided coordinates</returns>
        GeolocationWorkviewList GetGeoLocationsFromCoordinates(double longitudeX, double latitudeY);
    }
}
