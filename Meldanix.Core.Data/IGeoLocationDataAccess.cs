/*
 * Saves, deletes and queries GeoLocation records. Queries work by document ID, by a set of
 * document IDs, by a point, or by a longitude and latitude box, optionally narrowed to one
 * document type. They also work by document type with a row window, alongside a count for that
 * type.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Data {
    public interface IGeoLocationDataAccess {
        void Save(GeoLocation geolocation);

        GeoLocationList GetGeoLocationFromDocID(long DocID);

        GeoLocationList GetGeoLocationFromDocIDs(IEnumerable<long> docIDs);

        /// <summary>
        /// Arguments run min X, min Y, max X, max Y, with X named as longitude and Y as latitude.
        /// </summary>
        GeoLocationList GetGeolocationsFromCoordinateRange(double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY);

        GeoLocationList GetGeolocationsFromCoordinateRangeAndDocType(double longitudeMinX, double latitudeMinY, double longitudeMaxX, double latitudeMaxY, long documentTypeId);

        GeoLocationList GetGeoLocationsFromCoordinates(double longitudeX, double latitudeY);

        long GetGeoLocationCountByDocumentTypeId(long documentTypeId);

        GeoLocationList GetAllGeoLocationsForDocumentTypeId(long documentTypeId, long startRow, long endRow);

        bool Delete(GeoLocation loc);
    }
}
