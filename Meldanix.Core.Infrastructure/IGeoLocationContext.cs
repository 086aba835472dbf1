/*
 * Declares storage and spatial lookup of geolocitemdata records for documents. Reads are by
 * document ID, by an InClauseList of IDs, by a point, by a bounding box with an optional document
 * type, and by document type alone. Insert and Update return nothing, while Delete returns a long.
 */
using Meldanix.Data;
using FenteLor; 
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IGeoLocationContext
    {
        IEnumerable<geolocitemdata> GetGeoLocationFromDocID(long DocID);
        IEnumerable<geolocitemdata> GetGeoLocationFromDocIDs(InClauseList list);
        /// <summary>
        /// Coordinates are long values, not floating point. The box is given as minimum longitude
        /// and latitude, then maximum longitude and latitude.
        /// </summary>
        IEnumerable<geolocitemdata> GetGeolocationsFromCoordinateRange(long longitudeMinX, long latitudeMinY, long longitudeMaxX, long latitudeMaxY);
        IEnumerable<geolocitemdata> GetGeolocationsFromCoordinateRangeAndDocType(long longitudeMinX, long latitudeMinY, long longitudeMaxX, long latitudeMaxY, long documentTypeId);
        IEnumerable<geolocitemdata> GetGeoLocationsFromCoordinates(long longitudeX, long latitudeY);
        long GetGeoLocationCountByDocumentTypeId(long documentTypeId);
        IEnumerable<geolocitemdata> GetAllGeoLocationsForDocumentTypeId(long documentTypeId);
        void Insert(geolocitemdata geolocation);
        void Update(geolocitemdata geolocation);
        /// <summary>
        /// Returns a DateTime, not a DateTimeOffset, despite its name.
        /// </summary>
        DateTime GetDatabaseDateTimeOffset();
        long Delete(geolocitemdata geoLocation);
    }
}
