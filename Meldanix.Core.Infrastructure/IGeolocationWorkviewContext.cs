/*
 * Declares geolocation storage for WorkView objects. Insert and Update return nothing. The reads
 * are by class and object, by a bounding box within a class, or by a point. The database time
 * comes back as DateTime.
 */
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IGeolocationWorkviewContext
    {
        void Insert(geolocwvobj geoLocWVObj);
        void Update(geolocwvobj geoLocWVObj);
        IEnumerable<geolocwvobj> GetGeolocationsForWorkviewObject(long classId, long objectId);
        /// <summary>
        /// Unlike the document geolocation context, this range query takes the class ID as a
        /// required fifth argument.
        /// </summary>
        IEnumerable<geolocwvobj> GetWorkviewObjectsFromCoordinateRange(long longitudeMinX, long latitudeMinY, long longitudeMaxX, long latitudeMaxY, long classId);
        IEnumerable<geolocwvobj> GetGeoLocationsFromCoordinates(long longitudeX, long latitudeY);
        DateTime GetDatabaseDateTimeOffset();
    }
}
