using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Defines operations on the GeolocationWorkview
    /// </summary>
    public class GeolocationWorkviewContext : IGeolocationWorkviewContext
    {
        /// <summary>
        /// All workview location reads and writes go through this single data source.
        /// </summary>
        private DatabaseContext _context;

        internal GeolocationWorkviewContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IGeolocationWorkviewContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IGeolocationWorkviewContext Create(DatabaseContext context)
        {
            return new GeolocationWorkviewContext(context);
        }

        /// <summary>
        /// Will return the GeoLocations from the geolocwvobj table.
        /// </summary>
        /// <param name="classId"></param>
        /// <param name="objectId"></param>
        /// <returns>Returns a Collection of GeoLocWVObj objects.</returns>
        public IEnumerable<geolocwvobj> GetGeolocationsForWorkviewObject(long classId, long objectId)
        {
            // classId and objectId must be passed in this order because they bind positionally to
            // CLASSID then OBJECTID. A workview object can have several rows.
            return _context.Execute(_getGeoLocationForWvObject, classId, objectId).
                Select(x => x.GetDataObject<geolocwvobj>());
        }

        /// <summary>
        /// Returns a collection of GeoLocWVObj.
        /// </summary>
        /// <param name="longitudeX">Longitude value for query.</param>
        /// <param name="latitudeY">Latitude value for query.</param>
        /// <returns>Returns a collection of GeoLocWVObj</returns>
        public IEnumerable<geolocwvobj> GetGeoLocationsFromCoordinates(long longitudeX, long latitudeY)
        {
            // Uses exact long equality on both coordinates. The class is not filtered, so objects
            // of every class at the point come back.
            return _context.Execute(_getGeoLocationWorkviewObjectsByCoordinates, longitudeX, latitudeY).
                Select(x => x.GetDataObject<geolocwvobj>());
        }

        /// <summary>
        /// GetWorkviewObjectsFromCoordinateRange Queries a given class id that belongs to a geolocation geolocwvobj table.
        /// </summary>
        /// <param name="longitudeMinX">Longitude Min</param>
        /// <param name="latitudeMinY">Latitude Min</param>
        /// <param name="longitudeMaxX">Longitude Max</param>
        /// <param name="latitudeMaxY">Latitude Max</param>
        /// <param name="classId">Class Id</param>
        /// <returns>Returns a collection of geolocwvobj. Collection is empty when not found.</returns>
        public IEnumerable<geolocwvobj> GetWorkviewObjectsFromCoordinateRange(long longitudeMinX, long latitudeMinY, long longitudeMaxX, long latitudeMaxY, long classId)
        {
            // The order is min longitude, min latitude, max longitude, max latitude, then classId.
            // Both bounds are inclusive, and only rows of that class are returned.
            return _context.Execute(_getGeoLocationWorkviewObjectByCoordinateRange, longitudeMinX, latitudeMinY, longitudeMaxX, latitudeMaxY, classId).
            Select(x => x.GetDataObject<geolocwvobj>());
        }

        /// <summary>
        /// inserts a record in geolocwvobj table.
        /// </summary>
        /// <param name="geoLocWVObj"></param>
        public void Insert(geolocwvobj geoLocWVObj)
        {
            // The second argument is false here, as with the document location inserts.
            _context.Insert(geoLocWVObj, false);
        }

        /// <summary>
        ///Update a geolocation record in the geolocwvobj table.
        /// </summary>
        /// <param name="geoLocWVObj"></param>
        public void Update(geolocwvobj geoLocWVObj)
        {
            // The match is only on geolocwvnum, so the key must be set on the object before
            // calling this method.
            var modifierQuery = Update<geolocwvobj>
                 .Set.DataObject(geoLocWVObj)
                 .Where.Column(geolocwvobj.Columns.GEOLOCWVNUM)
                 .Equals.Value
                 .EndQuery;

            // The key value supplies the Where placeholder. The Set values come from the object
            // itself.
            _context.Execute(modifierQuery, geoLocWVObj.geolocwvnum);
        }

        /// <summary>
        /// The offset is discarded. The returned DateTime is the database's local clock with Kind
        /// Unspecified.
        /// </summary>
        public DateTime GetDatabaseDateTimeOffset()
        {
            return _context.GetDatabaseDateTimeOffset().DateTime;
        }

        /// <summary>
        /// Retrieves the geoLocationWVObject based on the class and object id.
        /// </summary>
        private static IQuery _getGeoLocationForWvObject =
            Select.From<geolocwvobj>()
            .Where.Column(geolocwvobj.Columns.CLASSID)
            .Equals.Value
            .And.Column(geolocwvobj.Columns.OBJECTID)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// query to get geolocation dataobjects for workview objects based on a coordinate ranges
        /// </summary>
        private static IQuery _getGeoLocationWorkviewObjectByCoordinateRange =
            Select.From<geolocwvobj>()
            .Where.Column(geolocwvobj.Columns.GEOLONGITUDE)
            .GreaterThanEquals.Value.And.Column(geolocwvobj.Columns.GEOLATITUDE).
            GreaterThanEquals.Value.And.Column(geolocwvobj.Columns.GEOLONGITUDE).
            LessThanEquals.Value.And.Column(geolocwvobj.Columns.GEOLATITUDE)
            .LessThanEquals.Value.And.Column(geolocwvobj.Columns.CLASSID)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Query to get workview objects based on a latitude and longitude coordinate.
        /// </summary>
        private static IQuery _getGeoLocationWorkviewObjectsByCoordinates =
            Select.From<geolocwvobj>()
            .Where.Column(geolocwvobj.Columns.GEOLONGITUDE)
            .Equals.Value.And.Column(geolocwvobj.Columns.GEOLATITUDE)
            .Equals.Value
            .EndQuery;
    }
}
